/*
 * Shows a splash sprite, fades it out after FadeOutDelay seconds, and loads NextSceneName once
 * SplashDelay seconds have passed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSplash : MonoBehaviour
{
	public string NextSceneName;
	public float SplashDelay = 2.0f;
	public float FadeOutDelay = 1.75f;
	public UI2DSprite sprite;
	private float m_updateTime;

	private void Awake()
	{
		m_updateTime = 0.0f;
	}

	private void Update()
	{
		if (m_updateTime > SplashDelay)
		{
			SceneManager.LoadScene(NextSceneName);
		}
		else
		{
			m_updateTime += Time.deltaTime;
			// Alpha falls linearly from 1 at FadeOutDelay to 0 at SplashDelay; with the defaults,
			// 1.875 s gives (2 - 1.875) * 4 = 0.5.
			if (FadeOutDelay < m_updateTime)
				SetAlpha((SplashDelay - m_updateTime) * (1/ (SplashDelay - FadeOutDelay)));
		}
	}

	private void SetAlpha(float a)
	{
		Color col = sprite.color;
		col.a = a;
		sprite.color = col;
	}
}
