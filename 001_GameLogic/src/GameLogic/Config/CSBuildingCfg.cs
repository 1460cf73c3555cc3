/*
 * Loads building rows from the "Building/BuildingCfg" table into a static dictionary keyed by the
 * Name column, and returns read-only records by name. The static constructor runs Load once,
 * before the first use of any static member or the first instance, so GetData always sees a filled
 * table. Records are only built inside Load. The properties just return the values parsed there,
 * and nothing changes them afterwards.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSBuildingCfg
    {
        /// <summary>
        /// Maps Name to record. Its initializer runs before the static constructor body, so Load
        /// can write into it.
        /// </summary>
        static Dictionary<string, CSBuildingCfg> m_dictTextData = new Dictionary<string, CSBuildingCfg>();

        string m_sName;
        string m_sPrefabName;
        float m_fHP;
        string m_sAttackRule;
        float m_fATK;
        float m_fModelScale;
        float m_fAttackRange;
        int m_uViewRange;
        int m_uAttackCD;
        float m_fHurtRange;
        float m_fRadius;
        float m_fHeight;
        string m_sAttackImpacts;
        string m_sSufferAudio;
        string m_sDieFx;
        int m_uMoveSpeed;
        int m_uHurtAngle;
        float m_fShadowScal;

        static CSBuildingCfg()
        {
            Load("Building/BuildingCfg");
        }

        /// <summary>
        /// Because it is public, a second call with another file adds that file's rows and replaces
        /// any record whose Name already exists. It never clears the dictionary first.
        /// </summary>
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            // Starts at index 1, so the first entry the loader returns never becomes a record; a
            // list of zero or one entries loads nothing.
            for (int i = 1; i < list.Count; i++)
            {
                CSBuildingCfg data = new CSBuildingCfg();
                data.m_sName = list[i]["Name"];
                data.m_sPrefabName = list[i]["PrefabName"];
                // Each numeric column goes through float.Parse or int.Parse, which follow the
                // current culture's number format and throw on an empty or malformed cell. A
                // missing column key throws KeyNotFoundException. Thrown from the static
                // constructor, either error surfaces as a TypeInitializationException.
                data.m_fHP = float.Parse(list[i]["HP"]);
                data.m_sAttackRule = list[i]["AttackRule"];
                data.m_sAttackImpacts = list[i]["AttackImpacts"];
                data.m_fATK = float.Parse(list[i]["ATK"]);
                data.m_fModelScale = float.Parse(list[i]["ModelScale"]);
                data.m_fShadowScal = float.Parse(list[i]["ShadowScal"]);
                data.m_fAttackRange = float.Parse(list[i]["AttackRange"]);
                data.m_uViewRange = int.Parse(list[i]["ViewRange"]);
                data.m_uAttackCD = int.Parse(list[i]["AttackCD"]);
                data.m_fHurtRange = float.Parse(list[i]["HurtRange"]);
                data.m_fRadius = float.Parse(list[i]["Radius"]);
                data.m_fHeight = float.Parse(list[i]["Height"]);
                data.m_sSufferAudio = list[i]["SufferAudio"];
                data.m_sDieFx = list[i]["DieFx"];
                data.m_uMoveSpeed = int.Parse(list[i]["MoveSpeed"]);
                data.m_uHurtAngle = int.Parse(list[i]["HurtAngle"]);
                // A later row with the same Name overwrites the earlier one.
                m_dictTextData[data.m_sName] = data;
            }
        }

        /// <summary>
        /// Returns null for an unknown name instead of throwing, so callers must check the result.
        /// The lookups in CSResSoldierScaleCfg and CSShockWaveMagicCfg throw instead.
        /// </summary>
        public static CSBuildingCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }
            return m_dictTextData[sName];
        }

        public string f_sPrefabName
        {
            get
            {
                return m_sPrefabName;
            }
        }

        public float f_fHP
        {
            get
            {
                return m_fHP;
            }
        }

        public string f_sAttackRule
        {
            get
            {
                return m_sAttackRule;
            }
        }

        public string f_sAttackImpacts
        {
            get
            {
                return m_sAttackImpacts;
            }
        }

        public float f_fATK
        {
            get { return m_fATK; }
        }

        public float f_fModelScale
        {
            get
            {
                return m_fModelScale;
            }
        }

        public float f_fAttackRange
        {
            get
            {
                return m_fAttackRange;
            }
        }

        /// <summary>
        /// ViewRange, AttackCD, MoveSpeed and HurtAngle are parsed as signed int, so negative cell
        /// values load without error.
        /// </summary>
        public int f_uViewRange
        {
            get
            {
                return m_uViewRange;
            }
        }

        public int f_uAttackCD
        {
            get
            {
                return m_uAttackCD;
            }
        }

        public float f_fHurtRange
        {
            get { return m_fHurtRange; }
        }

        public float f_fRadius
        {
            get { return m_fRadius; }
        }

        public float f_fHeight
        {
            get { return m_fHeight; }
        }

        public string f_sSufferAudio
        {
            get { return m_sSufferAudio; }
        }

        public string f_sDieFx
        {
            get { return m_sDieFx; }
        }
        public int f_uMoveSpeed
        {
            get { return m_uMoveSpeed; }
        }

        public int f_uHurtAngle
        {
            get { return m_uHurtAngle; }
        }
        public float f_fShadowScal
        {
            get { return m_fShadowScal; }
        }

    }
}
