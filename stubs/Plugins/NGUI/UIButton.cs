// Stand-in for NGUI's UIButton: a clickable widget. isEnabled turns its collider (so its taps) on and off;
// its sprite shows normalSprite, pressedSprite while pressed, disabledSprite when disabled; a click runs onClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    static public UIButton current;

    public GameObject tweenTarget;
    public string pressedSprite;
    public string disabledSprite;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    string mNormalSprite;
    State mState = State.Normal;
    UISprite mSprite;
    bool mInitDone = false;

    void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mSprite = tweenTarget.GetComponent<UISprite>();
        if (mSprite != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = mSprite.spriteName;
    }

    protected void Awake() { if (!mInitDone) OnInit(); }

    protected void OnEnable()
    {
        if (!mInitDone) OnInit();
        SetState(isEnabled ? State.Normal : State.Disabled);
    }

    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col != null && col.enabled;
        }
        set
        {
            if (isEnabled != value)
            {
                Collider col = GetComponent<Collider>();
                if (col != null)
                {
                    col.enabled = value;
                    SetState(value ? State.Normal : State.Disabled);
                }
                else enabled = value;
            }
        }
    }

    public string normalSprite
    {
        get
        {
            if (!mInitDone) OnInit();
            return mNormalSprite;
        }
        set
        {
            if (!mInitDone) OnInit();
            mNormalSprite = value;
            if (mState == State.Normal) SetSprite(value);
        }
    }

    /// <summary>
    /// NGUI also tints tweenTarget toward a colour for each state and has a hover sprite, while
    /// here a state only swaps the sprite, and Hover leaves it as it is.
    /// </summary>
    public void SetState(State state)
    {
        if (!mInitDone) OnInit();
        mState = state;
        if (state == State.Normal) SetSprite(mNormalSprite);
        else if (state == State.Pressed) SetSprite(pressedSprite);
        else if (state == State.Disabled) SetSprite(disabledSprite);
    }

    void SetSprite(string sp)
    {
        if (mSprite != null && !string.IsNullOrEmpty(sp) && mSprite.spriteName != sp) mSprite.spriteName = sp;
    }

    protected void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal);
    }

    protected void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
