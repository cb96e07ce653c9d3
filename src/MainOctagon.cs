/*
 * Moves an octagon segment along z while it is running, with a per-step speed that grows more
 * negative each physics step. Once its hurdle child passes behind z -5, the segment is moved 24
 * units beyond a named sibling. Go and Stop toggle the motion, and OctagonReset returns the
 * segment to its start.
 */
using UnityEngine;

public class MainOctagon : MonoBehaviour {
	public int OxtagonNumber;
	public int ResetOxtagonNumber;
	private GameObject m_hurdleOxtagon;
	private GameObject m_resetPositionOxtagon;
	private float m_speed;
	private Vector3 m_originPosition;
	private bool m_isStop = true;
	// Use this for initialization
	private void Start () {
		m_hurdleOxtagon = transform.Find("NewOxtagon3/HurdleOxtagon").gameObject;
		m_resetPositionOxtagon = transform.parent.Find("Oxtagon" + ResetOxtagonNumber.ToString()).gameObject;
		m_originPosition = transform.localPosition;
	}

	private void FixedUpdate ()
	{
		if(m_isStop)
		{
			return;
		}
		transform.position += new Vector3(0,0,m_speed);
		// The speed is in units per step and gains -0.135 per second of deltaTime, so the segment
		// keeps accelerating toward -z.
		m_speed += -0.135f * Time.deltaTime;
		if(m_hurdleOxtagon.transform.position.z < -5.0f)
		{
			// The segment is placed 24 units beyond the sibling named by ResetOxtagonNumber, which
			// chains the segments into a repeating loop.
			transform.position = new Vector3(transform.position.x, transform.position.y, m_resetPositionOxtagon.transform.position.z + 24.0f);
		}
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
