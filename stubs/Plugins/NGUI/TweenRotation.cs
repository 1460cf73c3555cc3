// Stand-in for NGUI's TweenRotation: tweens the local rotation between the Euler angles `from` and `to`.
using UnityEngine;

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(NGUIMath.Lerp(from.x, to.x, factor), NGUIMath.Lerp(from.y, to.y, factor), NGUIMath.Lerp(from.z, to.z, factor)));
    }
}
