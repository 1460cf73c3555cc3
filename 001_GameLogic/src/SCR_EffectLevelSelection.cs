/*
 * Drives a three-step effect-quality slider that snaps to 0, 0.5 or 1 for low, middle and high.
 * Start shows the current global level. When the thumb is released on a changed value,
 * CSSystemSetting.GetTargetPart resolves it into a step. A new level is then stored globally and
 * saved in pre-login data, the automatic FPS stat is stopped and loaded effect prefab data is
 * cleared.
 */
using UnityEngine;
using GameLogic.Config.MultiLevelMatEffect;
using GameLogic.Scene.BattleScene;
using GameLogic.Settings;
using GameLogic.Config;
using GameLogic.Load;

public class SCR_EffectLevelSelection : MonoBehaviour 
{
    public int _goPart = 3;
    public GameObject _goThumb;     //用户焦点物件
    private float m_fSaveValue;     //游戏数据
    private UISlider m_goSlider;    //记录UISlider组件


    void Start() 
    {
        m_goSlider = GetComponent<UISlider>();

        m_fSaveValue = GetEffectSetValue();
        m_goSlider.value = m_fSaveValue;
        UIEventListener.Get(_goThumb).onPress = PressSlider;
    }

    void PressSlider(GameObject go, bool bIsPress)
    {
        if (!bIsPress)
        {
            // The stored value is re-read from the global level on every release, so a slider left
            // at the current level returns here and saves nothing.
            m_fSaveValue = GetEffectSetValue();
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
        // step count.
        bool bIsDes = fCurValue < m_fSaveValue ? true : false;
        int iState = CSSystemSetting.f_instance.GetTargetPart(fCurValue, bIsDes, _goPart);
        EEffectComplexLevel eECL = EEffectComplexLevel.eECL_Middle;
        switch (iState)
        { 
            case 0:
                eECL = EEffectComplexLevel.eECL_Low;
                fTargetValue = 0f;
                break;
            case 1:
                eECL = EEffectComplexLevel.eECL_Middle;
                fTargetValue = 0.5f;
                break;
            case 2:
                eECL = EEffectComplexLevel.eECL_High;
                fTargetValue = 1f;
                break;
            default:
                fTargetValue = 1f;
                break;

        }

        // Saving and clearing happen only when the level actually changes, so snapping back to the
        // same step costs nothing.
        if (!eECL.Equals(CSMultiLevelMatEffect.f_CurEffectComplexLevel))
        {
            CSMultiLevelMatEffect.f_CurEffectComplexLevel = eECL;
            GameEngine.SaveData.CSSaveData.saveData("特效等级", (int)eECL, "登录前数据");
            CSStatFPS.CloseAutoStatFPS();
            CSPrefabCfg.ClearLoadedEffectPrefabData();
        }
    }

    /// <summary>
    /// High maps to 1, middle to 0.5 and low to 0, matching the snap points above.
    /// </summary>
    private float GetEffectSetValue()
    {
        float fTargetValue = 0f;
        switch(CSMultiLevelMatEffect.f_CurEffectComplexLevel)
        {
            case EEffectComplexLevel.eECL_High :
                fTargetValue = 1f;
                break;
            case EEffectComplexLevel.eECL_Middle :
                fTargetValue = 0.5f;
                break;
            case EEffectComplexLevel.eECL_Low :
                fTargetValue = 0f;
                break;
        }
        return fTargetValue;
    }

}
