/*
 * Returns from coverflow to card view on a tap: a press arms m_dropCoverflow, any drag disarms it,
 * and a release while armed calls InvokeSwitchToCardView.
 */
using UnityEngine;


public class CoverflowTouchCatcher : MonoBehaviour {

    private bool m_dropCoverflow;
    public CoverflowViewController m_cfViewController;
	// Use this for initialization
	void Start () 
    {
        m_dropCoverflow = false;          
        UIWidget widget = gameObject.GetComponent<UIWidget>();

	    UIRoot root = UIRoot.list[0];
	    // The widget is sized to the UI root's manual width and active height, so presses anywhere
	    // on it reach this component.
	    widget.width = root.manualWidth;
	    widget.height = root.activeHeight;
	}
    
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            m_dropCoverflow = true;        
        }        
        else
        {
            if (m_dropCoverflow)
            {
                m_cfViewController.InvokeSwitchToCardView();
            }

            m_dropCoverflow = false;
        }
    }

    void OnDrag(Vector2 delta)
    {
        // don't show at all during drag
        m_dropCoverflow = false;
    }
	
}
