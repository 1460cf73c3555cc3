/*
 * Drives the on-screen side of one battle character: it owns the visual model, its animation
 * clips, materials, shadow and step sound, and it forwards movement requests to a CSSuffererMove
 * built on the RVO model. Init must run first, once per pooled object, to bind the model, build
 * the shared action-to-clip map and create the per-instance lists; Reset then runs on each spawn
 * to place, scale, retexture and start the idle clip. Each frame Update advances rest-time
 * walking, the death sink, the blow-up slide and the hit flash, all timed by one checkpoint that
 * is re-stamped at its end. LateUpdate runs the throttled wall check, and the Destroy methods
 * return the object to the pool.
 */
using GameEngine.Pool;
using GameEngine.TimeMgr;

using GameLogic.Common;
using GameLogic.UI.Demo2Scene.Guide;

using System;
using System.Collections;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Config.MultiLevelMatEffect;
using GameLogic.Engine;
using GameLogic.Engine.ActionLimit;
using GameLogic.Fight;
using GameLogic.Load;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Movement;
using GameLogic.Performance;
using GameLogic.Scene.BattleScene;
using GameLogic.SuperMan;
using UnityEngine;

class SCR_Character : MonoBehaviour, ICharacter
{
    public bool _DrawTarget = false;
    public bool _DrawArrTestTarget = false;
    public bool _bAttacking = false;
    public bool _Log = false;

    /// <summary>
    /// Quality suffixes that SetMaterial looks for at the end of a material name (after any "_h" is
    /// removed) and swaps to match the current material level.
    /// </summary>
    const string LOW_LEVEL = "_2";
    const string MIDDLE_LEVEL = "_1";
    const string HIGH_LEVEL = "_0";

    /// <summary>
    /// True only while a mover exists and reports itself locked; before Init this is false.
    /// </summary>
    public bool isLocked
    {
        get
        {
            if (m_characterMove == null)
                return false;
            return m_characterMove.f_bIslocked;
        }
    }
    public CSCharacter m_character;
    AnimationState[] m_aniState;
    string[] m_aniName;
    GameObject m_hitBox;
    Animation m_animation;
    bool m_bIsStartRun = true;
    /// <summary>
    /// Static caches shared by every character: loaded textures, audio objects, materials keyed by
    /// their base name, and one action-to-clip-index map per prefab name.
    /// </summary>
    static float[] ms_aryAnimBlendSpeed = { 0f, 0.15f, 0.15f, 0.15f, 0f, 0.1f };
    static Dictionary<string, Texture> m_DataPlayerTexture = new Dictionary<string, Texture>();
    static Dictionary<string, GameObject> DicStrpAudio = new Dictionary<string, GameObject>();
    static Dictionary<string, Material> m_DataMaterial = new Dictionary<string, Material>();
    /// <summary>
    /// Keyed by prefab name; each value maps (int)EActionState to a clip index in that prefab's
    /// Animation enumeration order. The first instance of a prefab fills it and later instances
    /// share the same dictionary object.
    /// </summary>
    public static Dictionary<string, Dictionary<int, int>> m_DataAllPrefabAniNum = new Dictionary<string, Dictionary<int, int>>();
    /// <summary>
    /// Replaced by the shared per-prefab map in InitAniState when one already exists, so after Init
    /// it may be the same object as an entry in m_DataAllPrefabAniNum.
    /// </summary>
    Dictionary<int, int> m_DataPrefabAniNum = new Dictionary<int, int>();
    Transform m_transRVOModel;
    GameObject m_goModel;
    GameObject m_goRVOModel;
    GameObject m_goAttack;
    GameObject m_goChest;
    GameObject m_goTitle;
    Transform m_transTitle;
    GameObject m_goGongji;
    GameObject m_goGongji1;
    GameObject m_head;
    GameObject m_goTrail;
    GameObject m_goSkyLine;
    CSSuffererMove m_characterMove;
    GameObject m_goShadow;
    Transform m_transShadow;

    /// <summary>
    /// Units per second the model sinks once the death clip time in m_fDieActionStateTime has
    /// passed.
    /// </summary>
    float m_fsinkSpeed;
    Vector3 oldpos = Vector3.zero;
    bool m_bInsideOfWall = true;

    /// <summary>
    /// Blow-up slide state set by BlowUp: direction, total distance, distance covered so far and
    /// speed. Update moves the root while covered distance has not passed the total.
    /// </summary>
    Vector3 m_vecMoveDir;
    float m_fMoveAllDis = 0;
    float m_fMoveDistance = 0;
    float m_fMoveSpeed = 0;

    /// <summary>
    /// Marks the end of the last Update; GetElapse gives the seconds since then and drives every
    /// time-based step in Update and RestMove.
    /// </summary>
    CSTimeCheckPoint m_timeCheckPoint;

    /// <summary>
    /// False for the gathering AI type set in Reset, which keeps such characters out of the
    /// wall-exit deletion in LateUpdate.
    /// </summary>
    bool m_bCanOut = false;
    bool m_bShowSkyLine = false;
    /// <summary>
    /// Shadow position, refreshed in Init and on each throttled LateUpdate; GetNearestPos returns
    /// it.
    /// </summary>
    Vector3 m_position;

    /// <summary>
    /// Length of the death clip set by GetDieActionStateTime; while it is zero Update skips the
    /// sink step, and m_fTimer counts toward it.
    /// </summary>
    float m_fDieActionStateTime = 0;
    float m_fTimer = 0;
    /// <summary>
    /// Multiplier on move speed during rest walking, built in Init from a config percentage.
    /// </summary>
    float m_fRestSpeed;

    GameObject StrpAudio;
    bool m_bPlayDie;
    /// <summary>
    /// While true, PlayAni and PlayAnimation refuse any request while the Skill02 clip is playing.
    /// </summary>
    bool m_bCheckPlaySkill;
    /// <summary>
    /// Hit-flash state: m_bSuffered and m_fPassTime time the flash, m_deltaColor is the per-frame
    /// rim colour step, and the three lists hold, index by index, each flashed renderer, its cloned
    /// material and its original rim colour.
    /// </summary>
    bool m_bSuffered;
    float m_fPassTime;
    Color m_deltaColor;
    List<SkinnedMeshRenderer> m_lstCharRenderers;
    List<Material> m_lstSufferMaterial;
    List<Color> m_lstOriginalColor;

    /// <summary>
    /// Picks the material variant for one renderer by name: it strips any "_Suffer" and "_h"
    /// suffix, swaps a quality suffix for the current level, then adds "_h" for non-players.
    /// Example: "Foo_1_h" at high level gives "Foo_0" for a player and "Foo_0_h" for an enemy.
    /// Cached variants are assigned at once; others are loaded asynchronously.
    /// </summary>
    public static void SetMaterial(bool bIsPlayer, Renderer renderer, bool bCharacter = true)
    {
        // Renderers with no shared material, or a material without a main texture, are left
        // untouched.
        if (renderer.sharedMaterial)
        {
            if (renderer.sharedMaterial.mainTexture == null)
            {
                return;
            }

            var strOldName = renderer.sharedMaterial.name;
            // A flashed renderer carries a clone named base + "_Suffer"; cutting the 7 characters
            // of "_Suffer" recovers the base name, and the cached base material is put back before
            // the renderer is re-evaluated.
            if (strOldName.Contains("_Suffer"))
            {
                strOldName = strOldName.Substring(0, strOldName.Length - 7);
                if (m_DataMaterial.ContainsKey(strOldName))
                {
                    renderer.material = m_DataMaterial[strOldName];
                }
            }

            string newName = strOldName;
            string NewMaterialName = strOldName;

            // Names are expected to be at least two characters long; Substring throws otherwise.
            string oldEnd = strOldName.Substring(strOldName.Length - 2);
            if (oldEnd == "_h")
            {
                newName = strOldName.Substring(0, strOldName.Length - 2);
            }

            //如果是多档材质类型
            string strMaterialLevel = newName.Substring(newName.Length - 2);
            // Only names ending in one of the three quality suffixes take part in level switching;
            // any other name keeps its ending.
            if (strMaterialLevel == LOW_LEVEL || strMaterialLevel == MIDDLE_LEVEL || strMaterialLevel == HIGH_LEVEL)
            {
                string curMaterialLevel = "";
                // An unknown level value falls back to the high-level suffix.
                switch (GameLogic.Config.MultiLevelMatEffect.CSMultiLevelMatEffect.f_CurMaterialLevel)
                {
                    case EMaterialLevel.eML_High:
                        curMaterialLevel = HIGH_LEVEL;
                        break;
                    case EMaterialLevel.eML_Middle:
                        curMaterialLevel = MIDDLE_LEVEL;
                        break;
                    case EMaterialLevel.eML_Low:
                        curMaterialLevel = LOW_LEVEL;
                        break;
                    default:
                        curMaterialLevel = HIGH_LEVEL;
                        break;
                }

                if (curMaterialLevel != strMaterialLevel)
                {
                    newName = newName.Substring(0, newName.Length - 2);
                    newName += curMaterialLevel;
                }
            }

            // Players use the plain name; every other side uses the "_h" variant of the same
            // material.
            if (bIsPlayer)
            {
                NewMaterialName = newName;
            }
            else
            {
                NewMaterialName = newName + "_h";
            }


            // When the computed name equals the current one, the renderer keeps its material and
            // nothing is loaded.
            if (strOldName != NewMaterialName)
            {
                // The cache entry is only written in the load callback, so calls made before a
                // load completes each start their own load of the same path; the early return
                // leaves the renderer as it was until the callback assigns the material.
                if (!m_DataMaterial.ContainsKey(NewMaterialName))
                {
                    string strLoadPath = "Materials/Character/";
                    SCR_ResourcesLoad.ResourcesLoadCallback cb = (UnityEngine.Object objMaterial) =>
                    {
                        Material material = objMaterial as Material;
                        renderer.material = material;
                        m_DataMaterial[NewMaterialName] = material;
                    };
                    SCR_ResourcesLoad.ResourcesLoad(cb, (strLoadPath + NewMaterialName), typeof(UnityEngine.Material));

                    return;
                }
                renderer.material = m_DataMaterial[NewMaterialName];
            }
        }
    }

    /// <summary>
    /// Runs SetMaterial on every skinned and plain mesh renderer under the model, so both character
    /// meshes and attached props follow the player/enemy and quality rules.
    /// </summary>
    private void SetTextureOnRenderer(bool bIsPlayer)
    {
        // set texture on character
        if (m_goModel.GetComponentsInChildren<SkinnedMeshRenderer>() != null)
        {
            foreach (var charRenderer in m_goModel.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                SetMaterial(bIsPlayer, charRenderer);
            }
        }

        if (m_goModel.GetComponentsInChildren<MeshRenderer>() != null)
        {
            foreach (var charRenderer in m_goModel.GetComponentsInChildren<MeshRenderer>())
            {
                SetMaterial(bIsPlayer, charRenderer);
            }
        }
    }

    /// <summary>
    /// One-time binding of this component to its RVO root and visual model; Reset relies on
    /// everything set here. The rest-speed factor is a config percentage plus one, so a value of 50
    /// gives 1.5. A fresh CSCharacter and mover are created on each call.
    /// </summary>
    public void Init(GameObject goRVOModel, GameObject goModel, string sPrefabName)
    {
        m_fRestSpeed = CSBattleValueCfg.GetData("中场休息增加速度").num / 100f + 1;

        m_character = new CSCharacter(this);
        m_characterMove = new CSSuffererMove(goRVOModel);
        m_goModel = goModel;
        m_goRVOModel = goRVOModel;
        m_transRVOModel = goRVOModel.transform;
        #region 影子
        // The shadow object is created only once per component and reused on later calls, then
        // reparented under the RVO root 0.3 units up.
        if (m_goShadow == null)
        {
            m_goShadow = CSPrefabMgr.CreateGameObject("Shadow");
        }
        m_transShadow = m_goShadow.transform;
        m_goShadow.SetActive(true);
        m_transShadow.parent = m_transRVOModel;
        m_transShadow.localPosition = Vector3.up * 0.3f;
        #endregion
        // InitAniState must run before any PlayAni call, since both players return early while
        // m_aniState is null.
        InitAniState(sPrefabName);
        m_fsinkSpeed = CSBattleValueCfg.GetData("死亡尸体下沉速度").f_fNum;
#region 得到添加的Child
        InitChildren();
#endregion

        // The chest position stored here is a world position taken at Init time.
        if (m_goChest != null)
            m_character.f_vecChestPos = m_goChest.transform.position;
        // Assumes the fixed hierarchy RVOModel/Model/Title under this object; a missing level
        // makes the chained lookup fail.
        m_goTitle = this.gameObject.transform.FindChild("RVOModel").FindChild("Model").FindChild("Title").gameObject;
        m_transTitle = m_goTitle.transform;

#region 得到攻击位置
        // Collects local positions of children named Attack01 to Attack04 in that order, skipping
        // missing ones, so GetAttackPos index 0 is the first one found. Each call appends to the
        // list.
        for (int i = 1; i < 5; i++)
        {
            if (GetChildren("Attack0" + i) != null)
            {
                m_vecAttackPos.Add(GetChildren("Attack0" + i).transform.localPosition);
            }
        }


#endregion

        m_position = m_goShadow.transform.position;
        m_fTimer = 0;
        // The checkpoint starts fresh here, so the first Update's elapsed time is measured from
        // Init.
        m_timeCheckPoint = new CSTimeCheckPoint();
        m_updateController = new CSUpdateController();
        m_bSuffered = false;
        m_fPassTime = 0;
        m_lstCharRenderers = new List<SkinnedMeshRenderer>();
        m_lstSufferMaterial = new List<Material>();
        m_lstOriginalColor = new List<Color>();
    }

    /// <summary>
    /// Scans direct children of this object named "Model" and, within them, direct children named
    /// "Head"; the last match found wins. Unlike InitChildren, it searches only two levels and
    /// stores a local position.
    /// </summary>
    private void FindHeadPos()
    {
        var childEnum = this.gameObject.transform.GetEnumerator();    //第一次遍历
        while (childEnum.MoveNext())
        {
            Transform child = (Transform)childEnum.Current;
            if (child.gameObject.name == "Model")
            {
                var modelChildEnum = child.gameObject.transform.GetEnumerator();     //第二次遍历
                while (modelChildEnum.MoveNext())
                {
                    Transform modelChild = (Transform)modelChildEnum.Current;
                    if (modelChild.gameObject.name == "Head")
                    {
                        m_character.f_vecHeadPos = modelChild.transform.localPosition;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same two-level scan as FindHeadPos but for "Chest"; it stores a local position, whereas Init
    /// stores the chest's world position.
    /// </summary>
    private void FindChestPos()
    {
        var childEnum = this.gameObject.transform.GetEnumerator();    //第一次遍历
        while (childEnum.MoveNext())
        {
            Transform child = (Transform)childEnum.Current;
            if (child.gameObject.name == "Model")
            {
                var modelChildEnum = child.gameObject.transform.GetEnumerator();     //第二次遍历
                while (modelChildEnum.MoveNext())
                {
                    Transform modelChild = (Transform)modelChildEnum.Current;
                    if (modelChild.gameObject.name == "Chest")
                    {
                        m_character.f_vecChestPos = modelChild.transform.localPosition;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Prepares a pooled character for a new spawn at pos. It clears death, slide and timer state,
    /// places the model on the RVO root, sets the physics layer by side, scales the model from
    /// config times fScale, and snaps the shadow 0.2 units above the nearest point on the
    /// "FloorGraph" graph. Example: config scale 1.2 with fScale 0.5 gives a uniform scale of 0.6.
    /// </summary>
    public void Reset(Vector3 pos, bool bIsPlayer, float fScale = 1)
    {
        m_fDieActionStateTime = 0;
        m_fMoveAllDis = 0;
        m_fTimer = 0;
        m_bInsideOfWall = true;
        m_bPlayDie = false;

        m_goModel.GetComponent<SCR_MagicEffect>().Init(m_character.f_sModelName, false);

        m_goModel.transform.position = m_transRVOModel.position;
        string strLayerName = bIsPlayer ? "Player" : "Enemy";
        m_goRVOModel.layer = LayerMask.NameToLayer(strLayerName);
        CSSoldierCfg cfgData = CSSoldierCfg.GetData(m_character.f_sModelName);
        CSResSoldierScaleCfg cfgScaelData = CSResSoldierScaleCfg.GetData(m_character.f_sModelName);
        float fRvoRadius = cfgScaelData.f_fRvoRadius;
        float fModelScale = cfgScaelData.modelScale * fScale;
        m_goModel.transform.localScale = new Vector3(fModelScale, fModelScale, fModelScale);
        m_transRVOModel.position = pos;
        m_goShadow.transform.position = AstarPath.active.GetSuitGraphPostion(m_transRVOModel.position, "FloorGraph") + Vector3.up * 0.2f;
        SetColliderIsTrigger(true);
        m_goShadow.transform.localScale = cfgScaelData.f_fShaowScale * Vector3.one;

        string strAIType = cfgData.f_sAIType;
        // The gathering AI type gets no mover reset and no RVO, and cannot trigger wall deletion;
        // every other type resets the mover at pos and enables RVO.
        switch (strAIType)
        {
            case "采集":
                m_characterMove.SetRVOState(false);
                m_bCanOut = false;
                break;
            default:
                m_characterMove.Reset(m_character, pos, m_character.f_sModelName, bIsPlayer, m_character.f_uGraphMask);
                m_characterMove.SetRVOState(true);
                m_bCanOut = true;
                break;
        }

        if (m_hitBox != null)
            m_hitBox.SetActive(false);

        // Models whose name contains the character shown keep their current materials.
        if (!m_character.f_sModelName.Contains("钱"))
        {
            SetTextureOnRenderer(bIsPlayer);
        }
        m_fPassTime = 0;

        AddHero();

        // Idle is started after AddHero, and m_bCheckPlaySkill is set afterward so the skill guard
        // applies to later requests.
        PlayAni(EActionState.eAS_Stand01);
        m_bCheckPlaySkill = true;
        // Seeds the LateUpdate throttle so the first wall check waits a full interval.
        if (CSBattleMgr.f_instance != null && CSActionLimits.fs_ActionLimits.f_CheckViewLimit != null)
        {
            m_fCheckTimer = CSActionLimits.fs_ActionLimits.f_CheckViewLimit.f_fActionValue;
        }

        // Sky-type soldiers get a pooled sky-line effect attached under the model's "SkyLinePoint"
        // child; DestroyPlayer and DestoryPlayerImmediately despawn it. A model without that child
        // makes the parenting step fail.
        if (cfgData.f_sSoliderType == "天空")
        {
            m_bShowSkyLine = true;
            m_goSkyLine = CSPrefabMgr.CreateGameObject("SkyLine");
            GameObject goPoint = GetChildren("SkyLinePoint");
            m_goSkyLine.transform.parent = goPoint.transform;
            m_goSkyLine.transform.localPosition = Vector3.zero;
            SCR_SkyLineEffect skyLineEffect = m_goSkyLine.AddComponent<SCR_SkyLineEffect>();
            skyLineEffect.InitSkyLine();
        }
    }

    /// <summary>
    /// Registers this character as the player team's SuperMan only when the battle manager allows
    /// it, no SuperMan is set yet, the model name matches, it is on the player side and the
    /// SuperMan is not dead. It then tags the RVO root, moves the SuperMan's target to this
    /// position and updates the UI button animation.
    /// </summary>
    void AddHero()
    {
        if (!CSBattleMgr.ms_bCanAddSystemHero)
            return;
        if (CSBattleMgr.f_instance.f_playerTeam.f_SuperMan == null && m_character.f_sModelName == "英雄" && m_character.f_bIsPlayer && !CSSuperMan.ms_Instance.f_bIsDie)
        {
            m_goRVOModel.tag = "PlayerHero";
            CSBattleMgr.f_instance.f_playerTeam.f_SuperMan = m_character;
            //超人刚出现自动选中超人
            CSSuperMan.ms_Instance.f_MovePos = m_character.f_position;
            CSSuperMan.ms_Instance.ChangeSuperState(false, false, false);
            SCR_HeroChangeFight.ms_instance.PlayHeroChangeBtnAni(true);
        }
    }

    /// <summary>
    /// Turns a gathering character into a moving one: it zeroes the model rotation, enables RVO,
    /// resets the mover at the current position and allows wall deletion, matching what Reset does
    /// for non-gathering types.
    /// </summary>
    public void AddGatherScriptBySkill()
    {

        m_goModel.transform.localEulerAngles = new Vector3(0, 0, 0);
        m_characterMove.SetRVOState(true);
        m_characterMove.Reset(m_character, m_transRVOModel.position, m_character.f_sModelName, m_character.f_bIsPlayer, m_character.f_uGraphMask);
        m_bCanOut = true;

    }

    /// <summary>
    /// Starts a hit flash unless one is already running. For each skinned renderer it caches the
    /// shared material by name, assigns a clone with a white rim colour and a lower rim power, and
    /// records the original rim colour; Update then fades the clone back and restores the cached
    /// material after 0.2 seconds.
    /// </summary>
    public void SufferHightlight()
    {
        if (!m_bSuffered)
        {
            m_bSuffered = true;
        }
        else
        {
            return;
        }
        m_lstCharRenderers.Clear();
        m_lstSufferMaterial.Clear();
        m_lstOriginalColor.Clear();
        if (m_goModel.GetComponentsInChildren<SkinnedMeshRenderer>() != null)
        {
            foreach (var charRenderer in m_goModel.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                // A renderer without a shared material ends the loop, so renderers after it get no
                // flash.
                if (charRenderer.sharedMaterial == null)
                    break;
                {
                    m_lstCharRenderers.Add(charRenderer);
                    string strOldName = charRenderer.sharedMaterial.name;
                    if (!m_DataMaterial.ContainsKey(strOldName))
                    {
                        m_DataMaterial[strOldName] = charRenderer.sharedMaterial;
                    }
                    Material cloneMaterial = new Material(charRenderer.sharedMaterial);
                    Color color = new Color(1, 1, 1);     
                    cloneMaterial.SetColor("_RimColor", color);
                    var rimColor = charRenderer.sharedMaterial.GetColor("_RimColor");
                    // The step is one thirtieth of the gap to white, so the fade takes 30 frames.
                    // Example: original red 0.4 gives a step of 0.02. m_deltaColor is overwritten
                    // per renderer, so the last renderer's step is used for all clones.
                    var deltaRed = (1 - rimColor.r) / 30f;
                    var deltaGreen = (1 - rimColor.g) / 30f;
                    var deltaBlue = (1 - rimColor.b) / 30f;
                    m_deltaColor = new Color(deltaRed, deltaGreen, deltaBlue, 0);
                    m_lstOriginalColor.Add(rimColor);
                    var RimPower = charRenderer.sharedMaterial.GetFloat("_RimPower");
                    // The soldier's configured brightness is subtracted from the rim power on the
                    // clone only.
                    float brightNess = CSSoldierCfg.GetData(m_character.f_sModelName).f_fSufferBright;
                    cloneMaterial.SetFloat("_RimPower", RimPower - brightNess);
                    
                    // The "_Suffer" suffix is how SetMaterial and Update recognise a clone and
                    // find the cached base material by removing 7 characters.
                    if(!cloneMaterial.name.Contains("_Suffer"))
                    cloneMaterial.name = cloneMaterial.name + "_Suffer";
                    charRenderer.material = cloneMaterial;
                    m_lstSufferMaterial.Add(cloneMaterial);
                }
            }
        }
    }

    /// <summary>
    /// Builds the clip arrays for this model and the action map for its prefab. Clip names are read
    /// after the first "@" (the whole name when there is none) and looked up in the action table;
    /// unknown names are logged. The map is built only for the first instance of a prefab name and
    /// then shared, so every instance with that name must list its clips in the same order.
    /// </summary>
    private void InitAniState(string sPrefabName)
    {
        m_animation = m_goModel.GetComponent<Animation>();

        m_aniState = new AnimationState[m_animation.GetClipCount()];
        m_aniName = new string[m_animation.GetClipCount()];
        int iCount = 0;
        foreach (AnimationState animState in m_animation)
        {
            if (!m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
            {
                int index = animState.name.IndexOf("@");
                string sActionName = animState.name.Substring(index + 1);
                if (CSActionState.f_DataActionState.ContainsKey(sActionName))
                {
                    m_DataPrefabAniNum[(int)CSActionState.f_DataActionState[sActionName]] = iCount;
                }
                else
                {
                    Debug.LogError("预设名" + sPrefabName + "上动画" + animState.name + "不符合动画命名规则");
                }

            }
            m_aniState[iCount] = animState;
            m_aniName[iCount] = animState.name;
            iCount++;
        }
        if (m_DataAllPrefabAniNum.ContainsKey(sPrefabName))
        {
            m_DataPrefabAniNum = m_DataAllPrefabAniNum[sPrefabName];
        }
        else
        {
            m_DataAllPrefabAniNum[sPrefabName] = m_DataPrefabAniNum;
        }

        // Starts the idle clip looping at once if the prefab has one.
        if (m_DataPrefabAniNum.ContainsKey((int)EActionState.eAS_Stand01))
        {
            m_animation.Play(m_aniName[m_DataPrefabAniNum[(int)EActionState.eAS_Stand01]]);
            m_animation.wrapMode = WrapMode.Loop;
        }
    }

    /// <summary>
    /// Walks the character toward its rest position during a rest break, at move speed times
    /// m_fRestSpeed. Players walk while their x is above the target and enemies while it is below;
    /// once past it, the character faces its side's forward direction, plays idle and hides the
    /// rest marker. Gathering characters never move here.
    /// </summary>
    void RestMove()
    {
        if (m_character.f_sAIType == "采集")
        {
            return;
        }

        CSBaseAttacker superMan = CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
        // The SuperMan is snapped straight to the rest position, so its direction is zero and the
        // next test sends it to idle in the same frame.
        if (superMan != null && superMan as CSCharacter == m_character)
        {
            m_character.f_position = m_character.f_RestMovePos;
        }
        Vector3 vec3Direction = m_character.f_RestMovePos - m_character.f_position;
        Vector3 vecDir = vec3Direction.normalized;
        vecDir.y = 0;
        vec3Direction.y = 0;
        // A zero direction keeps the previous facing.
        if (vecDir != Vector3.zero)
        {
            m_character.f_vecDir = vecDir;
        }
        if (m_character.f_bIsPlayer ? m_character.f_position.x > m_character.f_RestMovePos.x : m_character.f_position.x < m_character.f_RestMovePos.x)
        {
            m_character.f_position += vecDir * m_timeCheckPoint.GetElapse() * m_character.f_fMoveSpeed * m_fRestSpeed;
        }
        else
        {
            m_character.f_vecDir = m_character.f_bIsPlayer ? Vector3.right : Vector3.left;
            PlayAni(EActionState.eAS_Stand01, true);
            m_character.SetRestSp(false);
        }
    }

    /// <summary>
    /// Per-frame driver. Every time-based step uses the elapsed time since the checkpoint that is
    /// set at the end of this method, so no step may be moved after that call.
    /// </summary>
    void Update()
    {
        if (CSBattleMgr.f_instance.f_bCanRestMove)
        {
            RestMove();
        }
        // Keeps the rest marker above the title, at three times size, and facing the main camera.
        if (CSBattleMgr.f_instance.f_bCanRestMove && m_character.f_goRestSp != null && m_character.f_goRestSp.activeSelf)
        {
            m_character.f_goRestSp.transform.position = m_goTitle.transform.position;
            m_character.f_goRestSp.transform.localScale = Vector3.one * 3;
            m_character.f_goRestSp.transform.rotation = Camera.main.transform.rotation;
        }
        _bAttacking = m_character.f_bIsAttacking;
        // Once the death clip time has passed, the model sinks each frame and the shadow is
        // hidden; this continues until the object is despawned.
        if (m_fDieActionStateTime != 0)
        {
            m_fTimer += m_timeCheckPoint.GetElapse();
            if (m_fTimer >= m_fDieActionStateTime)
            {
                m_goModel.transform.position += Vector3.down * m_fsinkSpeed * m_timeCheckPoint.GetElapse();
                if (m_goShadow.activeSelf)
                {
                    m_goShadow.SetActive(false);
                }
            }
        }

        // Slides the whole root along the blow-up direction until the covered distance passes the
        // total set by BlowUp.
        if (m_fMoveAllDis != 0 && m_fMoveDistance <= m_fMoveAllDis && m_vecMoveDir != Vector3.zero)
        {
            gameObject.transform.position += m_vecMoveDir * m_timeCheckPoint.GetElapse() * m_fMoveSpeed;
            m_fMoveDistance += m_timeCheckPoint.GetElapse() * m_fMoveSpeed;
        }

        // Fades each flash clone's rim colour by m_deltaColor each frame and clamps it to the
        // original colour once its red channel reaches the original.
        if (m_bSuffered)
        {
            m_fPassTime += m_timeCheckPoint.GetElapse();
            for (int i = 0; i < m_lstSufferMaterial.Count; i++)
            {
                Color rimColor = m_lstSufferMaterial[i].GetColor("_RimColor");
                rimColor = rimColor - m_deltaColor;
                m_lstSufferMaterial[i].SetColor("_RimColor", rimColor);
                if (rimColor.r <= m_lstOriginalColor[i].r)
                {
                    m_lstSufferMaterial[i].SetColor("_RimColor", m_lstOriginalColor[i]);
                }

                // After 0.2 seconds each renderer's clone is swapped back for the cached base
                // material, and the flash ends so a new hit can start one.
                if (m_fPassTime >= 0.2f)
                {
                    var strOldName = m_lstCharRenderers[i].sharedMaterial.name;
                    if (strOldName.Contains("_Suffer"))
                    {
                        strOldName = strOldName.Substring(0, strOldName.Length - 7);
                        if (m_DataMaterial.ContainsKey(strOldName))
                        {
                            m_lstCharRenderers[i].material = m_DataMaterial[strOldName];
                        }
                    }
                }
            }
            if (m_fPassTime >= 0.2f)
            {
                m_bSuffered = false;
                m_fPassTime = 0f;
            }
        }

        m_timeCheckPoint.SetCheckPoint();
    }
    /// <summary>
    /// Countdown for the wall check; Reset seeds it and LateUpdate refills it from the view-limit
    /// action value.
    /// </summary>
    float m_fCheckTimer = 0;
    /// <summary>
    /// Runs the wall check at most once per view-limit interval and only when the update controller
    /// allows it; without a view limit it does nothing. It refreshes the cached shadow position,
    /// recomputes whether the character is inside the wall and runs the character's late update.
    /// </summary>
    private void LateUpdate()
    {

        if (CSActionLimits.fs_ActionLimits.f_CheckViewLimit == null)
            return;
        m_fCheckTimer -= Time.deltaTime;
        if(m_fCheckTimer>0)
            return;
        m_fCheckTimer = CSActionLimits.fs_ActionLimits.f_CheckViewLimit.f_fActionValue;

        if (!m_updateController.CanUpdate())
            return;

        bool oldInsideState = m_bInsideOfWall;

        m_position = m_goShadow.transform.position;
        m_bInsideOfWall = m_character.CheckInsideOfWall();
        m_character.OnLateUpdate();
        // Deletion is triggered only when the inside state changes, for ground soldiers that are
        // allowed out.
        if (oldInsideState != m_bInsideOfWall && m_character.f_sSoliderType == "地面" && m_bCanOut)//只管理地兵
        {
            m_character.DeleteInWallCharacter();
        }

        return;
    }

    private CSUpdateController m_updateController;
    private bool m_bIsGameOver = false;
    /// <summary>
    /// 为人物设置碰撞器
    /// </summary>
    public void SetColliderIsTrigger(bool bValue)
    {

    }

    public void SetIsKinematic()
    {

    }

    /// <summary>
    /// Starts or stops the looping step sound. The first start creates a separate object holding an
    /// AudioSource with the clip configured for this soldier at volume 0.15; later starts reuse it.
    /// Stopping destroys that object. Soldiers whose step name is empty or a single space have no
    /// sound.
    /// </summary>
    void SwitchStepAudio(bool bIsOpenStepAudio)
    {
        if (m_character.f_sModelName != null)
        {
            string stepName = CSSoldierCfg.GetData(m_character.f_sModelName).f_stepAudio;
            if (stepName == "" || stepName == " ")
            {
                return;
            }
            if (bIsOpenStepAudio)
            {
                if (StrpAudio == null)
                {
                    GameObject go = new GameObject();
                    go.name = "_AudioObj";
                    AudioSource objStepAudioSource = go.AddComponent<AudioSource>();
                    objStepAudioSource.clip = CSAudioCfg.GetData(stepName).f_audioClip;
                    StrpAudio = go;
                    if (objStepAudioSource.isPlaying)
                    {
                        return;
                    }
                    objStepAudioSource.loop = true;
                    objStepAudioSource.volume = 0.15f;
                    objStepAudioSource.Play();
                }
                else
                {
                    AudioSource objStepAudioSource = StrpAudio.GetComponentInChildren<AudioSource>();
                    if (objStepAudioSource.isPlaying)
                    {
                        return;
                    }
                    objStepAudioSource.loop = true;
                    objStepAudioSource.Play();
                }
            }
            else
            {
                if (StrpAudio != null)
                {
                    Destroy(StrpAudio);
                    StrpAudio = null;
                }
            }
        }
    }

    /// <summary>
    /// Main animation entry point. It rejects requests when inactive, uninitialised or game over,
    /// when the state has no clip, when the clip is already playing, while Skill02 plays under the
    /// skill guard, and after death has played. The mover's lock is updated before the skill and
    /// death checks, so it changes even for a refused request.
    /// </summary>
    public void PlayAni(EActionState eActionState, bool bClampForever = false)
    {
        if (!gameObject.activeSelf)
            return;
        if (m_aniState == null || m_bIsGameOver)
        {
            return;
        }
        int iPlayNum = -1;
        if (m_DataPrefabAniNum.ContainsKey((int)eActionState))
        {
            iPlayNum = m_DataPrefabAniNum[(int)eActionState];
        }

        if (iPlayNum < 0 || iPlayNum >= m_animation.GetClipCount())
        {
            return;
        }
        string sAniName = m_aniName[iPlayNum];

        if (m_animation.IsPlaying(sAniName))
        {
            return;
        }
        AnimationState animState = m_aniState[iPlayNum];
        if (m_characterMove != null)
        {
            m_characterMove.Setlocked(eActionState);
        }
        if (m_bCheckPlaySkill && isSkill())
        {
            return;
        }
        if (m_bPlayDie)
        {
            return;
        }
        // Step sound stops on every accepted request unless the run-to-stand clip is playing; only
        // the run branch starts it again.
        if (!m_DataPrefabAniNum.ContainsKey((int)EActionState.eAS_RunToStand) || !m_animation.IsPlaying(
                                                 m_aniName
                                                     [
                                                         m_DataPrefabAniNum[(int)EActionState.eAS_RunToStand]]))
        {
            SwitchStepAudio(false);
        }
        // Death locks the player: m_bPlayDie makes every later PlayAni call return early until
        // Reset clears it.
        if (eActionState == EActionState.eAS_Die01)
        {
            m_bPlayDie = true;
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Attack01)
        {
            // The attack clip speed is set from the character; the coroutine then returns to idle
            // after the scaled length. Example: a 1.2 second clip at speed 2 returns after 0.6
            // seconds. With a speed of zero or less no return is scheduled.
            if (m_character.attackAniSpeed > 0)
                animState.speed = m_character.attackAniSpeed;
            m_animation.wrapMode = bClampForever ? WrapMode.ClampForever : WrapMode.Once;
            m_animation.Play(sAniName);
            if (m_character.attackAniSpeed > 0)
                StartCoroutine(AttackToStand(animState.length / animState.speed));
        }
        else if (eActionState == EActionState.eAS_Skill01)
        {
            if (m_character.attackAniSpeed > 0)
                animState.speed = m_character.attackAniSpeed;
            m_animation.wrapMode = bClampForever ? WrapMode.ClampForever : WrapMode.Once;
            m_animation.Play(sAniName);
            if(m_character.attackAniSpeed > 0 && m_animation.wrapMode == WrapMode.Once)
            StartCoroutine(AttackToStand(animState.length / animState.speed));
            // A clamped Skill01 turns off the skill guard; an unclamped one turns it on.
            m_bCheckPlaySkill = !bClampForever;
        }
        else if (eActionState == EActionState.eAS_Skill03)
        {
            if (m_character.attackAniSpeed > 0)
                animState.speed = m_character.attackAniSpeed;
            m_animation.wrapMode = bClampForever ? WrapMode.ClampForever : WrapMode.Once;
            m_animation.Play(sAniName);
            if (m_character.attackAniSpeed > 0)
                StartCoroutine(AttackToStand(animState.length / animState.speed));
        }
        else if (eActionState == EActionState.eAS_Suffer01)
        {
            // The clamp flag means loop here, and only the single play schedules a return to idle
            // after the clip length.
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
            if (!bClampForever)
            {
                StartCoroutine(SufferToStand(animState.length));
            }
        }
        else if (eActionState == EActionState.eAS_Run01)
        {
            // The first run of this component starts at a random point in the clip so a group does
            // not move in step.
            if (m_bIsStartRun)
            {
                animState.normalizedTime = UnityEngine.Random.value;
                m_bIsStartRun = false;
            }
            // Clip speed scales with clip length and move speed. Example: a 1 second clip, a
            // factor of 0.5 and move speed 2 give speed 1.
            animState.speed = animState.length * m_character.moveAniPercent * m_character.f_fMoveSpeed;
            m_animation.wrapMode = WrapMode.Loop;
            m_animation.Play(sAniName);
            SwitchStepAudio(true);
        }
        else if (eActionState == EActionState.eAS_Dead01)
        {
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
            if (!bClampForever)
            {
                StartCoroutine(SufferToStand(animState.length));
            }
        }
        else if (eActionState == EActionState.eAs_Celebrate)
        {
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
            if (!bClampForever)
            {
                StartCoroutine(SufferToStand(animState.length));
            }

            // The named siege model also spawns a fireworks effect at its position when
            // celebrating.
            if (m_character.f_sModelName == "投石机")
            {
                CSEffectControler.CreateParticleEffect("Fireworks", this.f_position, 1f, 1f, false);
            }
        }
        else if (eActionState == EActionState.eAS_Down)
        {
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
            if (!bClampForever)
            {
                StartCoroutine(SufferToStand(animState.length));
            }
        }
        else if (eActionState == EActionState.eAS_Jump)
        {
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
        }
        else
        {
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
        }
    }
    /// <summary>
    /// A simpler player with no death lock and no step audio. A state missing from the map falls
    /// back to clip 0.
    /// </summary>
    public void PlayAnimation(EActionState eActionState, bool bClampForever = false)
    {
        //先卸载，再加载模型，isActive依然true
        if (!gameObject.activeSelf)
            return;
        if (m_aniState == null)
        {
            return;
        }
        int iPlayNum = 0;
        if (m_DataPrefabAniNum.ContainsKey((int)eActionState))
        {
            iPlayNum = m_DataPrefabAniNum[(int)eActionState];
        }

        if (iPlayNum < 0 || iPlayNum >= m_animation.GetClipCount())
        {
            return;
        }
        AnimationState animState = m_aniState[iPlayNum];
        string sAniName = m_aniName[iPlayNum];
        if (m_characterMove != null)
        {
            m_characterMove.Setlocked(eActionState);
        }
        if (m_animation.IsPlaying(sAniName))
        {
            return;
        }
        if (m_bCheckPlaySkill && isSkill())
        {
            return;
        }
        if (eActionState == EActionState.eAS_Die01)
        {
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Attack01)
        {
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Suffer01)
        {
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Run01)
        {
            m_animation.wrapMode = WrapMode.Loop;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Dead01)
        {
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Rush)
        {
            m_animation.wrapMode = WrapMode.Loop;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Birth)
        {
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Skill01)
        {
            m_animation.wrapMode = WrapMode.Once;
            m_animation.Play(sAniName);
            m_bCheckPlaySkill = true;
        }
        else if (eActionState == EActionState.eAS_Skill02)
        {
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
        }
        else if (eActionState == EActionState.eAS_Skill03)
        {
            m_animation.wrapMode = bClampForever ? WrapMode.Loop : WrapMode.Once;
            m_animation.Play(sAniName);
        }
        else
        {
            m_animation.wrapMode = WrapMode.Loop;
            m_animation.Play(sAniName);
        }
    }

    /// <summary>
    /// True while the Attack01 clip is playing; false before init or when the prefab has no attack
    /// clip.
    /// </summary>
    public bool isAttack()
    {
        if (m_aniState == null)
        {
            return false;
        }
        if (m_DataPrefabAniNum.ContainsKey((int)EActionState.eAS_Attack01) && m_animation.IsPlaying(m_aniName[m_DataPrefabAniNum[(int)EActionState.eAS_Attack01]]))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reports only the Skill02 clip, which is what the skill guard in both players checks.
    /// </summary>
    public bool isSkill()
    {
        if (m_aniState == null)
        {
            return false;
        }
        if (m_DataPrefabAniNum.ContainsKey((int)EActionState.eAS_Skill02) && m_animation.IsPlaying(m_aniName[m_DataPrefabAniNum[(int)EActionState.eAS_Skill02]]))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Despawns the sky line at once and the character after fDestroyTime seconds.
    /// </summary>
    public void DestroyPlayer(float fDestroyTime)
    {
        if (m_bShowSkyLine)
        {
            CSPoolManager.Despawn(m_goSkyLine);
        }
        Vector3 pos = new Vector3(m_transRVOModel.position.x, m_transRVOModel.position.y, m_transRVOModel.position.z);
        m_transRVOModel.position = pos;
        CSPoolManager.DespawnAfterSeconds(gameObject, fDestroyTime);
        
    }

    /// <summary>
    /// Same as DestroyPlayer but returns the character to the pool at once.
    /// </summary>
    public void DestoryPlayerImmediately()
    {
        if (m_bShowSkyLine)
        {
            CSPoolManager.Despawn(m_goSkyLine);
        }
        CSPoolManager.Despawn(gameObject);
    }

    /// <summary>
    /// Only acts when vecDir is zero: it turns the RVO root about Y to face vecPos, measured from
    /// world forward. Targets with positive x get the plain angle and others get 360 minus it.
    /// Example: a target straight to the left gives 90, turned into 270.
    /// </summary>
    public void SetDir(Vector3 vecDir, Vector3 vecPos)
    {
        Vector3 vecWorldPos = m_character.f_position;
        if (vecDir == Vector3.zero)
        {
            var enemyDir = (vecPos - vecWorldPos).normalized;
            var orignDir = Vector3.forward;
            float angle;
            if (enemyDir.x > 0)
            {
                angle = Vector3.Angle(enemyDir, orignDir);
            }
            else
            {
                angle = 360 - Vector3.Angle(enemyDir, orignDir);
            }
            var rotation = m_transRVOModel.localEulerAngles;
            rotation.y = angle;
            m_transRVOModel.localEulerAngles = rotation;
        }
    }

    /// <summary>
    /// Starts a blow-up slide along vecDir lasting one Dead01 clip. The distance is random from 1
    /// to 2 and the speed spreads it over the clip. Example: distance 1.5 over a 0.5 second clip
    /// gives 3 units per second. Throws if the prefab has no Dead01 clip.
    /// </summary>
    public float BlowUp(Vector3 vecDir)
    {
        var animBlowUp = m_animation.GetClip(m_aniName[m_DataPrefabAniNum[(int)EActionState.eAS_Dead01]]);
        m_vecMoveDir = vecDir;
        m_fMoveDistance = 0;
        if (animBlowUp != null)
        {
            m_fMoveAllDis = UnityEngine.Random.value + 1f;
            m_fMoveSpeed = m_fMoveAllDis / animBlowUp.length;
        }
        return m_fMoveAllDis;
    }

    /// <summary>
    /// Arms the sink in Update with the Dead01 clip length; throws if the prefab has no such clip.
    /// </summary>
    public void GetDieActionStateTime()
    {
        var animBlowUp = m_animation.GetClip(m_aniName[m_DataPrefabAniNum[(int)EActionState.eAS_Dead01]]);
        m_fDieActionStateTime = animBlowUp.length;
    }

    //-----------------------------------HitBox----------------------------------------
    public void SetHitBoxActive(bool bFlag)
    {
        if (m_hitBox == null)
            CreateHitBox();
        m_hitBox.SetActive(bFlag);
    }
    /// <summary>
    /// The hit box is a trigger sphere parented to the RVO root at the character's position, with a
    /// hit handler attached.
    /// </summary>
    void CreateHitBox()
    {
        m_hitBox = new GameObject("chargeCollider");
        m_hitBox.transform.position = transform.position;
        m_hitBox.transform.parent = m_transRVOModel;   //冲锋
        SphereCollider hitBoxCollider = m_hitBox.AddComponent<SphereCollider>();
        hitBoxCollider.isTrigger = true;
        m_hitBox.AddComponent<SCR_onColliderHit>();
    }
    public void OnSufferShock(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
    {
        ResetRigidbodyInfo();
    }
    public void OnSufferCharge()
    {
        ResetRigidbodyInfo();
    }


    void ResetRigidbodyInfo()
    {

    }

    /// <summary>
    /// Ignores the given point and returns the shadow position cached at Init or the last throttled
    /// LateUpdate.
    /// </summary>
    public Vector3 GetNearestPos(Vector3 vec3Pos)
    {
        return m_position;
    }

    public string GetModelName()
    {
        return m_character.f_sModelName;
    }

    //--------------------------为被打者设置打击点--------------------------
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
    /// Each descendant below this root is examined once, as the direct child of its parent, and
    /// kept when its name contains sName; the search covers this whole object, not only the model.
    /// </summary>
    List<GameObject> GetChildrens(string sName)
    {
        List<GameObject> sChildren = new List<GameObject>();
        foreach (var transform in gameObject.GetComponentsInChildren<Transform>())
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                string str = transform.GetChild(i).gameObject.name;
                if (str.Contains(sName))
                {
                    sChildren.Add(transform.GetChild(i).gameObject);
                }
            }
        }
        return sChildren;
    }

    /// <summary>
    /// Scheduled by attack and skill plays; after the wait it returns to looping idle unless the
    /// character is dead, whatever clip is playing then.
    /// </summary>
    IEnumerator AttackToStand(float fSeconds)
    {
        yield return new WaitForSeconds(fSeconds);
        if (!m_character.f_bIsDie)
            if (m_DataPrefabAniNum.ContainsKey((int)EActionState.eAS_Stand01))
            {
                m_animation.Play(m_aniName[m_DataPrefabAniNum[(int)EActionState.eAS_Stand01]]);
                m_animation.wrapMode = WrapMode.Loop;
            }
    }

    /// <summary>
    /// Like AttackToStand but also skipped while an attack clip is playing.
    /// </summary>
    IEnumerator SufferToStand(float fSeconds)
    {
        yield return new WaitForSeconds(fSeconds);
        if (!m_character.f_bIsDie && !isAttack() && m_DataPrefabAniNum.ContainsKey((int)EActionState.eAS_Stand01))
        {
            m_animation.Play(m_aniName[m_DataPrefabAniNum[(int)EActionState.eAS_Stand01]]);
            m_animation.wrapMode = WrapMode.Loop;
        }
    }

    public GameLogic.ConcretEntity.Character.CSCharacter f_character
    {
        get
        {
            return m_character;
        }
    }
    //查询属性

    public Quaternion f_vecDir
    {
        get
        {
            if(m_characterMove ==null)
            {
                return m_goModel.transform.rotation;
            }
            return m_characterMove.f_Dir;
        }

        set
        {
            if(m_characterMove ==null)
            {
                m_goModel.transform.rotation = value;
            }
            else
            {
                m_characterMove.f_Dir = value;
            }
        }
    }


    public void SetMoveBattlerTarget(GameLogic.Fight.Sufferer.CSBaseSufferer target)
    {
        m_characterMove.f_battlerTarget = target;
    }

    public void SetMoveVecTarget(Vector3 target)
    {
        m_characterMove.f_vecTarget = target;
    }

    public void SetRVOState(bool bRvoState)
    {
        if (m_characterMove != null)
        {
            m_characterMove.SetRVOState(bRvoState);
        }
    }

    public void DoStopMove()
    {
        if (m_characterMove == null)
            return;

        m_characterMove.StopMove(true);
    }

    public void DoResumeMove()
    {
        if (m_characterMove == null)
            return;

        m_characterMove.ResumeMove(true);
    }

    /// <summary>
    /// Returns 0 for a state with no clip in this prefab.
    /// </summary>
    public float GetClipLength(EActionState uState)
    {
        if (!m_DataPrefabAniNum.ContainsKey((int)uState))
        {
            return 0;
        }
        var strName = m_aniName[m_DataPrefabAniNum[(int)uState]];
        return m_animation.GetClip(strName).length;
    }

    public Vector3 f_position
    {
        get { return m_transRVOModel.position; }
        set { m_transRVOModel.position = value; }
    }

    public Quaternion f_quaRotation
    {
        get
        {
            return m_transRVOModel.rotation;
        }
        set
        {
            m_transRVOModel.rotation = value;
        }
    }


    /// <summary>
    /// Binds named children of the model by exact name. The counter counts matches, duplicates
    /// included, and reaching six only ends the scan of the current parent's children.
    /// </summary>
    void InitChildren()
    {
        int iNum = 0;
        foreach (var transform in m_goModel.GetComponentsInChildren<Transform>())
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                GameObject goTemp = transform.GetChild(i).gameObject;
                switch (goTemp.name)
                {
                    case "Attack01":
                        m_goAttack = goTemp;
                        iNum++;
                        break;
                    case "Chest":
                        m_goChest = goTemp;
                        iNum++;
                        break;
                    case "gongji":
                        m_goGongji = goTemp;
                        iNum++;
                        break;
                    case "gongji1":
                        m_goGongji1 = goTemp;
                        iNum++;
                        break;
                    case "Head":
                        m_head = goTemp;
                        iNum++;
                        break;
                    case "Attack":
                        m_goTrail = goTemp;
                        iNum++;
                        break;
                    default:
                        break;
                }
                if (iNum == 6)
                    break;
            }
        }
    }

    /// <summary>
    /// Exact-name search under the model. The break leaves only the inner loop, so a match under a
    /// later parent replaces an earlier one; null when nothing matches.
    /// </summary>
    public GameObject GetChildren(string sName)
    {
        GameObject goTemp = null;
        foreach (var transform in m_goModel.GetComponentsInChildren<Transform>())
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.name == sName)
                {
                    goTemp = transform.GetChild(i).gameObject;
                    break;
                }
            }
        }
        return goTemp;
    }

    /// <summary>
    /// Attaches the bullet to the named bone, or to the model when the bone is missing, at zero
    /// local offset with the bone's rotation.
    /// </summary>
    public void BindingBullet(GameObject goBullet, string tarBone)
    {
        GameObject goTemp = GetChildren(tarBone);
        if (goTemp == null)
        {
            goTemp = m_goModel;
        }
        goBullet.transform.rotation = goTemp.transform.rotation;
        goBullet.transform.position = goTemp.transform.position;
        goBullet.transform.parent = goTemp.transform;
        goBullet.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Indexes the positions gathered in Init; an index past the number of AttackNN children found
    /// throws.
    /// </summary>
    public Vector3 GetAttackPos(int uBulletNum)    //0单体，1，2，3，4
    {
        return m_vecAttackPos[uBulletNum];
    }

    public float f_fRadius
    {
        get
        {
            return m_character.f_fRadius;
        }
    }

    public bool f_bInsideOfWall
    {
        get
        {
            return m_bInsideOfWall;
        }
    }

    public void SetRvoControllerActive(bool bState)
    {
        if (m_characterMove != null)
        {
            m_characterMove.SetRVOState(bState);
        }
    }

    private List<Vector3> m_vecAttackPos = new List<Vector3>();

    /// <summary>
    /// 人物寻路的图形掩码
    /// </summary>
    public int f_uGraphMask
    {
        get
        {
            return m_characterMove.f_uGraphMask;
        }
        set
        {
            m_characterMove.f_uGraphMask = value;
        }
    }

    public GameObject f_gModel
    {
        get
        {
            return m_goModel;
        }
    }

    public bool f_bCanUpdateRVORotation
    {
        set
        {
            if (m_characterMove != null)
            {
                m_characterMove.f_bSetRotation = value;
            }
        }
    }
    public GameObject f_gShadow
    {
        get
        {
            return m_goShadow;
        }
    }
    public Transform f_transShadow
    {
        get
        {
            return m_transShadow;
        }
    }
    public GameObject f_goAttack
    {
        get
        {
            return m_goAttack;
        }
    }
    public GameObject f_goChest
    {
        get
        {
            return m_goChest;
        }
    }

    public GameObject f_goGongji
    {
        get { return m_goGongji; }
    }
    public GameObject f_goGongji1
    {
        get
        {
            return m_goGongji1;
        }
    }
    public GameObject f_goTitle
    {
        get
        {
            return m_goTitle;
        }
    }
    public Transform f_transTitle
    {
        get
        {
            return m_transTitle;
        }
    }
    public GameObject f_goHead
    {
        get
        {
            return m_head;
        }
    }
    public GameObject f_goTrail
    {
        get
        {
            return m_goTrail;
        }
    }
    public GameObject f_goRVOModel
    {
        get
        {
            return m_goRVOModel;
        }
    }
    public Transform f_transRVOModel
    {
        get
        {
            return m_transRVOModel;
        }
    }

    public bool f_bIsGameOver
    {
        get
        {
            return m_bIsGameOver;
        }
        set
        {
            m_bIsGameOver = value;
        }
    }

    /// <summary>
    /// These three lookups throw when the prefab has no clip for the state.
    /// </summary>
    public bool IsPlaying(EActionState eState)
    {
        return m_animation.IsPlaying(m_aniName[m_DataPrefabAniNum[(int)eState]]);
    }

    public int GetActionState(EActionState eActionState)
    {
        return m_DataPrefabAniNum[(int)eActionState];
    }

    public string GetAniName(EActionState eActionState)
    {
        return m_aniName[m_DataPrefabAniNum[(int)eActionState]];
    }

    /// <summary>
    /// Editor aid: draws a line from this character to a live target, 3 radii up, red for players
    /// and blue for enemies, and a cube at the mover's target position.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (_DrawTarget)
        {
            Gizmos.color = m_character.f_bIsPlayer ? new Color(1, 0, 0, 1) : new Color(0, 0, 1, 1);

            if (this.gameObject != null && !m_character.f_bIsDie
                && m_character.f_target != null && !m_character.f_target.f_bIsDie)
            {
                Gizmos.DrawLine(m_character.f_position + Vector3.up * m_character.f_fRvoRadius * 3, m_character.f_target.f_position + Vector3.up * m_character.f_target.f_fRadius * 3);
            }
        }
        if (_DrawArrTestTarget && m_characterMove != null)
        {
            var t = m_characterMove.f_vecTarPos;
            Gizmos.DrawCube(m_characterMove.f_vecTarPos, 0.3f * Vector3.one);
        }
    }

    public bool f_bLog
    {
        get
        {
            return _Log;
        }
    }

    /// <summary>
    /// Returns this component's root object, whereas f_gModel returns the visual model.
    /// </summary>
    public GameObject f_goModel
    {
        get
        {
            return this.gameObject;
        }
    }
}
