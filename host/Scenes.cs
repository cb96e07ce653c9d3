/*
 * Builds the Splash and Main scenes in code and registers each builder under the name the engine
 * loads it by, so Start must register both before it loads Splash. Objects are found later by
 * their names, through transform.Find and GameObject.Find, so the names and nesting here are what
 * those lookups expect. Intro, Stage, the hurdles and the ball panel go through Engine.Prefab and
 * are passed to the components that hold them. Obj and Add create a named child at a local z.
 */
using UnityEngine;

/// <summary>
/// Builds the game's two scenes as the engine's scene files would hold them: the objects, their
/// components and the field values set in the editor.
/// </summary>
public static class Scenes
{
    /// <summary>Registers the builders and loads "Splash", as a start of the game.</summary>
    public static void Start()
    {
        Engine.Register("Splash", SplashScene);
        Engine.Register("Main", MainScene);
        Engine.Start("Splash");
    }

    static void SplashScene()
    {
        new GameObject("Initializer").AddComponent<Initializer>();
        var splash = new GameObject("Splash").AddComponent<SceneSplash>();
        splash.sprite = splash.gameObject.AddComponent<UI2DSprite>();
        // This must equal a name given to Engine.Register, here the Main builder's.
        splash.NextSceneName = "Main";
    }

    static void MainScene()
    {
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.Intro = Intro();
        game.Stage = Stage();

        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.BGM = Add<AudioSource>("BGM", sound.gameObject);
        sound.Pyramid = Add<AudioSource>("Pyramid", sound.gameObject);
        sound.Coin = Add<AudioSource>("Coin", sound.gameObject);

        var ui = new GameObject("UIManager");
        var main = Obj("Main", ui);
        Add<UILabel>("CoinLabel", main);
        Add<UILabel>("BestLabel", main);
        BallScreen(ui);
        var inGame = Add<UIInGame>("InGame", ui);
        Add<UILabel>("Count", inGame.gameObject);
        // InGame, Continue, Result and the popups start inactive. UIManager still finds them,
        // because Transform.Find also searches inactive children.
        inGame.gameObject.SetActive(false);
        Obj("Continue", ui).SetActive(false);
        var result = Obj("Result", ui);
        Add<UILabel>("ScoreLabel", result);
        Add<UILabel>("BestLabel", result);
        Add<UILabel>("CoinLabel", result);
        result.SetActive(false);
        // Added last, so that UIBall starts first, as a script order setting makes it.
        ui.AddComponent<UIManager>();
    }

    static void BallScreen(GameObject ui)
    {
        var balls = Add<UIBall>("Ball", ui);
        var screen = balls.gameObject;
        Add<UILabel>("Title", screen);
        var popup = Obj("Popup", screen);
        Add<UITexture>("Ball", popup);
        // GaugeYellow sits inside GaugeBg. It has no text, so when its localScale.x is below 1 the
        // show command prints it as a fill fraction.
        Obj("GaugeYellow", Obj("GaugeBg", popup));
        Add<UILabel>("Label", Obj("UnLock", popup));
        Add<UILabel>("PriceLabel", Obj("Coin", popup));
        Add<UILabel>("BallName", popup);
        Add<UILabel>("UnlockExplain", popup);
        popup.SetActive(false);
        Add<UIGrid>("Grid", Obj("NewBall", screen));
        Add<UILabel>("CountLabel", screen);
        var coinPopup = Obj("CoinPopup", screen);
        Add<UILabel>("Desc", coinPopup);
        coinPopup.SetActive(false);
        Add<UILabel>("CoinLabel", screen);
        Add<UI2DSprite>("Coin", screen);
        Add<UILabel>("ScoreLabel", Obj("Score", screen));

        var panel = Engine.Prefab(new GameObject("BallPanel"));
        panel.AddComponent<BallPanel>();
        Add<UITexture>("Ball", panel);
        Add<UITexture>("Gray", panel);
        Obj("Select", panel);
        Add<UILabel>("Name", panel);
        Add<UILabel>("CoinLabel", Obj("Coin", panel));
        Obj("UnLock", panel);
        Obj("gauge", Obj("Condition", panel));
        // The ball panel is built once as a prefab and only reaches the scene through UIBall's
        // BallPrefab field.
        balls.BallPrefab = panel;
    }

    /// <summary>Four tunnel segments, each put 24 beyond the one before it once it has passed.</summary>
    static GameObject Intro()
    {
        var intro = Engine.Prefab(new GameObject("Intro"));
        for (int i = 0; i < 4; i++)
        {
            // Segments start at z 10, 34, 58 and 82, which puts them 24 apart.
            var segment = Add<MainOctagon>("Oxtagon" + i, intro, 10 + 24 * i);
            segment.OxtagonNumber = i;
            // (i + 3) % 4 names the segment before this one in the ring: 0 gets 3, 1 gets 0, 2
            // gets 1 and 3 gets 2.
            segment.ResetOxtagonNumber = (i + 3) % 4;
            Obj("HurdleOxtagon", Obj("NewOxtagon3", segment.gameObject));
        }
        return intro;
    }

    static GameObject Stage()
    {
        var stage = Engine.Prefab(new GameObject("Stage"));
        stage.AddComponent<AudioSource>();
        var score = Add<Score>("Score", stage);
        score.gameObject.AddComponent<TextMesh>();
        score.gameObject.AddComponent<Animator>();

        var ball = Add<Ball>("Sphere", stage);
        var body = ball.gameObject.AddComponent<Rigidbody>();
        // The ball starts held, kinematic and without gravity. UIManager.SetBallGravity releases
        // it after the countdown.
        body.isKinematic = true;
        body.useGravity = false;
        ball.gameObject.AddComponent<MeshRenderer>();
        ball.gameObject.AddComponent<SphereCollider>();
        ball.DeadEffect = Engine.Prefab(new GameObject("DeadEffect"));
        ball.DeadEffect.AddComponent<Function>();
        ball.Dust = Obj("Dust", stage);
        // Dust starts off, and UIManager.SetBallDust switches it.
        ball.Dust.SetActive(false);

        // One array of eight hurdle prefabs, Hurdle0 to Hurdle7, is shared by all four Octagon
        // segments.
        var hurdles = new GameObject[8];
        for (int i = 0; i < hurdles.Length; i++)
            hurdles[i] = Hurdle(i);
        for (int i = 0; i < 4; i++)
        {
            var segment = Add<Octagon>("Oxtagon" + i, stage, 10 + 24 * i);
            segment.Hurdles = hurdles;
            segment.OxtagonNumber = i;
            segment.ResetOxtagonNumber = (i + 3) % 4;
            Add<MeshRenderer>("HurdleOxtagon", segment.gameObject);
        }
        return stage;
    }

    /// <summary>A hurdle with three coin places on it.</summary>
    static GameObject Hurdle(int number)
    {
        var hurdle = Engine.Prefab(new GameObject("Hurdle" + number));
        hurdle.tag = "Hudle";
        hurdle.AddComponent<Collider>();
        hurdle.AddComponent<MeshRenderer>();
        var coin = hurdle.AddComponent<Coin>();
        coin.Coin1 = new Sprite { name = "Coin1" };
        coin.Coin10 = new Sprite { name = "Coin10" };
        // There are three coin places, Coin0 to Coin2. Each is a child with a sprite renderer
        // named Coin_img, an Animator and a SphereCollider.
        coin.Coins = new GameObject[3];
        for (int i = 0; i < coin.Coins.Length; i++)
        {
            coin.Coins[i] = Obj("Coin" + i, hurdle);
            Add<SpriteRenderer>("Coin_img", coin.Coins[i]);
            coin.Coins[i].AddComponent<Animator>();
            coin.Coins[i].AddComponent<SphereCollider>();
        }
        return hurdle;
    }

    static GameObject Obj(string name, GameObject parent, float z = 0)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the parent's transform stays out of the child's local
        // values, so the next line sets a position relative to the parent.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(0, 0, z);
        return go;
    }

    static T Add<T>(string name, GameObject parent, float z = 0) where T : Component
    {
        // Returns the component rather than the object, so callers reach the object through its
        // gameObject.
        return Obj(name, parent, z).AddComponent<T>();
    }
}
