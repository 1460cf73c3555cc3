/*
 * Checks material counts for equipment crafting and relays the server result. EquipComplex looks
 * up the recipe rows for an item and sends the craft request only when the bag holds enough of
 * every material. The first shortfall logs the material and stops, and a missing recipe is logged
 * as an error. ReturnEquipComplex forwards the result flag to the view and shows the returned
 * message as a floating label.
 */
#region 命名空间引用

using System.Collections.Generic;
using GameLogic.InitData;
using GameLogic.Rpc;
using UnityEngine;
using GameLogic.Config;

using GameLogic.Framework;
#endregion 命名空间引用

namespace GameLogic.Item.Equip { 
/// <summary>
/// 材料合成
/// </summary>
public class CSEquipComplex
{


    /// <summary>
    /// key1为被合成装备名字，key2为需要的装备材料名字，val为需要材料数目
    /// </summary>
    private static Dictionary<string, Dictionary<string, int>> EquipComplexItemData = new Dictionary<string,Dictionary<string,int>>();
    
    /// <summary>
    /// key为 装备材料，val为能合成的装备名字列表
    /// </summary>
    private static Dictionary<string, List<string>> ItemCanComplexEquipData = new Dictionary<string, List<string>>();

    /// <summary>
    /// key为装备，val为需要的材料列表
    /// </summary>
    private static Dictionary<string, List<string>> HeroNeedItemData = new Dictionary<string, List<string>>();

    /// <summary>
    /// 判断材料是否可以被合成
    /// </summary>
    /// <param name="sItemName"> 装备材料名字</param>
    public static bool bIsItemCanInlay(string sItemName)
    {
        // True when some recipe of the loaded crafting table (CSEquipComplexCfg) lists this material.
        foreach (List<CSEquipComplexCfg> lstItemNeed in CSEquipComplexCfg.GetEquipComplexData().Values)
        {
            // Scans every recipe list on each call and stops at the first match.
            if (lstItemNeed.Exists(cfg => cfg.f_sItemName == sItemName))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 开始合成
    /// </summary>
    /// <param name="sEquipName">所要合成的装备名字</param>
    public static void EquipComplex(string sEquipName)
    {
        List<CSEquipComplexCfg> equipComplexCfg = CSEquipComplexCfg.GetData(sEquipName);
        if (equipComplexCfg!=null)
        {
            for (int i = 0; i < equipComplexCfg.Count; i++)
            {
                string itemName = equipComplexCfg[i].f_sItemName;
                int itemCount= equipComplexCfg[i].f_uItemCount;
                // Example: a row that needs 3 of a material with 2 in the bag stops here, and
                // nothing is sent.
                int bagItemCount = CSInitHeroData.GetBagItemCount(itemName);
                if (bagItemCount<itemCount)
                {
                    Debug.Log(itemName + "材料不足");
                    return;
                }
            }
            // Reached only after every recipe row has passed the bag check.
            CSGac2GasShellCall.EquipComplex(sEquipName);
        }
        else
        {
            Debug.LogError("装备合成配置表EquipComplex中不存在此装备合成");
        }


    }

    /// <summary>
    /// 那合成装备的网络返回函数
    /// </summary>
    /// <param name="bIsSuc"> 合成是否成功</param>
    public static void ReturnEquipComplex(bool bIsSuc, string sMsg)
    {
        CSDll2Unity.RetEquipComplexRes(bIsSuc);
        // The success flag is also passed to the label, together with a fixed position and fixed
        // timing arguments.
        CSShowWaveLabel.ShowWaveLabel(sMsg, Vector3.zero,bIsSuc,1f,true);
    }
    }
}
