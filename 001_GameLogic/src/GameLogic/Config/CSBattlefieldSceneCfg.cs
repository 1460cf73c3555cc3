/*
 * Parses the Scene/BattlefieldSceneCfg table into one object per level id on first use, covering
 * scene, layout, fort, population, monster and reward settings. It also maps each storage index to
 * its level id and lists, in table order, the ids whose chapter is not -1. Most getters return
 * parsed values. The two population getters compute from account technology, fort level or a
 * static PVP override, and may write back into the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Loader;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene.Team;

namespace GameLogic.Config
{
    class CSBattlefieldSceneCfg
    {
        /// <summary>
        /// Holds only rows whose chapter is not -1; a repeated id is appended again.
        /// </summary>
        static private List<string> m_lstFieldID = new List<string>();

        /// <summary>
        /// Maps each level id to its parsed row.
        /// </summary>
        static private Dictionary<string, CSBattlefieldSceneCfg> m_dictTextData;
        /// <summary>
        /// Maps storage index to level id; a later row with the same index overwrites the earlier
        /// one.
        /// </summary>
        static private Dictionary<string, string> m_dictIndexData;
        

        /// <summary>
        /// Runs once, on first use of the class, so the table is loaded before any static member is
        /// read.
        /// </summary>
        static CSBattlefieldSceneCfg()
        {
            m_dictTextData = new Dictionary<string, CSBattlefieldSceneCfg>();
            m_dictIndexData = new Dictionary<string, string>();
            Load("Scene/BattlefieldSceneCfg");
        }

        static public void Load(string fileName)
        {
            // Numeric cells go through int.Parse or float.Parse. An empty or malformed cell
            // throws, and from the static constructor that leaves the class uninitialised.
            List<Dictionary<string, string>> lstKeyWords = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < lstKeyWords.Count; ++i)
            {
                CSBattlefieldSceneCfg data = new CSBattlefieldSceneCfg();
                data.m_sFieldId = lstKeyWords[i]["关卡ID"];
                data.m_sPreField = lstKeyWords[i]["上一关"];
                data.m_sFieldIndex = lstKeyWords[i]["存储ID"];
                data.m_sSceneName = lstKeyWords[i]["场景名称"];
                data.m_sFieldType = lstKeyWords[i]["关卡类型"];
                data.m_sFieldName = lstKeyWords[i]["关卡显示名"];

                data.m_sEnemyBattleIcon = lstKeyWords[i]["开始战斗敌方头像"];
                data.m_sEnemyBattlePic = lstKeyWords[i]["开始战斗敌方半身像"];

                data.m_uLevelLimit = int.Parse(lstKeyWords[i]["开启等级限制"]);

                data.m_sFieldUIPos = lstKeyWords[i]["位置"];
                data.m_SceneMeshSize = StringToPosition(lstKeyWords[i]["场景网格大小"]);
                data.m_uGridSize = int.Parse(lstKeyWords[i]["单位网格大小"]);
                data.m_uChapter = int.Parse(lstKeyWords[i]["章节"]);

                float fRX = float.Parse(lstKeyWords[i]["招兵技能位置x"]);
                float fRZ = float.Parse(lstKeyWords[i]["招兵技能位置z"]);
                data.m_vec3ReinforcePos = new Vector3(fRX, 0, fRZ);

                float fSX = float.Parse(lstKeyWords[i]["敌兵出生位置x"]);
                float fSZ = float.Parse(lstKeyWords[i]["敌兵出生位置z"]);
                data.m_vec3EnemySoldierPos = new Vector3(fSX, 0, fSZ);

                data.m_fPlayerFortHP = float.Parse(lstKeyWords[i]["玩家基地最大血值"]);
                data.m_fPlayerFortATK = float.Parse(lstKeyWords[i]["玩家基地攻击"]);
                data.m_uFortTechMaxLevel = int.Parse(lstKeyWords[i]["基地出农民科技最大等级"]);

                data.m_fEnemyFortHP = float.Parse(lstKeyWords[i]["敌方生命系数"]);
                data.m_fEnemyFortATK = float.Parse(lstKeyWords[i]["敌方攻击系数"]);

                // The player's default limit comes from CSBattleValueCfg, not this table, and
                // f_uPlayerPopulationLimit may replace it later.
                data.m_uPlayerPopulationLimit = CSBattleValueCfg.GetData("我方默认人口上限").num;
                data.m_uEmenyPopulationLimit = int.Parse(lstKeyWords[i]["敌方人口上限"]);
                data.m_uEmenyFortTechLevel = int.Parse(lstKeyWords[i]["敌方基地增强等级"]);

                data.m_uMonsterLevel = int.Parse(lstKeyWords[i]["本关卡怪物等级"]);	
                data.m_uMonsterStarLevel = int.Parse(lstKeyWords[i]["本关卡怪物星级"]);	     
                data.m_uMonsterStageLevel = int.Parse(lstKeyWords[i]["本关卡怪物阶级"]);
            
                data.m_uExp = int.Parse(lstKeyWords[i]["本关奖励EXP"]);

                data.m_sSceneMusic = lstKeyWords[i]["背景音乐"];
                data.m_sFieldDesc = lstKeyWords[i]["关卡描述"];

                data.m_sSoliders = lstKeyWords[i]["电脑刷兵"];
                data.m_sOpenStyle = lstKeyWords[i]["开场镜头方式"];

                // The refresh list has its wrapping brackets stripped. For example, "[a,b]" becomes
                // the entries "a" and "b".
                data.GetRefrshSoliders(lstKeyWords[i]["刷兵类型"]);

                data.GetSceneModels(lstKeyWords[i]["场景模型"]);

                {
                    // Strips the outer characters only when the value is longer than two
                    // characters: "[x]" becomes "x", but "[]" is kept.
                    if (data.m_sSoliders.Length > 2)
                    {
                        data.m_sSoliders = data.m_sSoliders.Substring(1, data.m_sSoliders.Length - 2);
                    }
                }

                // A repeated level id overwrites the earlier entry.
                m_dictTextData[data.m_sFieldId] = data;
                // Only chapter rows get their UI position parsed; for chapter -1 it stays zero.
                if (data.m_uChapter != -1)
                {
                    data.StringToVector();
                    m_lstFieldID.Add(data.m_sFieldId);
                }
                m_dictIndexData[data.m_sFieldIndex] = data.m_sFieldId;
            }
        }

        /// <summary>
        /// An empty cell leaves m_arrRefrshSoliders null. Math.Max keeps a one-character cell from
        /// giving a negative length: the cell becomes "" and splits to one empty entry.
        /// </summary>
        private void GetRefrshSoliders(string soliders)
        {
            if (soliders.Length > 0)
            {
                soliders = soliders.Substring(1, Math.Max(0, soliders.Length - 2));
                m_arrRefrshSoliders = soliders.Split(new char[] { ',' });
            }
        }

        /// <summary>
        /// Only a cell with a comma loses its outer characters, so a single entry such as "[a]" is
        /// stored whole. After the split, one trailing empty entry is dropped: "[a,b,]" gives a and
        /// b.
        /// </summary>
        private void GetSceneModels(string sSceneModels)
        {
            if (sSceneModels.Contains(","))
            {
                sSceneModels = sSceneModels.Substring(1, sSceneModels.Length - 2);
                string[] str = sSceneModels.Split(new char[] {','});
                int uNum = (str[str.Length - 1].Length == 0 ? str.Length - 1 : str.Length);
                m_arrSceneModel = new string[uNum];
                for (int i = 0; i < uNum;i++)
                {
                    m_arrSceneModel[i] = str[i];
                }
            }
            else
            {
                m_arrSceneModel = new string[] { sSceneModels };
            }
        }

        /// <summary>
        /// Expects three numbers inside one pair of outer characters: "[1.5,2,0]" gives (1.5, 2,
        /// 0). An empty cell leaves zero.
        /// </summary>
        private void StringToVector()
        {
            m_vecFieldUIPos = Vector3.zero;
            string str = m_sFieldUIPos;
            if (str.Length > 0)
            {
                str = str.Substring(1, str.Length - 2);
                string[] strTemp = str.Split(',');
                m_vecFieldUIPos.x = float.Parse(strTemp[0]);
                m_vecFieldUIPos.y = float.Parse(strTemp[1]);
                m_vecFieldUIPos.z = float.Parse(strTemp[2]);
            }
        }

        /// <summary>
        /// Expects a non-empty cell holding an x,z pair: "[20,30]" gives CSPosition(20, 30). Any
        /// further parts are ignored.
        /// </summary>
        static private CSPosition StringToPosition(string str)
        {
            str = str.Substring(1, str.Length - 2);
            string[] strTemp = str.Split(',');
            int x = int.Parse(strTemp[0]);
            int z = int.Parse(strTemp[1]);

            CSPosition pos = new CSPosition(x, z);
            return (pos);
        }
        private string m_sFieldId;
        private string m_sPreField;
        private string m_sFieldIndex;
        private string m_sSceneName;
        private string[] m_arrSceneModel;
        private string m_sFieldType;
        private string m_sFieldName;
        private string m_sFieldUIPos;
        private Vector3 m_vecFieldUIPos;
        private CSPosition m_SceneMeshSize;
        private int m_uGridSize;
        private int m_uChapter;
        private Vector3 m_vec3ReinforcePos;
        private Vector3 m_vec3EnemySoldierPos;
        private float m_fPlayerFortHP;
        private float m_fPlayerFortATK;
        private int m_uFortTechMaxLevel;
        private float m_fEnemyFortHP;
        private float m_fEnemyFortATK;
        private int m_uPlayerPopulationLimit;
        private int m_uEmenyPopulationLimit;
        private int m_uEmenyFortTechLevel;
        private int m_uMonsterLevel;
        private int m_uMonsterStarLevel;
        private int m_uMonsterStageLevel;
        private int m_uExp;
        private int m_uLevelLimit;
        private string m_sSceneMusic;
        private string m_sFieldDesc;
        private string m_sSoliders;
        private string m_sOpenStyle;
        private string m_sEnemyBattleIcon;
        private string m_sEnemyBattlePic;
        private string[] m_arrRefrshSoliders;

        /// <summary>
        /// Returns null for an unknown id without logging, unlike GetFieldID.
        /// </summary>
        static public CSBattlefieldSceneCfg GetData(string sFieldId)
        {
            if (m_dictTextData.ContainsKey(sFieldId))
            {
                return (m_dictTextData[sFieldId]);
            }
            return (null);
        }

        /// <summary>
        /// Shared by all levels; a positive value replaces the enemy limit on PVP fields.
        /// </summary>
        public static int _PVPEnemyPopulationLimit = 0;

        /// <summary>
        /// Indexes the dictionary directly, so an unknown id throws KeyNotFoundException.
        /// </summary>
        static public string GetPreFieldID(string sFbName)
        {
            string str = m_dictTextData[sFbName].m_sPreField;
            if (str.Length == 0) return "";
            return str;
        }

        /// <summary>
        /// Turns a storage index back into its level id, logging an error and returning null when
        /// absent.
        /// </summary>
        static public string GetFieldID(string sIndex)
        {
            if (! m_dictIndexData.ContainsKey(sIndex))
            {
                Debug.LogError("CSBattlefieldSceneCfg中不存在这个Index："+sIndex);
                return null;
            }
            return m_dictIndexData[sIndex];
        }

        public string f_sFieldId
        {
            get { return m_sFieldId; }
        }

        public string f_sSceneName
        {
            get { return m_sSceneName; }
        }

        public string f_sFieldType
        {
            get { return m_sFieldType; }
        }

        public string f_sFieldName
        {
            get { return m_sFieldName; }
        }

        public string f_sFieldIndex
        {
            get { return m_sFieldIndex; }
        }

        public string f_sEnemyBattleIcon
        {
            get { return m_sEnemyBattleIcon; }
        }

        public string f_sEnemyBattlePic
        {
            get { return m_sEnemyBattlePic; }
        }

        public int f_uLevelLimit
        {
            get { return m_uLevelLimit; }
        }

        public Vector3 f_vecFieldUIPos
        {
            get { return m_vecFieldUIPos; }
        }

        public CSPosition f_SceneMeshSize
        {
            get { return m_SceneMeshSize; }
        }

        public int f_uGridSize
        {
            get { return m_uGridSize; }
        }

        public int f_uChapter
        {
            get { return m_uChapter; }
        }

        public Vector3 f_vec3ReinforcePos
        {
            get { return m_vec3ReinforcePos; }
        }

        public Vector3 f_vec3EnemySoldierPos
        {
            get { return m_vec3EnemySoldierPos; }
        }

        public float f_fPlayerFortHP
        {
            get { return m_fPlayerFortHP; }
        }

        public float f_fPlayerFortATK
        {
            get { return m_fPlayerFortATK; }
        }

        public int f_uFortTechMaxLevel
        {
            get { return m_uFortTechMaxLevel; }
        }

        public float f_fEnemyFortHP
        {
            get { return m_fEnemyFortHP; }
        }

        public float f_fEnemyFortATK
        {
            get { return m_fEnemyFortATK; }
        }

        /// <summary>
        /// If the account owns a "人口上限" entry, the named technology's value, truncated to int,
        /// overwrites the stored limit. A non-zero fort level then adds that level's
        /// f_uAddPopulation without storing it, so technology 20 plus a level adding 5 gives 25.
        /// </summary>
        public int f_uPlayerPopulationLimit
        {
            get
            {
                if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("人口上限"))
                {
                    string sTechName = SCR_AccountDataMgr.f_dicUserFinalOwn["人口上限"];
                    int uValue = (int)CSTechnologyCfg.GetData(sTechName).f_fValue;
                    m_uPlayerPopulationLimit = uValue;
                }
                float fLevel = Scene.BattleScene.CSBattleMgr.f_instance.GetFortLevel(true);
                if (fLevel != 0)
                {
                    return m_uPlayerPopulationLimit + CSFortLevelCfg.GetData(fLevel).f_uAddPopulation;
                }
                return m_uPlayerPopulationLimit;
            }
            // A set value lasts only until a read finds the account technology entry, which
            // overwrites it.
            set
            {
                m_uPlayerPopulationLimit = value;
            }
        }

        public int f_uEmenyPopulationLimit
        {
            get
            {
                // The override is written into the field, so later reads return it even after
                // neither condition holds.
                if (CSSceneMgr.f_sCurFieldId.Contains("pvp") && _PVPEnemyPopulationLimit > 0)
                {
                    m_uEmenyPopulationLimit = _PVPEnemyPopulationLimit;
                }

                return m_uEmenyPopulationLimit;
            }
        }

        public string f_sSceneMusic
        {
            get { return m_sSceneMusic; }
        }

        public string f_sFieldDesc
        {
            get { return m_sFieldDesc; }
        }

        public string f_sSoliders
        {
            get { return m_sSoliders; }
        }
        
        public int f_uEmenyFortTechLevel
        {
            get { return m_uEmenyFortTechLevel; }
        }

        public string f_sOpenStyle
        {
            get { return m_sOpenStyle; }
        }

        public int f_uMonsterLevel
        {
            get { return m_uMonsterLevel; }
        }

        public int f_uMonsterStarLevel
        {
            get { return m_uMonsterStarLevel; }
        }

        public int f_uMonsterStageLevel
        {
            get { return m_uMonsterStageLevel; }
        }

        public int f_uExp
        {
            get { return m_uExp; }
        }

        /// <summary>
        /// Returned without copying, so a caller's changes are seen by every later reader.
        /// </summary>
        public string[] f_arrSceneModel
        {
            get { return m_arrSceneModel; }
        }

        /// <summary>
        /// Null when the refresh cell was empty.
        /// </summary>
        public string[] f_arrRefrshSoliders
        {
            get { return m_arrRefrshSoliders; }
        }
    }
}
