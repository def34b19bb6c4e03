// Stand-in for NGUI's UIGrid: lays its active children out in child order, one cell apart, in a row or a column,
// when enabled and again whenever repositionNow is set.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow;

    void OnEnable() { repositionNow = true; }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>Rows run right from the grid's origin, columns run down; z is kept.</summary>
    public void Reposition()
    {
        int cell = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            Vector3 pos = child.localPosition;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * cell, 0f, pos.z)
                : new Vector3(0f, -cellHeight * cell, pos.z);
            cell++;
        }
    }
}
