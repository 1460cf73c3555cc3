// Stand-in for NGUI's UIRoot: the top of the interface; scales itself so that activeHeight UI units fill the
// screen's height (2 / activeHeight, for a GUI camera of orthographic size 1).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling { PixelPerfect, FixedSize, FixedSizeOnMobiles }

    public Scaling scalingStyle = Scaling.PixelPerfect;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;

    // FixedSizeOnMobiles is fixed only on phones; this host is not one.
    public int activeHeight
    {
        get
        {
            if (scalingStyle == Scaling.FixedSize) return manualHeight;
            int height = Mathf.Max(2, Screen.height);
            if (height < minimumHeight) return minimumHeight;
            if (height > maximumHeight) return maximumHeight;
            return height;
        }
    }

    // UI units per screen pixel.
    public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

    public float GetPixelSizeAdjustment(int height)
    {
        height = Mathf.Max(2, height);
        if (scalingStyle == Scaling.FixedSize) return (float)manualHeight / height;
        if (height < minimumHeight) return (float)minimumHeight / height;
        if (height > maximumHeight) return (float)maximumHeight / height;
        return 1f;
    }

    protected void Start() { Update(); }

    protected void Update()
    {
        float size = 2f / activeHeight;
        Vector3 ls = transform.localScale;
        if (ls.x != size || ls.y != size || ls.z != size) transform.localScale = new Vector3(size, size, size);
    }
}
