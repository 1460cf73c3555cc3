/*
 * Shows one item-info tip at a time. CreateItemTips first closes any open tip through DestroyTips,
 * returns early for three named items, and picks an offset from the item's position. It then
 * creates the "ItemTips" prefab under the given transform and passes the name to its
 * SCR_AwardItemTips component. The static field holds the live tip, so DestroyTips can close it
 * from anywhere.
 */
using UnityEngine;
using System;
using GameLogic.Common;


/// <summary>
/// Desc:物品信息提示预设
/// </summary>
class CSItemTips
{
    static private GameObject ms_goTips; //物品信息提示预设

    /// <summary>
    /// 创建物品信息提示
    /// </summary>
    static public void CreateItemTips(Transform transform, Vector3 vecPos, string sItemName)
    {
        // This runs before the early return, so asking for a tip on an excluded name still closes
        // the tip that was open.
        DestroyTips();

        //金钱、经验、钻石不显示提示
        if (sItemName == "金钱" || sItemName == "经验" || sItemName == "钻石")
        {
            return;
        }

        //根据物品位置调整提示的位置，避免超出屏幕
        Vector3 vecOffset = Vector3.zero;
        // vecPos only selects the offset; the tip sits at that offset from the parent's origin.
        // For example, vecPos (-350, 150) gives an offset of (300, -200), while (0, 0) gives no
        // offset.
        if (vecPos.x < -300f)
        {
            vecOffset += Vector3.right * 300f;
        }
        if (vecPos.y > 100f)
        {
            vecOffset += Vector3.down * 200f;
        }

        ms_goTips = CSPrefabMgr.CreateGameObject("ItemTips");
        // Assigning transform.parent keeps the world transform, so local scale and position are
        // set again afterwards.
        ms_goTips.transform.parent = transform;
        ms_goTips.transform.localScale = Vector3.one;
        ms_goTips.transform.localPosition = vecOffset;

        SCR_AwardItemTips itemTips = ms_goTips.GetComponent<SCR_AwardItemTips>();
        itemTips.Init(sItemName);
    }

    /// <summary>
    /// 销毁物品信息提示
    /// </summary>
    static public void DestroyTips()
    {
        // Unity's bool conversion also treats an already destroyed object as false. The field is
        // cleared so later checks see no tip.
        if (ms_goTips)
        {
            UnityEngine.Object.Destroy(ms_goTips);
            ms_goTips = null;
        }
    }
}
