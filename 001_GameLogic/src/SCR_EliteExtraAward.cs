/*
 * Init sets the count label to a fixed value and creates one common item icon under _goItem for a
 * fixed item name.
 */
using UnityEngine;
using GameLogic.Common.Icon;

public class SCR_EliteExtraAward : MonoBehaviour
{
    public GameObject _goItem;
    public UILabel _labelCount;

    public void Init()
    {
        _labelCount.text = "5";
        string sItemName = "小火龙灵魂石";
        GameObject goItem = CSCommonBaseItem.f_instance.CreateCommonBaseItem(_goItem.transform, 1f);
        CSCommonBaseItem.f_instance.InitCommonBaseItem(goItem, sItemName, true, true, 1f, 1f, 1);
    }
}
