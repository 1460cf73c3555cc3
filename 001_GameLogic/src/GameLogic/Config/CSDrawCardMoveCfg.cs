/*
 * Loads nine per-stage move speeds for each draw-card index from "Item/Card/DrawCardMoveCfg", then
 * precomputes timing tables from them. After the rows are stored, InitDictionaryTime adds up how
 * long each index takes to reach stages Seven, Eight and Nine, and sorts indices into project
 * lists: A and B by their Type text, and C by how short the time up to stage Seven is.
 * GetStageSpeed feeds that calculation and returns 0 when the stage or index is unknown.
 * InitDictionaryTime runs its body only once, so rows added by a later Load call are not reflected
 * in the time tables or project lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSDrawCardMoveCfg
    {
        private int m_uIndex;        //编号
        private string m_sType;      //情境类型
        private float m_fSpeed1;     //第1段移动速度
        private float m_fSpeed2;
        private float m_fSpeed3;
        private float m_fSpeed4;
        private float m_fSpeed5;
        private float m_fSpeed6;
        private float m_fSpeed7;
        private float m_fSpeed8;
        private float m_fSpeed9;     //第9段移动速度

        //<卡迪编号，卡迪移动数据>
        private static Dictionary<int, CSDrawCardMoveCfg> m_dictTextData = null;

        //寻找非切入切出时间列表
        private static Dictionary<int, float> m_dictSeven = null;
        /// <summary>
        /// Together with m_dictSeven, these hold the running time up to the named stage for each
        /// index, and stay null until InitDictionaryTime first runs.
        /// </summary>
        private static Dictionary<int, float> m_dictEight = null;
        private static Dictionary<int, float> m_dictNine = null;
        /// <summary>
        /// Project index lists filled once by InitDictionaryTime; the static constructor creates
        /// them so they are empty, not null, until then.
        /// </summary>
        private static List<int> m_listProjectA = null;
        private static List<int> m_listProjectB = null;
        private static List<int> m_listProjectC = null;

        static CSDrawCardMoveCfg()
        {
            m_dictTextData = new Dictionary<int, CSDrawCardMoveCfg>();
            m_listProjectA = new List<int>();
            m_listProjectB = new List<int>();
            m_listProjectC = new List<int>();

            Load("Item/Card/DrawCardMoveCfg");
        }

        public static void Load(string fileName)
        {
            //打开TXT
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < list.Count; i++)
            {
                CSDrawCardMoveCfg item = new CSDrawCardMoveCfg();

                item.m_uIndex = int.Parse(list[i]["Index"]);
                item.m_sType = list[i]["Type"];
                item.m_fSpeed1 = float.Parse(list[i]["Speed1"]);
                item.m_fSpeed2 = float.Parse(list[i]["Speed2"]);
                item.m_fSpeed3 = float.Parse(list[i]["Speed3"]);
                item.m_fSpeed4 = float.Parse(list[i]["Speed4"]);
                item.m_fSpeed5 = float.Parse(list[i]["Speed5"]);
                item.m_fSpeed6 = float.Parse(list[i]["Speed6"]);
                item.m_fSpeed7 = float.Parse(list[i]["Speed7"]);
                item.m_fSpeed8 = float.Parse(list[i]["Speed8"]);
                item.m_fSpeed9 = float.Parse(list[i]["Speed9"]);
                m_dictTextData[item.m_uIndex] = item;
            }
            // Must run after the loop, because the time calculation reads every stored speed
            // through m_dictTextData.
            InitDictionaryTime();
        }

        public static CSDrawCardMoveCfg GetData(int uIndx)
        {
            // Throws KeyNotFoundException for an unknown index; GetStageSpeed is the lookup that
            // tolerates missing indices.
            return m_dictTextData[uIndx];
        }

        /// <summary>
        /// Returns speed uStage (1 to 9) of the index's row. An unknown index logs a message and
        /// returns 0; a stage outside 1 to 9 returns 0 without logging.
        /// </summary>
        public static float GetStageSpeed(int uIndex, int uStage)
        {
            float fStageSpeed = 0f;
            switch (uStage)
            {
                case 1:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed1;
                        }
                        else
                        {
                            Debug.Log("Case1 Index:" + uIndex);
                        }
                    }
                    break;
                case 2:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed2;
                        }
                        else
                        {
                            Debug.Log("Case2 Index:" + uIndex);
                        }
                    }
                    break;
                case 3:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed3;
                        }
                        else
                        {
                            Debug.Log("Case3 Index:" + uIndex);
                        }
                    }
                    break;
                case 4:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed4;
                        }
                        else
                        {
                            Debug.Log("Case4 Index:" + uIndex);
                        }
                    }
                    break;
                case 5:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed5;
                        }
                        else
                        {
                            Debug.Log("Case5 Index:" + uIndex);
                        }
                    }
                    break;
                case 6:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed6;
                        }
                        else
                        {
                            Debug.Log("Case6 Index:" + uIndex);
                        }
                    }
                    break;
                case 7:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed7;
                        }
                        else
                        {
                            Debug.Log("Case7 Index:" + uIndex);
                        }
                    }
                    break;
                case 8:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed8;
                        }
                        else
                        {
                            Debug.Log("Case8 Index:" + uIndex);
                        }
                    }
                    break;
                case 9:
                    {
                        if (m_dictTextData.ContainsKey(uIndex))
                        {
                            fStageSpeed = m_dictTextData[uIndex].m_fSpeed9;
                        }
                        else
                        {
                            Debug.Log("Case9 Index:" + uIndex);
                        }
                    }
                    break;
            }
            return fStageSpeed;
        }

        /// <summary>
        /// Builds the three time tables and the project lists for indices 1 through the stored
        /// count. It reads m_dictTextData[i] directly, so indices must run from 1 to the count with
        /// no gaps, or the read throws.
        /// </summary>
        public static void InitDictionaryTime()
        {
            // The tables are created here and nowhere else, so this check makes the body run once;
            // running it twice would make Dictionary.Add throw on duplicate keys.
            if (m_dictSeven == null && m_dictEight == null && m_dictNine == null)
            {
                m_dictSeven = new Dictionary<int, float>();
                m_dictEight = new Dictionary<int, float>();
                m_dictNine = new Dictionary<int, float>();

                for (int i = 1; i <= m_dictTextData.Count; i++)
                {
                    float fTime = 0;
                    // Walks stages from 1 up to the integer value of ECardAnimationBehavior.Nine,
                    // treating each stage as the same distance at that stage's speed.
                    for (int j = 1; j <= (int)ECardAnimationBehavior.Nine; j++)
                    {
                        // Time for a stage is distance divided by speed, added to a running total.
                        // With a distance of 3 and speeds of 2 for each stage, every stage adds
                        // 1.5, so three stages total 4.5. A speed of 0, including the 0 returned
                        // for an unknown index, gives an infinite float rather than an exception.
                        fTime += CSMainLineValueCfg.GetData("救人范围的单位格子数").num / GetStageSpeed(i, j);
                        // Records the running total as it stands when the loop reaches each of the
                        // last three stages, so the Nine value is at least the Eight value, which
                        // is at least the Seven value.
                        switch ((ECardAnimationBehavior)j)
                        {
                            case ECardAnimationBehavior.Seven:
                                m_dictSeven.Add(i, fTime);
                                break;
                            case ECardAnimationBehavior.Eight:
                                m_dictEight.Add(i, fTime);
                                break;
                            case ECardAnimationBehavior.Nine:
                                m_dictNine.Add(i, fTime);
                                break;
                        }
                    }

                    // Type must be exactly "A" or "B"; other values put the index in neither list.
                    if (m_dictTextData[i].m_sType == "A")
                    {
                        m_listProjectA.Add(i);
                    }
                    else if (m_dictTextData[i].m_sType == "B")
                    {
                        m_listProjectB.Add(i);
                    }

                    // C membership depends only on the stage-Seven time being below a configured
                    // maximum, so an index can be in A or B and also in C.
                    if (m_dictSeven[i] < CSMainLineValueCfg.GetData("C类赢家用时最大值").f_fNum)
                    {
                        m_listProjectC.Add(i);
                    }
                }
            }
        }

        /// <summary>
        /// The three list properties and three dictionary properties return the live static
        /// collections, so a caller that changes them changes the shared tables.
        /// </summary>
        public static List<int> f_listProjectA
        {
            get { return m_listProjectA; }
        }
        public static List<int> f_listProjectB
        {
            get { return m_listProjectB; }
        }
        public static List<int> f_listProjectC
        {
            get { return m_listProjectC; }
        }

        public static Dictionary<int, float> f_dictSeven
        {
            get { return m_dictSeven; }
        }
        public static Dictionary<int, float> f_dictEight
        {
            get { return m_dictEight; }
        }
        public static Dictionary<int, float> f_dictNine
        {
            get { return m_dictNine; }
        }
    }
}
