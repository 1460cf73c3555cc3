/*
 * Stores particle-effect configuration, where each named effect owns a list of child effects and
 * each child has a level and a particle count. Callers build a CSEffectData, attach children with
 * AddChild, then register it with AddEffectData in a static dictionary keyed by the main name.
 * GetData and GetParticleNumByLevel read from that dictionary and throw KeyNotFoundException for a
 * name that was never registered. The static effect path is a fixed prefix shared by all effects.
 */
using System.Collections.Generic;
using GameLogic.Framework;

namespace GameLogic.Config
{
    //用于表示Effect的整体配置信息
    class CSEffectData
    {
        private const string m_sEffectPath = "Prefabs/Effect/ParticleEffect/";      //特效路径，一旦改变，只需改这个地方
        private string m_sMainEffectName;       //Effect总体配置名

        private List<CSChildEffectData> m_lstChildEffect = new List<CSChildEffectData>();//内部子特效列表


        public CSEffectData(string sMainName)
        {
            m_sMainEffectName = sMainName;
        }

        //获取特效整体配置名.
        public string f_sMainEffectName
        {
            get { return m_sMainEffectName; }
        }

        public void AddChild(CSChildEffectData childEffect)
        {
            m_lstChildEffect.Add(childEffect);
        }

        public static void AddEffectData(CSEffectData effect)
        {
            // Registering a second effect with the same main name replaces the first rather than
            // throwing or merging children.
            ms_dicEffectData[effect.f_sMainEffectName] = effect;
        }
        /// <summary>
        /// Returns the live list, so items a caller adds or removes change this effect's stored
        /// children.
        /// </summary>
        public List<CSChildEffectData> f_ChildEffect
        {
            get { return m_lstChildEffect; }
        }

        /// <summary>
        /// 获取Effect数据
        /// </summary>
        public static CSEffectData GetData(string sName)
        {
            // Unlike most lookups here, an unknown name throws KeyNotFoundException instead of
            // returning null.
            return ms_dicEffectData[sName];
        }

        /// <summary>
        /// Sums particle counts of only those children whose level equals eLevel. For example,
        /// children (High, 10), (Low, 5), (High, 3) give 13 for High, 5 for Low, and 0 for a level
        /// no child has.
        /// </summary>
        public static int GetParticleNumByLevel(string sMainName, EEffectLevel eLevel)
        {
            CSEffectData effect = ms_dicEffectData[sMainName];

            List<CSChildEffectData>list = effect.f_ChildEffect;
            int sum = 0;
            for (int i = 0; i < list.Count; i++)
            {
                EEffectLevel effectLevel = list[i].f_eChildEffectLevel;
                if (effectLevel == eLevel)
                {
                    int particleNum = list[i].f_nChildEffectParticle;
                    sum += particleNum;
                }
            }
            return sum;
        }

        public static string f_sEffectPath
        {
            get { return m_sEffectPath; }
        }

        //静态，用于存放所有CSEffectData.
        static Dictionary<string, CSEffectData> ms_dicEffectData = new Dictionary<string, CSEffectData>();

    }

    //用于构造单个Effect数据
    class CSChildEffectData
    {
        private string m_sChildName;        //子特效名
        private EEffectLevel m_eLevel;      //子特效等级
        private int m_nParticleNum;         //子粒子数

        public CSChildEffectData(string sChildName, EEffectLevel eLevel, int nParticleNum)
        {
            m_sChildName = sChildName;
            m_eLevel = eLevel;
            m_nParticleNum = nParticleNum;
        }

        //获取子特效名.
        public string f_sChildEffectName
        {
            get { return m_sChildName; }
        }

        //获取子特效等级.
        public EEffectLevel f_eChildEffectLevel
        {
            get { return m_eLevel; }
        }

        //获取每个子特效中含有的粒子数.
        public int f_nChildEffectParticle
        {
            get { return m_nParticleNum; }
        }
    }
}
