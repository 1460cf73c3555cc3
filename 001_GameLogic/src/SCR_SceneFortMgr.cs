/*
 * Controls the base fort model in a scene. It picks an idle animation from ownership keys in
 * SCR_AccountDataMgr.f_dicUserFinalOwn and enlarges the fort when it is clicked. Awake stores the
 * static instance, moves the object to layer 1 and builds the clip tables before OnEnable plays an
 * animation through PlayAni. Clip indexes per action state are shared through
 * SCR_Character.m_DataAllPrefabAniNum under the key Base, so later instances reuse the first one's
 * map. Update raycasts left clicks that NGUI did not hit against layer 1 and hands the hit object
 * to OnFortChange.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Scene;
using GameLogic.ConcretEntity.Character;

public class SCR_SceneFortMgr : MonoBehaviour 
{
    private static SCR_SceneFortMgr ms_instance;
    public bool isOnclickDengta;

    AnimationState[] m_aniState;
    private string[] m_aniName;
    private Animation m_animation;
    private Dictionary<int, int> m_DataPrefabAniNum = new Dictionary<int, int>();


    void Awake()
    {
        ms_instance = this;
        isOnclickDengta = false;

        // Layer 1 matches the 1 << 1 mask in Update's raycast; without it, clicks would miss the
        // fort.
        gameObject.layer = 1;
        InitAniState("Base");
    }
    void OnEnable()
    {
        SceneFortShape();
    }
    public void SceneFortShape()
    {
        // Keys are checked from the highest tier down and the first one found wins; the top two
        // tiers both play Stand03.
        if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("基地增强3"))
        {
            PlayAni(EActionState.eAS_Stand03);
            return;
        }
        if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("基地增强2"))
        {
            PlayAni(EActionState.eAS_Stand03);
            return;
        }
        else if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("基地增强1"))
        {
            PlayAni(EActionState.eAS_Stand02);
            return;
        }
        PlayAni(EActionState.eAS_Stand01);
    }

    private void InitAniState(string sPrefabName)
    {
        m_animation = gameObject.GetComponent<Animation>();
        m_aniState = new AnimationState[m_animation.GetClipCount()];
        m_aniName = new string[m_animation.GetClipCount()];
        int iIndex = 0;
        foreach (AnimationState aniState in m_animation)
        {
            if (!SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
            {
                // The action name is the part after '@'; a name without '@' gives IndexOf -1 and
                // so keeps the whole name.
                int iPos = aniState.name.IndexOf("@");
                string sActName = aniState.name.Substring(iPos + 1);
                if (CSActionState.f_DataActionState.ContainsKey(sActName))
                {
                    m_DataPrefabAniNum[(int)(CSActionState.f_DataActionState[sActName])] = iIndex;
                }
            }

            m_aniState[iIndex] = aniState;
            m_aniName[iIndex] = aniState.name;
            iIndex++;
        }
        if (SCR_Character.m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
        {
            m_DataPrefabAniNum = SCR_Character.m_DataAllPrefabAniNum[sPrefabName];
        }
        else
        {
            SCR_Character.m_DataAllPrefabAniNum[sPrefabName] = m_DataPrefabAniNum;
        }
    }
    public void PlayAni(EActionState eActionState)
    {
        if (m_aniState == null)
        {
            return;
        }
        int iActionState = 0;
        // An action with no mapped clip falls back to index 0, the first clip.
        if (m_DataPrefabAniNum.ContainsKey((int)eActionState))
        {
            iActionState = m_DataPrefabAniNum[(int)eActionState];
        }
        if (iActionState < 0 || iActionState >= m_animation.GetClipCount())
        {
            return;
        }
        string name = m_aniName[iActionState];
        // Skipping a clip that is already playing keeps repeated calls from restarting it.
        if (m_animation.IsPlaying(name))
        {
            return;
        }
        m_animation.wrapMode = WrapMode.Once;
        m_animation.Play(name);
    }
    void Update()
    {
        if (Input.GetMouseButtonDown(0) && Camera.main != null)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (UICamera.lastHit.collider == null)
            {

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000, 1 << 1))
                {
                    OnFortChange(hit.collider.gameObject);
                }
            }
        }
    }

    public void OnFortChange(GameObject gameObj)
    {
        if (gameObj != gameObject)
        {
            return;
        }
        // The scale is set to 2, not multiplied, so repeated clicks leave it at 2.
        gameObj.transform.localScale = new Vector3(2, 2, 2);
    }

    public static SCR_SceneFortMgr f_instance
    {
        get
        {
            return ms_instance;
        }
    }
}
