/*
 * Starts a z rotation tween and unwraps the angles so the turn takes the shorter way round.
 */
using UnityEngine;

public class DBTweenRotation : TweenPosition 
{

	/// <summary>
	/// Tween the value.
	/// </summary>

	static public TweenRotation Begin (GameObject go, float duration, Quaternion rot)
	{
	    TweenRotation comp = TweenRotation.Begin(go, duration, rot);

	    if(comp.from.z - comp.to.z > 180.0f) {
	        // From 350 to 10, the gap of 340 makes the target 370, so the turn is +20 instead of
	        // -340.
	        comp.to.z += 360.0f;
	    }
	    else if(comp.from.z - comp.to.z < -180.0f) {
	        comp.from.z += 360.0f;
	    }

		return comp;
	}
}
