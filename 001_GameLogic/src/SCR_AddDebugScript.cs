/*
 * A debug object that survives scene loads and that SCR_Dll2Unity shows or hides through
 * SetToolsCameraAliveEvent; it starts hidden. Its enabled state sets a static flag, read through
 * f_bShowObjAndMagicValue, and turns SCR_SetCurMagicValue and SCR_SetPopulationText on or off to
 * match.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_AddDebugScript : MonoBehaviour
{

    public bool _bisOpenInspectAniKeyXml = true;

    public bool _bisShowObjAndMagicValue; //是否显示魔法值和英雄状态，true是正确状态，false用于关闭

    private static bool m_bisShowObjAndMagicValue;
    
    

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        SCR_Dll2Unity.SetToolsCameraAliveEvent += SetToolsCameraAlive;

        // OnEnable and OnDisable overwrite this inspector value, so after start-up the flag
        // follows whether this object is active.
        m_bisShowObjAndMagicValue = _bisShowObjAndMagicValue;
    }

    void Start()
    {
        // Hiding the object triggers OnDisable, so the flag stays false until the event enables
        // the object again.
        SetToolsCameraAlive(false);
    }

    /// <summary>
    /// 工具相机是否可用
    /// </summary>
    /// <param name="bIsOpenTestMode"></param>
    void SetToolsCameraAlive(bool bIsOpenTestMode)
    {
        gameObject.SetActive(bIsOpenTestMode);
    }

    public static bool f_bShowObjAndMagicValue
    {
        get { return m_bisShowObjAndMagicValue; }
    }

    void OnEnable()
    {
        m_bisShowObjAndMagicValue = true;
        SCR_SetCurMagicValue.SetObjAlive(m_bisShowObjAndMagicValue);
        SCR_SetPopulationText.SetObjAlive(m_bisShowObjAndMagicValue);
    }

    void OnDisable()
    {
        m_bisShowObjAndMagicValue = false;
        SCR_SetCurMagicValue.SetObjAlive(m_bisShowObjAndMagicValue);
        SCR_SetPopulationText.SetObjAlive(m_bisShowObjAndMagicValue);
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event no longer targets this destroyed object.
        SCR_Dll2Unity.SetToolsCameraAliveEvent -= SetToolsCameraAlive;
    }

}
