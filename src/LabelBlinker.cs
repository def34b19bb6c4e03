/*
 * Makes a countdown label blink once the app's remaining time drops to 90 seconds or less. Update
 * polls the remaining time and starts BlinkRoutine. The routine turns the label red and adds a
 * TweenScale. It then alternates the on and off handlers until Update clears m_doAnimate at zero
 * seconds, and finally ResetLabel restores the label.
 */
using UnityEngine;
using System.Collections;

public class LabelBlinker : MonoBehaviour
{
	public float m_blinkOnTime = 0.8f;
	public float m_blinkOffTime = 0.2f;

	UILabel		m_label;
	Coroutine	m_blinkRoutine;
	TweenScale	m_scaleTween;
	bool		m_doAnimate;

	// Use this for initialization
	void Start ()
	{
		m_label = gameObject.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (null != m_label)
		{
			// Read every frame; 30 * 3 gives a threshold of 90 seconds.
			int totalRemainingSeconds = AutoSingletonManager<AppManager>.Instance.remainingTimeInSecs;
			// m_blinkRoutine is never set back to null, so each component starts blinking at most
			// once.
			if (m_blinkRoutine == null)
			{
				if (totalRemainingSeconds <= 30 * 3)
				{
					m_doAnimate = true;
					m_blinkRoutine = StartCoroutine("BlinkRoutine");
				}
			}
			else
			{
				if (totalRemainingSeconds <= 0)
				{
					m_doAnimate = false;
				}
			}
		}
	}

	IEnumerator BlinkRoutine()
	{
		DebugUtility.Log("Start Blinking ****");
		m_label.color = Color.red;
		m_scaleTween = gameObject.AddComponent<TweenScale>();
		m_scaleTween.from = Vector3.one;
		m_scaleTween.to = Vector3.one * 1.15f;

		// The flag is checked only after a full on/off cycle, so with the defaults the label may
		// keep blinking up to 1.0 seconds after time reaches zero.
		while (m_doAnimate)
		{
			BlinkOnHandler();
			yield return new WaitForSeconds(m_blinkOnTime);

			BlinkOffHandler();
			yield return new WaitForSeconds(m_blinkOffTime);
		}

		ResetLabel();
	}

	void BlinkOnHandler()
	{
		DebugUtility.Log("BlinkOnHandler");
		m_label.enabled = true;
		m_scaleTween.Play();
	}

	void BlinkOffHandler()
	{
		DebugUtility.Log("BlinkOffHandler");
		m_label.enabled = false;
		// The scale and tween are reset while hidden, so the next on phase grows again from
		// Vector3.one.
		transform.localScale = Vector3.one;
		m_scaleTween.ResetToBeginning();
	}

	void ResetLabel()
	{
		if(null != m_scaleTween)
		{
			Destroy(m_scaleTween);
			m_scaleTween = null;
		}

		m_label.enabled = true;
		m_label.color = Color.white;
		m_label.transform.localScale = Vector3.one;
	}
}
