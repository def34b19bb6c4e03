// Stand-in for NGUI's UIInput: a text field whose value the scripts and the host (typing) set; it shows the value
// on its label when it has one.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public UILabel label;

    [SerializeField] string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            if (label != null) label.text = mValue;
        }
    }
}
