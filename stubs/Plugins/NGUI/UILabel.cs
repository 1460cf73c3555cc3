// Stand-in for NGUI's UILabel: a widget that keeps its text (and font size); nothing is rendered.
using UnityEngine;

public class UILabel : UIWidget
{
    public int fontSize = 16;
    [SerializeField] string mText = "";

    // As in NGUI, a null text is kept as "".
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
