/*
 * Lets the player choose a logic update level from four popup labels and reports it as 0 to 3
 * through I_Unity2Dll. Start fills the labels and selects the one matching the stored client
 * setting. It registers OnChange only after that, so the initial selection is not reported.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_LogicLevelSelection : MonoBehaviour 
{
    private enum ELogicLevel
    {
        eLL_Full = 0,
        eLL_High = 1,
        eLL_Mid = 2,
        eLL_Low = 3
    }

    void Start()
    {
        UIPopupList Tmep = GetComponent<UIPopupList>();
        Tmep.items.Clear();
        Tmep.items.Add("全(每次update)");
        Tmep.items.Add("高(50%update)");
        Tmep.items.Add("中(25%update)");
        Tmep.items.Add("低(12.5%update)");
        Tmep.value = GetLogicLevel();
        EventDelegate.Add(Tmep.onChange, OnChange);
    }

    private void OnChange()
    {
        string str = UIPopupList.current.value;
        // Every label has a case in the switch, so this starting value is always replaced, and
        // unknown text gives Full.
        ELogicLevel eLL = ELogicLevel.eLL_High;
        switch (str)
        {
            case "全(每次update)":
                eLL = ELogicLevel.eLL_Full;
                break;
            case "高(50%update)":
                eLL = ELogicLevel.eLL_High;
                break;
            case "中(25%update)":
                eLL = ELogicLevel.eLL_Mid;
                break;
            case "低(12.5%update)":
                eLL = ELogicLevel.eLL_Low;
                break;
            default:
                eLL = ELogicLevel.eLL_Full;
                break;
        }
        I_Unity2Dll.OnLogicLevelChanged((int)eLL);
    }

    private string GetLogicLevel()
    {
        string str = I_Unity2Dll.RetClientDataInfo("运算精度设置");
        int n;
        if (str != null && str != "")
        {
            n = int.Parse(str);
        }
        else
        {
            // With no stored setting, the level starts as Full (0). Stored numbers above 3 also
            // show as Full, and non-numeric text makes int.Parse throw.
            n = 0;
        }
        ELogicLevel eLL = (ELogicLevel)n;
        string sSel = "";
        switch (eLL)
        {
            case ELogicLevel.eLL_Full:
                sSel = "全(每次update)";
                break;
            case ELogicLevel.eLL_High:
                sSel = "高(50%update)";
                break;
            case ELogicLevel.eLL_Mid:
                sSel = "中(25%update)";
                break;
            case ELogicLevel.eLL_Low:
                sSel = "低(12.5%update)";
                break;
            default:
                sSel = "全(每次update)";
                break;
        }
        return sSel;
    }
}
