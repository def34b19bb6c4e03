// Plumbing of the NGUI stand-in (no NGUI counterpart): the example and tests deliver touches to a UI object here,
// as UICamera would after a raycast hit it. It keeps UICamera's statics current and sends NGUI's messages to the
// object (SendMessage, so UIEventListener, UIButton, UIScrollView and any script on it react). Inactive objects
// and disabled colliders get nothing, like a raycast; an object without a collider is still reached.
using UnityEngine;

public static class NGUIHost
{
    const float DragStep = 100f;   // the longest OnDrag delta: a short swipe arrives whole, as NGUI's first delta does
    static GameObject s_pressed;

    static NGUIHost() { EngineHost.ResetHooks.Add(() => s_pressed = null); }

    /// <summary>Touch down (true) or up (false) on the object; a held object hears its release even if it lost its collider.</summary>
    public static void Press(GameObject go, bool pressed)
    {
        if (!Reachable(go) && !(!pressed && go != null && s_pressed == go)) return;
        if (pressed) { Begin(go); Send(go, "OnPress", true); }
        else Release(go, false);
    }

    /// <summary>A tap: down, up, then OnClick while the touch is still counted.</summary>
    public static void Click(GameObject go)
    {
        if (!Reachable(go)) return;
        Begin(go);
        Send(go, "OnPress", true);
        Release(go, true);
    }

    /// <summary>A drag by delta (screen pixels) in a few steps; a full press-drag-release unless the object is held.</summary>
    public static void Drag(GameObject go, Vector2 delta)
    {
        if (!Reachable(go)) return;
        bool held = s_pressed == go;
        if (!held) { Begin(go); MovePointer(); Send(go, "OnPress", true); }
        Send(go, "OnDragStart", null);
        float length = Mathf.Sqrt(delta.x * delta.x + delta.y * delta.y);
        int steps = Mathf.Max(1, (int)System.Math.Ceiling(length / DragStep));
        Vector2 step = new Vector2(delta.x / steps, delta.y / steps);
        for (int i = 0; i < steps && go.activeInHierarchy; i++)
        {
            Vector2 p = UICamera.lastEventPosition;
            UICamera.lastEventPosition = UICamera.lastTouchPosition = new Vector2(p.x + step.x, p.y + step.y);
            MovePointer();
            Send(go, "OnDrag", step);
        }
        Send(go, "OnDragEnd", null);
        if (!held) Release(go, false);
    }

    // the mouse pointer follows a drag, unless a finger is down: then the touch keeps its own position
    static void MovePointer()
    {
        if (Input.touchCount == 0) Input.s_mousePosition = new Vector3(UICamera.lastEventPosition.x, UICamera.lastEventPosition.y, 0f);
    }

    static bool Reachable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider col = go.GetComponent<Collider>();
        return col == null || col.enabled;
    }

    // touch down: the event position is the object's screen position
    static void Begin(GameObject go)
    {
        Camera cam = CurrentCamera();
        Vector3 screen = cam.WorldToScreenPoint(go.transform.position);
        UICamera.currentCamera = cam;
        UICamera.lastEventPosition = UICamera.lastTouchPosition = new Vector2(screen.x, screen.y);
        UICamera.currentTouchID = 0;
        UICamera.touchCount = 1;
        RaycastHit hit = new RaycastHit();
        hit.collider = go.GetComponent<Collider>();
        hit.point = go.transform.position;
        UICamera.lastHit = hit;
        s_pressed = go;
    }

    static void Release(GameObject go, bool click)
    {
        UICamera.touchCount = 1;
        Send(go, "OnPress", false);
        if (click) Send(go, "OnClick", null);
        UICamera.touchCount = 0;
        if (s_pressed == go) s_pressed = null;
    }

    static void Send(GameObject go, string message, object value)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
    }

    // the camera of the scene's UICamera, else the scene's camera; a plain one is made for a scene without any
    static Camera CurrentCamera()
    {
        UICamera ui = (UICamera)Object.FindObjectOfType(typeof(UICamera));
        Camera cam = ui != null ? ui.GetComponent<Camera>() : Camera.main;
        if (cam != null) return cam;
        GameObject go = ui != null ? ui.gameObject : new GameObject("UI Camera");
        if (ui == null) go.AddComponent<UICamera>();
        return go.AddComponent<Camera>();
    }
}
