/*
 * Fades alpha toward a target with a per-frame ease. OnUpdate ignores the tween factor: each call
 * moves m_thumbInterp a fixed fraction of the remaining gap toward 1. With a fraction of 0.2 the
 * steps give 0.2, 0.36 and 0.488.
 */
using UnityEngine;

public class DBTweenAlphaByEaseFactor : TweenAlpha {

	private float m_thumbInterp;

	/// <summary>
	/// Tween the value
	/// </summary>
	public static DBTweenAlphaByEaseFactor Begin (GameObject go, float duration, float alpha)
	{
		DBTweenAlphaByEaseFactor comp = UITweener.Begin<DBTweenAlphaByEaseFactor>(go, duration);
		// Starts from the current alpha, so a fade can be retargeted mid-way.
		comp.from = comp.value;
		comp.to = alpha;
		
		comp.m_thumbInterp = 0f;
		
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	protected override void OnUpdate (float factor, bool isFinished) 
    {
    	m_thumbInterp = Mathf.Lerp(m_thumbInterp, 1.0f, CAConstants.kThumbsUpEaseFactor);
		value = Mathf.Lerp(from, to, m_thumbInterp);
    }
}
