/*
 * Shows either a keep or a discard overlay (sprite plus label) on a card. SetState sets alphas at
 * once with no tween, while Toggle flips the state and runs a coroutine that fades the old overlay
 * out and the new one in. m_isKept and m_kdState are kept in step by both paths, and Toggle relies
 * on m_isKept to know which way to flip. Start copies m_animDuration into all six tweeners, so
 * later changes to the field do not reach them.
 */
using UnityEngine;
using System.Collections;

public class KeepDiscardAnimController : MonoBehaviour 
{
    /// <summary>
    /// kUnknown hides both overlays in SetState.
    /// </summary>
    public enum KeepDiscarState
    {
        kUnknown,
        kKeep,
        kDiscard
    }

	public float 		m_animDuration = 0.15f;
	public TweenAlpha	m_keepSpriteAlphaTweener;
	public TweenAlpha	m_keepLabelAlphaTweener;
	public TweenScale	m_keepSpriteScaleTweener;
	
	public TweenAlpha	m_discardSpriteAlphaTweener;
	public TweenAlpha	m_discardLabelAlphaTweener;
	public TweenScale	m_discardSpriteScaleTweener;
	public UITexture	m_discardCardTexture;
	public GameObject	m_eventCatcher;

	/// <summary>
	/// True only in the kKeep state; Toggle inverts it to pick the next state.
	/// </summary>
	private bool		m_isKept;
	private KeepDiscarState m_kdState;

	public KeepDiscarState KDState
	{
		get
		{
			return m_kdState;
		}
	}

	// Use this for initialization
	void Start () 
	{
		m_isKept = false;
		m_keepSpriteAlphaTweener.duration = m_animDuration;
		m_keepLabelAlphaTweener.duration = m_animDuration;
		m_keepSpriteScaleTweener.duration = m_animDuration;
		
		m_discardSpriteAlphaTweener.duration = m_animDuration;
		m_discardLabelAlphaTweener.duration = m_animDuration;
		m_discardSpriteScaleTweener.duration = m_animDuration;

		m_toggleRoutine = null;
	}

	public void SetState(KeepDiscarState state)
	{
		// This is the instant path, with no animation; it also resets m_isKept so the next Toggle
		// flips away from this state.
		UIWidget keepLabelWidget = m_keepLabelAlphaTweener.gameObject.GetComponent<UIWidget>();
		UIWidget keepSpriteWidget = m_keepSpriteAlphaTweener.gameObject.GetComponent<UIWidget>();

		UIWidget discardLabelWidget = m_discardLabelAlphaTweener.gameObject.GetComponent<UIWidget>();
		UIWidget discardSpriteWidget = m_discardSpriteAlphaTweener.gameObject.GetComponent<UIWidget>();
		switch(state)
		{
			case KeepDiscarState.kDiscard :
			{
				keepLabelWidget.alpha = 0;
				keepSpriteWidget.alpha = 0;
				
				discardLabelWidget.alpha = 1;
				discardSpriteWidget.alpha = 1;

				m_isKept = false;
				break;
			}
			case KeepDiscarState.kKeep :
			{
				keepLabelWidget.alpha = 1;
				keepSpriteWidget.alpha = 1;
				
				discardLabelWidget.alpha = 0;
				discardSpriteWidget.alpha = 0;
				m_isKept = true;
				break;
			}
			default :
			{
				keepLabelWidget.alpha = 0;
				keepSpriteWidget.alpha = 0;
				
				discardLabelWidget.alpha = 0;
				discardSpriteWidget.alpha = 0;
				
				m_isKept = false;
				break;
			}
		}
		m_kdState = state;
	}

	/// <summary>
	/// Only the RGB changes; each widget keeps its current alpha, so recolouring neither shows nor
	/// hides an overlay.
	/// </summary>
	public void SetColor(Color color)
	{
		UIWidget keepLabelWidget = m_keepLabelAlphaTweener.gameObject.GetComponent<UIWidget>();
		UIWidget keepSpriteWidget = m_keepSpriteAlphaTweener.gameObject.GetComponent<UIWidget>();
		
		UIWidget discardLabelWidget = m_discardLabelAlphaTweener.gameObject.GetComponent<UIWidget>();
		UIWidget discardSpriteWidget = m_discardSpriteAlphaTweener.gameObject.GetComponent<UIWidget>();
		
		keepLabelWidget.color = new Color(color.r , color.g , color.b , keepLabelWidget.alpha);
		keepSpriteWidget.color = new Color(color.r , color.g , color.b , keepSpriteWidget.alpha);
		
		discardLabelWidget.color = new Color(color.r , color.g , color.b , discardLabelWidget.alpha);
		discardSpriteWidget.color = new Color(color.r , color.g , color.b , discardSpriteWidget.alpha);
	}
	private Coroutine m_toggleRoutine;
	/// <summary>
	/// From kUnknown or kDiscard this goes to kKeep, and from kKeep to kDiscard. On an inactive
	/// object the state still changes, but no animation runs, because coroutines cannot start
	/// there.
	/// </summary>
	public void Toggle(GameObject go = null)
	{
		m_isKept = !m_isKept;

		if(m_isKept)
		{
			m_kdState = KeepDiscarState.kKeep;
		}
		else
		{
			m_kdState = KeepDiscarState.kDiscard;
		}
		if(gameObject.activeInHierarchy)
		{

			// Stopping the running sequence first keeps two fade sequences from interleaving on
			// the same tweeners.
			if(m_toggleRoutine != null)
			{
				StopCoroutine(m_toggleRoutine);
				m_toggleRoutine = null;
			}
			m_toggleRoutine = StartCoroutine(ToggleRoutine());
		}
	}
	
	/// <summary>
	/// Fades the other overlay out, waits m_animDuration, then fades this one in. The last wait
	/// covers that fade before the handle is cleared; at 0.15 s the whole sequence takes 0.3 s.
	/// </summary>
	IEnumerator ToggleRoutine()
	{
		if(m_isKept)
		{
			AnimateDiscardItems(false);
			
			yield return new WaitForSeconds(m_animDuration);
			AnimateKeepItems(true);
		}
		else
		{
			AnimateKeepItems(false);
			yield return new WaitForSeconds(m_animDuration);
			AnimateDiscardItems(true);
		}
		yield return new WaitForSeconds(m_animDuration);
		m_toggleRoutine = null;
	}
	private void AnimateKeepItems(bool isOn)
	{
		// The scale tween always plays forward; only the alpha tweens run in reverse when isOn is
		// false.
		m_keepSpriteScaleTweener.PlayForward();
		m_keepSpriteAlphaTweener.Play(isOn);
		m_keepLabelAlphaTweener.Play(isOn);
	}
	
	private void AnimateDiscardItems(bool isOn)
	{
		m_discardSpriteScaleTweener.PlayForward();
		m_discardSpriteAlphaTweener.Play(isOn);
		m_discardLabelAlphaTweener.Play(isOn);
	}
	
	private void ToggleDiscardCardSprite(bool isOn)
	{
		m_discardCardTexture.enabled = isOn;
	}
}
