/*
 * Loads the soldier config table into static lookups and exposes each row as a read-only
 * CSSoldierCfg. The static constructor creates the main dictionaries and calls Load once. Load
 * parses each row after the first and indexes it four ways: by name, by every prefab it lists, by
 * the soldier it follows for properties, and by display name. It also collects the names of
 * player-selectable rows. GetData and GetRoleNameData return null on unknown keys, and GM_AddHero
 * resolves '@'-joined names through these indexes before sending a GM call. CSCharacterPrefab is a
 * separate holder pairing a GameObject with an int count.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace GameLogic.Config
{
    /// <summary>
    /// Pairs a GameObject with the uPreAlloc count; both are set only through the constructor and
    /// exposed read-only.
    /// </summary>
    class CSCharacterPrefab
    {
        UnityEngine.GameObject m_gameObject;
        int m_uPreAlloc;

        public CSCharacterPrefab(UnityEngine.GameObject go, int uPreAlloc)
        {
            m_gameObject = go;
            m_uPreAlloc = uPreAlloc;
        }

        public GameObject f_gameObject
        {
            get { return m_gameObject; }
        }

        public int f_uPreAlloc
        {
            get { return m_uPreAlloc; }
        }
    }
    /// <summary>
    /// (自动生成，请不要修改此文件) 士兵配置
    /// </summary>
    public class CSSoldierCfg
    {
        int m_uWidthX;//武将宽度X
        int m_uWidthZ;//武将宽度Z
        int m_uViewRange;//视野范围
        int m_uPopulation;//统率
        int m_uMaxLevel;
        int m_uArmsDamageFortMP;
        int m_uArmsCD;
        int m_uIsPlayDieAction;//死亡是否播放死亡动作
        int m_uRefreshNum;//刷新数量
        int m_uForce;//武力
        int m_uWeight;//重量 ，影响碰撞的力度
        float m_fAttackAniSpeed;//攻击速度影响系数（随攻击速度提高而提高一定比例）
        float m_fMoveAniPercent;
        float m_fColliderRadius;//碰撞体半径
        float m_fScore;//分值
        float m_fSufferBright;//受伤变亮系数

        bool m_bIsPlayer;// 是否可以玩家选择的兵种，true可选择 false不可选择
        string m_sName;//兵种名
        string m_sDisPlayName;//显示名
        string m_sPrefabName;
        string m_sStepAudio;//脚步声音
        string m_sSufferAudio;//士兵死亡声音
        string m_sAttackRule;//攻击队形
        string m_sAttackEffect;//攻击效果
        string m_sRace;
        string m_sType;//兵种（单兵，塔楼，碉堡，战车）
        string m_sSpecificAttack;//特性或者扩展功能
        string m_sSpecificDefense;//特性或者扩展功能
        string m_sAttackImpacts;//攻击影响效果
        string m_sAIType;//士兵和武将的AI
        string m_sAITypeNeed;//AIType需求类型
        string m_sSoliderType;//携带士兵类型
        string m_sAttackSolidersType;//攻击目标类型
        string m_sAttackType;//远近攻
        string m_sCameraMoveIgnore;//相机移动时的忽略对象
        string m_sPropertyFollowSolider;//属性追随兵种的名字
        int m_uLockNeedLevel;//锁定需要的等级
        int m_uLockConsume;//锁定消费的MP
        int m_uLockCD;//锁定冷却时间
        string m_sDieFx;//死亡fx
        string m_sDieFxEnemy;//对方死亡fx
        int m_uDieShowModel;//死亡展示阶段
        int m_uDieShowSink;//是否下沉
        float m_fDieFxShowTime;//死亡展示时间
        string m_sDieSound;//死亡音效
        float m_fMoveAniPercentInMainCity;//主城移动的动画系数
        float m_fMoveSpeedInMainCity;//主城移动速度
        float m_fHpBarScale;//血条缩放
        string m_sBackAttackParticle;//背击特效
        string m_sDescribe;//兵种描述
        string m_sSystemSoldierType;//系统士兵类型 如运兵车和卫星的区别
        string m_sAttackWay;//攻击目标选择方式   碉堡（最远）vs近战
        int m_uDieAddMp;//杀死士兵增加MP

        /// <summary>
        /// Each instance starts with its own empty list. Load then replaces it with the prefab
        /// names that follow the first one, so it stays empty when a row lists only one prefab.
        /// </summary>
        private List<string> m_lstOtherPrefabName = new List<string>();

        /// <summary>
        /// Main index from the Name column to its row. Load fills it, and GetData and GM_AddHero
        /// read it.
        /// </summary>
        static Dictionary<string, CSSoldierCfg> m_dictTextData;
        // 根据预制名索引  用于武将
        static Dictionary<string, List<string>> m_dictRoleNameData;
        /// <summary>
        /// Names of rows whose IsPlayer is 1, in table order. Like the two dictionaries after it,
        /// it is created by a field initializer, which C# runs before the static constructor body
        /// calls Load.
        /// </summary>
        static List<string> m_lstSoldierName = new List<string>();
        //享受属性的士兵列表
        static Dictionary<string, List<string>> ms_dictFollowSolides = new Dictionary<string, List<string>>();
        //略称为实名的武将列表
        static Dictionary<string, List<string>> ms_dictRealHeroName = new Dictionary<string, List<string>>();

        /// <summary>
        /// 显示名
        /// </summary>
        public string f_sDisplayName
        {
            get { return m_sDisPlayName; }
        }
        public string prefabName
        {
            get { return m_sPrefabName; }
        }
        /// <summary>
        /// Returns the stored list itself, so a caller that edits it changes this config row for
        /// every later reader.
        /// </summary>
        public List<string> f_lstOtherPrefabName
        {
            get { return m_lstOtherPrefabName; }
        }
        /// <summary>
        /// 血条缩放
        /// </summary>
        public float f_fHpBarScale
        {
            get { return m_fHpBarScale; }
        }
        public int f_uMaxLevel
        {
            get { return m_uMaxLevel; }
        }
        public string f_stepAudio
        {
            get { return m_sStepAudio; }
        }
        public string f_sufferAudio
        {
            get { return m_sSufferAudio; }
        }
        public int population
        {
            get { return m_uPopulation; }
        }

        /// <summary>
        /// 武将、士兵队伍的攻击方式
        /// </summary>
        public string attackRule
        {
            get { return m_sAttackRule; }
        }

        public string f_sAttackEffect
        {
            get { return m_sAttackEffect; }
        }
        /// <summary>
        /// 武将、士兵的类型（散兵、碉堡等）
        /// </summary>
        public string f_sType
        {
            get { return m_sType; }
        }
        /// <summary>
        /// 武将、士兵追加属性（双剑、速移等）
        /// </summary>
        public string f_sSpecificAttack
        {
            get { return m_sSpecificAttack; }
        }
        public string f_sSpecificDefense
        {
            get { return m_sSpecificDefense; }
        }
        public string f_sRace
        {
            get { return m_sRace; }
        }
        public int widthX
        {
            get { return m_uWidthX; }
        }
        public int widthZ
        {
            get { return m_uWidthZ; }
        }
        /// <summary>
        /// 视野范围
        /// </summary>
        public int f_uViewRange
        {
            get { return m_uViewRange; }
        }
        /// <summary>
        /// 攻击速度影响系数（随攻击速度提高而提高一定比例）
        /// </summary>
        public float attackAniSpeed
        {
            get { return m_fAttackAniSpeed; }
        }
        public float moveAniPercent
        {
            get { return m_fMoveAniPercent; }
        }
        public int f_uArmsDamageFortMP
        {
            get { return m_uArmsDamageFortMP; }
        }
        public int f_uArmsCD
        {
            get { return m_uArmsCD; }
        }
        /// <summary>
        /// 碰撞体半径
        /// </summary>
        public float f_fColliderRadius
        {
            get { return m_fColliderRadius; }
        }
        /// <summary>
        /// 攻击影响效果
        /// </summary>
        public string f_sAttackImpacts
        {
            get { return m_sAttackImpacts; }
        }
        /// <summary>
        /// 士兵和武将AI
        /// </summary>
        public string f_sAIType
        {
            get { return m_sAIType; }
        }
        public string f_sAITypeNeed
        {
            get { return m_sAITypeNeed; }
        }
        /// <summary>
        /// 死亡是否播放死亡动作
        /// </summary>
        public int f_uIsPlayDieAction
        {
            get { return m_uIsPlayDieAction; }
        }
        /// <summary>
        /// 携带士兵类型, 改为格式 [Red,Blue]
        /// </summary>
        public string f_sSoliderType
        {
            get { return m_sSoliderType; }
        }
        public string f_sAttackSolidersType
        {
            get { return m_sAttackSolidersType; }
        }
        public string f_sDieFx
        {
            get { return m_sDieFx; }
        }
        public string f_sDieSound
        {
            get { return m_sDieSound; }
        }
        public string f_sDieFxEnemy
        {
            get { return m_sDieFxEnemy; }
        }
        public int f_uDieShowModel
        {
            get { return m_uDieShowModel; }
        }
        public int f_uDieShowSink
        {
            get { return m_uDieShowSink; }
        }
        public float f_fDieFxShowTime
        {
            get { return m_fDieFxShowTime; }
        }
        public string f_sAttackType
        {
            get { return m_sAttackType; }
        }
        public int f_uRefreshNum
        {
            get { return m_uRefreshNum; }
        }
        /// <summary>
        /// 击杀士兵得分
        /// </summary>
        public float f_fScore
        {
            get { return m_fScore; }
        }
        public string f_sCameraMoveIgnore
        {
            get { return m_sCameraMoveIgnore; }
        }
        /// <summary>
        /// 攻击力
        /// </summary>
        public int f_uForce
        {
            get { return m_uForce; }
        }
        /// <summary>
        /// 重量
        /// </summary>
        public int f_uWeight
        {
            get { return m_uWeight; }
        }

        public float f_fSufferBright
        {
            get { return m_fSufferBright; }
        }
        /// <summary>
        /// 属性追随兵种名
        /// </summary>
        public string f_sPropertyFollowSolider
        {
            get { return m_sPropertyFollowSolider; }
        }
        public int f_uLockNeedLevel
        {
            get { return m_uLockNeedLevel; }
        }
        public int f_uLockConsume
        {
            get { return m_uLockConsume; }
        }
        public int f_uLockCD
        {
            get { return m_uLockCD; }
        }

        /// <summary>
        /// 主城移动的动画系数
        /// </summary>
        public float f_fMoveAniPercentInMainCity
        {
            get { return m_fMoveAniPercentInMainCity; }
        }
        /// <summary>
        /// 主城移动速度
        /// </summary>
        public float f_fMoveSpeedInMainCity
        {
            get { return m_fMoveSpeedInMainCity; }
        }

        /// <summary>
        /// 背击特效
        /// </summary>
        public string f_sBackAttackParticle
        {
            get { return m_sBackAttackParticle; }
        }

        /// <summary>
        /// 兵种描述
        /// </summary>
        public string f_sDescribe
        {
            get { return m_sDescribe; }
        }
        public string f_sSystemSoldierType
        {
            get { return m_sSystemSoldierType; }
        }
        /// <summary>
        /// 攻击目标方式
        /// </summary>
        public string f_sAttackWay
        {
            get { return m_sAttackWay; }
        }

        /// <summary>
        /// 杀死士兵增加MP
        /// </summary>
        public int f_uDieAddMp
        {
            get { return m_uDieAddMp; }
        }

        /// <summary>
        /// Runs once, before the first use of the type, and loads Hero/SoldierCfg. A missing column
        /// or an unparsable number inside Load throws here. The runtime surfaces that as a
        /// TypeInitializationException, and every later use of the type fails too.
        /// </summary>
        static CSSoldierCfg()
        {
            m_dictTextData = new Dictionary<string, CSSoldierCfg>();
            m_dictRoleNameData = new Dictionary<string, List<string>>();
            Load("Hero/SoldierCfg");
        }

        //////////////////////////////////////////////////////////////////////////
        public static void Load(string fileName)
        {
            // Each row maps a column name to its cell text. Every lookup below uses the indexer,
            // so a row lacking any listed column throws KeyNotFoundException, and int.Parse or
            // float.Parse throw on empty or non-numeric cells.
            List<Dictionary<string, string>> dataArray = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < dataArray.Count; ++i)
            {
                CSSoldierCfg data = new CSSoldierCfg();
                data.m_sName = dataArray[i]["Name"];
                // Only the exact integer 1 marks a player-selectable row; 0, 2 or any other number
                // gives false.
                data.m_bIsPlayer = int.Parse(dataArray[i]["IsPlayer"]) == 1 ? true : false;
                data.m_sDisPlayName = dataArray[i]["DisplayName"];
                string sPrefabName = dataArray[i]["PrefabName"];

                // Example: a PrefabName cell of [A,B,C] gives A, B, C. A becomes m_sPrefabName,
                // and the remaining B, C become the other prefab names.
                List<string> lstPrefabName = GetPrefabName(sPrefabName);
                data.m_sPrefabName = lstPrefabName[0];
                lstPrefabName.RemoveAt(0);
                data.m_lstOtherPrefabName = lstPrefabName;

                data.m_uMaxLevel = int.Parse(dataArray[i]["MaxLevel"]);
                data.m_sStepAudio = dataArray[i]["StepAudio"];
                data.m_sSufferAudio = dataArray[i]["SufferAudio"];
                data.m_uPopulation = int.Parse(dataArray[i]["Population"]);
                data.m_uWidthX = int.Parse(dataArray[i]["WidthX"]);
                data.m_uWidthZ = int.Parse(dataArray[i]["WidthZ"]);
                data.m_sAttackRule = dataArray[i]["AttackRule"];
                // The SuffererEffect column feeds m_sAttackEffect, so the field and column names
                // differ.
                data.m_sAttackEffect = dataArray[i]["SuffererEffect"];

                data.m_sType = dataArray[i]["Type"];
                data.m_sSpecificAttack = dataArray[i]["SpecificAttack"];
                data.m_sSpecificDefense = dataArray[i]["SpecificDefense"];
                data.m_sRace = dataArray[i]["Race"];
                data.m_uViewRange = int.Parse(dataArray[i]["ViewRange"]);
                data.m_fAttackAniSpeed = float.Parse(dataArray[i]["AttackAniSpeed"]);
                data.m_fMoveAniPercent = float.Parse(dataArray[i]["MoveAniPercent"]);
                // The AddArmsDamageFortMP and AddArmsCD columns fill m_uArmsDamageFortMP and
                // m_uArmsCD.
                data.m_uArmsDamageFortMP = int.Parse(dataArray[i]["AddArmsDamageFortMP"]);
                data.m_uArmsCD = int.Parse(dataArray[i]["AddArmsCD"]);
                data.m_fColliderRadius = float.Parse(dataArray[i]["ColliderRadius"]);
                data.m_sAttackImpacts = dataArray[i]["AttackImpacts"];
                data.m_sAIType = dataArray[i]["AIType"];
                data.m_sAITypeNeed = dataArray[i]["AITypeNeed"];
                data.m_uIsPlayDieAction = int.Parse(dataArray[i]["IsPlayDieAction"]);
                data.m_sSoliderType = dataArray[i]["SoliderType"];
                data.m_sAttackSolidersType = dataArray[i]["AttackSolidersType"];
                data.m_fScore = Single.Parse(dataArray[i]["Score"]);
                data.m_sCameraMoveIgnore = dataArray[i]["CameraMoveIgnore"];
                data.m_uForce = int.Parse(dataArray[i]["uForce"]);
                data.m_uWeight = int.Parse(dataArray[i]["uWeight"]);
                // SufferBright is parsed as a float, so a fractional value in the table loads as is.
                data.m_fSufferBright = float.Parse(dataArray[i]["SufferBright"]);
                data.m_sPropertyFollowSolider = dataArray[i]["PropertyFollowSolider"];
                data.m_uLockNeedLevel = int.Parse(dataArray[i]["LockNeedLevel"]);
                data.m_uLockConsume = int.Parse(dataArray[i]["LockConsume"]);
                data.m_uLockCD = int.Parse(dataArray[i]["LockCD"]);
                data.m_sDieFx = dataArray[i]["DieFX"];
                data.m_sDieFxEnemy = dataArray[i]["DieFXEnemy"];
                data.m_sAttackType = dataArray[i]["AttackType"];
                data.m_uRefreshNum = int.Parse(dataArray[i]["RefreshNum"]);
                data.m_uDieShowModel = int.Parse(dataArray[i]["DieShowModel"]);
                data.m_uDieShowSink = int.Parse(dataArray[i]["DieShowSink"]);
                data.m_fDieFxShowTime = float.Parse(dataArray[i]["DieFxShowTime"]);
                
                
                data.m_sDieSound = dataArray[i]["DieSound"];

                data.m_fMoveAniPercentInMainCity = Single.Parse(dataArray[i]["MoveAniPercentInMainCity"]);
                data.m_fMoveSpeedInMainCity = Single.Parse(dataArray[i]["MoveSpeedInMainCity"]);


                data.m_sBackAttackParticle = dataArray[i]["BackAttackParticle"];
                data.m_sDescribe = dataArray[i]["Describe"];
                data.m_sSystemSoldierType = dataArray[i]["SystemSoldierType"];
                data.m_sAttackWay = dataArray[i]["AttackWay"];
                // The BloodScale column is what fills the HP bar scale.
                data.m_fHpBarScale = float.Parse(dataArray[i]["BloodScale"]);
                data.m_uDieAddMp = int.Parse(dataArray[i]["DieAddMp"]);
                
                // A later row with the same Name overwrites this entry. The appends below still
                // run for it, so that name can then appear twice in the soldier list and in the
                // other indexes.
                m_dictTextData[data.m_sName] = data;


                if (data.m_bIsPlayer)
                {
                    m_lstSoldierName.Add(data.m_sName);
                }
                // 根据预制名索引  用于武将
                if (!m_dictRoleNameData.ContainsKey(data.m_sPrefabName))
                {
                    m_dictRoleNameData[data.m_sPrefabName] = new List<string>();
                }
                // The row is listed under its main prefab and, in the loop below, under each other
                // prefab. One prefab name can therefore map to several soldier names, and
                // GetRoleNameData returns that list.
                m_dictRoleNameData[data.m_sPrefabName].Add(data.m_sName);

                if (data.m_lstOtherPrefabName.Count > 0)
                {
                    for (int j = 0; j < data.m_lstOtherPrefabName.Count; ++j)
                    {
                        if (!m_dictRoleNameData.ContainsKey(data.m_lstOtherPrefabName[j]))
                        {
                            m_dictRoleNameData[data.m_lstOtherPrefabName[j]] = new List<string>();
                        }
                        m_dictRoleNameData[data.m_lstOtherPrefabName[j]].Add(data.m_sName);
                    }
                }

                // Rows with an empty or null PropertyFollowSolider are left out. Any other row is
                // grouped under the soldier name it follows, and GetPropertyFollowSolides exposes
                // that grouping.
                if (data.m_sPropertyFollowSolider != null && data.m_sPropertyFollowSolider != "")
                {
                    if (!ms_dictFollowSolides.ContainsKey(data.m_sPropertyFollowSolider))
                    {
                        ms_dictFollowSolides[data.m_sPropertyFollowSolider] = new List<string>();
                    }
                    ms_dictFollowSolides[data.m_sPropertyFollowSolider].Add(data.m_sName);
                }

                // Every row is grouped by display name, including an empty one. GM_AddHero uses
                // this grouping to expand one display name into all soldier names that share it.
                if (!ms_dictRealHeroName.ContainsKey(data.m_sDisPlayName))
                {
                    ms_dictRealHeroName[data.m_sDisPlayName] = new List<string>();
                }
                ms_dictRealHeroName[data.m_sDisPlayName].Add(data.m_sName);
            }
        }

        //GM添加武将技能确认
        public static void GM_AddHero(string sHeroStr)
        {
            // The tokens all and 0 skip name resolution and are sent unchanged.
            if (sHeroStr== "all" || sHeroStr == "0")
            {
                GameLogic.Rpc.CSGac2GasShellCall.GM_AddHero(sHeroStr);
                return;
            }
            // Each '@'-separated token is first tried as a display name, which adds every soldier
            // name under it. Otherwise it is tried as a soldier Name, and tokens matching neither
            // are dropped. Example: if display name X maps to a and b, and c is a known Name,
            // X@c@zz sends a@b@c. If nothing matches, an empty string is sent.
            string[] arrHeroStr=sHeroStr.Split('@');
            string strHeroName="";
            for (int i = 0; i < arrHeroStr.Length; i++)
            {
                string sName = arrHeroStr[i];
                if (ms_dictRealHeroName.ContainsKey(sName))
                {
                    for (int j = 0; j < ms_dictRealHeroName[sName].Count; j++)
                    {
                        strHeroName = strHeroName == "" ? ms_dictRealHeroName[sName][j] : strHeroName + "@" + ms_dictRealHeroName[sName][j];
                    }
                    continue;
                }
                if (m_dictTextData.ContainsKey(sName))
                {
                    strHeroName = strHeroName == "" ? sName : strHeroName + "@" + sName;
                }
            }

            GameLogic.Rpc.CSGac2GasShellCall.GM_AddHero(strHeroName);
        }

        /// <summary>
        /// Drops the first and last characters and splits the rest on commas without trimming. For
        /// example, [a, b] gives a and " b". A string shorter than two characters makes Substring
        /// throw.
        /// </summary>
        static List<string> GetDieFX(string str)
        {
            List<string> DieFx = new List<string>();
            str = str.Substring(1, str.Length - 2);
            string[] spl = str.Split(',');
            for (int i=0;i<spl.Length;++i)
            {
                DieFx.Add(spl[i]);
            }
            return DieFx;
        }
        /// <summary>
        /// Drops the outer characters and parses the first three comma parts; for example,
        /// (1,2.5,0) gives a vector of 1, 2.5, 0. Fewer than three parts throws
        /// IndexOutOfRangeException, and extra parts are ignored.
        /// </summary>
        static Vector3 StringToVec3(string sValue)
        {
            sValue = sValue.Substring(1, sValue.Length - 2);
            string[] valueAry = sValue.Split(',');
            float x = float.Parse(valueAry[0]);
            float y = float.Parse(valueAry[1]);
            float z = float.Parse(valueAry[2]);
            return new Vector3(x, y, z);
        }
        /// <summary>
        /// Returns null for an unknown name, unlike CSHeroCfg.GetData, which throws.
        /// </summary>
        public static CSSoldierCfg GetData(string sName)
        {
            if (m_dictTextData.ContainsKey(sName))
            {
                return m_dictTextData[sName];
            }
            return null;
        }
        /// <summary>
        /// Takes a prefab name, not a soldier name, and returns null when that prefab is unknown.
        /// The list returned is the one held in the index, so edits by the caller alter later
        /// lookups.
        /// </summary>
        public static List<string> GetRoleNameData(string sName)
        {
            if (m_dictRoleNameData.ContainsKey(sName))
            {
                return m_dictRoleNameData[sName];
            }
            return null;
        }

        /// <summary>
        /// Joins the player-selectable names with commas and no trailing comma. For example, a, b,
        /// c gives a,b,c; one name gives just that name; none gives an empty string.
        /// </summary>
        public static string GetAllSoldiersName()
        {
            string str = "";
            if (m_lstSoldierName.Count > 0)
            {
                for (int i = 0; i < m_lstSoldierName.Count - 1; ++i)
                {
                    str = str + m_lstSoldierName[i] + ",";
                }
                str = str + m_lstSoldierName[m_lstSoldierName.Count - 1];
            }
            return str;
        }

        /// <summary>
        /// Removes the first and last characters, then splits on commas without trimming. Split
        /// returns at least one element, so Load's read of index 0 always finds an entry; [] yields
        /// a single empty name. Input shorter than two characters throws in Substring.
        /// </summary>
        static List<string> GetPrefabName(string sPrefabName)
        {
            sPrefabName = sPrefabName.Substring(1, sPrefabName.Length - 2);
            string[] arr = sPrefabName.Split(',');
            List<string> lstPrefabName = new List<string>();
            if (arr.Length > 0)
            {
                for (int i = 0; i < arr.Length; ++i)
                {
                    lstPrefabName.Add(arr[i]);
                }
            }

            return lstPrefabName;
        }

        /// <summary>
        /// Returns the live dictionary from a followed soldier name to the names of the soldiers
        /// that follow it, in load order.
        /// </summary>
        public static Dictionary<string, List<string>> GetPropertyFollowSolides
        {
            get { return ms_dictFollowSolides; }
        }
    };
}
