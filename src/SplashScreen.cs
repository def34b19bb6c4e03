/*
 * Plays a chain of splash screens. Start sets each TweenAlpha fade to m_fadeTime, and a coroutine
 * then fades the current screen out and the next one in, loading the scene named UI after the
 * last.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour 
{
	public TweenAlpha[]	m_splashScreens;
	public float		m_displayTime = 2.0f;
	public float		m_fadeTime = 0.5f;
	private int			m_splashIndex;
	private bool		m_shownAll;
	
	void Start () 
	{
		int currentRound =AutoSingletonManager<AppManager>.Instance.currentRound;
		m_splashIndex = 0;
		m_shownAll = false;
		for (int iCount = 0; iCount < m_splashScreens.Length; iCount++ )
		{
			m_splashScreens[iCount].duration = m_fadeTime;
		}
		StartCoroutine(SplashRoutine());
	}
	
	IEnumerator SplashRoutine()
	{
		while (m_splashIndex < m_splashScreens.Length)
		{
			// The wait is display time minus fade time: 2.0 and 0.5 give 1.5 s per screen.
			yield return new WaitForSeconds(m_displayTime - m_fadeTime);
			m_splashScreens[m_splashIndex].Play(false);
			if(m_splashIndex + 1 < m_splashScreens.Length)
			{
				m_splashScreens[m_splashIndex + 1].Play(true);
			}
			else
			{
				m_shownAll = true;
				Application.LoadLevel("UI");
			}
			m_splashIndex++;
		}
	}

	public void LoadGame()
	{
		if(m_shownAll)
		{
		}
	}
}
