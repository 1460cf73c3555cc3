/*
 * Builds and runs a draggable bar of handles that splits a fixed length into per-soldier-type
 * weights for auto fight, and saves and restores those weights. Start fixes the usable span from
 * the two marker objects. InitFishSolider creates one handle and segment per soldier type, placed
 * evenly or from weights loaded by LoginSetAtuoFightData, and each drag in FishSoliderControl
 * moves one handle and recomputes the weights on both sides of it. Every change goes through
 * RefreshWeight, which updates the labels and passes the dictionary to the soldier refresh
 * manager; SaveAutoFightData writes the weights and fort level to storage and into the static list
 * read by the next InitFishSolider.
 */
using GameEngine.SaveData;
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class SCR_AutoFightFishResetSolider : MonoBehaviour
{

    //用于设置一栏鱼鳍的角色
    private static SCR_AutoFightFishResetSolider ms_instance;

    /// <summary>
    /// The four lists are index-aligned with m_arrSolider: the handle parent, the draggable sprite,
    /// the weight label and the stretched segment for each soldier type.
    /// </summary>
    private List<GameObject> m_lstFishsoliderParent = new List<GameObject>();
    private List<GameObject> m_lstFishsolider = new List<GameObject>();
    private List<UILabel> m_lstSoliderLable = new List<UILabel>();
    private List<GameObject> m_lstBoneLable = new List<GameObject>();

    /// <summary>
    /// 鱼鳍兵种权重
    /// </summary>
    private Dictionary<string, float> m_dictSoliderWeight;
    /// <summary>
    /// 鱼鳍兵种 
    /// </summary>
    private string[] m_arrSolider;  
    float m_SoliderCount;
    /// <summary>
    /// Minimum gap kept between neighbouring handles; it is excluded from every weight.
    /// </summary>
    private float m_fDisSolider = 50f;
    private float m_fStartPosX;
    public GameObject _goStartPos;
    public GameObject _goEndPos;
    private float m_fEndPosX;
    /// <summary>
    /// After InitFishSolider this holds only the length that counts toward weights, so each weight
    /// is a percentage of it.
    /// </summary>
    private float m_fFishLenth;
    //权重值
    private static List<float> ms_lstWeight;
    //初始化
    void Start()
    {
        ms_instance = this;
        // Start and end are inset by half a gap: markers at 0 and 550 give 25 and 525 and a span
        // of 500.
        m_fStartPosX= _goStartPos.transform.localPosition.x +m_fDisSolider/ 2;
        m_fEndPosX = _goEndPos.transform.localPosition.x - m_fDisSolider/2;
        m_fFishLenth = Mathf.Abs(m_fEndPosX - m_fStartPosX);

        m_dictSoliderWeight = new Dictionary<string, float>();
    }

    /// <summary>
    /// 初始化鱼鳍
    /// </summary>
    /// <param name="arrSolider"></param>
    public void InitFishSolider(string[] arrSolider)
    {
        m_arrSolider = arrSolider;
        m_SoliderCount = arrSolider.Length;
        // Default layout splits the weight length evenly; the weight length drops one spacing
        // per gap between handles.
        float fFishPart = (m_fFishLenth - m_fDisSolider * (m_SoliderCount - 1)) / m_SoliderCount;
        // In the example with 3 types, fFishPart = (500 - 100) / 3 = 133.33 and the weight length
        // becomes 400. The field is shrunk in place, so the method expects one call per instance.
        m_fFishLenth = m_fFishLenth - m_fDisSolider*(m_SoliderCount-1);
        bool bUseRecodeSolider = false;
        if (ms_lstWeight != null && ms_lstWeight.Count == arrSolider.Length)
             bUseRecodeSolider = true;

        for (int i = 0; i < m_SoliderCount; i++)
        {
            GameObject goFishParents;
            GameObject goFishSolider;
            // Odd and even indices use different prefab pairs for the handle and its segment.
            if (i % 2 == 1)
            {
                goFishParents = CSPrefabMgr.CreateGameObject("AutoArmsHero");
                goFishSolider = CSPrefabMgr.CreateGameObject("AutoArmsLCreatable");
            }
            else
            {
                goFishParents = CSPrefabMgr.CreateGameObject("AutoArmsHeroDown");
                goFishSolider = CSPrefabMgr.CreateGameObject("AutoArmsLCreatableNext");
            }
            // Even layout puts handle i at the end of its share: 158.33, 341.67 and 525 in the
            // example, so the last handle lands on m_fEndPosX.
            float fPosx = m_fStartPosX + fFishPart*(i+1) + m_fDisSolider*i;
            float fsoliderWeidth;
            if (bUseRecodeSolider)
            {
                // Saved weights are percentages of the weight length: 50, 25, 25 of 400 give
                // widths 200, 100, 100 and handles at 225, 375 and 525, each placed one gap plus
                // its width after the previous handle.
                fsoliderWeidth = ms_lstWeight[i] * m_fFishLenth / 100f;
                fPosx = i == 0 ?
                  m_fStartPosX + fsoliderWeidth
                  : m_lstFishsoliderParent[i - 1].transform.localPosition.x + m_fDisSolider + fsoliderWeidth;
            }
 

            UISprite spriteSolider = goFishParents.GetComponentInChildren<UISprite>();
            UILabel SoliderLable = goFishParents.GetComponentInChildren<UILabel>();
            goFishParents.transform.parent = gameObject.transform;
            goFishParents.transform.localPosition = Vector3.right * fPosx;
            goFishParents.transform.localScale = Vector3.one;

            goFishSolider.transform.parent = goFishParents.transform;
            goFishSolider.transform.localPosition = Vector3.zero;
            float fWeidth = 1;

            if (i == 0)
            {
                // Segment scale is the distance back to the previous handle, or to the start for
                // the first one, divided by 100; for i > 0 that distance includes the gap.
                fWeidth = (goFishParents.transform.localPosition.x - m_fStartPosX) / 100f;
            }
            else
            {
                fWeidth = (goFishParents.transform.localPosition.x - m_lstFishsoliderParent[i - 1].transform.localPosition.x) / 100f;
            }
            goFishSolider.transform.localScale = new Vector3(fWeidth, 1, 1);

            m_lstFishsoliderParent.Add(goFishParents);
            m_lstFishsolider.Add(spriteSolider.gameObject);
            m_lstSoliderLable.Add(SoliderLable);
            m_lstBoneLable.Add(goFishSolider);

            spriteSolider.spriteName = I_Unity2Dll.RetNormalSprite(arrSolider[i]);
            // A soldier type listed twice shares one key, so the later index overwrites the
            // earlier weight; the default share for 3 types is 33.33 each.
            m_dictSoliderWeight[arrSolider[i]] = bUseRecodeSolider ? ms_lstWeight[i] : 100 / m_SoliderCount; 
            UIEventListener.Get(spriteSolider.gameObject).onDrag = FishSoliderControl;
        }
        RefreshWeight();
    }

    /// <summary>
    /// 刷新权重值
    /// </summary>
    void RefreshWeight()
    {
        for (int i = 0; i < m_SoliderCount; i++)
        {
            // Labels show rounded weights, so 33.33 is displayed as 33.
            m_lstSoliderLable[i].text = Mathf.RoundToInt(m_dictSoliderWeight[m_arrSolider[i]]).ToString();
        }
        CSRefreshSoldiersMgr.instance.ResetAutoPlayerSoliderWeight(m_dictSoliderWeight);
    }
    /// <summary>
    /// 鱼鳍调节方法
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="delta"></param>
    void FishSoliderControl(GameObject obj, Vector2 delta)
    {
        // Finds the dragged sprite by reference; only the handle at that index moves.
        for (int i = 0; i < m_lstFishsolider.Count; i++)
        {
            if (m_lstFishsolider[i] == obj)
            {
                float fDis = Mathf.Abs(delta.x);
                // One step per 6 units of drag, each moving at most 3 units: a drag of 14 runs
                // three steps and moves the handle up to 9.
                for (float time = 0; time < fDis; time += 6)
                {
                    bool bChange = false;
                    if (delta.x > 0)
                    {
                        float fLimilRight = m_fEndPosX;
                        if (i != m_SoliderCount - 1)
                        {
                            // The right limit keeps one gap before the next handle; the last
                            // handle is bounded by m_fEndPosX.
                            fLimilRight = m_lstFishsoliderParent[i + 1].transform.localPosition.x - m_fDisSolider;
                        }

                        // The step is capped by the remaining room, so the handle stops exactly on
                        // the limit.
                        float fLeftDis = Mathf.Min(3, Mathf.Abs(m_lstFishsoliderParent[i].transform.localPosition.x - fLimilRight));
                        if (m_lstFishsoliderParent[i].transform.localPosition.x < fLimilRight)
                        {
                            bChange = true;
                            m_lstFishsoliderParent[i].transform.localPosition += Vector3.right * fLeftDis;
                        }
                    }
                    else if (delta.x < 0)
                    {
                        float fLimilLeft = m_fStartPosX;
                        if (i != 0)
                        {
                            fLimilLeft = m_lstFishsoliderParent[i - 1].transform.localPosition.x + m_fDisSolider;
                        }

                        float fRightDis = Mathf.Min(3, Mathf.Abs(m_lstFishsoliderParent[i].transform.localPosition.x - fLimilLeft));
                        if (m_lstFishsoliderParent[i].transform.localPosition.x > fLimilLeft)
                        {
                            bChange = true;
                            m_lstFishsoliderParent[i].transform.localPosition -= Vector3.right * fRightDis;
                        }
                    }
                    // Moving handle i trades length between segments i and i+1, so only those two
                    // weights change and the others stay as they were.
                    if (bChange)
                    {
                        if (i != m_SoliderCount - 1)
                        {
                            float fDisRight = m_lstFishsoliderParent[i + 1].transform.localPosition.x - m_lstFishsoliderParent[i].transform.localPosition.x;
                            // Weight = (distance to the neighbour minus the gap) / weight length ×
                            // 100; a distance of 150 with gap 50 and length 400 gives 25.
                            m_dictSoliderWeight[m_arrSolider[i + 1]] = (fDisRight-m_fDisSolider) / m_fFishLenth * 100f;
                            m_lstBoneLable[i + 1].transform.localScale = new Vector3(fDisRight / 100, 1, 1);
                        }
                        float fDisLeft = (m_lstFishsoliderParent[i].transform.localPosition.x - m_fStartPosX);
                        if (i != 0)
                        {
                            fDisLeft = (m_lstFishsoliderParent[i].transform.localPosition.x - m_lstFishsoliderParent[i - 1].transform.localPosition.x);
                            m_dictSoliderWeight[m_arrSolider[i]] = (fDisLeft-m_fDisSolider) / m_fFishLenth * 100f;
                        }
                        else
                        {
                            // The first segment has no gap before it, so its whole distance from
                            // the start counts.
                            m_dictSoliderWeight[m_arrSolider[i]] = (fDisLeft) / m_fFishLenth * 100f;
                        }
                        m_lstBoneLable[i].transform.localScale = new Vector3(fDisLeft  / 100, 1, 1);
                        // Runs on every step, so the labels and the refresh manager see each
                        // intermediate value during a drag.
                        RefreshWeight();
                    }
                }

            }
        }



    }

    /// <summary>
    /// 即将加入兵的权重
    /// </summary>
    public Dictionary<string, float> f_dictSoliderWeight
    {
        get { return m_dictSoliderWeight; }
    }


    //登录时读取自动战斗权重
    public static void LoginSetAtuoFightData()
    {
        // Weights are loaded only for accounts that own this entry; otherwise ms_lstWeight is left
        // as it is.
        if (!SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("开启自动战斗"))
        {
            return;
        }
        Dictionary<string, string> dicWeightRecord = CSSaveData.readData("自动战斗权重");
        string sMsg = "";
        if (dicWeightRecord.ContainsKey("sMsg"))
        {
            sMsg = dicWeightRecord["sMsg"];
        }

        if (sMsg != "")
        {
            if (ms_lstWeight == null)
            {
                ms_lstWeight = new List<float>();
            }
            string[] sReadWeightStr;
            if (sMsg.Contains(","))
            {
                sReadWeightStr = sMsg.Split(',');
            }
            else
            {
                sReadWeightStr = new string[] { sMsg };
            }
            // Values are appended to whatever the list already holds, and InitFishSolider uses the
            // list only when its total count equals the number of soldier types.
            for (int i = 0; i < sReadWeightStr.Length; i++)
            {
                // Invariant culture matches the format SaveAutoFightData writes; a malformed entry
                // makes float.Parse throw.
                ms_lstWeight.Add(float.Parse(sReadWeightStr[i], CultureInfo.InvariantCulture));

            }
        }
    }

    //保存自动战斗权重和基地等级
    public static void SaveAutoFightData()
    {
        // Nothing is saved for accounts without the entry, or when the current field id contains
        // "pvp".
        if (!SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("开启自动战斗") || CSSceneMgr.f_sCurFieldId.Contains("pvp"))
            return;
        string sMsg = "";
        // Both singletons must exist here; the weights are read from the live dictionary of the
        // bar instance.
        float fLevel = SCR_AutoFishFightBtn.f_instance.f_fFortTechLevel;
        Dictionary<string, float> dicWeight = SCR_AutoFightFishResetSolider.f_instance.m_dictSoliderWeight;
        if (dicWeight != null)
        {
            // count tracks the entries left, so only the last value is written without a trailing
            // comma: 50, 25, 25 becomes "50,25,25".
            int count = dicWeight.Count;
            if (ms_lstWeight != null)
            {
                ms_lstWeight.Clear();
            }
            else
            {
                ms_lstWeight = new List<float>();
            }
            // The static list is rebuilt in the dictionary's enumeration order, which
            // InitFishSolider later reads by position.
            foreach (KeyValuePair<string, float> soliderweight in dicWeight)
            {
                ms_lstWeight.Add(soliderweight.Value);

                if (count > 1)
                {
                    sMsg += soliderweight.Value.ToString(CultureInfo.InvariantCulture) + ",";
                }
                else
                {
                    sMsg += soliderweight.Value.ToString(CultureInfo.InvariantCulture);
                }
                count--;
            }
        }
        // If the dictionary is null an empty string is saved, and LoginSetAtuoFightData then loads
        // no weights.
        CSSaveData.saveData("自动战斗权重", sMsg, "逻辑数据");
        CSSaveData.saveData("自动战斗基地等级", fLevel, "逻辑数据");
    }

    /// <summary>
    /// 获取实例
    /// </summary>
    public static SCR_AutoFightFishResetSolider f_instance
    {
        get { return ms_instance; }
    }
}
