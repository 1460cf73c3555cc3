/*
 * Attaches configured keyframe events to a character's animation clips and handles them when the
 * animations play. AddMagicEffect walks each clip once per clip name, across all prefabs, and asks
 * CSAniKeyframeCfg for its data. AniKeyframeGetDataCallBack turns the action, effect and audio
 * entries into Unity AnimationEvents and, after the last pending clip, runs the prefab's ready
 * callback once. At run time Unity calls DoMagicEffect, DoSqlEffect, DoAudio or DoShowModelAudio
 * on this component by name, and they forward to the shared operation objects; Init must run on
 * each instance first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Load;
using GameLogic.Config.AniKeyframe;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Fight.MagicEffect;
using GameEngine.Pool;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Fight.MagicOp;

public class SCR_MagicEffect : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances and created lazily in the keyframe callback, in the same branch that
    /// adds the events that use them.
    /// </summary>
    private static CSPlayAudioOP m_playAudio;
    private static CSPlayShowModelAudioOp m_playShowModelAudio;
    private static CSPlaySqlEffectOP m_playSqlEffect;

    //容错，播放效果前先看看是不是已知的效果
    private string m_sRoleName;         //兵种名称
    /// <summary>
    /// Holds the fort, the grandparent's character, or the real character behind the replacement,
    /// as chosen in Init.
    /// </summary>
    private CSBaseSufferer m_suferer;       //非替身
    private bool m_bIsReplace;              //是不是替身

    public void Init(string sRoleName, bool bIsReplace = false)
    {
        m_sRoleName = sRoleName;
        m_bIsReplace = bIsReplace;
        // A fort component takes priority over the other cases, and the replacement flag is still
        // stored for DoSqlEffect.
        if (this.GetComponent<SCR_Fort>() != null)
        {
            m_suferer = this.GetComponent<SCR_Fort>().f_fort;
            return;
        }
        if (!bIsReplace)
        {
            // The grandparent must have an SCR_Character, or this line throws.
            m_suferer = gameObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
        }
        else
        {
            SCR_CharacterReplace replace = this.gameObject.GetComponent<SCR_CharacterReplace>();
            if (replace)
                m_suferer = replace.f_realityCharacter;
        }

    }
    /// <summary>
    /// Empties all static registries, so clips seen before get events again on the next
    /// AddMagicEffect and the operation lists are rebuilt. m_playAudio and m_playSqlEffect are
    /// kept.
    /// </summary>
    public static void ClearMagicEffectData()
    {
        ms_dictAddEffectCallBack.Clear();
        ms_dictClipCount.Clear();
        ms_dictArrClipAdd.Clear();
        ms_dictReadyClipAdd.Clear();
        m_AlreadyAddEffect.Clear();
        m_playShowModelAudio = null;
		dicMagicEffectMOP.Clear();
    }

    //播放特效
    private void DoMagicEffect(string sParameter)
    {
        int layer = this.gameObject.layer;      //小地图上的兵的目录和替身有一样的动画所以不明显播放动画此动画
        // Each handler returns early when the object is on layer 18.
        if (18 == layer)
            return;
        if (m_bIsOpenMagicEffect)
        {
            //从MagicEffect01_01到MagicEffect01的映射
            if (!m_dicMagicEffectKey.ContainsKey(sParameter))
            {
                // Caches the role-qualified key for this instance. For example, role "A" with
                // parameter "AttackHit" gives "AAttackHit", which matches the key that
                // AniKeyframeGetDataCallBack builds from role name, clip name and action name.
                string sKey = m_sRoleName + sParameter;
                m_dicMagicEffectKey[sParameter] = sKey;
            }
            if (m_dicMagicEffectKey.ContainsKey(sParameter) && dicMagicEffectMOP.ContainsKey(m_dicMagicEffectKey[sParameter]))
            {
                List<GameLogic.Fight.MagicOp.CSDoMOP> lstMOP = dicMagicEffectMOP[m_dicMagicEffectKey[sParameter]].m_MOPList;
                for (int i = 0; i < lstMOP.Count; i++)
                {
                    // Each operation gets this GameObject and finds the character from it.
                    lstMOP[i].Do(this.gameObject);
                }
            }
        }
    }

    //播放特效图 
    private void DoSqlEffect(UnityEngine.Object objAniFxData)
    {
        int layer = this.gameObject.layer;
        if (18 == layer)
            return;
        if (m_bIsOpenSqlEffect)
        {
            // For a replacement, this object is passed so the bind bone is looked up through its
            // SCR_CharacterReplace.
            if (m_bIsReplace)
            {
                m_playSqlEffect.Do(m_suferer, objAniFxData, this.gameObject);
                return;
            }
            m_playSqlEffect.Do(m_suferer, objAniFxData);
        }
    }

    //播放音效
    private void DoAudio(string sParameter)
    {
        int layer = this.gameObject.layer;      //小地图上的兵的目录和替身有一样的动画所以不明显播放动画此动画
        if (18 == layer)
            return;     
        if (m_bIsOpenAudio)
        {
            // The parameter is "name,length", built with the invariant culture; parsing with the
            // same culture keeps the decimal point, so "Hit,1.25" gives 1.25 seconds. Without a
            // comma, clipParam[1] throws.
            string[] clipParam = sParameter.Split(',');
            string sAudioName = clipParam[0];
            float fAudioClipTime = float.Parse(clipParam[1], CultureInfo.InvariantCulture);

            m_playAudio.Do(sAudioName, fAudioClipTime); 
        }
    }

    /*播放商店人物模型UI界面操作声音*/
    private void DoShowModelAudio(string sAudioName)
    {
        int layer = this.gameObject.layer;      //小地图上的兵的目录和替身有一样的动画所以不明显播放动画此动画
        if (18 == layer)
            return;
        // This handler is wired only for prefabs whose name contains "Show", in the branch that
        // creates m_playShowModelAudio.
        m_playShowModelAudio.Do(sAudioName); 
    }

    //挂载事件
    public delegate void AddEffectCallBackDelegate();
    /// <summary>
    /// These dictionaries are keyed by prefab name and hold the ready callback, the number of clip
    /// loads still pending, whether the clip walk has finished, and whether the ready callback has
    /// already run.
    /// </summary>
    private static Dictionary<string, AddEffectCallBackDelegate> ms_dictAddEffectCallBack =
        new Dictionary<string, AddEffectCallBackDelegate>();
    private static Dictionary<string, int> ms_dictClipCount = new Dictionary<string, int>();
    private static Dictionary<string, bool> ms_dictArrClipAdd = new Dictionary<string, bool>();
    private static Dictionary<string, bool> ms_dictReadyClipAdd = new Dictionary<string, bool>();
    /// <summary>
    /// Keyed by clip name only and shared by all prefabs, so a clip name is configured once however
    /// many characters use it.
    /// </summary>
    private static Dictionary<string, AnimationState> m_AlreadyAddEffect = new Dictionary<string, AnimationState>();
    private static Dictionary<string, GameLogic.Fight.MagicEffect.CSMagicEffect> dicMagicEffectMOP = new Dictionary<string, GameLogic.Fight.MagicEffect.CSMagicEffect>();

    private bool m_bIsOpenMagicEffect = true;
    private bool m_bIsOpenSqlEffect = true;
    private bool m_bIsOpenAudio = true;

    private Dictionary<string, string> m_dicMagicEffectKey = new Dictionary<string, string>();    //特效转成简单标词

    private static void AddEffect(AnimationState clip, int nFrame, string sParameter, string funName)     //添加效果
    {
        AnimationEvent animEvent = new AnimationEvent();
        // Frames are converted at 30 per second, so frame 15 fires at 0.5 s.
        animEvent.time = nFrame / 30f;
        animEvent.stringParameter = sParameter;
        // Unity finds the handler by this name on the object's components, so renaming the Do
        // methods breaks the events.
        animEvent.functionName = funName;
        clip.clip.AddEvent(animEvent);
    }
    private static void AddSqlEffect(AnimationState clip, int nFrame, SCR_AniFxData objAniFxData, string funName)     //添加特效贴图
    {
        AnimationEvent animEvent = new AnimationEvent();
        animEvent.time = nFrame / 30f;
        animEvent.objectReferenceParameter = objAniFxData;
        animEvent.functionName = funName;
        clip.clip.AddEvent(animEvent);
    }

    public static void AddMagicEffect(GameObject charObj,
        string sPrefabName, AddEffectCallBackDelegate calBack)
    {
        // Any earlier state stored under the same prefab name is overwritten.
        ms_dictAddEffectCallBack[sPrefabName] = calBack;
        Animation anim = charObj.GetComponent<Animation>();
        ms_dictClipCount[sPrefabName] = 0;
        ms_dictArrClipAdd[sPrefabName] = false;
        ms_dictReadyClipAdd[sPrefabName] = false;
        foreach (AnimationState clip in anim)
        {
            if (clip)
            {
                // A null entry means the stored clip object was destroyed, so that clip is handled
                // again.
                if (!m_AlreadyAddEffect.ContainsKey(clip.name) ||
                    m_AlreadyAddEffect[clip.name] == null)
                {
                    // The count is raised before the request because the callback decrements it,
                    // possibly while this loop is still running.
                    ms_dictClipCount[sPrefabName]++;
                    m_AlreadyAddEffect[clip.name] = clip;
                    //using configures...
                    CSAniKeyframeCfg.GetData(charObj.name, clip.name, clip, sPrefabName, AniKeyframeGetDataCallBack);
                }
            }
        }
        // Set only after the walk, so a callback that arrives during the walk cannot fire the
        // ready callback early when the count briefly reaches zero. Example: one clip whose data
        // answers at once goes from 1 to 0 inside the loop, and the check below then fires.
        ms_dictArrClipAdd[sPrefabName] = true;
        if (ms_dictClipCount[sPrefabName] == 0 &&
            !ms_dictReadyClipAdd[sPrefabName])
        {
            ms_dictReadyClipAdd[sPrefabName] = true;
            calBack();
        }
    }

    private static void AniKeyframeGetDataCallBack(CSAniKeyframeCfg cfg, AnimationState clip, string sPrefabName)
    {
        // One pending clip is done; the ready check at the end uses this count.
        ms_dictClipCount[sPrefabName]--;
        List<CSAniActionData> lstActionData = cfg.f_lstActionData;
        int iLstCount = lstActionData.Count;
        for (int i = 0; i < iLstCount; i++)
        {
            CSAniActionData data = lstActionData[i];
            // The role list depends only on the prefab, so each action builds one CSMagicEffect
            // per role name, keyed by role, clip and action, and skips keys already present.
            List<string> roleName = CSSoldierCfg.GetRoleNameData(sPrefabName);
            if (roleName != null)
            {
                for (int j = 0; j < roleName.Count; j++)
                {
                    if (!dicMagicEffectMOP.ContainsKey(roleName[j] + clip.name + data.f_sActionName))
                    {
                        dicMagicEffectMOP[roleName[j] + clip.name + data.f_sActionName] = new GameLogic.Fight.MagicEffect.CSMagicEffect(roleName[j], clip.name, data.f_sActionName);
                    }
                }
            }
            // The event parameter leaves out the role; DoMagicEffect adds the instance's own role
            // name back.
            string sParameter = clip.name + data.f_sActionName;
            AddEffect(clip, data.f_uFrame, sParameter, "DoMagicEffect");
        }



        List<CSAniFxData> lstFxData = cfg.f_lstFxData;
        iLstCount = lstFxData.Count;
        for (int i = 0; i < iLstCount; i++)
        {
            CSAniFxData data = lstFxData[i];
            if (m_playSqlEffect == null)
            {
                m_playSqlEffect = new CSPlaySqlEffectOP();
            }

            // Every effect entry adds a new SCR_AniFxData component to the same shared object, and
            // each event points to its own component.
            GameObject go = SCR_AniFxData.f_objAniFxData;
            go.name = "AniFxData";
            SCR_AniFxData objFxData = go.AddComponent<SCR_AniFxData>();
            objFxData.f_m_aniFxData = data;

            int uFrame = data.f_uFrame;

            AddSqlEffect(clip, uFrame, objFxData, "DoSqlEffect");
        }

        List<CSAniAudioData> lstAudioData = cfg.f_lstAudioData;
        iLstCount = lstAudioData.Count;
        for (int i = 0; i < iLstCount; i++)
        {
            CSAniAudioData data = lstAudioData[i];

            // Prefabs whose name contains "Show" get the show-model handler with the bare audio
            // name. All others get the name plus the clip length, which caps playback in
            // CSPlayAudioOP.
            if (sPrefabName.Contains("Show"))               //商店人物音效控制
            {
                if (m_playShowModelAudio == null)
                {
                    m_playShowModelAudio = new CSPlayShowModelAudioOp();
                }

                string AudioClipName = data.f_sAudioName;

                AddEffect(clip, data.f_uFrame, AudioClipName, "DoShowModelAudio");
            }
            else
            {
                if (m_playAudio == null)
                {
                    m_playAudio = new CSPlayAudioOP();
                }

                string AudioClipName = data.f_sAudioName + "," + clip.length.ToString(CultureInfo.InvariantCulture);

                AddEffect(clip, data.f_uFrame, AudioClipName, "DoAudio");
            }
        }

        // Fires the ready callback when this was the last pending clip and the walk has finished;
        // the flag makes it run only once.
        if (ms_dictClipCount[sPrefabName] <= 0 &&
            ms_dictArrClipAdd[sPrefabName] &&
            !ms_dictReadyClipAdd[sPrefabName])
        {
            ms_dictReadyClipAdd[sPrefabName] = true;
            ms_dictAddEffectCallBack[sPrefabName]();
        }
    }

    //控制特效开关
    public bool f_bIsOpenMagicEffect
    {
        // These switches are write-only. Each handler checks its flag when the event fires, so the
        // events stay attached while a switch is off.
        set { m_bIsOpenMagicEffect = value; }
    }
     //控制攻击特效开关
    public bool f_bIsOpenSqlEffect
    {
        set { m_bIsOpenSqlEffect = value; }
    }
    // 控制音效开关
    public bool f_bIsOpenAudio
    {
        set { m_bIsOpenAudio = value; }
    }
}
