// Stand-in for NGUI's UICamera: no raycasts; NGUIHost plays its part and keeps these statics as UICamera would
// while an event is delivered. The component marks the camera that NGUIHost reports as currentCamera.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static UICamera()
    {
        EngineHost.ResetHooks.Add(() =>
        {
            lastEventPosition = lastTouchPosition = Vector2.zero;
            currentTouchID = -100;
            currentCamera = null;
            lastHit = default(RaycastHit);
            touchCount = 0;
        });
    }

    public static Vector2 lastEventPosition { get; internal set; }
    public static Vector2 lastTouchPosition { get; internal set; }
    public static int currentTouchID { get; internal set; } = -100;
    public static Camera currentCamera { get; internal set; }
    public static RaycastHit lastHit { get; internal set; }
    public static int touchCount { get; internal set; }
}
