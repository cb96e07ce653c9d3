/*
 * Builds and drives the ball selection screen. Start creates one panel per entry in the ball data
 * pack, loads each entry's material and texture into the UIManager lists, and marks the current
 * ball. Clicking an owned ball selects it; clicking a locked ball opens a popup that offers either
 * a coin purchase or an unlock condition with a progress gauge. Buying or unlocking adds the ball
 * to UserManager, reselects it and refreshes the labels, while a shortfall of coins opens a popup
 * offering a rewarded video instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBall : MonoBehaviour {
	public GameObject BallPrefab;

	private Transform m_parentTransform;

	private Dictionary<int, BallPanel> ballPanels;

	private UILabel m_ballCountLabel = null;
	/// <summary>
	/// Panel whose popup is open; the buy and unlock buttons act on it, and it becomes null once
	/// the popup closes.
	/// </summary>
	private BallPanel m_popupBallPanel = null;
	private BallPanel m_currentBallPanel = null;
	/// <summary>
	/// Previously selected panel, written only in OnClickBall.
	/// </summary>
	private BallPanel m_prevBallPanel = null;

	private GameObject m_ballPopup;
	private UITexture m_popupBallTexture;
	private GameObject m_ballPopupGauge;
	private GameObject m_ballPopupUnLockBt;
	private GameObject m_ballPopupCoinBt;
	private UILabel m_ballPopupBallName;
	private UILabel m_ballPopupExplain;
	private GameObject m_ballPopupGaugeTexture;
	private UILabel m_ballPopupUnlockLabel;
	private UILabel m_ballPopupCoinPriceLabel;

	/// <summary>
	/// Popup shown when a purchase lacks coins; it offers a rewarded video for coins.
	/// </summary>
	private GameObject m_earnCoinPopup;
	private UILabel m_earnCoinLabel;

	private int m_MAXBallCount = 61;
	private GameObject m_objCoin;
	private UILabel m_lbCoin;
	private UILabel m_lbScore;

	// Use this for initialization
	private void Start () {
		m_prevBallPanel = null;
		transform.Find("Title").GetComponent<UILabel>().text = DataManager.Instance.StringBagDataStorage.GetString("ball.title");

		// Each child path below must exist in the hierarchy; Find returns null for a missing
		// child, and the chained call then throws.
		m_ballPopup = transform.Find("Popup").gameObject;
		m_popupBallTexture = m_ballPopup.transform.Find("Ball").GetComponent<UITexture>();
		m_ballPopupGauge = m_ballPopup.transform.Find("GaugeBg").gameObject;
		m_ballPopupUnLockBt = m_ballPopup.transform.Find("UnLock").gameObject;
		m_ballPopupCoinBt = m_ballPopup.transform.Find("Coin").gameObject;
		m_ballPopupBallName = m_ballPopup.transform.Find("BallName").GetComponent<UILabel>();
		m_ballPopupExplain = m_ballPopup.transform.Find("UnlockExplain").GetComponent<UILabel>();

		m_ballPopupGaugeTexture = m_ballPopupGauge.transform.Find("GaugeYellow").gameObject;
		m_ballPopupUnlockLabel = m_ballPopupUnLockBt.transform.Find("Label").GetComponent<UILabel>();
		m_ballPopupUnlockLabel.text = DataManager.Instance.StringBagDataStorage.GetString("ball.unlock");

		m_ballPopupCoinPriceLabel = m_ballPopupCoinBt.transform.Find("PriceLabel").GetComponent<UILabel>();

		m_parentTransform = transform.Find("NewBall/Grid").transform;
		m_ballCountLabel = transform.Find("CountLabel").GetComponent<UILabel>();
		// The total is the pack size minus one, so one entry is left out of the count; with 62
		// entries the label reads, for example, 5/61.
		m_ballCountLabel.text = string.Format("{0}/{1}" ,UserManager.Instance.GetBallCount(), DataManager.Instance.BallDataStorage.BallDataPack.Count - 1);
		ballPanels = new Dictionary<int, BallPanel>();
		foreach(KeyValuePair<int, BallData> pair in DataManager.Instance.BallDataStorage.BallDataPack)
		{
			GameObject instanceObject = Object.Instantiate(BallPrefab);
			instanceObject.transform.parent = m_parentTransform;
			instanceObject.transform.localScale = new Vector3(100.0f, 100.0f, 100.0f);
			instanceObject.name = pair.Value.ballName;
			BallPanel ballPanel = instanceObject.GetComponent<BallPanel>();
			ballPanels.Add(pair.Key, ballPanel);
			// Only entries after the first, and only those with both a material name and a texture
			// name, load resources; OpenPopup later reads the texture back by its textureName.
			if(ballPanels.Count != 1)
			{
				if(pair.Value.materialName != string.Empty && pair.Value.textureName != string.Empty)
				{
					UIManager.Instance.MaterialList.Add(pair.Value.materialName, Resources.Load<Material> ( string.Format("Sprite/balls/Mat/{0}", pair.Value.materialName ) ));
					UIManager.Instance.TextureList.Add(pair.Value.textureName, Resources.Load<Texture>( string.Format("Sprite/balls/Texture/{0}", pair.Value.textureName ) ));
				}
			}
			// Each panel keeps its pack key as ballIndex, which the popup buttons later pass back
			// to UserManager.
			ballPanel.ballIndex = pair.Key;
			ballPanel.InitBall(pair.Value);
			ballPanel.SetSelectImage(UserManager.Instance.GetCurrentBallId() == pair.Key);
		}
		// The grid is laid out once, after all children have been parented to it.
		m_parentTransform.gameObject.GetComponent<UIGrid>().Reposition();
		// The stored current ball id must be a pack key; otherwise this dictionary lookup throws.
		m_currentBallPanel = ballPanels[UserManager.Instance.GetCurrentBallId()];

		m_earnCoinPopup = transform.Find("CoinPopup").gameObject;
		m_earnCoinLabel = m_earnCoinPopup.transform.Find("Desc").GetComponent<UILabel>();

		m_lbCoin = transform.Find("CoinLabel").GetComponent<UILabel>();
		m_objCoin = transform.Find("Coin").gameObject;
		m_lbScore = transform.Find("Score/ScoreLabel").GetComponent<UILabel>();
	}

	/// <summary>
	/// 점수, 코인 float위치 맞춤
	/// </summary>
	public void SettingScoreCoin()
	{
		m_lbScore.text = UserManager.Instance.GetBestScore().ToString();
		m_lbCoin.text = UserManager.Instance.GetCoin().ToString();
		// Places the coin icon relative to the coin label by adding the label's x, the label's
		// drawingDimensions x and the icon's drawingDimensions x.
		float posX = m_lbCoin.transform.localPosition.x + m_lbCoin.drawingDimensions.x + m_objCoin.GetComponent<UI2DSprite>().drawingDimensions.x;
		m_objCoin.transform.localPosition = new Vector3( posX, m_objCoin.transform.localPosition.y, m_objCoin.transform.localPosition.z );
	}

	/// <summary>
	/// 잠금 상태 업데이트.
	/// </summary>
    public void ConditionBall()
    {
        // Uses the same count format as Start, so the total again excludes one pack entry.
        m_ballCountLabel.text = string.Format("{0}/{1}", UserManager.Instance.GetBallCount(), DataManager.Instance.BallDataStorage.BallDataPack.Count - 1);
        foreach (KeyValuePair<int, BallPanel> pair in ballPanels)
        {
            // Each panel re-checks its own lock state against the current user data.
            pair.Value.CheckCondition();
        }
    }

    /// <summary>
    /// 볼 클릭 이벤트
    /// </summary>
    /// <param name="index"></param>
    public void OnClickBall(int index)
    {
        // For an owned ball, the highlight moves from the current panel to this one and the id is
        // stored; for a locked ball, the panel is remembered for the popup buttons and its popup
        // opens.
        if(UserManager.Instance.HasBall(index))
        {
            m_prevBallPanel = m_currentBallPanel;
            m_prevBallPanel.SetSelectImage(false);
            UserManager.Instance.SetCurrentBallId(index);
            m_currentBallPanel = ballPanels[index];
            m_currentBallPanel.SetSelectImage(true);

            // Runs after SetCurrentBallId, so the main stage is updated once the new id is already
            // stored.
            UIManager.Instance.SetMainStageBall();
        }
        else
        {
            m_popupBallPanel = ballPanels[index];
			OpenPopup(ballPanels[index].m_ballData);
        }
    }

    /// <summary>
    /// 볼 획득 팝업 오픈
    /// </summary>
    /// <param name="data"></param>
    public void OpenPopup(BallData data)
    {
        m_ballPopup.SetActive(true);
        m_ballPopupBallName.text = data.ballName;
        // TextureList must already hold this texture name, which Start adds only for entries with
        // both names set.
        m_popupBallTexture.mainTexture = UIManager.Instance.TextureList[data.textureName];
		// A nonzero gold price makes the ball a coin purchase, and only a price of zero shows the
		// unlock-condition branch.
		if(0 != data.gold)
        {
            m_ballPopupGauge.SetActive(false);
            m_ballPopupCoinBt.SetActive(true);
            m_ballPopupUnLockBt.SetActive(false);
			m_ballPopupExplain.text = DataManager.Instance.StringBagDataStorage.GetString("ball.purchase");
			m_ballPopupCoinPriceLabel.text = data.gold.ToString();
		}
		else
        {
			m_ballPopupGauge.SetActive(true);
            m_ballPopupCoinBt.SetActive(false);
            m_ballPopupUnLockBt.SetActive(false);
			// The text key is built from the unlock type, so type 3 reads the key ball.unlock3,
			// with unlockCondition filled into its format string.
			m_ballPopupExplain.text = string.Format(DataManager.Instance.StringBagDataStorage.GetString( string.Format("ball.unlock{0}", data.unlock )), data.unlockCondition);
            // Each case compares one UserManager statistic with unlockCondition. When the
            // condition is met, the gauge is hidden and the Unlock button is shown; otherwise the
            // gauge is scaled. An unlock type outside 1 to 7 leaves the gauge visible with its
            // previous scale.
            switch (data.unlock)
            {
                case 1://획득한 공
                    if (UserManager.Instance.GetBallCount() >= data.unlockCondition)
                    {
                        m_ballPopupGauge.SetActive(false);
                        m_ballPopupUnLockBt.SetActive(true);
                    }
                    else
                    {
                        // The cast to float avoids integer division: 3 of 12 gives a 0.25 bar,
                        // whereas integer division would give 0.
                        float gauge = (float)UserManager.Instance.GetBallCount() / data.unlockCondition;
                        // Clamping keeps the bar's x scale within 0 to 1, so a negative or
                        // over-full statistic still draws an empty or full bar.
                        if (gauge <= 0)
                        {
                            gauge = 0;
                        }
                        else if (gauge >= 1.0f)
                        {
                            gauge = 1.0f;
                        }
                        Vector3 gaugeVector = new Vector3(gauge, 1, 1);
                        m_ballPopupGaugeTexture.transform.localScale = gaugeVector;
                    }
                    break;
                case 2://플레이 일 수
                    if (UserManager.Instance.GetPlayDay() >= data.unlockCondition)
                    {
                        m_ballPopupGauge.SetActive(false);
                        m_ballPopupUnLockBt.SetActive(true);
                    }
                    else
                    {
                        float gauge = (float)UserManager.Instance.GetPlayDay() / data.unlockCondition;
                        if (gauge <= 0)
                        {
                            gauge = 0;
                        }
                        else if (gauge >= 1.0f)
                        {
                            gauge = 1.0f;
                        }
                        Vector3 gaugeVector = new Vector3(gauge, 1, 1);
                        m_ballPopupGaugeTexture.transform.localScale = gaugeVector;
                    }
                    break;
                case 3://누적 플레이 횟수
                    if (UserManager.Instance.GetGameCount() >= data.unlockCondition)
                    {
                        m_ballPopupGauge.SetActive(false);
                        m_ballPopupUnLockBt.SetActive(true);
                    }
                    else
                    {
                        float gauge = (float)UserManager.Instance.GetGameCount() / data.unlockCondition;
                        if (gauge <= 0)
                        {
                            gauge = 0;
                        }
                        else if (gauge >= 1.0f)
                        {
                            gauge = 1.0f;
                        }
                        Vector3 gaugeVector = new Vector3(gauge, 1, 1);
                        m_ballPopupGaugeTexture.transform.localScale = gaugeVector;
                    }
                    break;
                case 4://코인 획득 횟수 (광고 횟수 제외)
                    if (UserManager.Instance.GetCoinSum() >= data.unlockCondition)
                    {
                        m_ballPopupGauge.SetActive(false);
                        m_ballPopupUnLockBt.SetActive(true);
                    }
                    else
                    {
                        float gauge = (float)UserManager.Instance.GetCoinSum() / data.unlockCondition;
                        if (gauge <= 0)
                        {
                            gauge = 0;
                        }
                        else if (gauge >= 1.0f)
                        {
                            gauge = 1.0f;
                        }
                        Vector3 gaugeVector = new Vector3(gauge, 1, 1);
                        m_ballPopupGaugeTexture.transform.localScale = gaugeVector;
                    }
                    break;
                case 5://최고 점수
                    if (UserManager.Instance.GetBestScore() >= data.unlockCondition)
                    {
                        m_ballPopupGauge.SetActive(false);
                        m_ballPopupUnLockBt.SetActive(true);
                    }
                    else
                    {
                        float gauge = (float)UserManager.Instance.GetBestScore() / data.unlockCondition;
                        if (gauge <= 0)
                        {
                            gauge = 0;
                        }
                        else if (gauge >= 1.0f)
                        {
                            gauge = 1.0f;
                        }
                        Vector3 gaugeVector = new Vector3(gauge, 1, 1);
                        m_ballPopupGaugeTexture.transform.localScale = gaugeVector;
                    }
                    break;
                case 6://최고점수 기록시 최대 획득한 코인
                    if (UserManager.Instance.GetBestCoin() >= data.unlockCondition)
                    {
                        m_ballPopupGauge.SetActive(false);
                        m_ballPopupUnLockBt.SetActive(true);
                    }
                    else
                    {
                        float gauge = (float)UserManager.Instance.GetBestCoin() / data.unlockCondition;
                        if (gauge <= 0)
                        {
                            gauge = 0;
                        }
                        else if (gauge >= 1.0f)
                        {
                            gauge = 1.0f;
                        }
                        Vector3 gaugeVector = new Vector3(gauge, 1, 1);
                        m_ballPopupGaugeTexture.transform.localScale = gaugeVector;
                    }
                    break;
				case 7://코인 모으지 않고 최초 달성한 최대 점수
					if (UserManager.Instance.GetBestNoCoinScore () >= data.unlockCondition) 
					{
						m_ballPopupGauge.SetActive (false);
						m_ballPopupUnLockBt.SetActive (true);
					} 
					else 
					{
						float gauge = (float)UserManager.Instance.GetBestNoCoinScore() / data.unlockCondition;
						if (gauge <= 0)
						{
							gauge = 0;
						}
						else if (gauge >= 1.0f)
						{
							gauge = 1.0f;
						}
						Vector3 gaugeVector = new Vector3(gauge, 1, 1);
						m_ballPopupGaugeTexture.transform.localScale = gaugeVector;
					}
					break;
            }
        }
    }

    public bool IsPopupOpen()
    {
        // True while the ball popup is shown.
        return m_ballPopup.activeSelf;
    }

    public void OnClickPopupExitBt()
    {
        // Clearing the panel means the buy and unlock buttons need a popup opened through
        // OnClickBall before they act again.
        m_popupBallPanel = null;
        m_ballPopup.SetActive(false);
    }

    public void OnClickCoinBt()
    {
        // The gold is deducted and the ball added before OnClickBall, so HasBall is true and the
        // call selects the ball rather than reopening the popup. OnClickPopupExitBt clears
        // m_popupBallPanel, so ballIndex must be read before that call.
        if(UserManager.Instance.GetCoin() >= m_popupBallPanel.m_ballData.gold)
        {
            UserManager.Instance.AddCoin(-m_popupBallPanel.m_ballData.gold);
            UserManager.Instance.AddBall(m_popupBallPanel.ballIndex);
            OnClickBall(m_popupBallPanel.ballIndex);
            OnClickPopupExitBt();
            ConditionBall();
            UIManager.Instance.SetMainCoin();
            SettingScoreCoin();
        }
        else
        {
            // With too few coins, the ball popup closes and the earn-coins popup opens in its
            // place.
            OnClickPopupExitBt();
            OpenCoinPopup();
        }
    }

    private void OpenCoinPopup()
    {
        m_earnCoinPopup.SetActive(true);
        m_earnCoinLabel.text = DataManager.Instance.StringBagDataStorage.GetString("ball.notenoughgold");
    }

    public void CloseCoinPopup()
    {
        m_earnCoinPopup.SetActive(false);
    }

    public void OnClickEarnCoin()
    {
        // The ad manager keeps this callback and calls it only after a reward event; the bool is
        // ignored, and nothing is stored if no video is available.
        SPASADManager.Instance.ShowRewardVideo(delegate (bool callback) {
            UserManager.Instance.RewardVideoCoin();
            CloseCoinPopup();
            UIManager.Instance.SetMainCoin();
            SettingScoreCoin();
        });
    }

    public void OnClickUnlockBt()
    {
        // Adds the ball only if it is not already owned, then selects it, closes the popup and
        // refreshes lock states; unlike the coin purchase, no coin labels are updated.
        if(!UserManager.Instance.HasBall(m_popupBallPanel.ballIndex))
        {
            UserManager.Instance.AddBall(m_popupBallPanel.ballIndex);
            OnClickBall(m_popupBallPanel.ballIndex);
            OnClickPopupExitBt();
            ConditionBall();
        }
    }

    public bool OnCoinPopup()
    {
        // True while the earn-coins popup is shown.
        return m_earnCoinPopup.activeSelf;
    }
}
