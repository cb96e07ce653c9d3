/*
 * Runs one segment of a moving tunnel. While running, it slides toward -z with accelerating speed
 * and recycles itself 24 units beyond a named sibling once its hurdle anchor passes z -5, spawning
 * a fresh random hurdle each time. When the spawned hurdle passes z -1, it is destroyed and a
 * point is scored, unless the continue flag is set; in that case only the flag is cleared.
 * Acceleration pauses while the result or continue UI is shown.
 */
using UnityEngine;

public class Octagon : MonoBehaviour {
	public GameObject[] Hurdles;
	public int OxtagonNumber;
	public int ResetOxtagonNumber;
	private float m_speedForce = -0.0001f;
	private GameObject m_hurdleOxtagon;
	private GameObject m_hurdleInstance;
	private GameObject m_resetPositionOxtagon;
	private Score m_score;
	private float m_speed;
	private bool m_isStop = true;
	public bool isMains;
	private Vector3 m_originPosition;
	// Use this for initialization
	private void Start () {
		m_score = FindObjectOfType<Score>();
		m_hurdleOxtagon = transform.Find("HurdleOxtagon").gameObject;
		m_resetPositionOxtagon = transform.parent.Find("Oxtagon" + ResetOxtagonNumber.ToString()).gameObject;
		m_originPosition = transform.localPosition;
		// Start already spawns the first hurdle, so m_hurdleInstance is set before Go starts any
		// motion.
		reset ();
	}

	private void FixedUpdate ()
	{
		if(m_isStop)
		{
			return;
		}
		transform.position += new Vector3(0,0,m_speed);
		if(!UIManager.Instance.GetResultUIActive() && !UIManager.Instance.GetContinueUIActive())
		{
			// Until the speed reaches -0.3 per step, it gains -0.135 per second of deltaTime; past
			// that point, only the small fixed m_speedForce is added each step.
			if(m_speed > -0.3f)
				m_speed += -0.135f * Time.deltaTime;
			else
			{
				m_speed += m_speedForce;
			}
		}
		if(m_hurdleOxtagon.transform.position.z < -5.0f)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, m_resetPositionOxtagon.transform.position.z + 24.0f);
			reset();
		}
		if(null != m_hurdleInstance)
		{
			if(m_hurdleInstance.transform.position.z < -1.0f)
			{
				Destroy(m_hurdleInstance.gameObject);
				m_hurdleInstance = null;
				if(!UserManager.Instance.IsContinue)
				{
					m_score.IncreaseScore();
				}
				else
				{
					UserManager.Instance.IsContinue = false;
				}
			}
		}
	}

	private void reset()
	{
		// 장애물 리셋
		int randomValue = Random.Range(0, Hurdles.Length);
		// Below a score of 5, only the first four hurdle prefabs can be chosen.
		if(m_score.GetScore() < 5)
		{
			randomValue = Random.Range(0, 4);
		}
		else if(m_score.GetScore() < 10)
		{
			if (randomValue > 5)
			{
				randomValue = Random.Range(0, Hurdles.Length);
			}
		}
		GameObject instanceObject = Hurdles[randomValue];
		Coin coin = instanceObject.GetComponent<Coin>();
		coin.SetCoin();
		m_hurdleInstance = Instantiate(instanceObject, m_hurdleOxtagon.transform.position, instanceObject.transform.rotation);
		m_hurdleInstance.transform.parent = m_hurdleOxtagon.transform;
		MeshRenderer[] meshRenderers = m_hurdleInstance.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer meshRender in meshRenderers )
		{
			meshRender.material = m_hurdleOxtagon.GetComponent<MeshRenderer>().material;
		}
		transform.Rotate(0,0,45 * Random.Range(0, 8));
	}

	public void Stop()
	{
		m_isStop = true;
	}
	public void Go()
	{
		m_isStop = false;
	}

	public void OctagonReset()
	{
		m_speed = 0;
		transform.localPosition = m_originPosition;
	}
}
