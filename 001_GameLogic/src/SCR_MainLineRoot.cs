/*
 * Holds the main line UI root as a static instance set in Awake, along with a cached transform. It
 * exposes the player info toggle and the parent used for popup windows.
 */
using UnityEngine;

public class SCR_MainLineRoot : MonoBehaviour
{
    public GameObject   _goMainlineMenu;
    public GameObject   _goMainlineWnd;
    public GameObject   _goPlayerInfo;

    private static SCR_MainLineRoot ms_instance  = null;
    public static SCR_MainLineRoot f_instance
    {
        get
        {
            return ms_instance;
        }
    }

    private Transform    m_transfrom     = null;
    public Transform f_transfrom
    {
        get
        {
            return m_transfrom;
        }
    }

    void Awake()
    {
        ms_instance = this;
        m_transfrom = transform;
    }

    public void SetPlayerInfoActive(bool bActive)
    {
        _goPlayerInfo.SetActive(bActive);
    }

    /// <summary>
    /// Prefers the object tagged PVP, so windows open inside the PVP view when it exists; otherwise
    /// it falls back to the object tagged UIRoot.
    /// </summary>
    public Transform GetTransformParent()
    {
        GameObject pvpObj = GameObject.FindGameObjectWithTag("PVP");
        if(pvpObj)
        {
            return pvpObj.transform;
        }

        return GameObject.FindGameObjectWithTag("UIRoot").transform;
    }
}
