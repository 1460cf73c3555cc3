// Stand-in for NGUI's UIProgressBar: value 0..1 shown by how much of the foreground widget is drawn
// (fillAmount of a sprite, else its drawn region from the left); alpha fades the bar's widgets.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    static public UIProgressBar current;

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public Transform thumb;

    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue != val)
            {
                mValue = val;
                ForceUpdate();
            }
        }
    }

    public float alpha
    {
        get
        {
            if (foregroundWidget != null) return foregroundWidget.alpha;
            if (backgroundWidget != null) return backgroundWidget.alpha;
            return 1f;
        }
        set
        {
            if (foregroundWidget != null) foregroundWidget.alpha = value;
            if (backgroundWidget != null) backgroundWidget.alpha = value;
            if (thumb != null)
            {
                UIWidget w = thumb.GetComponent<UIWidget>();
                if (w != null) w.alpha = value;
            }
        }
    }

    protected void Start() { ForceUpdate(); }

    public void ForceUpdate()
    {
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null) sprite.fillAmount = mValue;
        else if (foregroundWidget != null) foregroundWidget.drawRegion = new Vector4(0f, 0f, mValue, 1f);
    }
}
