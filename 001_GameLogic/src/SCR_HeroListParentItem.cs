/*
 * Switches a list row between its summoned and unsummoned child objects, keeping exactly one
 * active, and returns the object the flag selects.
 */
using UnityEngine;

public class SCR_HeroListParentItem : MonoBehaviour
{
    public GameObject _goSummon;

    public GameObject _goUnSummon;

    public void SetShowChildren(bool bChildState)
    {
        _goSummon.SetActive(bChildState);
        _goUnSummon.SetActive(!bChildState);
    }

    public GameObject GetShowChildren(bool bChildState)
    {
        if (bChildState) return _goSummon;
        return _goUnSummon;
    }


}
