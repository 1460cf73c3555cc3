// Stand-in for NGUI's UIPopupList: a drop-down of items; choosing one sets value, which runs onChange
// with UIPopupList.current set to the list.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    static public UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            mSelectedItem = value;
            if (mSelectedItem == null) return;
            if (current != this)
            {
                UIPopupList old = current;
                current = this;
                EventDelegate.Execute(onChange);
                current = old;
            }
        }
    }
}
