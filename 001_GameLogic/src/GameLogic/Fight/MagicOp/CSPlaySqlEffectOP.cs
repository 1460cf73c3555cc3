/*
 * Spawns the particle effect described by an SCR_AniFxData event object on a sufferer. It reads
 * the effect's name, bone, loop, bind, follow, lifetime and scale, and resolves a bind point. It
 * then either scatters one special effect around a fort's target or creates the effect at the bind
 * point, unless an active copy is already there.
 */
using System;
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

namespace GameLogic.Fight.MagicOp
{
    class CSPlaySqlEffectOP
    {
        public void Do(CSBaseSufferer suferer, UnityEngine.Object objAniFxData, GameObject SplEffectPos=null)
        {
            // The cast throws for any object that is not an SCR_AniFxData, and it runs before the
            // sufferer null check.
            SCR_AniFxData objFxData = (SCR_AniFxData)objAniFxData;
            if (suferer == null)
            {
                return;
            }

            Vector3 offset = Vector3.zero;
            string sFxName = objFxData.f_m_aniFxData.f_sFxName;

            int uFrame = objFxData.f_m_aniFxData.f_uFrame;
            string sBindBone = objFxData.f_m_aniFxData.f_sBindBone;
            bool bIsLoop = objFxData.f_m_aniFxData.f_bIsLoop;
            bool bIsBind = objFxData.f_m_aniFxData.f_bIsBind;
            bool bIsFollow = objFxData.f_m_aniFxData.f_bIsFollow;
            float fDestoryTime = objFxData.f_m_aniFxData.f_fDestoryTime;
            float fScale = objFxData.f_m_aniFxData.f_fScale;
            // A scale of 0 is treated as unset and becomes 1.
            if (fScale == 0)
            {
                fScale = 1;
            }
            // Without an explicit object, the bone is looked up on the sufferer. With one, that
            // object must carry SCR_CharacterReplace, and its bone is used instead.
            if (SplEffectPos == null)
            {
                SplEffectPos = suferer.GetChildren(sBindBone);
            }
            else
            {
                SCR_CharacterReplace replace = SplEffectPos.GetComponent<SCR_CharacterReplace>();
                SplEffectPos = replace.GetChildren(sBindBone);
            }
            // For this effect name only forts create anything; a non-fort sufferer skips both
            // branches and no effect appears.
            if ("Basepaodan" == sFxName)
            {
                CSFort it = suferer as CSFort;
                if (it != null)
                {
                    CSBaseSufferer target = it.f_target;
                    offset = target.f_position;
                    bIsBind = false;
                    SplEffectPos = null;
                    // Each offset lies between -3 and 3, so the effect lands inside a 6 by 6
                    // square centred on the fort's target and is not bound to any bone.
                    float fOffsetX = UnityEngine.Random.Range(0f, 6f) - 3;
                    float fOffsetZ = UnityEngine.Random.Range(0f, 6f) - 3;
                    offset += new Vector3(fOffsetZ, 0, fOffsetX);
                    CSEffectControler.CreateParticleEffect(sFxName, offset, fDestoryTime, fScale, false, null, new Quaternion(0,0,0,0),false,false,true,true);
                    return;
                }
            }
            else
            {
                if (SplEffectPos != null)
                {
                    // GetComponentsInChildren also includes the bind point itself. If any active
                    // object there has a name containing the effect name, nothing new is created,
                    // so a copy that is still playing is not doubled.
                    Transform[] lstSplEffectPos = SplEffectPos.GetComponentsInChildren<Transform>();
                    foreach (Transform tran in lstSplEffectPos)
                    {
                        if (tran.gameObject.name.Contains(sFxName))
                        {
                            if (tran.gameObject.activeSelf)
                            {
                                return;
                            }
                        }
                    }
                }

                CSEffectControler.CreateParticleEffect(sFxName, offset, fDestoryTime, fScale, bIsBind, SplEffectPos, suferer.f_quaRotation, bIsLoop, bIsFollow,false,true);
            }

        }
    }
}
