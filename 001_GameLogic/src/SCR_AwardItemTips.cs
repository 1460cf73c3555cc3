/*
 * Fills an item tooltip with the display name and description from the item config. It shows the
 * item's icon through a common base item clone parented under the inspector-assigned object,
 * scaled by the "物品Tips" config value.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common.Icon;

public class SCR_AwardItemTips : MonoBehaviour
{
    //set in NGUI inspector
    public UILabel _itemName;
    public UILabel _itemDesc;
    public GameObject _goCommonBaseItemParent;  //CommonBaseItem预制

    private GameObject m_commonBaseItemObj; //CommonBaseItem预制clone

    public void Init(string sItemName)
    {
        _itemName.text = CSBaseItemCfg.GetData(sItemName).f_sDisPlayName;
        _itemDesc.text = CSBaseItemCfg.GetData(sItemName).f_sItemDes;

        //代码创建commonBaseItem预制clone,初始化物品信息
        float SacleValue = CSBaseScaleValueCfg.GetData("物品Tips").f_fItemScale;
        Transform transParent = _goCommonBaseItemParent.transform;
        // The clone is created on the first Init only. Later calls reuse it and just re-initialise
        // it for the new item.
        if (m_commonBaseItemObj == null)
        {
            m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(transParent, SacleValue);
        }
        CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, sItemName, false, true, 1.0f, 1.0f, 1);
    }
}
