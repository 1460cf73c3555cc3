// Stand-in for NGUI's NGUITools: the helper the game calls (FindInParents) and the active check NGUI uses.
using UnityEngine;

static public class NGUITools
{
    // The component of type T on the object or the nearest parent that has one.
    static public T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        T comp = go.GetComponent<T>();
        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }
        return comp;
    }

    static public bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    static public bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }
}
