/*
 * Unity component for a monster's scene object: it owns the CSMonster logic object, plays
 * animation clips by action state, tracks a wall line on the X axis and finds named child points.
 * Init must run first: it creates the CSMonster, maps action states to clip indices and finds the
 * Title child. Reset then places the monster and clears the animation flags. PlayAni picks how
 * each state plays, and for one-shot clips starts ChangeAction, which switches to a follow-up
 * state once the clip's length has passed. Three flags shared by PlayAni and ChangeAction decide
 * which requests are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogic.Load;

using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Monster;
using GameLogic.Config;
using GameLogic.Config.AniKeyframe;
using GameLogic.Fight.Sufferer;
using GameLogic.Fight.Attacker;
using GameLogic.Entity;

using GameEngine.Pool;

class SCR_Monster : MonoBehaviour, IMonster
{
    //实例部分
    AnimationState[] m_aniState;
    string[] m_aniName;
    Animation m_animation;

    CSMonster m_Monster;

    /// <summary>
    /// Maps (int)EActionState to an index into m_aniState and m_aniName; after InitAniState it may
    /// be the dictionary shared by every instance of the same prefab.
    /// </summary>
    Dictionary<int, int> m_DataPrefabAniNum = new Dictionary<int, int>();



    static float[] ms_aryAnimBlendSpeed = new float[]
    {
		0.00f,     //gs_eAS_None = 0,

		///站--------------------
		0.15f,     //gs_eAS_Stand01 = 1,
		0.15f,     //gs_eAS_Stand02,
		0.15f,     //gs_eAS_Stand03,

        //隐藏--------------------
		0.00f,     //gs_eAS_Dying,
				
					//冲锋-------------------
		0.1f,  //gs_eAS_Push,
    };

    /// <summary>
    /// InitAniState needs the Animation component, and Title must be a direct child, or the
    /// .gameObject access throws.
    /// </summary>
    public void Init(float fAngle, string sPrefabName)
    {
        m_Monster = new CSMonster(this);

        transform.eulerAngles = new Vector3(0, fAngle, 0);

        InitAniState(sPrefabName);

        m_goTitle = gameObject.transform.FindChild("Title").gameObject;
    }

    bool m_bIsPlayer;

    bool m_bPlayAttack = false;
    bool m_bPlayPushOver = false;
    bool m_bPlayDead = false;

    float m_fWallPosX; //城墙的x轴坐标

    string m_sMonsterName;

    GameObject m_goTitle;

    public void Reset(string sMonsterName, Vector3 pos, bool bIsPlayer, float fWallDistance)
    {

        f_position = pos;
        m_bIsPlayer = bIsPlayer;

        m_bPlayAttack = false;
        m_bPlayPushOver = false;
        m_bPlayDead = false;

        GameLogic.Config.CSMonsterCfg monsterCfg = GameLogic.Config.CSMonsterCfg.GetData(sMonsterName);

        m_sMonsterName = sMonsterName;

        // The wall sits fWallDistance closer to X = 0. A monster at x = 10 with distance 3 gets a
        // wall at 7, one at x = -10 gets -7, and x = 0 counts as the negative side, giving 3.
        m_fWallPosX = f_position.x > 0 ? f_position.x - fWallDistance : f_position.x + fWallDistance;
    }

    public Vector3 GetNearestPos(Vector3 pos)
    {
        return gameObject.transform.position;
    }

    public Vector3 f_position
    {
        get
        {
            return gameObject.transform.position;
        }
        set
        {
            gameObject.transform.position = value;
        }
    }

    public float f_fRadius
    {
        get
        {
        	return m_Monster.f_fRadius;
        }
        set
        {
        	
        }
    }

    public float f_fScal
    {
        set
        {
            gameObject.transform.localScale = Vector3.one * value;
        }
    }

    public string GetModelName()
    {
        return "";
    }

    /// <summary>
    /// Prefers every descendant whose name contains Suffer and sets the multiple-points flag.
    /// Failing that, it uses those whose name contains Chest and clears the flag. Both lists can be
    /// empty.
    /// </summary>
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

    /// <summary>
    /// Checks by substring the names of the direct children of every transform that
    /// GetComponentsInChildren returns. Each reachable descendant is checked once, but the root
    /// never is. Children of an inactive object are not examined, because inactive objects are
    /// skipped by default.
    /// </summary>
    List<GameObject> GetChildrens(string sName)
    {
        List<GameObject> lstTrans = new List<GameObject>();
        foreach (Transform t in gameObject.GetComponentsInChildren<Transform>())
        {
            for (int i = 0; i < t.childCount; i++)
            {
                string strObjName = t.GetChild(i).gameObject.name;
                if (strObjName.Contains(sName))
                {
                    lstTrans.Add(t.GetChild(i).gameObject);
                }
            }
        }
        return lstTrans;
    }

    /// <summary>
    /// Exact name match over the root and its active descendants. When several match, the last one
    /// in traversal order wins, and null means no match.
    /// </summary>
    public GameObject GetChildren(string sName)
    {
        GameObject tra = null;
        foreach (Transform t in gameObject.GetComponentsInChildren<Transform>())
        {
            if (t.gameObject.name == sName)
            {
                tra = t.gameObject;
            }
        }
        return tra;
    }

    public void DestoryImmediately()
    {
        // Hands the object to CSPoolManager rather than calling Destroy.
        CSPoolManager.Despawn(gameObject);
    }

    void InitAniState(string sPrefabName)
    {
        m_aniState = null;
        m_aniName = null;
        //1.初始化动画
        m_animation = gameObject.GetComponent<Animation>();
        if (m_animation == null)
        {
            return;
        }

        // Both arrays are sized from the clip count and filled in the order in which the Animation
        // component enumerates its clips.
        m_aniState = new AnimationState[m_animation.GetClipCount()];
        m_aniName = new string[m_animation.GetClipCount()];

        int iCout = 0;
        foreach (AnimationState aniStage in m_animation)
        {
            // Only the first instance of a prefab builds the state map; later instances reuse the
            // stored one, which relies on every instance listing its clips in the same order.
            if (!SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
            {
                int iIndex = aniStage.name.IndexOf("@");
                // The state name is the text after the first '@', so "Orc@Stand01" gives
                // "Stand01". A name without '@' is used whole, because IndexOf returns -1.
                string ss = aniStage.name.Substring(iIndex + 1);
                if (CSActionState.f_DataActionState.ContainsKey(ss))
                {
                    m_DataPrefabAniNum[(int)CSActionState.f_DataActionState[ss]] = iCout;
                }
                else
                {
                    // An unmatched clip is still stored in the arrays but gets no state mapping.
                    Debug.LogError("预设名" + sPrefabName + "上动画" + aniStage.name + "不符合动画命名规则");
                }
            }

            m_aniState[iCout] = aniStage;
            m_aniName[iCout] = aniStage.name;
            iCout++;
        }
        if (SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
        {
            m_DataPrefabAniNum = SCR_Character.m_DataAllPrefabAniNum[sPrefabName];
        }
        else
        {
            // Stores this instance's own dictionary, so all later instances of the prefab share
            // that same object.
            SCR_Character.m_DataAllPrefabAniNum[sPrefabName] = m_DataPrefabAniNum;
        }

        // Starts the looping stand clip only when the prefab has one.
        if (m_DataPrefabAniNum.ContainsKey((int)EActionState.eAS_Stand01))
        {
            m_animation.Play(m_aniName[m_DataPrefabAniNum[(int)EActionState.eAS_Stand01]]);
            m_animation.wrapMode = WrapMode.Loop;
        }
    }

    public void PlayAni(EActionState eActionState, bool bClampForever = false)
    {
        if (m_aniState == null) return;

        // A state with no mapped clip falls back to clip 0.
        int index = 0;

        if (m_DataPrefabAniNum.ContainsKey((int)eActionState))
            index = m_DataPrefabAniNum[(int)eActionState];

        if (index < 0 || index >= m_animation.GetClipCount())
        {
            return;
        }

        AnimationState aniState = m_aniState[index];
        string strName = m_aniName[index];


        // Requests are ignored while the clip is already playing, and once push-over or dead is
        // flagged. Push-over is cleared only by Reset or the f_bPlayPushOver setter, and dead only
        // by Reset.
        if (m_animation.IsPlaying(strName)) return;
        if (m_bPlayPushOver || m_bPlayDead) return;

        if (eActionState == EActionState.eAS_Die01)
        {
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(strName);

            // When the one-shot death clip ends, ChangeAction switches to the looping dead clip
            // despite the monster being dead, and sets the dead flag.
            StartCoroutine(ChangeAction(aniState.length, EActionState.eAS_Dead01, WrapMode.Loop));
        }
        else if (eActionState == EActionState.eAS_PushOver)
        {
            m_animation.wrapMode = WrapMode.Loop;
            m_animation.Play(strName);
        }
        else if (eActionState == EActionState.eAS_Dead01)
        {
            m_animation.wrapMode = WrapMode.Loop;
            m_animation.Play(strName);
            m_bPlayDead = true;
        }
        else if (eActionState == EActionState.eAS_Push)
        {
            // Setting m_bPlayPushOver here makes every later PlayAni call return early, including
            // death.
            m_bPlayAttack = true;
            m_bPlayPushOver = true;

            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(strName);

            StartCoroutine(ChangeAction(aniState.length, EActionState.eAS_PushOver, WrapMode.Loop));
        }
        else if (eActionState == EActionState.eAS_Stand01)
        {
            // Stand does not cut into an attack or push that is still running; ChangeAction clears
            // m_bPlayAttack when that clip ends.
            if (!m_bPlayAttack)
            {
                m_animation.wrapMode = WrapMode.Loop;
                m_animation.Play(strName);
            }
        }
        else
        {
            m_bPlayAttack = true;

            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(strName);

            // Any other state plays as a one-shot that returns to the looping stand clip after its
            // length in seconds.
            StartCoroutine(ChangeAction(aniState.length, EActionState.eAS_Stand01, WrapMode.Loop));
        }
    }

    public bool f_bPlayPushOver
    {
        get
        {
            return m_bPlayPushOver;
        }
        set
        {
            m_bPlayPushOver = value;
        }
    }

    public float GetAniLength(EActionState eActionState)
    {
        // Unlike PlayAni there is no fallback: an unmapped state throws KeyNotFoundException, and
        // a missing Animation component leaves m_aniState null.
        return m_aniState[m_DataPrefabAniNum[(int)eActionState]].length;
    }

    /// <summary>
    /// The state switch is skipped when the monster died during the wait, so the death animation is
    /// not replaced; only the switch to the dead pose still happens.
    /// </summary>
    IEnumerator ChangeAction(float fSeconds, EActionState state, WrapMode warpState)
    {
        yield return new WaitForSeconds(fSeconds);

        if (!m_Monster.f_bIsDie || state == EActionState.eAS_Dead01)
        {
            // Reads the map directly, so the follow-up state must have a mapped clip; this path
            // ignores the push-over and dead flags.
            m_animation.Play(m_aniName[m_DataPrefabAniNum[(int)state]]);
            m_animation.wrapMode = warpState;

            if (state == EActionState.eAS_PushOver)
            {
                m_bPlayAttack = false;
            }
            else if (state == EActionState.eAS_Stand01)
            {
                m_bPlayAttack = false;
            }
            else if (state == EActionState.eAS_Dead01)
            {
                m_bPlayDead = true;
            }
        }
    }

    public CSMonster f_Monster
    {
        get
        {
            return m_Monster;
        }
    }

    public bool f_bInsideOfWall { get { return false; }}

    /// <summary>
    /// Returns true when vec3Pos is strictly on the monster's side of the wall line. With the
    /// monster at -10 and the wall at -7, x = -8 gives true, while x = -5 or exactly -7 gives
    /// false.
    /// </summary>
    public bool CheckInWall(Vector3 vec3Pos)
    {
        bool bIsLeft;
        if (m_fWallPosX - f_position.x > 0)
        {
            bIsLeft = true;
        }
        else
        {
            bIsLeft = false;
        }

        if (bIsLeft && vec3Pos.x < m_fWallPosX)
        {
            return true;
        }

        if (!bIsLeft && vec3Pos.x > m_fWallPosX)
        {
            return true;
        }

        return false;
    }

    public float f_fWallPosX
    {
        get
        {
            return m_fWallPosX;
        }
    }

    public GameObject f_goTitle
    {
        get
        {
            return m_goTitle;
        }
    }

    public void SetParent(GameObject parent)
    {
        // Unity's bool conversion also treats a destroyed object as absent.
        if (parent)
        {
            gameObject.transform.parent = parent.transform;
            gameObject.transform.localEulerAngles = Vector3.zero;
            // Zeroing local rotation and position puts the monster exactly at the parent's origin
            // and orientation.
            gameObject.transform.localPosition = Vector3.zero;
        }
        else
        {
            gameObject.transform.parent = null;
        }
    }
}
