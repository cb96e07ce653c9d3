using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;

/// <summary>
/// Joins the screens and the game: the main screen with the intro tunnel, a run with its
/// countdown, the continue popup and the result screen. The panels are its children, found by
/// name; the buttons call the OnClick handlers.
/// </summary>
public class UIManager : TMonoSingleton<UIManager>
{
    #region 프로퍼티 로컬변수
    /// <summary>
    /// The run has used its continue.
    /// </summary>
    public bool IsContinue;
    /// <summary>
    /// Set when an interstitial closes.
    /// </summary>
    public bool IsGame;
    public Dictionary<string, Material> MaterialList = new Dictionary<string, Material>();
    public Dictionary<string, Texture> TextureList = new Dictionary<string, Texture>();

    GameObject m_main;
    GameObject m_continue;
    GameObject m_result;
    UIBall m_ballUI;
    UIInGame m_inGame;

    Ball m_ball;
    Score m_score;
    #endregion

    void Start()
    {
        m_main = transform.Find("Main").gameObject;
        m_ballUI = transform.Find("Ball").GetComponent<UIBall>();
        m_inGame = transform.Find("InGame").GetComponent<UIInGame>();
        m_continue = transform.Find("Continue").gameObject;
        m_result = transform.Find("Result").gameObject;

        SPASADManager.Instance.InitAD();
        SPASADManager.Instance.InitBanner();
        openMain();
    }

    public int GetScore()
    {
        return m_score.GetScore();
    }

    public bool GetInGameUIActive()
    {
        return m_inGame.gameObject.activeSelf;
    }

    public bool GetContinueUIActive()
    {
        return m_continue.activeSelf;
    }

    public bool GetResultUIActive()
    {
        return m_result.activeSelf;
    }

    public UIBall GetBallUI()
    {
        return m_ballUI;
    }

    public void SetBallDust(bool isOn)
    {
        m_ball.Dust.SetActive(isOn);
    }

    /// <summary>
    /// Lets the ball fall again after the countdown.
    /// </summary>
    public void SetBallGravity()
    {
        var body = m_ball.GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.useGravity = true;
        m_ball.isStop = false;
    }

    public void SetMainStageBall()
    {
        if (m_ball != null)
            m_ball.SetBall();
    }

    public void SetMainCoin()
    {
        setLabel(m_main, "CoinLabel", UserManager.Instance.GetCoin());
        setLabel(m_main, "BestLabel", UserManager.Instance.GetBestScore());
    }

    public void OpenContinuePopup()
    {
        m_continue.SetActive(true);
    }

    /// <summary>
    /// Entering kGameOver calls this again, which then does nothing.
    /// </summary>
    public void OpenResultUI()
    {
        if (m_result.activeSelf)
            return;
        m_result.SetActive(true);
        GameManager.Instance.ChangeState(GameManager.State.kGameOver);

        int coin = UserManager.Instance.TempCoin;
        UserManager.Instance.RecordGame(GetScore());
        setLabel(m_result, "ScoreLabel", GetScore());
        setLabel(m_result, "BestLabel", UserManager.Instance.GetBestScore());
        setLabel(m_result, "CoinLabel", coin);
        SetMainCoin();
    }

    #region 버튼
    public void OnClickPlay()
    {
        m_main.SetActive(false);
        m_ballUI.gameObject.SetActive(false);
        SPASADManager.Instance.HideBottomBanner();
        startRun();
    }

    public void OnClickContinue()
    {
        SPASADManager.Instance.ShowRewardVideo(delegate (bool reward) {
            m_continue.SetActive(false);
            m_ball.ContinueBall();
            m_inGame.SetWait();
        });
    }

    public void OnClickContinueClose()
    {
        m_continue.SetActive(false);
        OpenResultUI();
    }

    public void OnClickRetry()
    {
        m_result.SetActive(false);
        startRun();
    }

    public void OnClickHome()
    {
        m_result.SetActive(false);
        GameManager.Instance.ChangeState(GameManager.State.kGoMain);
        openMain();
    }
    #endregion

    void openMain()
    {
        GameManager.Instance.ChangeState(GameManager.State.kIntro);
        foreach (MainOctagon octagon in FindObjectsOfType<MainOctagon>())
            octagon.Go();

        m_main.SetActive(true);
        m_ballUI.gameObject.SetActive(true);
        SetMainCoin();
        m_ballUI.ConditionBall();
        m_ballUI.SettingScoreCoin();
        SPASADManager.Instance.ShowBottomBanner();
    }

    /// <summary>
    /// A new stage, its ball dressed as selected, then the countdown that starts it.
    /// </summary>
    void startRun()
    {
        GameManager.Instance.ChangeState(GameManager.State.kStage);
        m_ball = FindObjectOfType<Ball>();
        m_score = FindObjectOfType<Score>();

        IsContinue = false;
        UserManager.Instance.IsContinue = false;
        UserManager.Instance.TempCoin = 0;
        SetMainStageBall();
        m_inGame.SetWait();
    }

    void setLabel(GameObject panel, string name, int value)
    {
        panel.transform.Find(name).GetComponent<UILabel>().text = value.ToString();
    }
}
