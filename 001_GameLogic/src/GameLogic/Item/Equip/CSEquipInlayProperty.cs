/*
 * Sums the property bonuses of a hero's inlaid equipment. GetInlayPropertyData picks whose inlay
 * data to use, clears a static total table, and adds every equipment property into it by enum.
 * GetProperty then reads that table. Because the table is static, every instance reads the values
 * from the most recent GetInlayPropertyData call.
 */
using System.Collections.Generic;

using GameLogic.Config;
using GameLogic.InitData;
using UnityEngine;

using GameLogic.Framework;
using GameLogic.ConcretEntity.Character.Property;


namespace GameLogic.Item.Equip
{
    class CSEquipInlayProperty
    {
        /// <summary>
        /// 属性名字 映射枚举数据表
        /// </summary>
        private static Dictionary<string, EProperty> m_propertyEnumData;

        /// <summary>
        /// 英雄镶嵌装备属性的值数据
        /// </summary>
        private static Dictionary<EProperty, float> m_heroPropertyValueData;

        static CSEquipInlayProperty()
        {
            // Nine display names map to property enums; a name outside this table is logged and
            // skipped during summing.
            m_propertyEnumData=new Dictionary<string, EProperty>() ;

            m_heroPropertyValueData=new Dictionary<EProperty, float>() ;

            //初始化属性名字 映射枚举数据表
            m_propertyEnumData["生命"] = EProperty.eP_MaxHp;
            m_propertyEnumData["攻击力"] = EProperty.eP_ATK;
            m_propertyEnumData["物理暴击"] = EProperty.eP_PhyCrit;
            m_propertyEnumData["闪避"] = EProperty.eP_Avoid;
            m_propertyEnumData["攻击速度"] = EProperty.eP_AttackSpeed;
            m_propertyEnumData["移动速度"] = EProperty.eP_MoveSpeed;
            m_propertyEnumData["攻击距离"] = EProperty.eP_AttackRange;
            m_propertyEnumData["伤害范围"] = EProperty.eP_HurtRange;
            m_propertyEnumData["范围角度"] = EProperty.eP_HurtAngle;
        }

     
        public static CSEquipInlayProperty GetInlayPropertyData(string sHeroName)
        {
         
            //英雄镶嵌装备属性信息
			//读配表
            CSSoldierCfg heroData = CSSoldierCfg.GetData(sHeroName);
            // When this field is empty the hero's own inlay data is used; otherwise the inlay data
            // of the named soldier is used.
            string sPropertyFollowSoldier= heroData.f_sPropertyFollowSolider;
            //若有配置属性镶嵌数据则还是配置数据的人物英雄
            CSEquipInlayProperty heroInlayProperty = new CSEquipInlayProperty();
            if (sPropertyFollowSoldier.Length ==0)
            {
                sPropertyFollowSoldier = sHeroName;
            }
            Dictionary<int, string> dicEquipParts=CSInitHeroData.GetHeroEquipInlayMsg(sPropertyFollowSoldier);



            #region 镶嵌装备的属性
            // Cleared before the null check, so a hero without inlay data still leaves the totals
            // empty.
            m_heroPropertyValueData.Clear();
            if (dicEquipParts != null)
            {
                foreach (KeyValuePair<int, string> dicItem in dicEquipParts)
                {
                    CSEquipPropertyCfg equipPropertyInfo = CSEquipPropertyCfg.GetData(dicItem.Value);
                    // Equipment with no property row adds nothing.
                    if (equipPropertyInfo == null) continue;
                    Dictionary<string, float> dicEquipProperty = equipPropertyInfo.f_dictPrpperty;
                    foreach (KeyValuePair<string, float> dicItemProperty in dicEquipProperty)
                    {
                        if (!m_propertyEnumData.ContainsKey(dicItemProperty.Key))
                        {
                            Debug.LogError("没有【" + dicItemProperty.Key + "】属性");
                            continue;
                        }
                        EProperty ePro = m_propertyEnumData[dicItemProperty.Key];
                        // The same property from several items adds up: two items giving 10 and 5
                        // attack give 15.
                        if (!m_heroPropertyValueData.ContainsKey(ePro))
                        {
                            m_heroPropertyValueData[ePro] = dicItemProperty.Value;
                        }
                        else
                        {
                            m_heroPropertyValueData[ePro] += dicItemProperty.Value;
                        }
                    }
                }
                #endregion
                // The returned instance holds no data of its own; its values live in the static
                // table.
                return heroInlayProperty;
            }
            // Null means the chosen hero has no inlay data.
            return null;
        }

        /// <summary>
        /// 获取英雄镶嵌装备的指定属性值
        /// </summary>
        /// <param name="ePro">所要获取属性的类型</param>
        /// <returns>返回英雄镶嵌装备所得的指定属性值</returns>
		public float GetProperty(EProperty ePro)
		{
            // A property that no item gives reads as 0.
            if (m_heroPropertyValueData.ContainsKey(ePro))
            {
                return m_heroPropertyValueData[ePro];
            }
            return 0f;
		}
    }
}
