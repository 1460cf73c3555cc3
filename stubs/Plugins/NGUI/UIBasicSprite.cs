// Stand-in for NGUI's UIBasicSprite: the base of UISprite and UITexture: flip and fill amount.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
    public enum Flip { Nothing, Horizontally, Vertically, Both }

    public Flip flip = Flip.Nothing;
    [SerializeField] float mFillAmount = 1f;

    // Share of a filled sprite that is shown, 0 to 1.
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
