// Stand-in for NGUI's UITexture: a widget that shows a whole texture (kept in mainTexture; nothing is drawn).
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;

    public override Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}
