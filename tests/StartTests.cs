/*
 * Covers start-up: the splash timing and fade, the main screen with its banner and moving intro
 * tunnel, and a second start through an Initializer with IsReset on. Starting through Engine after
 * a played run shows which state survives the reset.
 */
using PelbeLor.Library;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void Start_up_signs_in_takes_the_best_score_from_the_leaderboard_and_IsReset_wipes_the_prefs()
    {
        using var play = new Play();
        play.Start();
        play.Run();
        play.RunUntilScore(2);
        play.Crash();
        Assert.Equal(1, UserManager.Instance.GetGameCount());

        // A start whose Initializer has IsReset on.
        Engine.Register("Reset", () => new GameObject("Initializer").AddComponent<Initializer>().IsReset = true);
        // After the reset start the managers exist again and ten balls are loaded; the game count
        // is wiped to 0, but the best score of 2 comes back from the leaderboard.
        Engine.Start("Reset");
        Assert.True(ResourceManager.Instance != null && SPASADManager.Instance != null);
        Assert.Equal(10, DataManager.Instance.BallDataStorage.BallDataPack.Count);
        Assert.Equal(0, UserManager.Instance.GetGameCount());
        Assert.Equal(2, UserManager.Instance.GetBestScore());
    }

    [Fact]
    public void Splash_fades_out_then_loads_the_main_scene()
    {
        using var play = new Play();
        Scenes.Start();
        play.Do("wait 1.9");
        // At 1.9 s the splash is partly faded, with alpha from 0.3 to 0.5, and the main UI is not
        // loaded yet.
        Assert.InRange(Play.Find<UI2DSprite>("Splash").color.a, 0.3f, 0.5f);
        Assert.False(Play.Active("UIManager"));

        play.Do("wait 0.2");
        Assert.False(Play.Active("Splash"));
        Assert.True(Play.Active("UIManager/Main"));
        Assert.True(Play.Active("Initializer"));
    }

    [Fact]
    public void Main_screen_shows_the_ball_screen_the_banner_and_the_moving_intro_tunnel()
    {
        using var play = new Play();
        play.Start();
        Assert.True(Play.Active("UIManager/Main") && Play.Active("UIManager/Ball"));
        Assert.Contains("banner shown", play.Printed);

        var segment = GameObject.Find("Intro(Clone)/Oxtagon0").transform;
        float z = segment.position.z;
        play.Do("wait 0.5");
        Assert.True(segment.position.z < z);
        play.Do("wait 30");
        // After 30 s every intro segment lies between -30 and 100, so passed segments are moved
        // back ahead rather than drifting away.
        Assert.All(Object.FindObjectsOfType<MainOctagon>(), o => Assert.InRange(o.transform.position.z, -30, 100));
    }
}
