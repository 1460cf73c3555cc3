/*
 * Reads the bullet table once, in the static constructor, and stores one entry per row in a shared
 * dictionary keyed by bullet name. Callers look entries up with GetData and read them through
 * get-only properties. Each column is read by its header text. Numeric columns are parsed as they
 * are read, so a missing header or a non-numeric cell throws and stops the load partway.
 */
using System.Collections.Generic;

namespace GameLogic.Config
{
    class CSBulletCfg
    {
        /// <summary>
        /// Shared by every caller and filled only by Load. Load may be called again, which adds
        /// rows to the existing entries or replaces them.
        /// </summary>
        private static Dictionary<string, CSBulletCfg> m_dictTextData;//装载从表格中获取的数据

        public CSBulletCfg()
        {

        }
        /// <summary>
        /// Runs before the first use of any static member, so GetData works without an explicit
        /// Load call.
        /// </summary>
        static CSBulletCfg()
        {
            m_dictTextData = new Dictionary<string, CSBulletCfg>();
            Load(@"Fight/BulletCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lstData = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            // Row index 0 is skipped. A table with only that row loads nothing.
            for (int i = 1; i < lstData.Count; i++) //第一行为注释行
            {
                CSBulletCfg txtData = new CSBulletCfg();
                txtData.m_sName = lstData[i]["子弹名字"];
                txtData.m_sTargetType = lstData[i]["锁定方式"];
                txtData.m_sBulletAI = lstData[i]["子弹AI"];
                txtData.m_sMovement = lstData[i]["运动方式"];
                txtData.m_sHurtStyle = lstData[i]["伤害方式"];
                txtData.m_sMoudel = lstData[i]["模型"];
                txtData.m_sEffect = lstData[i]["落地特效"];
                txtData.m_fSpeed = float.Parse(lstData[i]["子弹速度"]);
                txtData.m_sTailEffect = lstData[i]["尾部特效"];
                txtData.m_sTailPoint = lstData[i]["尾部绑定点"];
                txtData.m_sLaunchSound = lstData[i]["子弹发射声音"];
                txtData.m_sExplosionSound = lstData[i]["子弹爆炸声音"];
                // A cell of exactly 1 gives true and any other integer gives false. A cell that is
                // not an integer throws FormatException.
                txtData.m_bExchange = int.Parse(lstData[i]["更换材质"]) == 1 ? true : false;
                txtData.m_fHeight = float.Parse(lstData[i]["子弹高度"]);
                txtData.m_fEffectScale = float.Parse(lstData[i]["落地特效大小"]);
                txtData.m_fTarRange = float.Parse(lstData[i]["目标范围"]);
                txtData.m_fMinDis = float.Parse(lstData[i]["最小距离"]);
                txtData.m_fMaxDis = float.Parse(lstData[i]["最大距离"]);

                // Assigning through the indexer lets a later row with the same name silently
                // replace an earlier one, where Add would throw.
                m_dictTextData[txtData.m_sName] = txtData;
            }
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException. It does not return null.
        /// </summary>
        public static CSBulletCfg GetData(string sName)
        {
            return m_dictTextData[sName];
        }
        public string f_sTargetType { get { return m_sTargetType; } }
        public string f_sBulletAI { get { return m_sBulletAI; } }
        public string f_sMovement { get { return m_sMovement; } }
        public string f_sHurtStyle { get { return m_sHurtStyle; } }
        public string f_sMoudel { get { return m_sMoudel; } }
        public string f_sEffect { get { return m_sEffect; } }
        public float f_fSpeed { get { return m_fSpeed; } }
        public string f_sTailEffect { get { return m_sTailEffect; } }
        public string f_sTailPoint { get { return m_sTailPoint; } }

        public string f_sExplosionSound { get { return m_sExplosionSound; } }
        public string f_sLaunchSound { get { return m_sLaunchSound; } }
        public bool f_bExchange { get { return m_bExchange; } }
        public float f_fHeight { get { return m_fHeight; } }
        public float f_fEffectScale { get { return m_fEffectScale; } }
        public float f_fTarRange { get { return m_fTarRange; } }
        public float f_fMinDis { get { return m_fMinDis; } }
        public float f_fMaxDis { get { return m_fMaxDis; } }

        /// <summary>
        /// Used as the dictionary key and has no public getter.
        /// </summary>
        string m_sName;
        string m_sTargetType;//锁定方式
        string m_sBulletAI;//子弹AI
        string m_sMovement;//运动方式
        string m_sHurtStyle;//伤害方式
        string m_sMoudel;//模型
        string m_sEffect;//落地特效
        float m_fSpeed;//子弹速度
        string m_sTailEffect;//尾部特效
        string m_sTailPoint;//尾部绑定点
        string m_sLaunchSound;//子弹发射声音
        string m_sExplosionSound;//子弹爆炸声音
        bool m_bExchange;//更换材质
        float m_fHeight;//子弹高度
        float m_fEffectScale;//落地特效大小
        float m_fTarRange;//目标范围
        float m_fMinDis;//最小距离
        float m_fMaxDis;//最大距离
    }
}
