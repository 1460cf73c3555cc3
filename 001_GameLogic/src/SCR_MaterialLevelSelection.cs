/*
 * Drives a three-step material-quality slider that snaps to 0, 0.5 or 1 for low, middle and high.
 * Start shows the current global material level. When the thumb is released on a changed value,
 * GetTargetPart picks the step. A new level is stored in CSMultiLevelMatEffect.f_CurMaterialLevel
 * and saved in pre-login data, and only then is the automatic FPS stat stopped.
 */
using UnityEngine;
using GameLogic.Config.MultiLevelMatEffect;
using GameLogic.Scene.BattleScene;
using GameLogic.Settings;
using GameLogic.Config;

public class SCR_MaterialLevelSelection : MonoBehaviour 
{
    public int _goPart = 3;
    public GameObject _goThumb;     //用户焦点物件
    private float m_fSaveValue;     //游戏数据
    private UISlider m_goSlider;    //记录UISlider组件


    void Start() 
    {
        m_goSlider = GetComponent<UISlider>();

        m_fSaveValue = GetMaterialSetValue();
        m_goSlider.value = m_fSaveValue;
        UIEventListener.Get(_goThumb).onPress = PressSlider;
    }

    void PressSlider(GameObject go, bool bIsPress)
    {
        if (!bIsPress)
        {
            // Re-reading the global level on release means a value equal to the current level
            // saves nothing.
            m_fSaveValue = GetMaterialSetValue();
            float fCurValue = m_goSlider.value;
            if (fCurValue == m_fSaveValue)
            {
                return;
            }
            float fTargetValue = 0;
            GetCurPart(fCurValue, out fTargetValue);
            m_goSlider.value = fTargetValue;
        }
    }

    void GetCurPart(float fCurValue, out float fTargetValue)
    {
        // GetTargetPart receives the value, whether it moved down from the stored value, and the
        // step count of 3.
        bool bIsDes = fCurValue < m_fSaveValue ? true : false;
        int iState = CSSystemSetting.f_instance.GetTargetPart(fCurValue, bIsDes, _goPart);
        EMaterialLevel eMaterialLevel = EMaterialLevel.eML_High;
        switch (iState)
        {
            case 2:
                eMaterialLevel = EMaterialLevel.eML_High;
                fTargetValue = 1f;
                break;
            case 1:
                eMaterialLevel = EMaterialLevel.eML_Middle;
                fTargetValue = 0.5f;
                break;
            case 0:
                eMaterialLevel = EMaterialLevel.eML_Low;
                fTargetValue = 0f;
                break;
            default:
                fTargetValue = 1f;
                break;

        }

        // Saving and stopping the FPS stat happen only when the chosen level differs from the
        // current one.
        if (!eMaterialLevel.Equals(CSMultiLevelMatEffect.f_CurMaterialLevel))
        {
            CSMultiLevelMatEffect.f_CurMaterialLevel = eMaterialLevel;
            GameEngine.SaveData.CSSaveData.saveData("材质等级", (int)eMaterialLevel, "登录前数据");
            CSStatFPS.CloseAutoStatFPS();
        }
    }

    /// <summary>
    /// High maps to 1, middle to 0.5 and low to 0.
    /// </summary>
    private float GetMaterialSetValue()
    {
        float fTargetValue = 0f;
        switch(CSMultiLevelMatEffect.f_CurMaterialLevel)
        {
            case EMaterialLevel.eML_High :
                fTargetValue = 1f;
                break;
            case EMaterialLevel.eML_Middle :
                fTargetValue = 0.5f;
                break;
            case EMaterialLevel.eML_Low :
                fTargetValue = 0f;
                break;
        }
        return fTargetValue;
    }
}
