using UnityEngine;

/// <summary>
/// Score text in the world that tilts with the device and plays an animation on each point.
/// </summary>
public class Score : MonoBehaviour {
	private TextMesh m_textMesh;
	private int m_score;
	private Animator m_animator;
	private bool m_isNeedRotate = false;
	// Use this for initialization
	void Start () {
		m_animator = gameObject.GetComponent<Animator>();
		m_textMesh = gameObject.GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_isNeedRotate)
		{

		}
	}

	private void rotate()
	{
		var dir = new Vector3(Input.acceleration.x, Input.acceleration.y, 0);
		// Clears the rotation before applying the tilt, so tilts do not add up.
		transform.rotation = Quaternion.identity;
		// Signed angle between the device gravity vector and down, offset by 22.5 degrees.
		transform.Rotate(0,0,Vector3.Angle(dir, Vector3.down) * (Input.acceleration.x < 0 ? -1 : 1) - 22.5f);
	}

	public void IncreaseScore()
	{
		m_score++;
		m_textMesh.text = m_score.ToString();
		m_isNeedRotate = true;
		rotate();
		m_animator.Play("Score_Appear");

		if(UserManager.Instance.EffectSound)
			SoundManager.Instance.Pyramid.Play();
	}

	public int GetScore()
	{
		return m_score;
	}

	/// <summary>
	/// Only the number is cleared; the text keeps its old value until the next point.
	/// </summary>
	public void ResetScore()
	{
		m_score = 0;
	}
}
