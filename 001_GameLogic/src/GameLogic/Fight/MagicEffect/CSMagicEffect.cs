/*
 * Builds the ordered list of operations to run when one keyframe of one role's animation fires.
 * The constructor goes from the joined key to an effect tag through CSAniEventEffectCfg, from the
 * tag to operation names through CSEffectCfg, and from each name to an operation object in the
 * static registry. Init must fill that registry before any instance is built.
 */
using System.Collections.Generic;
using GameLogic.Fight.MagicOp;
using GameLogic.Config;
namespace GameLogic.Fight.MagicEffect
{
    class CSMagicEffect
    {
        public List<CSDoMOP> m_MOPList = new List<CSDoMOP>();
        public CSMagicEffect(string sRoleName, string sAniName, string sKeysName)
        {
            CSAniEventEffectCfg cfg = CSAniEventEffectCfg.GetData(sRoleName + sAniName + sKeysName);   //获得特效标签
            // Missing config at either step leaves m_MOPList empty rather than failing, and the
            // keyframe then does nothing.
            if (cfg == null)
                return;

            List<CSEffectCfg> lstEffect = CSEffectCfg.GetData(cfg.f_sMagicEffectName);                  //获得效果列表
            if (lstEffect == null)
                return;

            for (int i = 0; i < lstEffect.Count; i++)
            {
                // The indexer throws if a configured name was not registered in Init. The added
                // objects are the registry's own instances, so every effect that uses one name
                // runs the same object.
                m_MOPList.Add(m_MOP[lstEffect[i].f_sMOPName]);
            }
        }

       /// <summary>
       /// Holds one instance per operation name for the whole game, so any operation that keeps
       /// fields, such as a target list, shares them between all its users.
       /// </summary>
       private static Dictionary<string, CSDoMOP> m_MOP = new Dictionary<string, CSDoMOP>();
        public static void Init()
        {
            // Keys must match the sMOPName column text exactly.
            m_MOP["多子弹发射"] = new CSCreateParabolaBulletOP();
            m_MOP["伤害效果"] = new CSDoHurtMOP();
            m_MOP["创建单体子弹"] = new CSDoNormalBulletHurtOP();
            m_MOP["喷火伤害"] = new CSFlameMOP();
            m_MOP["冲锋"] = new CSChargeEffect();
            m_MOP["人间大炮加兵"] = new CSCatapultCharacterEffect();
            m_MOP["普通扇形群攻"] = new CSDoSectorHurtMOP();
            m_MOP["投石机左子弹"] = new CSMangonelLeftBulletMOP();
            m_MOP["投石机右子弹"] = new CSMangonelRightBulletMOP();
            m_MOP["单体子弹不上镗"] = new CSDirectLaunchBulletMOP();
            m_MOP["伸长天线"] = new CSComeHereMOP();
            m_MOP["手榴弹"] = new CSFireInTheHoleMOP();
            m_MOP["仙人掌转圈"] = new CSCircleMOP();
            m_MOP["人间大炮子弹"] = new CSStoneMOP();
            m_MOP["吞噬"] = new CSSwallowMOP();
            m_MOP["飓风"] = new CSTyphoonMOP();
            m_MOP["臭鸡蛋"] = new CSEggMOP();
            m_MOP["闪电"] = new CSLightingMOP();
            m_MOP["关键帧发射单体子弹"] = new CSDoAniBulletHurtOP();
            m_MOP["技能单体伤害"] = new CSDoSkillHurtMOP();

        }

    }
}
