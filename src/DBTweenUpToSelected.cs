/*
 * Lifts a card to a selected pose in two phases. Over the first 75% of progress it moves from its
 * captured start position to the target's position. After that, it brings the card to the top of
 * the depth order, then settles from the target toward a resting point between the card's
 * unselected position and the target. Scale and rotation interpolate over the whole run.
 */
using UnityEngine;

public class DBTweenUpToSelected : TweenTransform {

    private CardItem m_cardItem;

    private Transform   m_Trans;
	private Vector3 	m_Pos;
	private Quaternion 	m_Rot;
	private Vector3		m_Scale;
	private float progressHighPoint = 0.75f;

    void Awake()
    {
        // The GameObject must carry a CardItem, because OnUpdate uses it without a check.
        m_cardItem = gameObject.GetComponent<CardItem>();
    }

	/// <summary>
	/// Tween the value.
	/// </summary>

	static public DBTweenUpToSelected Begin(GameObject go, float duration, Transform to)
	{
		return Begin(go, duration, null, to);
	}

	/// <summary>
	/// Tween the value.
	/// </summary>

	static public DBTweenUpToSelected Begin(GameObject go, float duration, Transform from, Transform to)
	{
		DBTweenUpToSelected comp = UITweener.Begin<DBTweenUpToSelected>(go, duration);
		comp.from = from;
		comp.to = to;
		comp.m_Trans = null; // the start pose is read again on the first update
		
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	protected override void OnUpdate (float factor, bool isFinished)
    {
    	if(m_Trans == null)
    	{
    		m_Trans	= transform;
			m_Pos	= m_Trans.localPosition;
			m_Rot	= m_Trans.localRotation;
			m_Scale	= m_Trans.localScale;
    	}
    	
    	// At factor 0.5 the first phase is 0.5 / 0.75 ≈ 0.67 done. At factor 0.9 the second phase
    	// gives (0.9 - 0.75) / 0.25 = 0.6.
    	float interp = factor / progressHighPoint;
    	Vector3 fromPos = m_Pos;
    	Vector3 toPos	= to.localPosition;
    	
    	if(factor > progressHighPoint)
    	{
            // The IsAtTop check keeps BringCardToTop to a single call on the frames after the
            // threshold.
            if(!m_cardItem.IsAtTop())
            {
            	m_cardItem.m_cardViewController.BringCardToTop(m_cardItem);
            }
            
    		fromPos 			= to.localPosition;
    		toPos 				= Vector3.Lerp(m_cardItem.m_unselectedPosition, to.localPosition, CAConstants.kRestingInterp);
    		interp              = (factor - progressHighPoint) / (1.0f - progressHighPoint);
    		
    	}
    	
		m_Trans.localPosition	= Vector3.Lerp(fromPos, toPos, interp);
		// A linear blend from the captured start scale, independent of the two-phase position.
		m_Trans.localScale 		= m_Scale * (1 - factor) + to.localScale * factor;
		m_Trans.localRotation	= Quaternion.Slerp(m_Rot, to.rotation, factor);
    }

}
