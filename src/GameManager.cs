/*
 * Runs the game's top-level state machine and steers gravity from device tilt. ChangeState first
 * tears down what the previous state owned, then sets up the new state, and records the new state
 * last, so the exit branch always sees the old one. Leaving kStage reads the score, saves a new
 * best to PlayerPrefs, and reports it to the leaderboard when the user is signed in. Entering
 * kGameOver opens the result screen and may show an interstitial ad.
 */
using UnityEngine;
using PelbeLor.Library.Unity;
public class GameManager : TMonoSingleton<GameManager>
{
    public enum State { kInvalid, kIntro, kStage, kContinue, kContinueStage, kGameOver, kGoMain };

    const string m_kBestRecordKey = "BestRecord";

    public const float gravityForce = 50;

    State m_state;
    float m_updateTime;
    #region 프로퍼티 로컬변수
    public GameObject Intro;
    public GameObject Stage;
    public GameObject Result;

    GameObject m_intro;
    GameObject m_stage;
    GameObject m_result;

    int m_bestRecord;
    int m_currentRecord;

    bool m_isNew;
    #endregion



    // Use this for initialization
    void Start()
    {
        m_bestRecord = PlayerPrefs.GetInt(m_kBestRecordKey);
    }



    /// <summary>
    /// Starts at 2, so the first game over makes it 3 and shows an ad; after that one shows on the
    /// 4th, 7th and so on.
    /// </summary>
    int m_gameOverCount = 2;
    // Update is called once per frame
    void Update()
    {
        // While the in-game UI is active, gravity keeps its last value.
        if (UIManager.Instance.GetInGameUIActive()) return;
        // Tilt drives x and y while z stays at 10, so the ball is always pulled toward +z. A flat
        // device with gravityForce 50 gives about (0, 0, 500).
        var accelerationVector = new Vector3(Input.acceleration.x, Input.acceleration.y, 10);
        Physics.gravity = accelerationVector * gravityForce;
    }

    public void ChangeState(State state)
    {
        switch (m_state)
        {
            case State.kIntro:

                Destroy(m_intro);
                m_intro = null;

                break;
            case State.kStage:

                var scoreObj = m_stage.transform.Find("Score").gameObject;
                var score = scoreObj.GetComponent<Score>();
                m_currentRecord = score.GetScore();
                // Only a strictly higher score replaces the stored best; a tie does not.
                m_isNew = (m_currentRecord > m_bestRecord);
                if (m_isNew)
                {
                    m_bestRecord = m_currentRecord;
                    PlayerPrefs.SetInt(m_kBestRecordKey, m_bestRecord);
                }
                if (Social.localUser.authenticated)
                {
                    Social.ReportScore(m_currentRecord, GPGSIds.leaderboard__, (bool s) => { });
                }
                
                break;
            case State.kContinue:
                m_stage.transform.Find("Sphere").gameObject.SetActive(true);
                break;
            case State.kGameOver:
                Destroy(m_stage);
                m_stage = null;
                Destroy(m_result);
                m_result = null;
                break;
        }

        switch (state)
        {
            case State.kIntro:

                m_intro = Instantiate(Intro);

                break;
            case State.kStage:
                if (m_stage != null)
                {
                    Destroy(m_stage);
                    m_stage = null;
                }
                m_stage = Instantiate(Stage);
                // The new stage is created with its audio stopped.
                m_stage.GetComponent<AudioSource>().Stop();
                break;
            case State.kContinue:

                UIManager.Instance.OpenContinuePopup();

                break;
            case State.kGameOver:
                UIManager.Instance.OpenResultUI();
                m_gameOverCount++;
                if (m_gameOverCount % 3 == 0)
                    SPASADManager.Instance.ShowInterstitial();
                break;
            case State.kGoMain:
                // Recursively runs ChangeState(kInvalid) to tear down the current state, then the
                // outer call records kGoMain.
                ChangeState(State.kInvalid);
                break;
        }
        m_state = state;
    }


}
