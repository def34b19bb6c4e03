/*
 * Adds no behaviour to TweenTransform and only gives it a separate component type.
 */
using UnityEngine;

public class DBTweenReshuffle : TweenTransform {

}
