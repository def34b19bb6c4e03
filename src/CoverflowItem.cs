/*
 * Scales a coverflow card by how far its horizontal offset, including its parent's offset, is from
 * zero. The cell width and shrink factor are read once in Start from the parent's
 * CoverflowViewController.
 */
using UnityEngine;

public class CoverflowItem : BoardItem {
    private Transform m_parent;
    private Vector3 m_scale;
    
    private float cellWidth;
    public float downScale = 0.4f;
    private CoverflowViewController hTable;
    
    public bool m_isDetailedCard = false;
    
    void Start() 
    {
        m_transform = transform;
        
        m_scale = Vector3.one;
        if (!m_isDetailedCard)
        {
            m_scale = Vector3.one * CAConstants.kMaxScale;
        }
        
        m_parent = m_transform.parent;        
        hTable = m_parent.GetComponent<CoverflowViewController>();
        cellWidth = hTable.cellWidth;
        downScale = hTable.downScale;
    }
    
    void Update() 
    {
        Vector3 pos = m_transform.localPosition + m_parent.localPosition;
    	float val = Mathf.Clamp(Mathf.Abs(pos.x), 0.0f, cellWidth);
    	// For example, with cellWidth 100 and downScale 0.3, x=50 gives (100-15)/100 = 0.85, and
    	// x=100 or farther stays at 0.7.
    	m_transform.localScale = (cellWidth - val * downScale) / cellWidth * m_scale;
    }
    
    void OnEnable()
    {
        collider.enabled = false;
        
        transform.localRotation = Quaternion.identity;
        
        CachePanels();
    }
}
