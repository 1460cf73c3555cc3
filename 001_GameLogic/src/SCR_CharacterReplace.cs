/*
 * Shows a temporary model for a character's transforming attack or skill and restores the real
 * model when the clip ends. Init places this object on the character, scales it and its shadow
 * from config, and sets materials for the character's side. It then plays the clip chosen by the
 * skill index, hides the character's model and registers a wrap-up tick. Update follows the
 * character and, if the character dies, runs the pending wrap-up at once. WaitAttack and WaitSkill
 * return this object and its particle child to the pool and show the model again; SkillHurt deals
 * the skill's damage just before the skill ends.
 */
using System.Collections.Generic;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameEngine.Tick;
using UnityEngine;

internal class SCR_CharacterReplace : MonoBehaviour
{
    /// <summary>
    /// 预制体动作对应表
    /// </summary>
    private Dictionary<int, int> m_DataPrefabAniNum = new Dictionary<int, int>();
    /// <summary>
    /// 转换角色的对象
    /// </summary>
    private CSCharacter m_realityCharacter;
    /// <summary>
    /// 定时
    /// </summary>
    private CSTick m_tick;
    /// <summary>
    /// 技能定时
    /// </summary>
    private CSTick m_tickSkill;

    /// <summary>
    /// Tick for SkillHurt, registered alongside m_tickSkill for index 2; WaitSkill cancels it if it
    /// is still pending.
    /// </summary>
    private CSTick m_tickSkillHurt;

    private Animation m_animation;

    /// <summary>
    /// Reused by SkillHurt, created on its first call and cleared on each call.
    /// </summary>
    private List<CSBaseSufferer> m_lstTargets;

    /// <summary>
    /// 传入转换角色的实体，初始化表现层
    /// </summary>
    /// <param name="character">Character.</param>
    public void Init(CSCharacter character, string sPrefabName, int uSkillIndex)
    {
        m_realityCharacter = character;
        this.gameObject.transform.position = m_realityCharacter.f_position;
        this.gameObject.transform.rotation = m_realityCharacter.f_quaRotation;
        // The model and its shadow use a fixed config entry's scales; WaitAttack and WaitSkill set
        // the shadow back from the character's own model entry.
        this.gameObject.transform.localScale = Vector3.one * CSResSoldierScaleCfg.GetData("大头狗攻击变身").modelScale;
        // SCR_MagicEffect is added only if absent, since this pooled object may already carry one.
        if (this.gameObject.GetComponent<SCR_MagicEffect>() == null)
        {
            this.gameObject.AddComponent<SCR_MagicEffect>();
        }
        this.gameObject.GetComponent<SCR_MagicEffect>().Init(character.f_sModelName, true);
        this.gameObject.name="PRE_Hero13A";
        SetMaterial(character.f_bIsPlayer);
        PlayAction(sPrefabName, uSkillIndex);
        m_realityCharacter.f_gShadow.transform.localScale = Vector3.one * CSResSoldierScaleCfg.GetData("大头狗攻击变身").f_fShaowScale;
    }


    void Update()
    {
        if (m_realityCharacter != null)
        {
            // A death before the clip ends runs the pending wrap-up now, returning this object to
            // the pool and showing the model again.
            if (m_realityCharacter.f_bIsDie)
            {
                if (m_tick != null)
                {
                    WaitAttack();
                }
                if (m_tickSkill != null)
                {
                    WaitSkill();
                }
            }
            else
            {
                this.gameObject.transform.position = m_realityCharacter.f_position;
                this.gameObject.transform.rotation = m_realityCharacter.f_quaRotation;
            }
        }
    }

    /// <summary>
    /// 播放动作，并设置好动作播放完后的代码
    /// </summary>
    private void PlayAction(string sPrefabName, int uSkillIndex)
    {
        m_animation = this.gameObject.GetComponent<Animation>();
        string clipName = "";
        // Index 1 plays the attack clip; indices 2 and 3 play the same skill clip but differ in
        // speed and timing below.
        switch (uSkillIndex)
        {
            case 1:
                clipName = "Hero13A@attack01";
                break;
            case 2:
                clipName = "Hero13A@skill01";
                break;
            case 3:
                clipName = "Hero13A@skill01";
                break;
        }

        float anilength = m_animation[clipName].length;
        m_animation[clipName].speed = 1f;
        m_animation.Play(clipName);

        // The null checks allow a single pending wrap-up per kind; a repeat call replays the clip
        // but registers nothing.
        switch (uSkillIndex)
        {
            case 1:
                if (m_tick == null)
                {
                    m_tick = CSBattleMgr.f_instance.RegisterTick(WaitAttack, (int)(anilength * 1000));
                    m_animation.wrapMode = WrapMode.Once;
                    m_realityCharacter.f_gModel.SetActive(false);
                }
                break;
            case 2:
                if (m_tickSkill == null)
                {
                    // Index 2 slows the clip to 0.45 and waits twice its length, with the damage
                    // 500 earlier: a 1.2 clip wraps up at 2400 and hurts at 1900.
                    m_tickSkill = CSBattleMgr.f_instance.RegisterTick(WaitSkill, (int)(anilength * 1000 * 2));
                    m_tickSkillHurt = CSBattleMgr.f_instance.RegisterTick(SkillHurt, (int)(anilength * 1000 * 2 - 500));
                    m_animation[clipName].speed = 0.45f;
                    m_animation.wrapMode = WrapMode.Once;
                    m_realityCharacter.f_gModel.SetActive(false);
                }
                break;
            case 3:
                if (m_tick == null)
                {
                    // Index 3 wraps up 50 before the clip ends: a 1.2 clip gives 1150.
                    m_tick = CSBattleMgr.f_instance.RegisterTick(WaitAttack, (int)(anilength * 1000) - 50);
                    m_animation.wrapMode = WrapMode.Once;
                    m_realityCharacter.f_gModel.SetActive(false);
                }
                break;
        }

    }
    private void SetTargets(CSBaseSufferer target)
    {
        m_lstTargets.Add(target);
    }

    public void WaitAttack()
    {
        if (m_realityCharacter != null) 
        {
            if (!m_realityCharacter.f_bIsDie)
            {
                // The shadow returns to the character's own scale only if the character is still
                // alive.
                if (m_realityCharacter.f_gShadow != null)
                {
                    m_realityCharacter.f_gShadow.transform.localScale = Vector3.one * CSResSoldierScaleCfg.GetData(m_realityCharacter.f_sModelName).f_fShaowScale;
                }
            }
        }
        // The particle child is detached before despawning, so it is despawned separately from
        // this object.
        GameObject goChildren = GetChildren("ParticleEffect");
        if (goChildren != null)
        {
            goChildren.transform.parent = null;
            GameEngine.Pool.CSPoolManager.Despawn(goChildren);
        }
        GameEngine.Pool.CSPoolManager.Despawn(gameObject);
        // The tick is unregistered and cleared after the despawn, so Update and OnDestroy neither
        // run nor release it again.
        CSBattleMgr.f_instance.UnRegisterTick(m_tick);
        m_tick = null;
        m_realityCharacter.f_gModel.SetActive(true);
    }

    public void SkillHurt()
    {
        CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillHurt);
        m_tickSkillHurt = null;
        if (m_lstTargets == null)
        {
            m_lstTargets = new List<CSBaseSufferer>();
        }
        m_lstTargets.Clear();
        // Targets are gathered in a rect of 15 by the configured skill range, then each is hurt
        // once with zero direction vectors.
        CSCheckTarget.CheckRectHurtTarget(m_realityCharacter, 15f, CSHeroFightSkillCfg.GetData("大头狗2").f_fSkillRange, SetTargets);
        for (int i = 0; i < m_lstTargets.Count; i++)
        {
            m_lstTargets[i].Hurt(m_realityCharacter, Vector3.zero, Vector3.zero, 0, false, 0, false, " ", " ", 1);
        }
    }

    public void WaitSkill()
    {
        if (m_realityCharacter != null)
        {
            if (!m_realityCharacter.f_bIsDie)
            {
                if (m_realityCharacter.f_gShadow != null)
                {
                    m_realityCharacter.f_gShadow.transform.localScale = Vector3.one * CSResSoldierScaleCfg.GetData(m_realityCharacter.f_sModelName).f_fShaowScale;
                }
            }
        }
        GameObject goChildren = GetChildren("ParticleEffect");
        if (goChildren != null)
        {
            goChildren.transform.parent = null;
            GameEngine.Pool.CSPoolManager.Despawn(goChildren);
        }
        GameEngine.Pool.CSPoolManager.Despawn(gameObject);
        CSBattleMgr.f_instance.UnRegisterTick(m_tickSkill);
        m_tickSkill = null;
        // Cancelling a pending SkillHurt means a skill cut short by death deals no damage.
        if (m_tickSkillHurt != null)
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillHurt);
            m_tickSkillHurt = null;
        }
        m_realityCharacter.f_gModel.SetActive(true);
    }

    /// <summary>
    /// 设置材质
    /// </summary>
    private void SetMaterial(bool bIsPlayer)
    {
        // Every skinned and plain mesh renderer under this object gets the material for the
        // character's side.
        if (this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>() != null)
        {
            foreach (SkinnedMeshRenderer smr in this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
            {
                SCR_Character.SetMaterial(bIsPlayer, smr, true);
            }
        }
        if (this.gameObject.GetComponentsInChildren<MeshRenderer>() != null)
        {
            foreach (MeshRenderer mr in this.gameObject.GetComponentsInChildren<MeshRenderer>())
            {
                SCR_Character.SetMaterial(bIsPlayer, mr, true);
            }
        }

    }

    /// <summary>
    /// 获取子孩子节点
    /// </summary>
    public GameObject GetChildren(string sName)
    {
        GameObject gBack = null;
        // Searches each transform's direct children. The break leaves only the inner loop, so a
        // match under a later transform replaces an earlier one; null means no match.
        foreach (Transform temp in this.gameObject.GetComponentsInChildren<Transform>())
        {
            int count = temp.childCount;
            for (int i = 0; i < count; ++i)
            {
                if (temp.GetChild(i).gameObject.name == sName)
                {
                    gBack = temp.GetChild(i).gameObject;
                    break;
                }
            }
        }
        return gBack;
    }

    /// <summary>
    /// 获取真实角色
    /// </summary>
    public CSCharacter f_realityCharacter
    {
        get { return m_realityCharacter; }
    }


    /// <summary>
    /// Releases any tick still registered, so no callback is left pointing at this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        if (m_tick != null)
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
        }
        if (m_tickSkill != null)
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickSkill);
            m_tickSkill = null;
        }

        if (m_tickSkillHurt != null)
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillHurt);
            m_tickSkillHurt = null;
        }
    }
}
