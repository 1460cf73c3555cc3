/*
 * Drives a two-step shadow slider whose setting is stored as an integer, 0 or 1, under its setting
 * key. Start shows the stored value, and nothing stored counts as 0. When the thumb is released on
 * a changed value, GetTargetPart resolves it, the result is saved in logic data and the slider
 * snaps to 0 or 1.
 */
using UnityEngine;
using GameEngine.SaveData;
using GameLogic.Scene.BattleScene;

public class SCR_ShadowSelection : MonoBehaviour 
{

    public int _goPart = 2;
    public GameObject _goThumb;     //用户焦点物件
    private float m_fSaveValue;     //游戏数据
    private UISlider m_goSlider;    //记录UISlider组件


    void Start() 
    {
        m_goSlider = GetComponent<UISlider>();

        m_fSaveValue = GetShadowSet();
        m_goSlider.value = m_fSaveValue;
        UIEventListener.Get(_goThumb).onPress = PressSlider;
    }

    void PressSlider(GameObject go, bool bIsPress)
    {
        if (!bIsPress)
        {
            m_fSaveValue = GetShadowSet();
            float fCurValue = m_goSlider.value;
            // Because this compares against the freshly read setting, an unmoved slider saves
            // nothing.
            if (fCurValue == m_fSaveValue)
            {
                return;
            }
            int uSaveData = 0;
            float fTargetValue;
            GetCurPart(fCurValue, out uSaveData, out fTargetValue);
            CSSaveData.saveData("阴影设置", uSaveData, "逻辑数据");
            m_goSlider.value = fTargetValue;
        }
    }
    void GetCurPart(float fCurValue, out int uSaveData, out float fTargetValue)
    {
        bool bIsDes = fCurValue < m_fSaveValue ? true : false;
        int iState = GameLogic.Settings.CSSystemSetting.f_instance.GetTargetPart(fCurValue, bIsDes, _goPart);
        switch (iState)
        {
            case 0:
                uSaveData = 0;
                fTargetValue = 0f;
                break;
            case 1:
                uSaveData = 1;
                fTargetValue = 1f;
                break;
            default:
                uSaveData = 0;
                fTargetValue = 1f;
                break;

        }
    }


    /// <summary>
    /// The stored integer becomes the slider value directly, so 1 shows as on and 0 as off.
    /// Non-numeric text makes int.Parse throw.
    /// </summary>
    private int GetShadowSet()
    {
        string s = GameLogic.Framework.I_Unity2Dll.RetClientDataInfo("阴影设置");
        int n;
        if (s != null && s != "")
        {
            n = int.Parse(s);
        }
        else
        {
            n = 0;
        }
        return n;
    }
}
