// Stand-in for NGUI's UIRoot: the top of a UI hierarchy, listed while enabled, with a fixed virtual size (the
// stand-in does not scale the hierarchy: one UI unit is one screen pixel).
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    static UIRoot() { EngineHost.ResetHooks.Add(() => list.Clear()); }

    public static List<UIRoot> list = new List<UIRoot>();

    public int manualWidth = 1280;
    public int manualHeight = 720;

    public int activeHeight { get { return manualHeight; } }

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }
}
