// Stand-in for NGUI's UIInput: a text field. It keeps its value and shows it in its label
// (the label's first text is the hint shown while the value is empty; a password shows as stars); a new value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }

    static public UIInput current;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    string mDefaultText = "";
    bool mDoInit = true;

    protected void Start() { Init(); }

    void Init()
    {
        if (mDoInit && label != null)
        {
            mDoInit = false;
            mDefaultText = label.text;
        }
    }


    public string value
    {
        get
        {
            if (mDoInit) Init();
            return mValue;
        }
        set
        {
            if (mDoInit) Init();
            if (value == null) value = "";
            if (mValue != value)
            {
                mValue = value;
                UpdateLabel();
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    public void UpdateLabel()
    {
        if (label == null) return;
        if (string.IsNullOrEmpty(mValue)) label.text = mDefaultText;
        else label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
    }
}
