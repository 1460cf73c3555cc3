/*
 * Creates pooled particle effects and keeps the number of live effect units and particles under
 * configured caps by trimming effects or their children. The caps and the on/off switch are read
 * once in the static constructor, and the switch comes from saved data so it lasts between runs.
 * CreateParticleEffect appends each new effect to a creation-ordered list and raises the running
 * totals. OnEffectDisable lowers the totals and drops the effect from the list, so effects must
 * report being disabled here for the totals to stay correct.
 */
using GameEngine.Pool;
using GameEngine.SaveData;
using GameLogic.Common;
using GameLogic.ConcretEntity.Effect;
using GameLogic.Config;
using GameLogic.Scene;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Fight.MagicEffect
{
    internal class CSEffectControler
    {
        public static System.Collections.Generic.List<string> ms_lstEffect;
        public static bool ms_bShowEffectName;
        private static bool bShowEffect;
        /// <summary>
        /// Live effects in creation order; index 0 is the oldest and is evicted first.
        /// </summary>
        private static System.Collections.Generic.List<SCR_Effect> ms_lstEffectObjs;
        /// <summary>
        /// Running sums of each live effect's f_uEffectCount and f_uParticleNum; removals clamp
        /// them at zero.
        /// </summary>
        private static int ms_uEffectCount;
        private static int ms_uParticleNum;
        /// <summary>
        /// Caps read by name from the main line value config the first time the class is used.
        /// </summary>
        private static int ms_uMaxEffectCount;
        private static int ms_uMaxParticleNum;

        static CSEffectControler()
        {
            CSEffectControler.ms_lstEffect = new System.Collections.Generic.List<string>();
            CSEffectControler.ms_bShowEffectName = false;
            CSEffectControler.ms_lstEffectObjs = new System.Collections.Generic.List<SCR_Effect>();
            CSEffectControler.ms_uEffectCount = 0;
            CSEffectControler.ms_uParticleNum = 0;
            CSEffectControler.ms_uMaxEffectCount = CSMainLineValueCfg.GetData("特效最大数量").num;
            CSEffectControler.ms_uMaxParticleNum = CSMainLineValueCfg.GetData("特效粒子最大数量").num;
            // Only an exact saved "true" turns effects on; a missing or empty value defaults to
            // on, and any other text means off.
            System.Collections.Generic.Dictionary<string, string> dicSaved = CSSaveData.readData("特效播放开关");
            if (dicSaved.ContainsKey("sMsg") && !string.IsNullOrEmpty(dicSaved["sMsg"]))
                CSEffectControler.bShowEffect = dicSaved["sMsg"] == "true";
            else
                CSEffectControler.bShowEffect = true;
        }

        /// <summary>
        /// Writes the opposite of the current value to saved data, then flips the in-memory flag,
        /// so both stay in step.
        /// </summary>
        public static void SwitchShowEffect()
        {
            if (CSEffectControler.bShowEffect)
                CSSaveData.saveData("特效播放开关", "false", "逻辑数据");
            else
                CSSaveData.saveData("特效播放开关", "true", "逻辑数据");
            CSEffectControler.bShowEffect = !CSEffectControler.bShowEffect;
        }

        public static bool f_ShowEffect
        {
            get
            {
                return CSEffectControler.bShowEffect;
            }
        }

        public static string TestShowEffect()
        {
            if (!CSEffectControler.bShowEffect)
                return "关";
            return "开";
        }

        /// <summary>
        /// Returns the effect's main object, or null when the effect is skipped or the pool gives
        /// nothing. A destroy time or scale of exactly 0 falls back to 1.
        /// </summary>
        public static GameObject CreateParticleEffect(string sMainName, Vector3 pos = new Vector3(), float fDestoryTime = 1f, float fScale = 1f, bool bIsBind = false, GameObject goBone = null, Quaternion rotation = new Quaternion(), bool bIsLoop = false, bool bIsFollow = false, bool bFromCfg = true, bool bAutoDestroy = true)
        {
            // In pvp fields, effects whose name contains "Base" are not created at all.
            if (CSSceneMgr.f_sCurFieldId.Contains("pvp") && sMainName.Contains("Base"))
                return null;
            SCR_Effect effectPrefab = CSPrefabMgr.CreateParticleEffectPrefab(sMainName);
            if (effectPrefab == null)
                return null;
            CSEffectControler.ms_lstEffectObjs.Add(effectPrefab);
            effectPrefab.f_bRemove = false;
            effectPrefab.f_bEffectControler = true;
            CSEffectControler.ms_uEffectCount += effectPrefab.f_uEffectCount;
            CSEffectControler.ms_uParticleNum += effectPrefab.f_uParticleNum;
            if ((double)fDestoryTime == 0.0)
                fDestoryTime = 1f;
            if ((double)fScale == 0.0)
                fScale = 1f;
            GameObject goMain = effectPrefab.f_MainObj;
            GameObject goEffect = ((Component)effectPrefab).gameObject;
            // The show flag is passed through rather than checked here, so effects are still
            // created and counted while the switch is off.
            effectPrefab.ReSetEffect(sMainName, pos, fScale, rotation, bIsBind, goBone, bIsFollow, bFromCfg, CSEffectControler.bShowEffect);
            // When the effect object has a particle system, a non-looping effect uses the prefab's
            // own destroy time instead of the argument.
            if (goEffect.particleSystem != null)
            {
                goEffect.particleSystem.loop = bIsLoop;
                if (!bIsLoop)
                    fDestoryTime = effectPrefab.f_fDestoryTime;
            }
            // A negative destroy time means the caller handles the lifetime: the object is
            // returned before auto-despawn and before any cap trimming.
            if ((double)fDestoryTime < 0.0)
                return goMain;
            if (bAutoDestroy)
                CSPoolManager.DespawnAfterSeconds(goMain, fDestoryTime);
            // Evicts the oldest effects until the effect-unit total fits the cap. Example: with a
            // cap of 10 and a total of 12, evicting an oldest effect worth 3 leaves 9 and ends the
            // loop. If the new effect is the only one left, it can be evicted too.
            while (CSEffectControler.ms_uEffectCount > CSEffectControler.ms_uMaxEffectCount && CSEffectControler.ms_lstEffectObjs.Count != 0)
            {
                SCR_Effect effectBind = CSEffectControler.ms_lstEffectObjs[0];
                CSEffectControler.ms_uEffectCount = Mathf.Max(CSEffectControler.ms_uEffectCount - effectBind.f_uEffectCount, 0);
                CSEffectControler.ms_uParticleNum = Mathf.Max(CSEffectControler.ms_uParticleNum - effectBind.f_uParticleNum, 0);
                effectBind.ClearEffectCount();
                CSEffectControler.ms_lstEffectObjs.Remove(effectBind);
                if (effectBind != null)
                    CSPoolManager.Despawn(effectBind.f_MainObj);
            }
            // Particle trimming asks each effect in list order to remove up to the current excess
            // via RemoveChildH, then via RemoveChildM, stopping once under the cap. Example: with
            // a cap of 100 and a total of 130, the first call is asked for 30; if it returns 20,
            // the next is asked for 10.
            if (CSEffectControler.ms_uParticleNum < CSEffectControler.ms_uMaxParticleNum)
                return goMain;
            for (int index = 0; index < CSEffectControler.ms_lstEffectObjs.Count; ++index)
            {
                SCR_Effect effectPrefabHigh = CSEffectControler.ms_lstEffectObjs[index];
                CSEffectControler.ms_uParticleNum -= effectPrefabHigh.RemoveChildH(CSEffectControler.ms_uParticleNum - CSEffectControler.ms_uMaxParticleNum);
                if (CSEffectControler.ms_uParticleNum < CSEffectControler.ms_uMaxParticleNum)
                    return goMain;
            }
            for (int index = 0; index < CSEffectControler.ms_lstEffectObjs.Count; ++index)
            {
                SCR_Effect effectPrefabM = CSEffectControler.ms_lstEffectObjs[index];
                CSEffectControler.ms_uParticleNum -= effectPrefabM.RemoveChildM(CSEffectControler.ms_uParticleNum - CSEffectControler.ms_uMaxParticleNum);
                if (CSEffectControler.ms_uParticleNum < CSEffectControler.ms_uMaxParticleNum)
                    return goMain;
            }
            return goMain;
        }

        /// <summary>
        /// Subtracts the effect's counts (never below zero), zeroes its own counters, and removes
        /// it from the list so eviction won't touch it again.
        /// </summary>
        public static void OnEffectDisable(SCR_Effect scr)
        {
            CSEffectControler.ms_uEffectCount = Mathf.Max(CSEffectControler.ms_uEffectCount - scr.f_uEffectCount, 0);
            CSEffectControler.ms_uParticleNum = Mathf.Max(CSEffectControler.ms_uParticleNum - scr.f_uParticleNum, 0);
            scr.ClearEffectCount();
            CSEffectControler.ms_lstEffectObjs.Remove(scr);
        }
    }
}
