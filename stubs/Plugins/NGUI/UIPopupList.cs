// Stand-in for NGUI's UIPopupList: a drop-down of items; choosing one sets value, which runs onChange
// with UIPopupList.current set to the list. A tap on the list opens its items (a child "Drop-down List" holding
// one object a item, named and labelled by its text); a tap on an item selects it and closes the list.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    static public UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mSelectedItem;
    GameObject mChild;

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

    public bool isOpen { get { return mChild != null; } }

    protected void OnClick()
    {
        if (mChild != null) { Close(); return; }
        mChild = new GameObject("Drop-down List");
        mChild.transform.parent = transform;
        foreach (string item in items)
        {
            GameObject go = new GameObject(item);
            go.transform.parent = mChild.transform;
            go.AddComponent<BoxCollider>();
            go.AddComponent<UILabel>().text = item;
            UIEventListener.Get(go).onClick = OnItemClick;
        }
    }

    void OnItemClick(GameObject go)
    {
        value = go.name;
        Close();
    }

    public void Close()
    {
        if (mChild != null) Destroy(mChild);
        mChild = null;
    }
}
