/*
 * Animates a card from a source to a destination with NGUI tweens by adding a TweenPosition and a
 * TweenRotation to the card, both running for the same duration. Each tween's finish callback
 * settles the card in its final state and destroys that tween component, so repeated throws do not
 * leave tweens behind. Fading adds a TweenAlpha whose finish destroys the whole card object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/************************************************************************************/
//                                  CardThrowController.cs
/// Controls the charecter's throwing card animation
/************************************************************************************/
public class CardThrowController : MonoBehaviour
{

    /************************************************************************************/
    //									Start() 
    /// Called from unity right before frame 1
    /************************************************************************************/
    private void Start()
    {

    }

    /// <summary>  
    /// Throws a card from this object's position to the destination,
    /// with one clockwise turn, making it visible first.
    /// </summary>
    public void ThrowCard(GameObject card, Vector3 destination, float duration)
    {
        ThrowCard(card, transform.position, destination, 1, duration, true, true);
    }

    /// <summary>  
    /// Moves a card.
    /// </summary>
    public void ThrowCard(GameObject card, Vector3 source, Vector3 destination, int rotationCount, float duration, bool isClockwise, bool isInvisible)
    {
        // The card jumps to the source before tweening, so it never animates in from wherever it
        // last was.
        card.transform.position = source;

        // Only set visible if I have to, I don't want to lose the other card parameters.
        if (isInvisible)
        {
            // Only the panel alpha is changed, which leaves the card's other settings as they are.
            UIPanel panel = card.GetComponent<UIPanel>();
			if (null != panel)
			{
				panel.alpha = 1f;
			}
			else
			{
				DebugUtility.Log("CTC: Expected panel for visibility!!");
			}
        }

        TweenPosition position = card.AddComponent<TweenPosition>();
        position.from = source;
        position.to = destination;
        position.duration = duration;
        position.worldSpace = true;

        // NGUI finds this callback by its name string and fills its parameters by position, so
        // renaming ThrowPositionCallback or reordering its parameters breaks this binding.
        EventDelegate pscb = new EventDelegate(this, "ThrowPositionCallback");
        pscb.parameters[0].value = position;
        pscb.parameters[1].value = destination;

        position.SetOnFinished(pscb);

        TweenRotation rotation = card.AddComponent<TweenRotation>();

        // The sign picks the direction; for example, two clockwise turns give -720 degrees on z.
        float rotationGoal = (isClockwise) ? (-(rotationCount * 360f)) : (rotationCount * 360f);

        rotation.to = new Vector3(0, 0, rotationGoal);
        rotation.duration = duration;
        rotation.SetOnFinished(delegate { ThrowRotationCallback(rotation); });
    }

    public void DissolveCard(GameObject card, float duration)
    {
        TweenAlpha alpha = card.AddComponent<TweenAlpha>();
        alpha.to = 0f;
        alpha.duration = duration;

        alpha.SetOnFinished(delegate { DissolveCallback(alpha); });
    }

    /// <summary>  
    /// Post position tween. 
    /// </summary>
    private void ThrowPositionCallback(TweenPosition tp, Vector3 destination)
    {
        // Setting the position exactly to the destination makes the card end there, and destroying
        // the tween keeps it from piling up over later throws.
        tp.transform.position = destination;
        Destroy(tp);
    }

    /// <summary>  
    /// Resolves card rotation.
    /// </summary>
    private void ThrowRotationCallback(TweenRotation tr)
    {
        // The card always ends unrotated, however many turns it made.
        tr.transform.rotation = Quaternion.identity;
        Destroy(tr);
    }

    private void DissolveCallback(TweenAlpha ta)
    {
        // This removes the whole card, not just the alpha tween.
        Destroy(ta.gameObject);
    }


}
