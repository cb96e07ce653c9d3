/*
 * One cell of the ball selection grid. InitBall binds the cell to a BallData entry, caches its
 * child widgets, marks it selected when ballIndex is the user's current ball, and then runs
 * CheckCondition. CheckCondition shows owned balls with their name. For balls the user does not
 * own, it shows either a coin price when gold is nonzero, or an unlock condition with a progress
 * gauge. The unlock code picks which user statistic is compared against unlockCondition; once the
 * statistic reaches it, the unlock marker replaces the gauge. ballIndex must be set and InitBall
 * run before CheckCondition or SetSelectImage, since they use the cached children.
 */
using UnityEngine;

public class BallPanel : MonoBehaviour
{
    /// <summary>
    /// Set by the owner before InitBall; used both as the ownership key in UserManager and as the
    /// id compared with the current ball.
    /// </summary>
    [HideInInspector]
    public int ballIndex;

    GameObject Unlock;
    GameObject Coin;
    UITexture m_ballTexture;
    GameObject m_selectImage;
    UILabel m_ballName;


    public BallData m_ballData;

    GameObject CoinObject;
    UILabel coinObjectPriceLabel;

    GameObject UnLockObject;

    GameObject ConditionObject;
    GameObject ConditionTexture;

    // Use this for initialization
    void Start()
    {

    }

    public void InitBall(BallData data)
    {
        // Index 1 keeps whatever textures the prefab already carries.
        if (ballIndex != 1)
        {
            transform.Find("Ball").GetComponent<UITexture>().mainTexture = UIManager.Instance.TextureList[data.textureName];
            transform.Find("Gray").GetComponent<UITexture>().mainTexture = UIManager.Instance.TextureList[data.textureName];
        }

        m_ballData = data;
        // Caches every child widget here, so later calls depend on InitBall having run once.
        m_ballTexture = GetComponent<UITexture>();
        m_selectImage = transform.Find("Select").gameObject;
        m_ballName = transform.Find("Name").GetComponent<UILabel>();

        CoinObject = transform.Find("Coin").gameObject;
        coinObjectPriceLabel = CoinObject.transform.Find("CoinLabel").GetComponent<UILabel>();

        UnLockObject = transform.Find("UnLock").gameObject;

        ConditionObject = transform.Find("Condition").gameObject;
        ConditionTexture = ConditionObject.transform.Find("gauge").gameObject;

        m_ballName.text = data.ballName;

        // Highlights this cell only when it matches the user's current ball.
        SetSelectImage(UserManager.Instance.GetCurrentBallId() == ballIndex);

        CheckCondition();
    }

    public void CheckCondition()
    {
        // Unowned balls get a grayed image with the name hidden, plus either a price or a
        // condition panel.
        if (UserManager.Instance.HasBall(ballIndex) == false)
        {
            transform.Find("Gray").gameObject.SetActive(true);
            m_ballName.gameObject.SetActive(false);

            // A nonzero gold price makes the ball a coin purchase and hides both unlock widgets.
            if (m_ballData.gold != 0)
            {
                CoinObject.SetActive(true);
                UnLockObject.SetActive(false);
                ConditionObject.SetActive(false);

                coinObjectPriceLabel.text = m_ballData.gold.ToString();
            }
            else
            {
                //UnlockState의 타입이 7개이며 조건을 만족할 시, 체크 창이 활성화된다. 
                CoinObject.SetActive(false);
                UnLockObject.SetActive(false);
                ConditionObject.SetActive(true);

                // Codes 1 to 7 select ball count, play days, games played, coin total, best score,
                // best coin and best no-coin score. Any other code leaves the condition panel
                // showing with the gauge unchanged.
                switch (m_ballData.unlock)
                {
                    case 1:
						if (UserManager.Instance.GetBallCount() >= m_ballData.unlockCondition)
                        {
                            ConditionObject.SetActive(false);
                            UnLockObject.SetActive(true);
                        }
                        else
                        {
							// Gauge fill is the progress ratio clamped to 0..1 and applied as the
							// x scale. For example, 3 balls owned against a condition of 5 gives
							// 0.6.
							float rate = (float)UserManager.Instance.GetBallCount() / m_ballData.unlockCondition;
							if (rate <= 0)
							{
								rate = 0;
								
							}
							else if (rate >= 1)
							{
								rate = 1;
							}
							Vector3 scale = new Vector3(rate, 1, 1);
							ConditionTexture.transform.localScale = scale;
                       
                        }
                        break;
                    case 2:
                        if (UserManager.Instance.GetPlayDay() >= m_ballData.unlockCondition)
                        {
                            ConditionObject.SetActive(false);
                            UnLockObject.SetActive(true);

                        }
                        else
                        {
							// Same clamped ratio as case 1, using days played; for example, 2 of 7
							// days fills about 0.29.
							float rate = (float)UserManager.Instance.GetPlayDay() / m_ballData.unlockCondition;
							if (rate <= 0)
							{
								rate = 0;
								
							}
							else if (rate >= 1)
							{
								rate = 1;
							}
							Vector3 scale = new Vector3(rate, 1, 1);
							ConditionTexture.transform.localScale = scale;
                          
                        }
                        break;
                    case 3:
                        if (UserManager.Instance.GetGameCount() >= m_ballData.unlockCondition)
                        {

                            ConditionObject.SetActive(false);
                            UnLockObject.SetActive(true);
                        }
                        else
                        {
							// Same clamped ratio, using the number of games played.
							float rate = (float)UserManager.Instance.GetGameCount() / m_ballData.unlockCondition;
							if (rate <= 0)
							{
								rate = 0;
							
							}
							else if (rate >= 1)
							{
								rate = 1;
							}
							Vector3 scale = new Vector3(rate, 1, 1);
							ConditionTexture.transform.localScale = scale;
                      
                        }
                        break;
                    case 4:
                        if (UserManager.Instance.GetCoinSum() >= m_ballData.unlockCondition)
                        {
                            ConditionObject.SetActive(false);
                            UnLockObject.SetActive(true);
                        }
                        else
                        {
							// Same clamped ratio, using the total coins collected.
							float rate = (float)UserManager.Instance.GetCoinSum() / m_ballData.unlockCondition;
							if (rate <= 0)
							{
								rate = 0;
								
							}
							else if (rate >= 1)
							{
								rate = 1;
							}
							Vector3 scale = new Vector3(rate, 1, 1);
							ConditionTexture.transform.localScale = scale;
                        
                        }
                        break;
                    case 5:
                        if (UserManager.Instance.GetBestScore() >= m_ballData.unlockCondition)
                        {
                            ConditionObject.SetActive(false);
                            UnLockObject.SetActive(true);
                        }
                        else
                        {
							// Same clamped ratio, using the best score.
							float rate = (float)UserManager.Instance.GetBestScore() / m_ballData.unlockCondition;
							if (rate <= 0)
							{
								rate = 0;
								
							}
							else if (rate >= 1)
							{
								rate = 1;
							}
							Vector3 scale = new Vector3(rate, 1, 1);
							ConditionTexture.transform.localScale = scale;
                      
                        }
                        break;
                    case 6:

                        if (UserManager.Instance.GetBestCoin() >= m_ballData.unlockCondition)
                        {
                            ConditionObject.SetActive(false);
                            UnLockObject.SetActive(true);
                        }
                        else
                        {
							// Same clamped ratio, using the best coin count.
							float rate = (float)UserManager.Instance.GetBestCoin() / m_ballData.unlockCondition;
							if (rate <= 0)
							{
								rate = 0;
								
							}
							else if (rate >= 1)
							{
								rate = 1;
							}
							Vector3 scale = new Vector3(rate, 1, 1);
							ConditionTexture.transform.localScale = scale;
                       
                        }
                        break;
                    case 7:
                        if (UserManager.Instance.GetBestNoCoinScore() >= m_ballData.unlockCondition)
                        {
                            ConditionObject.SetActive(false);
                            UnLockObject.SetActive(true);
                        }
                        else
                        {
							// Same clamped ratio, using the best score made without coins.
							float rate = (float)UserManager.Instance.GetBestNoCoinScore() / m_ballData.unlockCondition;
							if (rate <= 0)
							{
								rate = 0;
								
							}
							else if (rate >= 1)
							{
								rate = 1;
							}
							Vector3 scale = new Vector3(rate, 1, 1);
							ConditionTexture.transform.localScale = scale;
                          
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        else
        {
            // Owned balls show in full color with their name, and all purchase and unlock widgets
            // are hidden.
            transform.Find("Gray").gameObject.SetActive(false);
            m_ballName.gameObject.SetActive(true);

            CoinObject.SetActive(false);
            ConditionObject.SetActive(false);
            UnLockObject.SetActive(false);

            m_ballName.text = m_ballData.ballName;
        }
    }

    public void OnClickBall()
    {
        // Forwards only this cell's index; the ball UI decides whether to select, buy or unlock
        // it.
        UIManager.Instance.GetBallUI().OnClickBall(ballIndex);
    }
    public void SetSelectImage(bool isSelect)
    {
        // Called by InitBall and presumably by the ball UI when the selection moves between cells.
        m_selectImage.SetActive(isSelect);
    }


}
