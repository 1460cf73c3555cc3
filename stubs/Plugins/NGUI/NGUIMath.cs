// Stand-in for NGUI's NGUIMath: pivot offsets, the spring maths of scroll views, and widget bounds.
using UnityEngine;

static public class NGUIMath
{
    static public float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }

    // (0,0) is bottom-left, (1,1) top-right.
    static public Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = Vector2.zero;
        if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
        if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
        else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
        return v;
    }

    // Share of the way a spring of this strength covers in deltaTime, stepped per millisecond.
    static public float SpringLerp(float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        deltaTime = 0.001f * strength;
        float cumulative = 0f;
        for (int i = 0; i < ms; ++i) cumulative = Lerp(cumulative, 1f, deltaTime);
        return cumulative;
    }

    static public float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    static public Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime));
    }

    // Distance covered by a velocity that dampens over deltaTime; the velocity is reduced in place.
    static public Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
    {
        if (deltaTime > 1f) deltaTime = 1f;
        float dampeningFactor = 1f - strength * 0.001f;
        int ms = Mathf.RoundToInt(deltaTime * 1000f);
        float totalDampening = (float)System.Math.Pow(dampeningFactor, ms);
        Vector3 vTotal = velocity * ((totalDampening - 1f) / (float)System.Math.Log(dampeningFactor));
        velocity = velocity * totalDampening;
        return vTotal * 0.06f;
    }

    // Min and max corner of the widgets under root (inactive ones too if considerInactive), in relativeTo's space.
    static public bool CalculateRelativeWidgetBounds(Transform relativeTo, Transform root, bool considerInactive, out Vector3 min, out Vector3 max)
    {
        min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
        max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
        // NGUI's version returns a Bounds (zero-sized at the origin when no widget is found),
        // while this stub returns whether a widget was found and gives the two corners through out
        // parameters.
        bool found = AddBounds(relativeTo, root, considerInactive, ref min, ref max);
        if (!found) min = max = Vector3.zero;
        return found;
    }

    static bool AddBounds(Transform relativeTo, Transform t, bool considerInactive, ref Vector3 min, ref Vector3 max)
    {
        if (!considerInactive && !t.gameObject.activeSelf) return false;
        bool found = false;
        UIWidget w = t.GetComponent<UIWidget>();
        // NGUI bounds a clipping UIPanel below the root by its clip region, while this stub always
        // adds the corners of each widget it reaches.
        if (w != null && (considerInactive || w.enabled))
        {
            Vector4 d = w.localRect;
            Vector3[] corners = { new Vector3(d.x, d.y, 0f), new Vector3(d.x, d.w, 0f), new Vector3(d.z, d.w, 0f), new Vector3(d.z, d.y, 0f) };
            foreach (Vector3 c in corners)
            {
                Vector3 v = relativeTo.InverseTransformPoint(t.TransformPoint(c));
                min = new Vector3(System.Math.Min(min.x, v.x), System.Math.Min(min.y, v.y), System.Math.Min(min.z, v.z));
                max = new Vector3(System.Math.Max(max.x, v.x), System.Math.Max(max.y, v.y), System.Math.Max(max.z, v.z));
            }
            found = true;
        }
        for (int i = 0; i < t.childCount; ++i)
            found |= AddBounds(relativeTo, t.GetChild(i), considerInactive, ref min, ref max);
        return found;
    }
}
