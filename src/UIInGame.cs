/*
 * Shows a three-second countdown before play. SetWait activates the panel, restarts the timer and
 * optionally starts the music. Update then counts down, starts every Octagon, hides the panel, and
 * enables ball dust and gravity.
 */
using UnityEngine;

public class UIInGame : MonoBehaviour {
	private UILabel m_countLabel;
	private float m_waitTime = 3.0f;
	public bool isStop = false;
	// Use this for initialization
	private void Start () {
		m_countLabel = transform.Find("Count").GetComponent<UILabel>();
	}

	public void SetWait()
	{
		gameObject.SetActive(true);
		m_waitTime = 3.0f;
		isStop = true;

		if(UserManager.Instance.BGSound)
			SoundManager.Instance.BGM.Play();
	}
	private void Update()
	{
		if(isStop)
		{
			if(0 >= m_waitTime)
			{
				m_countLabel.text = string.Empty;
				Octagon [] octagonList = FindObjectsOfType<Octagon>();
				foreach(Octagon octagon in octagonList)
				{
					octagon.Go();
				}
				gameObject.SetActive(false);
                UIManager.Instance.SetBallDust(true);
                UIManager.Instance.SetBallGravity();
                isStop = false;
                return;
			}
			m_waitTime -= Time.deltaTime;
			// The label shows the truncated time plus one, so 2.4 seconds left reads 3.
			m_countLabel.text = string.Format("{0}", (int)m_waitTime + 1);
		}
	}
}
