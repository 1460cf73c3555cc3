namespace GameLogic.InitData
{
    /// <summary>
    /// Item types of the bag, as BaseItemCfg 物品类型 and the server number them; CSBagItemData
    /// keeps the bag by these. Types 3 and 6 carry the shard frame (SCR_CommonBaseItem).
    /// </summary>
    public enum EBagItemType
    {
        e_Consumables = 1,  // 消耗品（经验道具等，可使用）
        e_EquipStone = 2,   // 装备
        e_Fragment = 3,     // 灵魂石碎片
        e_RuneLight = 4,    // 光明符文（可镶嵌）
        e_RuneCurse = 5,    // 诅咒符文
        e_Material = 6,     // 材料
        e_Skill = 7,        // 战斗技能道具
    }

    /// <summary>
    /// Tabs of the bag window, in button order (SCR_MenuBtnMgr passes the button index).
    /// </summary>
    public enum EBagListType
    {
        e_All = 0,
        e_EquipStone = 1,
        e_Fragment = 2,
        e_Rune = 3,
        e_Consumables = 4,
    }

    /// <summary>
    /// Bag item types as the bag detail panel reads them.
    /// </summary>
    public class CSBagEnum
    {
        public enum ItemType
        {
            TagEnumUsingable = EBagItemType.e_Consumables,
        }
    }

    /// <summary>
    /// Bag types read as plain ints by CSBagItemData.GetBagItem.
    /// </summary>
    public static class EBagType
    {
        public const int ebt_Skill = (int)EBagItemType.e_Skill;
    }

    /// <summary>
    /// Shop goods, by the bag item type they go into.
    /// </summary>
    public enum eShopType
    {
        eShopType_Propertxy = EBagItemType.e_Skill,  // 技能道具
    }
}
