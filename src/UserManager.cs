using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PelbeLor.Library.Unity;

/// <summary>
/// The player's saved record: settings, coins, owned balls and the counters that unlock balls. It
/// is read from PlayerPrefs in Initialize and saved on every change. Created before DataManager,
/// so only the ball lookups, made later, read the ball data.
/// </summary>
public class UserManager : TMonoSingleton<UserManager>
{
    // The same key GameManager saves the best record under.
    const string m_kBestRecordKey = "BestRecord";
    const string m_kCoinKey = "Coin";
    const string m_kCurrentBallKey = "CurrentBall";
    const string m_kBallsKey = "Balls";
    const string m_kPlayDayKey = "PlayDay";
    const string m_kLastPlayDateKey = "LastPlayDate";
    const string m_kGameCountKey = "GameCount";
    const string m_kCoinSumKey = "CoinSum";
    const string m_kBestCoinKey = "BestCoin";
    const string m_kBestNoCoinScoreKey = "BestNoCoinScore";
    const int m_kRewardVideoCoin = 100;

    #region 프로퍼티 로컬변수
    public bool EffectSound { get; private set; }
    public bool BGSound { get; private set; }
    public bool Vibrate { get; private set; }

    /// <summary>
    /// Coins picked up in the current run.
    /// </summary>
    public int TempCoin;
    /// <summary>
    /// The run has just continued, so the next hurdle passed does not score.
    /// </summary>
    public bool IsContinue;

    int m_bestScore;
    int m_coin;
    int m_currentBallId;
    List<int> m_balls;
    int m_playDay;
    int m_gameCount;
    int m_coinSum;
    int m_bestCoin;
    int m_bestNoCoinScore;
    #endregion

    public override void Initialize()
    {
        EffectSound = PlayerPrefs.GetInt("EffectSound", 1) == 1;
        BGSound = PlayerPrefs.GetInt("BGSound", 1) == 1;
        Vibrate = PlayerPrefs.GetInt("Vibrate", 1) == 1;

        m_bestScore = PlayerPrefs.GetInt(m_kBestRecordKey);
        m_coin = PlayerPrefs.GetInt(m_kCoinKey);
        // Id 1 is the random entry, used until the player picks another ball.
        m_currentBallId = PlayerPrefs.GetInt(m_kCurrentBallKey, 1);
        m_balls = PlayerPrefs.GetString(m_kBallsKey).Split(',').Where(id => id != string.Empty).Select(int.Parse).ToList();
        m_gameCount = PlayerPrefs.GetInt(m_kGameCountKey);
        m_coinSum = PlayerPrefs.GetInt(m_kCoinSumKey);
        m_bestCoin = PlayerPrefs.GetInt(m_kBestCoinKey);
        m_bestNoCoinScore = PlayerPrefs.GetInt(m_kBestNoCoinScoreKey);

        // Each new day the game is started on counts once.
        m_playDay = PlayerPrefs.GetInt(m_kPlayDayKey);
        string today = System.DateTime.Now.ToString("yyyyMMdd");
        if (PlayerPrefs.GetString(m_kLastPlayDateKey) != today)
        {
            PlayerPrefs.SetString(m_kLastPlayDateKey, today);
            PlayerPrefs.SetInt(m_kPlayDayKey, ++m_playDay);
        }
    }

    public int GetBestScore()
    {
        return m_bestScore;
    }

    public void SetBestScore(int score)
    {
        m_bestScore = score;
        PlayerPrefs.SetInt(m_kBestRecordKey, score);
    }

    public int GetCoin()
    {
        return m_coin;
    }

    /// <summary>
    /// A negative amount spends.
    /// </summary>
    public void AddCoin(int coin)
    {
        m_coin += coin;
        PlayerPrefs.SetInt(m_kCoinKey, m_coin);
    }

    /// <summary>
    /// Coins for a watched video; they do not count toward GetCoinSum.
    /// </summary>
    public void RewardVideoCoin()
    {
        AddCoin(m_kRewardVideoCoin);
    }

    public int GetCurrentBallId()
    {
        return m_currentBallId;
    }

    public void SetCurrentBallId(int id)
    {
        m_currentBallId = id;
        PlayerPrefs.SetInt(m_kCurrentBallKey, id);
    }

    /// <summary>
    /// A random owned ball other than the random entry, picked anew on each read.
    /// </summary>
    public int RandomBallID
    {
        get
        {
            var owned = ownedBalls().ToList();
            return owned[Random.Range(0, owned.Count)];
        }
    }

    /// <summary>
    /// Bought or unlocked, or one of the balls the player starts with.
    /// </summary>
    public bool HasBall(int id)
    {
        BallData data;
        return m_balls.Contains(id)
            || (DataManager.Instance.BallDataStorage.BallDataPack.TryGetValue(id, out data) && data.isFirst == 1);
    }

    public void AddBall(int id)
    {
        m_balls.Add(id);
        PlayerPrefs.SetString(m_kBallsKey, string.Join(",", m_balls));
    }

    /// <summary>
    /// Owned balls, the random entry not counted.
    /// </summary>
    public int GetBallCount()
    {
        return ownedBalls().Count();
    }

    IEnumerable<int> ownedBalls()
    {
        return DataManager.Instance.BallDataStorage.BallDataPack.Keys.Where(id => id > 1 && HasBall(id));
    }

    public int GetPlayDay()
    {
        return m_playDay;
    }

    public int GetGameCount()
    {
        return m_gameCount;
    }

    public int GetCoinSum()
    {
        return m_coinSum;
    }

    public int GetBestCoin()
    {
        return m_bestCoin;
    }

    public int GetBestNoCoinScore()
    {
        return m_bestNoCoinScore;
    }

    /// <summary>
    /// Records a finished run: one more game, its coins kept and summed, a new best score with the
    /// coins it took, and the best score without coins.
    /// </summary>
    public void RecordGame(int score)
    {
        PlayerPrefs.SetInt(m_kGameCountKey, ++m_gameCount);
        AddCoin(TempCoin);
        m_coinSum += TempCoin;
        PlayerPrefs.SetInt(m_kCoinSumKey, m_coinSum);
        if (score > m_bestScore)
        {
            SetBestScore(score);
            if (TempCoin > m_bestCoin)
            {
                m_bestCoin = TempCoin;
                PlayerPrefs.SetInt(m_kBestCoinKey, m_bestCoin);
            }
        }
        if (TempCoin == 0 && score > m_bestNoCoinScore)
        {
            m_bestNoCoinScore = score;
            PlayerPrefs.SetInt(m_kBestNoCoinScoreKey, m_bestNoCoinScore);
        }
        TempCoin = 0;
    }
}
