/*
 * Moves and scales a transform between two reference transforms with the same per-frame ease as
 * the alpha tween. It reads the endpoints live on every update, so moving them redirects the
 * motion.
 */
using UnityEngine;

public class DBTweenByEaseFactor : TweenTransform {

	private float m_thumbInterp;

	/// <summary>
	/// Tween the value.
	/// </summary>

	static public DBTweenByEaseFactor Begin(GameObject go, float duration, Transform from, Transform to)
	{
		DBTweenByEaseFactor comp = UITweener.Begin<DBTweenByEaseFactor>(go, duration);
		comp.from = from;
		comp.to = to;
		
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
		transform.localPosition = Vector3.Lerp(from.localPosition, to.localPosition, m_thumbInterp);
		transform.localScale 	= Vector3.Lerp(from.localScale, to.localScale, m_thumbInterp);
		
		if(Mathf.Approximately(m_thumbInterp, 1.0f))
		{
			// Once the ease has reached 1, zeroing the duration lets the tweener finish instead of
			// running for its full time.
			duration = 0.0f;
		}
    }

}
