/*
 * Drives a two-step ON/OFF slider for health bars, saved as the text "ON" or "OFF" in logic data.
 * Start shows the stored choice, and a missing value counts as ON. When the thumb is released on a
 * new value, GetTargetPart picks the step, the text is saved and the slider snaps to 0 or 1.
 */
using UnityEngine;
using GameEngine.SaveData;
using GameLogic.Framework;
using GameLogic.Settings;

public class SCR_HPBarSelection : MonoBehaviour 
{

    /// <summary>
    /// ON OFF的第几部分
    /// </summary>
    public int _goPart = 2;
    public GameObject _goThumb;
    private float m_fSaveValue;
    private UISlider m_goSlider;


    void Start ()
    {
        m_goSlider = GetComponent<UISlider>();

        m_fSaveValue = GetHPSetValue();
        m_goSlider.value = m_fSaveValue;
        UIEventListener.Get(_goThumb).onPress = PressSlider;
	}

    /// <summary>
    /// 滑动之后的变化
    /// </summary>
    private void PressSlider(GameObject go, bool bIsPress)
    {
        if (!bIsPress)
        {
            m_fSaveValue = GetHPSetValue();
            float fCurValue = m_goSlider.value;
            // Because this compares against the freshly read setting, an unmoved slider saves
            // nothing.
            if(fCurValue == m_fSaveValue)
            {
                return;
            }
            string sSaveData;
            float fTargetValue;
            GetCurPart(fCurValue, out sSaveData, out fTargetValue);
            CSSaveData.saveData("血条设置", sSaveData, "逻辑数据");
            m_goSlider.value = fTargetValue;
        }
    }

    void GetCurPart(float fCurValue, out string sSaveData, out float fTargetValue)
    {
        bool bIsDes = fCurValue < m_fSaveValue ? true : false;
        int iState = CSSystemSetting.f_instance.GetTargetPart(fCurValue, bIsDes, _goPart);
        switch (iState)
        {
            case 0:
                sSaveData = "OFF";
                fTargetValue = 0f;
                break;
            case 1:
                sSaveData = "ON";
                fTargetValue = 1f;
                break;
            default:
                sSaveData = "ON";
                fTargetValue = 1f;
                break;

        }
    }

    /// <summary>
    /// Only the exact text "ON", or nothing stored, gives 1; any other text gives 0.
    /// </summary>
    private int GetHPSetValue()
    {
        string s = I_Unity2Dll.RetClientDataInfo("血条设置");
        if (s == null || s == "")
        {
            s = "ON";
        }
        if (s == "ON")
        {
            return 1;
        }
        return 0;
    }
}
