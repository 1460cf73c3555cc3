/*
 * Scene component for a wall. Awake creates the logic CSWall, and InitWall builds the clip table,
 * finds the Title child and initializes the wall for a team and stage. Animations are chosen by
 * action state through a map from state to clip index, built once per prefab name and shared
 * through SCR_Character's static table. Observer count drives the wall's motion: the first
 * observer plays Down, and removing the last plays Up. Position queries are projected onto the
 * wall's x line, and hit points are found by scanning child names.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameEngine.Pool;
using GameEngine.Tick;
using GameLogic.ConcretEntity.Character;
using GameLogic.Common;
using GameLogic.Scene.BattleScene;
using GameLogic.UI;
using GameLogic.Config;
using GameLogic.Entity;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Building.Wall;

class SCR_Wall : MonoBehaviour, IWall
{
    /// <summary>
    /// Indexed in the order the Animation component enumerates its clips; m_aniName holds the
    /// matching names at the same indices.
    /// </summary>
    AnimationState[] m_aniState;
    string[] m_aniName;
    Animation m_animation;

    List<IBattlerObserver> m_lstParentObserver = new List<IBattlerObserver>();

    CSWall m_wall; //逻辑层的墙

    // current info
    Dictionary<int, int> m_DataPrefabAniNum = new Dictionary<int, int>();

    GameObject m_goTitle;

    void Awake()
    {
        m_wall = new CSWall(this);
    }

    public CSWall InitWall(CSTeam team,bool bIsHouse= false,int uState =0 )
    {
        InitAniState("Wall");
        m_goTitle = this.gameObject.transform.FindChild("Title").gameObject;
        m_wall.Init(team, bIsHouse, uState);
        return m_wall;
    }

    #region 动画
    private void InitAniState(string sPrefabName)
    {
        m_animation = gameObject.GetComponentInChildren<Animation>();
        m_aniState = new AnimationState[m_animation.GetClipCount()];
        m_aniName = new string[m_animation.GetClipCount()];
        int index = 0;
        foreach (AnimationState state in m_animation)
        {
            // The state-to-clip map is filled only while no shared entry exists for this prefab
            // name. Later walls take the shared map and so rely on the same clip order.
            if (!SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
            {
                // Text after the first @ is the action name: a clip named A@B yields B, and a name
                // with no @ gives IndexOf -1, so Substring(0) keeps the whole name.
                int ikey = state.name.IndexOf("@");
                string sAniName = state.name.Substring(ikey + 1);
                if (CSActionState.f_DataActionState.ContainsKey(sAniName))
                {
                    m_DataPrefabAniNum[(int)CSActionState.f_DataActionState[sAniName]] = index;
                }
                else
                {
                    Debug.LogError("预设名" + sPrefabName + "上动画" + state.name + "不符合动画命名规则");
                }
            }
            m_aniState[index] = state;
            m_aniName[index] = state.name;
            index++;
        }
        if (!SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
        {
            SCR_Character.m_DataAllPrefabAniNum[sPrefabName] = m_DataPrefabAniNum;
        }
        else
        {
            m_DataPrefabAniNum = SCR_Character.m_DataAllPrefabAniNum[sPrefabName];
        }
        // Walls start in the looping underground pose.
        PlayAni(EActionState.eAS_UnderGround, false);
    }


    public void PlayAni(EActionState eActionState, bool bClampForever = false)
    {
        if (m_aniState == null)
        {
            return;
        }
        // States with no mapping fall back to clip index 0.
        int iAniIndex = 0; // 动画索引号
        if (m_DataPrefabAniNum.ContainsKey((int)eActionState))
        {
            iAniIndex = m_DataPrefabAniNum[(int)eActionState];
        }
        if (iAniIndex < 0 || iAniIndex >= m_animation.GetClipCount())
        {
            return;
        }
        AnimationState curAni = m_aniState[iAniIndex];
        string aniName = m_aniName[iAniIndex];

        // Asking for the clip that is already playing does nothing, so repeated calls do not
        // restart it.
        if (m_animation.IsPlaying(aniName)) 
        {
            return;
        }
        if (eActionState == EActionState.eAS_Stand01 || eActionState == EActionState.eAS_UnderGround) //站立静止动作循环
        {
            m_animation.wrapMode = WrapMode.Loop;
            m_animation.Play(aniName);
            return;
        }
        m_animation.wrapMode = WrapMode.Once;
        m_animation.Play(aniName);
        // One-shot clips schedule a switch to a looping clip once their length has passed.
        StartCoroutine(ChangeAni(eActionState, curAni.length));
    }

    private IEnumerator ChangeAni(EActionState state, float fSeconds)
    {
        //等等
        yield return new WaitForSeconds(fSeconds);
        if (m_DataPrefabAniNum.ContainsKey((int)state))
        {
            // Up and Birth return to the clip mapped under key 7, and any other one-shot state
            // returns to the clip under key 22. Nothing happens if the finished state had no
            // mapping.
            if (state == EActionState.eAS_Up || state == EActionState.eAS_Birth)
            {
                m_animation.Play(m_aniName[m_DataPrefabAniNum[7]]);
                m_animation.wrapMode = WrapMode.Loop;
            }
            else
            {
                m_animation.Play(m_aniName[m_DataPrefabAniNum[22]]);
                m_animation.wrapMode = WrapMode.Loop;
            }
        }
    }
    #endregion
    #region 销毁
    public void DestroyWall()
    {
        Destroy(gameObject);
    }
    #endregion

    #region 墙壁事件处理
    public void AddObserver(IBattlerObserver observer)
    {
        // Down plays only for the first observer; later additions just join the list.
        if (m_lstParentObserver.Count == 0)
        {
            PlayAni(EActionState.eAS_Down);
        }
        m_lstParentObserver.Add(observer);
    }

    public void RemoveObserver(IBattlerObserver observer)
    {
        m_lstParentObserver.Remove(observer);
        // Up plays whenever the list is empty after the removal, even if the removed observer was
        // never in it.
        if (m_lstParentObserver.Count == 0)
        {
            PlayAni(EActionState.eAS_Up);
        }
    }
    #endregion
    public float GetBattleDistance(Vector3 vec3Pos)
    {
        // Uses the logic wall's position.
        return Vector3.Distance(m_wall.f_position, vec3Pos);
    }

    public Vector3 GetNearestPos(Vector3 vec3Pos)
    {
        // Height is dropped before the query point is used.
        vec3Pos.y = 0.0f;
        if (transform == null)
        {
            return vec3Pos;
        }
        return GetNearestPos(vec3Pos, this.transform.position);
    }

    private Vector3 GetNearestPos(Vector3 vec3LineOutPos, Vector3 vec3Position)
    {
         // 计算墙的轨迹
        Vector3 vec3WalkPos = Vector3.zero;
        // Example: a wall at x 5 and a query at (1, 3, 8) give (5, 0, 8), the point on the wall's
        // line along z that faces the query.
        vec3WalkPos.x = vec3Position.x;
        vec3WalkPos.z = vec3LineOutPos.z;
        return vec3WalkPos;
    }

    public void SetSufferEffectPoint(out List<GameObject> lstSufferPoints, out bool bMulSufferPoints)
    {
        lstSufferPoints = GetChildrens("Suffer");
        bMulSufferPoints = true;
        if (lstSufferPoints.Count == 0)
        {
            lstSufferPoints = GetChildrens("Chest");
            bMulSufferPoints = false;
        }
    }

    public void RestCloseWall(bool bClose)
    {
        if (bClose)
        {
            // true hides the whole wall object, and false shows it again.
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    private List<GameObject> GetChildrens(string sName)
    {
        List<GameObject> lstPoints = new List<GameObject>();
        Transform[] allChildren = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (var child in allChildren)
        {
            for (int i = 0; i < child.childCount; i++)
            {
                string str = child.GetChild(i).gameObject.name;
                if (str.Contains(sName))
                {
                    lstPoints.Add(child.GetChild(i).gameObject);
                }
            }
        }
        return lstPoints;
    }

    public GameObject GetChildren(string sName)
    {
        GameObject goPoint = null;
        Transform[] allChildren = this.gameObject.GetComponentsInChildren<Transform>();
        foreach (var child in allChildren)
        {
            for (int i = 0; i < child.childCount; i++)
            {
                if (child.GetChild(i).gameObject.name == sName)
                {
                    goPoint = child.GetChild(i).gameObject;
                    // Only the inner loop ends here, so the last exact match in the walk is
                    // returned.
                    break;
                }
            }
        }

        return goPoint;
    }

	
    public string GetModelName()
    {
        return "围墙";
    }
    
    public Vector3 f_position
    {
        get { return transform.position; }
    }
    public float f_fRadius
    {
        get { return 0.20f; }
    }

    public GameObject f_goTitle
    {
        get { return m_goTitle; }
    }

}
