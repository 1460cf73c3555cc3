//description: check target
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
using GameLogic;
using GameLogic.Scene.BattleScene;
using GameLogic.Fight.Sufferer;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Bullet;
namespace GameLogic.AI.CheckTarget
{
    /// <summary>
    /// Static target searches for battle entities, used in two ways. The selection methods pick a
    /// single sufferer and pass it, possibly null, to the callback once. The hurt methods pass each
    /// sufferer inside an attack area to the callback, once per hit. CheckOneTarget and
    /// CheckComeHereTarget return their result instead of using a callback.
    /// </summary>
    class CSCheckTarget
    {
        /// <summary>
        /// Receives a sufferer, not an attacker, despite the parameter name. Selection methods
        /// invoke it exactly once per call unless the attacker is null, and they may pass null when
        /// nothing qualifies. Area searches invoke it zero or more times.
        /// </summary>
        public delegate void OnChecktargetDelegate(CSBaseSufferer attacker);
        /// <summary>
        /// Layer mask shared by every caller of the class. Only the non-fort path of the private
        /// CheckSectorHurtTarget writes it, setting it to the opposing side's layer bit. The sector
        /// search and CheckRectHurtTarget read it as a Physics.Raycast mask, so CheckRectHurtTarget
        /// uses whatever value the most recent sector search stored.
        /// </summary>
        static LayerMask ms_layer;

        /// <summary>
        /// Entry point for the default target choice. It always searches the attacker's enemy team
        /// and never applies the solider-only filter. A null attacker returns without invoking the
        /// callback.
        /// </summary>
        public static void CheckAttackTarget(CSBaseAttacker attacker, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            // Attackers whose f_sSoliderType is exactly "天空" go through the front-line search.
            // Every other attacker goes through the general search, which adds the "治愈" and
            // hero-specific rules.
            if (attacker.f_sSoliderType == "天空")
            {
                CheckAttackTargetByFront(attacker, false , false , callback);
            }
            else
            {
                CheckAttackTarget(attacker, false , false , callback);
            }
        }
        /// <summary>
        /// Picks one target in priority order. First comes the opposing character named by
        /// SCR_BattleCameraMove once the attacker has crossed the opposing front line. Next is the
        /// nearest live sufferer in the attacker's view range, then the nearest live gather member
        /// of the chosen team. Last come that team's wall, boss and fort.
        /// </summary>
        public static void CheckAttackTargetByFront(CSBaseAttacker attacker, bool bTarIsSelfTeam, bool bOnlySolider, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            // bTarIsSelfTeam only decides which team supplies the gather list and the building
            // fallbacks. The view-range list belongs to the attacker and is not filtered by team
            // here.
            CSTeam teamTarget = bTarIsSelfTeam ? attacker.f_ownTeam : attacker.f_enemyTeam;
            List<CSBaseEntity> lstRange = attacker.f_lstViewRange;
            CSBaseSufferer Target = null;
            // fMinDis is shared by the view loop and the gather loop. The gather loop runs only
            // when the view loop set no target, so it starts from float.MaxValue in practice.
            float fMinDis = float.MaxValue;
            int nr = -1;
            string attackSolidersType = attacker.f_sAttackSolidersType;
            List<CSBaseSufferer> lstSky = teamTarget.f_lstSkyMembers;
            List<CSBaseSufferer> lstFloor = teamTarget.f_lstFloorMembers;
            List<CSBaseSufferer> lstUnder = teamTarget.f_lstUnderMembers;
            List<CSBaseSufferer> lstGather = teamTarget.f_lstGatherMembers;
            List<CSBaseSufferer> lstNeutrality = CSBattleMgr.f_instance.f_lstNeutrality;
            if (Target == null)
            {
                // The front-line override applies only while a SCR_BattleCameraMove instance
                // exists. Without one, the search starts directly at the view range.
                if (SCR_BattleCameraMove.f_instance != null)
                {
                    // A player attacker at x = 12 with f_fEnemyFrontPosX = 10 gives 12 - 10 = 2 ≥
                    // 0, so it targets the live enemy character. Both branches test f_bIsPlayer,
                    // so at most one of them can set Target.
                    if (attacker.f_bIsPlayer == true
                    && attacker.f_position.x - SCR_BattleCameraMove.f_instance.f_fEnemyFrontPosX >= 0 
                    && SCR_BattleCameraMove.f_instance.f_enemyCharacter != null 
                    && SCR_BattleCameraMove.f_instance.f_enemyCharacter.f_bIsDie == false)
                    {
                        Target = SCR_BattleCameraMove.f_instance.f_enemyCharacter;
                    }
                    // Mirror of the branch above for non-player attackers. They must be at or left
                    // of f_fPlayerFrontPosX, meaning the difference is ≤ 0, before the player
                    // character becomes the target.
                    if (attacker.f_bIsPlayer == false
                    && attacker.f_position.x - SCR_BattleCameraMove.f_instance.f_fPlayerFrontPosX <= 0
                    && SCR_BattleCameraMove.f_instance.f_playerCharacter != null
                    && SCR_BattleCameraMove.f_instance.f_playerCharacter.f_bIsDie == false)
                    {
                        Target = SCR_BattleCameraMove.f_instance.f_playerCharacter;
                    }
                }
                if (Target == null)
                {
                    //View
                    for (int i = 0; i < lstRange.Count; ++i)
                    {
                        // The as-cast drops view entries that are not sufferers. Null and dead
                        // entries are skipped before any distance is measured.
                        CSBaseSufferer attack = lstRange[i] as CSBaseSufferer;
                        if (null != attack && !attack.f_bIsDie)
                        {
                            // The distance is measured with a zero extra radius, unlike the
                            // general search, which passes the attacker's own radius.
                            float fDis = attack.GetBattleDistance(attacker.f_position, 0f);
                            if (fDis < 0) //hide
                                continue;
                            // With bOnlySolider set, sufferers of type "箭塔" are never chosen, here
                            // or in the gather loop.
                            if (bOnlySolider && (attack.f_suffererType == "箭塔"))
                                continue;
                            // The strict < keeps the earliest index when two sufferers are at
                            // equal distance.
                            if (fDis < fMinDis)
                            {
                                fMinDis = fDis;
                                nr = i;
                            }
                        }
                    }
                    // nr stays -1 when every entry was null, dead, hidden or filtered, so Target
                    // stays null and the search falls through to the gather list.
                    if (nr >= 0)
                    {
                        Target = lstRange[nr] as CSBaseSufferer;
                    }
                }
            }
            if (Target == null)
            {
                //Gather
                nr = -1;
                // Gather members come straight from the target team's list, so no cast is needed.
                // They are ranked by the same battle distance from the attacker.
                for (int i = 0; i < lstGather.Count; ++i)
                {
                    CSBaseSufferer gather = lstGather[i];
                    if (gather.f_bIsDie)
                        continue;
                    float fDis = gather.GetBattleDistance(attacker.f_position, 0f);
                    if (fDis < 0) //hide
                        continue;
                    if (bOnlySolider && (gather.f_suffererType == "箭塔"))
                        continue;
                    if (fDis < fMinDis)
                    {
                        fMinDis = fDis;
                        nr = i;
                    }
                    
                }
                if (nr >= 0)
                {
                    Target = lstGather[nr];
                }
            }
            // The building fallbacks run in the order wall, boss, fort, and each runs only while
            // Target is still null. bOnlySolider disables all three.
            if (Target == null)   //Set Historyobject as the aimed 
            {
                if (null != teamTarget.f_wall && !bOnlySolider)
                    Target = teamTarget.f_wall;
            }
            if (Target == null && !bOnlySolider)
            {
                // f_Boss may itself be null, which simply passes the choice on to the fort check.
                Target = teamTarget.f_Boss;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_fort;
            }
            // The callback can still receive null, for example with bOnlySolider set and no
            // soldier in view or gather, or when the team has no wall, boss or fort.
            callback(Target);
        }
        /// <summary>
        /// General target choice with several branches. "治愈" attackers look for a damaged character
        /// to heal, then for the nearest enemy character. Other attackers take the nearest sufferer
        /// in view, with a sky-skipping first pass for "闪电" heroes. All paths then share the
        /// gather, building and healer building fallbacks.
        /// </summary>
        public static void CheckAttackTarget(CSBaseAttacker attacker,bool bTarIsSelfTeam ,bool bOnlySolider, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            // hero is null for non-character attackers. That switches off the "闪电" first pass and
            // the "离我远点" minimum distance below.
            CSCharacter hero = attacker as CSCharacter;
            CSTeam teamTarget = bTarIsSelfTeam ? attacker.f_ownTeam : attacker.f_enemyTeam;
            List<CSBaseEntity> lstRange = attacker.f_lstViewRange;
            CSBaseSufferer Target = null;
            float fMinDis = float.MaxValue;
            // fMinHp tracks the lowest current-to-maximum HP ratio found so far. It starts at
            // float.MaxValue, so the first damaged character always wins the first comparison.
            float fMinHp = float.MaxValue;
            int nr = -1;
            string attackSolidersType = attacker.f_sAttackSolidersType;
            List<CSBaseSufferer> lstSky = teamTarget.f_lstSkyMembers;
            List<CSBaseSufferer> lstFloor = teamTarget.f_lstFloorMembers;
            List<CSBaseSufferer> lstUnder = teamTarget.f_lstUnderMembers;
            List<CSBaseSufferer> lstGather = teamTarget.f_lstGatherMembers;
            List<CSBaseSufferer> lstNeutrality = CSBattleMgr.f_instance.f_lstNeutrality;
            // The healer branch searches teamTarget's floor list. From CheckAttackTarget(attacker,
            // callback), bTarIsSelfTeam is false, so that list belongs to the enemy team.
            if (attacker.f_sAIType == "治愈")
            {
                nr = -1;
                for (int i = 0; i < lstFloor.Count; ++i)
                {
                    CSBaseSufferer s = lstFloor[i];
                    // The attacker is excluded here because its own health is considered
                    // separately, after the other floor members.
                    if (s == attacker)
                        continue;
                    if (s.f_bIsDie)
                        continue;
                    if (bOnlySolider && (s.f_suffererType == "箭塔"))
                        continue;
                    // Only damaged CSCharacter members compete, and the lower ratio wins. For
                    // example, 30/100 = 0.3 beats 80/200 = 0.4. Members at full HP never qualify,
                    // and neither does a non-character floor member.
                    if (s as CSCharacter != null
                    && s.f_Property.m_fCurHP < s.f_Property.m_fMaxHP && fMinHp > s.f_Property.m_fCurHP / s.f_Property.m_fMaxHP)
                    {
                        nr = i;
                        fMinHp = s.f_Property.m_fCurHP / s.f_Property.m_fMaxHP;
                    }
                }
                if (nr >= 0)
                {
                    Target = lstFloor[nr];
                }

                // The attacker picks itself only when no other damaged character was found and its
                // own HP is below its maximum.
                if (Target == null && attacker.f_Property.m_fCurHP < attacker.f_Property.m_fMaxHP)
                {
                    Target = attacker;
                }

                // With nobody to heal, the healer falls back to the nearest live CSCharacter on
                // the enemy floor list, whatever bTarIsSelfTeam was.
                if (Target == null)
                {
                    CSTeam teamEnemy = attacker.f_enemyTeam;
                    List<CSBaseSufferer> lstEnemyFloor = teamEnemy.f_lstFloorMembers;
                    nr = -1;
                    for (int i = 0; i < lstEnemyFloor.Count; ++i)
                    {
                        CSBaseSufferer attack = lstEnemyFloor[i];
                        if (attack.f_bIsDie)
                            continue;
                        float fDis = attack.GetBattleDistance(attacker.f_position, 0f);
                        if (fDis < 0) //hide
                            continue;
                        if (bOnlySolider && (attack.f_suffererType == "箭塔"))
                            continue;
                        // The CSCharacter check is combined with the distance test, so buildings
                        // or other non-character floor members never become this fallback target.
                        if (attack as CSCharacter != null
                        && fDis < fMinDis)
                        {
                            fMinDis = fDis;
                            nr = i;
                        }
                    }
                    if (nr >= 0)
                    {
                        Target = lstEnemyFloor[nr];
                    }
                }
            }
            else
            {
                // Two passes over the view range. Pass 0 runs only for heroes whose
                // f_sAIAttackRule is "闪电". Pass 1 runs for everyone, but only if pass 0 left
                // Target null.
                for (int attackPort = 0; attackPort < 2; ++attackPort)
                {
                    // nr and fMinDis are not reset between passes. That is harmless here, because
                    // pass 1 searches only when pass 0 found nothing, which leaves nr at -1 and
                    // fMinDis at float.MaxValue.
                    if (attackPort != 0 || (hero != null && hero.f_sAIAttackRule == "闪电"))
                    {
                        if (Target == null)
                        {
                            //View
                            for (int i = 0; i < lstRange.Count; ++i)
                            {
                                CSBaseSufferer attack = lstRange[i] as CSBaseSufferer;
                                if (null != attack && !attack.f_bIsDie)
                                {
                                    // Unlike the other searches, the distance here includes the
                                    // attacker's own f_fRadius.
                                    float fDis = attack.GetBattleDistance(attacker.f_position, attacker.f_fRadius);
                                    if (fDis < 0 || attack.f_sAIType == "Application.loadedLevelName")  //hide
                                        continue;
                                    if (bOnlySolider && (attack.f_suffererType == "箭塔"))
                                        continue;
                                    // In the "闪电" first pass, sky sufferers are skipped, so ground
                                    // targets are preferred. Pass 1 no longer skips them.
                                    if (attackPort == 0 && hero != null && hero.f_sAIAttackRule == "闪电" && attack.f_sSoliderType == "天空")
                                        continue;
                                    // "离我远点" heroes ignore anything closer than 3 units. With only
                                    // near targets in view, the choice falls to the gather list or
                                    // the buildings.
                                    if (hero != null && hero.f_sAIType == "离我远点" && fDis < 3)
                                        continue;
                                        
                                    if (fDis < fMinDis)
                                    {
                                        fMinDis = fDis;
                                        nr = i;
                                    }
                                }
                            }
                            if (nr >= 0)
                            {
                                Target = lstRange[nr] as CSBaseSufferer;
                            }
                        }
                    }
                }
            }


            // The gather fallback reuses fMinDis. If the healer's enemy search or the view passes
            // found nothing, it is still float.MaxValue.
            if (Target == null)
            {
                //Gather
                nr = -1;
                for(int i = 0; i < lstGather.Count; ++i)
                {
                    CSBaseSufferer gather = lstGather[i];
                    if (gather.f_bIsDie)
                        continue;
                    float fDis = gather.GetBattleDistance(attacker.f_position, 0f);
                    if (fDis < 0) //hide
                        continue;
                    if (bOnlySolider && (gather.f_suffererType == "箭塔"))
                        continue;
                    if (fDis < fMinDis)
                    {
                        fMinDis = fDis;
                        nr = i;
                    }
                }
                if (nr >= 0)
                {
                    Target = lstGather[nr];
                }
            }

            // The building chain below uses teamTarget, which is the attacker's own team when
            // bTarIsSelfTeam is true.
            if (Target == null)   //Set Historyobject as the aimed 
            {
                if (null != teamTarget.f_wall && !bOnlySolider)
                    Target = teamTarget.f_wall;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_Boss;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_fort;
            }
            // Only a "治愈" attacker with no target at all reaches this block. It repeats the wall,
            // boss and fort chain against the enemy team, and bOnlySolider still disables it.
            if (attacker.f_sAIType == "治愈" && Target == null)
            {
                CSTeam teamEnemy = attacker.f_enemyTeam; //Only Buildings!
                if (Target == null && null != teamEnemy.f_wall && !bOnlySolider)
                    Target = teamEnemy.f_wall;
                if (Target == null && !bOnlySolider)
                {
                    Target = teamEnemy.f_Boss;
                }
                if (Target == null && !bOnlySolider)
                {
                    Target = teamEnemy.f_fort;
                }
            }
            callback(Target);
        }
        /// <summary>
        /// Picks a uniformly random view-range sufferer of exactly sSoliderType within fRange of
        /// vecTarPos. If none exist, it falls back to the nearest gather member and then the
        /// buildings. The random pick depends on UnityEngine.Random state.
        /// </summary>
        public static void CheckAttackTargetRangeRandom(CSBaseAttacker attacker, Vector3 vecTarPos, float fRange, string sSoliderType, bool bTarIsSelfTeam, bool bOnlySolider, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            CSTeam teamTarget = bTarIsSelfTeam ? attacker.f_ownTeam : attacker.f_enemyTeam;
            List<CSBaseEntity> lstRange = attacker.f_lstViewRange;
            CSBaseSufferer Target = null;
            float fMinDis = float.MaxValue;
            int nr = -1;
            string attackSolidersType = attacker.f_sAttackSolidersType;
            List<CSBaseSufferer> lstGather = teamTarget.f_lstGatherMembers;
            // lstRangeFriend gathers every qualifying sufferer rather than the nearest one, so the
            // random pick is spread over all of them.
            List<CSBaseSufferer> lstRangeFriend = new List<CSBaseSufferer>();
            if (Target == null)
            {
                //View
                for (int i = 0; i < lstRange.Count; ++i)
                {
                    CSBaseSufferer attack = lstRange[i] as CSBaseSufferer;
                    // Type matching is exact string equality, so a sufferer whose f_sSoliderType
                    // combines several types does not match a single-type sSoliderType.
                    // bOnlySolider is not applied in this loop.
                    if (null != attack && !attack.f_bIsDie && attack.f_sSoliderType == sSoliderType)
                    {
                        float fDis = attack.GetBattleDistance(vecTarPos, 0f);
                        // Distance is measured from vecTarPos, not from the attacker. A sufferer
                        // with f_fRadius 0.5 and fRange 2 qualifies up to a battle distance of
                        // 2.5. Negative distances are skipped.
                        if (fDis < 0 || fDis > attack.f_fRadius + fRange) //hide
                            continue;
                        lstRangeFriend.Add(attack);
                    }
                }
            }
            if (lstRangeFriend.Count > 0)
            {
                // The int overload of UnityEngine.Random.Range excludes the upper bound, so index
                // runs from 0 to Count - 1.
                int index = UnityEngine.Random.Range(0, lstRangeFriend.Count);
                Target = lstRangeFriend[index];
            }

            if (Target == null)
            {
                //Gather
                nr = -1;
                for (int i = 0; i < lstGather.Count; ++i)
                {
                    CSBaseSufferer gather = lstGather[i];
                    if (gather.f_bIsDie)
                        continue;
                    // The gather fallback measures from the attacker's own position, not from
                    // vecTarPos.
                    float fDis = gather.GetBattleDistance(attacker.f_position, 0f);
                    if (fDis < 0) //hide
                        continue;
                    if (bOnlySolider && (gather.f_suffererType == "箭塔"))
                        continue;
                    if (fDis < fMinDis)
                    {
                        fMinDis = fDis;
                        nr = i;
                    }
                }
                if (nr >= 0)
                {
                    Target = lstGather[nr];
                }
            }

            if (Target == null)   //Set Historyobject as the aimed 
            {
                if (null != teamTarget.f_wall && !bOnlySolider)
                    Target = teamTarget.f_wall;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_Boss;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_fort;
            }
            callback(Target);
        }
        /// <summary>
        /// Prefers opposing attackers with long reach. Any live view-range attacker with
        /// attackRange above 4 joins a pool, and a random pool member wins. Without one, the view
        /// attacker with the largest attackRange wins, then the gather member with the largest
        /// attackRange, then the enemy buildings.
        /// </summary>
        public static void CheckAttackTargetMaxRange(CSBaseAttacker attacker, bool bOnlySolider, OnChecktargetDelegate callback,float fMaxRange = 4)
        {
            if (attacker == null)
                return;
            // This method always targets the enemy team, with no team switch.
            CSTeam teamTarget = attacker.f_enemyTeam;
            List<CSBaseEntity> lstRange = attacker.f_lstViewRange;
            CSBaseSufferer Target = null;
            // fSortTargetAttackRange starts at float.MinValue, so any live candidate beats it. The
            // value carries into the gather loop.
            float fSortTargetAttackRange = float.MinValue;
            int nr = -1;
            List<CSBaseSufferer> lstGather = teamTarget.f_lstGatherMembers;
            List<CSBaseSufferer> lstMaxRange = new List<CSBaseSufferer>();
            // A null view list skips the view search entirely instead of throwing.
            if (Target == null && lstRange != null)
            {
                //View
                for (int i = 0; i < lstRange.Count; ++i)
                {
                    // Only CSBaseAttacker entries count, because attackRange is read from them.
                    // Other sufferers in view are ignored.
                    CSBaseAttacker attack = lstRange[i] as CSBaseAttacker;
                    if (attack != null && !attack.f_bIsDie)
                    {
                        float attackRange = attack.attackRange;
                        if (bOnlySolider && (attack.f_suffererType == "箭塔"))
                            continue;
                        // The cut-off is the literal 4. For example, attackRange 5 goes to the
                        // random pool, while 3 competes for the largest-range slot.
                        if (attackRange > 4)
                        {
                            lstMaxRange.Add(lstRange[i] as CSBaseSufferer);
                        }
                        else if (fSortTargetAttackRange < attackRange)
                        {
                            fSortTargetAttackRange = attackRange;
                            nr = i;
                        }
                    }
                }
                if (nr >= 0)
                {
                    Target = lstRange[nr] as CSBaseSufferer;
                }
            }
            // A non-empty pool overrides the largest-range choice above. Range 5 and 6 attackers
            // plus a range 3 attacker give a random pick between the first two.
            if (lstMaxRange.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, lstMaxRange.Count);
                Target = lstMaxRange[index];
            }

            if (Target == null)
            {
                //Gather
                nr = -1;
                // Gather members are ranked by largest attackRange, not by distance. A dead member
                // is skipped before its range is read.
                for (int i = 0; i < lstGather.Count; ++i)
                {
                    CSBaseAttacker gather = lstGather[i] as CSBaseAttacker;
                    if (gather.f_bIsDie)
                        continue;
                    float attackRange = gather.attackRange;
                    if (bOnlySolider && (gather.f_suffererType == "箭塔"))
                        continue;
                    if (fSortTargetAttackRange < attackRange)
                    {
                        fSortTargetAttackRange = attackRange;
                        nr = i;
                    }
                }
                if (nr >= 0)
                {
                    Target = lstGather[nr];
                }
            }

            if (Target == null)   //Set Historyobject as the aimed 
            {
                if (null != teamTarget.f_wall && !bOnlySolider)
                    Target = teamTarget.f_wall;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_Boss;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_fort;
            }
            callback(Target);
        }
        /// <summary>
        /// Prefers the nearest view-range sufferer whose f_sSoliderType equals sFirstSoliderType,
        /// whatever its distance. It then takes the nearest sufferer of any other type, then the
        /// nearest gather member, then the buildings.
        /// </summary>
        public static void CheckAttackTargetBySoliderTypeOrder(CSBaseAttacker attacker, float fAddRange, string sFirstSoliderType, bool bTarIsSelfTeam, bool bOnlySolider, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            CSTeam teamTarget = bTarIsSelfTeam ? attacker.f_ownTeam : attacker.f_enemyTeam;
            List<CSBaseEntity> lstRange = attacker.f_lstViewRange;
            CSBaseSufferer Target = null;
            float fMinDis = float.MaxValue;
            int nr = -1;

            // Two running minima are kept, one for the preferred type and one for all other types,
            // so both are found in a single pass.
            float fMinDisFirstType = float.MaxValue;
            int nrFirst = -1;
            string attackSolidersType = attacker.f_sAttackSolidersType;
            List<CSBaseSufferer> lstGather = teamTarget.f_lstGatherMembers;

            if (Target == null)
            {
                //View
                for (int i = 0; i < lstRange.Count; ++i)
                {
                    CSBaseSufferer attack = lstRange[i] as CSBaseSufferer;
                    if (null != attack && !attack.f_bIsDie)
                    {
                        float fDis = attack.GetBattleDistance(attacker.f_position, 0f);
                        if (fDis < 0) //hide
                            continue;
                        // The type tests at this line and the next are complementary, so each
                        // sufferer updates only one of the two minima.
                        if (fDis < fMinDis && attack.f_sSoliderType != sFirstSoliderType)
                        {
                            fMinDis = fDis;
                            nr = i;
                        }
                        if (fDis < fMinDisFirstType && attack.f_sSoliderType == sFirstSoliderType)
                        {
                            fMinDisFirstType = fDis;
                            nrFirst = i;
                        }
                    }
                }
                // Type outranks distance. A preferred-type sufferer at 8 units beats another type
                // at 2 units. The non-preferred pick is used only when no preferred-type sufferer
                // is in view.
                if (nrFirst >= 0)
                {
                    Target = lstRange[nrFirst] as CSBaseSufferer;
                }
                else if (nr >= 0)
                {
                    Target = lstRange[nr] as CSBaseSufferer;
                }
            }

            // The gather loop continues from fMinDis as left by the non-preferred tracking. It
            // runs only when the view pass chose nothing, so that value is float.MaxValue by then.
            if (Target == null)
            {
                //Gather
                nr = -1;
                for (int i = 0; i < lstGather.Count; ++i)
                {
                    CSBaseSufferer gather = lstGather[i];
                    if (gather.f_bIsDie)
                        continue;
                    float fDis = gather.GetBattleDistance(attacker.f_position, 0f);
                    if (fDis < 0) //hide
                        continue;
                    if (bOnlySolider && (gather.f_suffererType == "箭塔"))
                        continue;
                    if (fDis < fMinDis)
                    {
                        fMinDis = fDis;
                        nr = i;
                    }
                }
                if (nr >= 0)
                {
                    Target = lstGather[nr];
                }
            }

            if (Target == null)   //Set Historyobject as the aimed 
            {
                if (null != teamTarget.f_wall && !bOnlySolider)
                    Target = teamTarget.f_wall;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_Boss;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_fort;
            }
            callback(Target);
        }
        /// <summary>
        /// Picks the live enemy attacker with the largest attackRange. It looks first in the view
        /// range and then in the gather list. Only sufferers of type "敌人" count, and bOnlySolider
        /// only disables the building fallbacks.
        /// </summary>
        public static void CheckAttackTargetByAttackRange(CSBaseAttacker attacker, bool bOnlySolider, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            CSTeam teamTarget = attacker.f_enemyTeam;
            List<CSBaseEntity> lstRange = attacker.f_lstViewRange;
            CSBaseSufferer Target = null;
            float fSortTargetAttackRange = float.MinValue;
            int nr = -1;
            List<CSBaseSufferer> lstGather = teamTarget.f_lstGatherMembers;
            if (Target == null && lstRange != null)
            {
                //View
                for (int i = 0; i < lstRange.Count; ++i)
                {
                    CSBaseAttacker attack = lstRange[i] as CSBaseAttacker;
                    if (null != attack && !attack.f_bIsDie)
                    {
                        // Anything whose f_suffererType is not exactly "敌人" is skipped, so "箭塔"
                        // sufferers are already excluded without a bOnlySolider check.
                        if (attack.f_suffererType != "敌人")
                            continue;
                        float fAttackRange = attack.attackRange;
                        // The strict > keeps the first attacker found among equal ranges. For
                        // example, two attackers of range 6 leave the earlier list index as the
                        // target.
                        if (fAttackRange > fSortTargetAttackRange)
                        {
                            fSortTargetAttackRange = fAttackRange;
                            nr = i;
                        }
                    }
                }
                if (nr >= 0)
                {
                    Target = lstRange[nr] as CSBaseSufferer;
                }
            }

            if (Target == null)
            {
                //Gather
                nr = -1;
                for (int i = 0; i < lstGather.Count; ++i)
                {
                    CSBaseAttacker gather = lstGather[i] as CSBaseAttacker;
                    if (gather.f_bIsDie)
                        continue;
                    if (gather.f_suffererType != "敌人")
                        continue;
                    float fAttackRange = gather.attackRange;
                    if (fAttackRange > fSortTargetAttackRange)
                    {
                        fSortTargetAttackRange = fAttackRange;
                        nr = i;
                    }
                }
                if (nr >= 0)
                {
                    Target = lstGather[nr];
                }
            }

            if (Target == null)   //Set Historyobject as the aimed 
            {
                if (null != teamTarget.f_wall && !bOnlySolider)
                    Target = teamTarget.f_wall;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_Boss;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_fort;
            }
            callback(Target);
        }
        /// <summary>
        /// A variant of CheckAttackTargetMaxRange with cut-off 3. Live view attackers with
        /// attackRange above 3 form a random pool. Otherwise the nearest remaining view attacker by
        /// battle distance wins, then the gather member with the largest attackRange, then the
        /// buildings.
        /// </summary>
        public static void CheckAttackTargetByAttackRandomRange(CSBaseAttacker attacker, bool bOnlySolider, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            CSTeam teamTarget = attacker.f_enemyTeam;
            List<CSBaseEntity> lstRange = attacker.f_lstViewRange;
            CSBaseSufferer Target = null;
            float fSortTargetAttackRange = float.MinValue;
            float fMinDis = float.MaxValue;
            int nr = -1;
            List<CSBaseSufferer> lstGather = teamTarget.f_lstGatherMembers;
            List<CSBaseSufferer> lstMaxRange = new List<CSBaseSufferer>();
            if (Target == null && lstRange != null)
            {
                //View
                for (int i = 0; i < lstRange.Count; ++i)
                {
                    CSBaseAttacker attack = lstRange[i] as CSBaseAttacker;
                    if (null != attack && !attack.f_bIsDie)
                    {
                        float fAttackRange = attack.attackRange;
                        // The battle distance is computed for every candidate, but it is compared
                        // only for those at or below the range cut-off. Negative distances are not
                        // skipped here.
                        float fDis = attack.GetBattleDistance(attacker.f_position, 0f);
                        if (bOnlySolider && (attack.f_suffererType == "箭塔"))
                            continue;
                        // For example, attackRange 4 enters the pool, while attackRange 2 competes
                        // on distance.
                        if (fAttackRange > 3)
                        {
                            lstMaxRange.Add(lstRange[i] as CSBaseSufferer);
                        }
                        else if (fDis < fMinDis)
                        {
                            fMinDis = fDis;
                            nr = i;
                        }
                    }
                }
                if (nr >= 0)
                {
                    Target = lstRange[nr] as CSBaseSufferer;
                }
            }
            // As in the max-range search, a non-empty pool replaces the distance-based pick.
            if (lstMaxRange.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, lstMaxRange.Count);
                Target = lstMaxRange[index];
            }

            if (Target == null)
            {
                //Gather
                nr = -1;
                for (int i = 0; i < lstGather.Count; ++i)
                {
                    CSBaseAttacker gather = lstGather[i] as CSBaseAttacker;
                    if (gather.f_bIsDie)
                        continue;
                    float fAttackRange = gather.attackRange;
                    if (bOnlySolider && (gather.f_suffererType == "箭塔"))
                        continue;
                    if (fAttackRange > fSortTargetAttackRange)
                    {
                        fSortTargetAttackRange = fAttackRange;
                        nr = i;
                    }
                }
                if (nr >= 0)
                {
                    Target = lstGather[nr];
                }
            }

            if (Target == null)   //Set Historyobject as the aimed 
            {
                if (null != teamTarget.f_wall && !bOnlySolider)
                    Target = teamTarget.f_wall;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_Boss;
            }
            if (Target == null && !bOnlySolider)
            {
                Target = teamTarget.f_fort;
            }
            callback(Target);
        }
        /// <summary>
        /// //Search normal attack target
        /// </summary>
        public static void CheckNormalHurtTarget(CSBullet bullet, OnChecktargetDelegate callback)
        {
            // Bullet form of the radius search. The bullet's owner supplies the enemy team and the
            // type flags. The bullet supplies the target, the centre position and f_fHurtRange,
            // and the attacker radius term is dropped.
            CheckNormalHurtTarget(bullet.owner, bullet, true, bullet.f_fHurtRange, false, callback);
        }
        public static void CheckNormalHurtTarget(CSBaseAttacker attacker, OnChecktargetDelegate callback)
        {
            // Attacker form of the radius search. It is centred on the attacker with the
            // attacker's f_fhurtRange, and layers are limited by the current target's type.
            CheckNormalHurtTarget(attacker, null, false, attacker.f_fhurtRange, false, callback);
        }
        /// <summary>
        /// Like the overload above, but bOnlySameType lets every layer the attacker can hit be
        /// searched, whatever the target's type.
        /// </summary>
        public static void CheckNormalHurtTarget(CSBaseAttacker attacker, OnChecktargetDelegate callback , bool bOnlySameType)
        {
            CheckNormalHurtTarget(attacker, null, false, attacker.f_fhurtRange, bOnlySameType, callback);
        }
        /// <summary>
        /// Calls the callback for every enemy layer member, and for each enemy building, within
        /// Range + member radius + attacker radius of the attack point. Layers are limited to those
        /// both the attacker and the current target belong to.
        /// </summary>
        private static void CheckNormalHurtTarget(CSBaseAttacker attacker, CSBullet bullet, bool bBullet, float Range, bool bOnlySameType, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            CSBaseSufferer targetTarget = bBullet ? bullet.target : attacker.f_target;
            CSTeam teamTarget = attacker.f_enemyTeam;
            string attackSolidersType = attacker.f_sAttackSolidersType;
            Vector3 attackPoint = bBullet ? bullet.f_position : attacker.f_position;
            // With no current target, the target is treated as belonging to all three types, so
            // only the attacker's own types limit the layers.
            string targetSolidersType = targetTarget != null ? targetTarget.f_sSoliderType : "天空地面地下";
            // A layer is searched when the attacker's type string contains the layer name and
            // either the target's contains it too or bOnlySameType is set. An attacker of "天空地面"
            // against a "地面" target searches only the floor list unless bOnlySameType is true.
            bool bAir = (targetSolidersType.Contains("天空") || bOnlySameType) && attackSolidersType.Contains("天空");
            bool bGround = (targetSolidersType.Contains("地面") || bOnlySameType) && attackSolidersType.Contains("地面");
            bool bUnder = (targetSolidersType.Contains("地下") || bOnlySameType) && attackSolidersType.Contains("地下");
            // Bullets contribute no radius of their own, so the reach of a bullet hit is Range +
            // member radius.
            float attackerRadius = bBullet ? 0 : attacker.f_fRadius;
            if (bAir)
            { 
                for (int i = 0; i < teamTarget.f_lstSkyMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstSkyMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    // For example, Range 2 with member and attacker radii of 0.5 each hits any
                    // member whose centre is within 3 units. Dead members are not filtered out
                    // here.
                    if (MemberPoint.magnitude <= Range + member.f_fRadius + attackerRadius)
                    {
                        callback(member);
                    }
                }
            }
            if (bGround)
            { 
                for (int i = 0; i < teamTarget.f_lstFloorMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstFloorMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    if (MemberPoint.magnitude <= Range + member.f_fRadius + attackerRadius)
                    {
                        callback(member);
                    }
                }
            }
            if (bUnder)
            { 
                for (int i = 0; i < teamTarget.f_lstUnderMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstUnderMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    if (MemberPoint.magnitude <= Range + member.f_fRadius + attackerRadius)
                    {
                        callback(member);
                    }
                }
            }
            // The wall, boss and fort are tested whatever the layer flags, so an area hit can
            // reach buildings even when no layer list was searched.
            if (attacker.f_enemyTeam.f_wall != null)
            {
                Vector3 MemberPoint = attacker.f_enemyTeam.f_wall.f_position - attackPoint;
                // For "切换状态" attackers, building distance is measured to the building's centre.
                // Others measure to GetNearestPos, so large buildings are hit from their nearest
                // point. Both branches overwrite the value set on the line above.
                if (attacker.f_sAIType == "切换状态")
                {
                    MemberPoint = attacker.f_enemyTeam.f_wall.f_position - attackPoint;
                }
                else
                {
                    MemberPoint = attacker.f_enemyTeam.f_wall.GetNearestPos(attackPoint) - attackPoint;
                }
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_wall.f_fRadius + attackerRadius)
                {
                    callback(attacker.f_enemyTeam.f_wall);
                }
            }
            if (attacker.f_enemyTeam.f_Boss != null)
            {
                Vector3 MemberPoint = attacker.f_enemyTeam.f_Boss.f_position - attackPoint;
                if (attacker.f_sAIType == "切换状态")
                {
                    MemberPoint = attacker.f_enemyTeam.f_Boss.f_position - attackPoint;
                }
                else
                {
                    MemberPoint = attacker.f_enemyTeam.f_Boss.GetNearestPos(attackPoint) - attackPoint;
                }
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_Boss.f_fRadius + attackerRadius)
                {
                    callback(attacker.f_enemyTeam.f_Boss);
                }
            }
            if (attacker.f_enemyTeam.f_fort != null)
            {
                Vector3 MemberPoint = attacker.f_enemyTeam.f_fort.f_position - attackPoint;
                if (attacker.f_sAIType == "切换状态")
                {
                    MemberPoint = attacker.f_enemyTeam.f_fort.f_position - attackPoint;
                }
                else
                {
                    MemberPoint = attacker.f_enemyTeam.f_fort.GetNearestPos(attackPoint) - attackPoint;
                }
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_fort.f_fRadius + attackerRadius)
                {
                    callback(attacker.f_enemyTeam.f_fort);
                }
            }
        }

        /// <summary>
        /// Attacker-free radius search around vecPointPos. sTarType decides which layer lists are
        /// searched by substring. bPlayerTeam selects the player or enemy team from CSBattleMgr.
        /// Building distances always use GetNearestPos, and no attacker radius is added.
        /// </summary>
        public static void CheckNormalHurtTarget(Vector3 vecPointPos ,string sTarType , float Range,  OnChecktargetDelegate callback,bool bPlayerTeam)
        {
            // The team comes from the battle manager singleton, so this search works without an
            // attacker.
            CSTeam teamTarget = bPlayerTeam ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;

            Vector3 attackPoint = vecPointPos;
            string targetSolidersType = sTarType;
            // Substring matching lets one sTarType such as "天空地面" search several layers at once.
            bool bAir = targetSolidersType.Contains("天空");
            bool bGround = targetSolidersType.Contains("地面");
            bool bUnder = targetSolidersType.Contains("地下");
            if (bAir)
            {
                for (int i = 0; i < teamTarget.f_lstSkyMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstSkyMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    // The reach is Range + member radius. With Range 1.5 and member radius 0.5,
                    // centres within 2 units are hit.
                    if (MemberPoint.magnitude <= Range + member.f_fRadius)
                    {
                        callback(member);
                    }
                }
            }
            if (bGround)
            {
                for (int i = 0; i < teamTarget.f_lstFloorMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstFloorMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    if (MemberPoint.magnitude <= Range + member.f_fRadius)
                    {
                        callback(member);
                    }
                }
            }
            if (bUnder)
            {
                for (int i = 0; i < teamTarget.f_lstUnderMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstUnderMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    if (MemberPoint.magnitude <= Range + member.f_fRadius)
                    {
                        callback(member);
                    }
                }
            }
            if (teamTarget.f_wall != null)
            {
                Vector3 MemberPoint = teamTarget.f_wall.GetNearestPos(attackPoint) - attackPoint;
                if (MemberPoint.magnitude <= Range + teamTarget.f_wall.f_fRadius)
                {
                    callback(teamTarget.f_wall);
                }
            }
            if (teamTarget.f_Boss != null)
            {
                Vector3 MemberPoint = teamTarget.f_Boss.GetNearestPos(attackPoint) - attackPoint;
                if (MemberPoint.magnitude <= Range + teamTarget.f_Boss.f_fRadius)
                {
                    callback(teamTarget.f_Boss);
                }
            }
            if (teamTarget.f_fort != null)
            {
                Vector3 MemberPoint = teamTarget.f_fort.GetNearestPos(attackPoint) - attackPoint;
                if (MemberPoint.magnitude <= Range + teamTarget.f_fort.f_fRadius)
                {
                    callback(teamTarget.f_fort);
                }
            }
        }
        /// <summary>
        /// //Search SectorHurt attack target
        /// </summary>
        public static void CheckSectorHurtTarget(CSBaseAttacker attacker, OnChecktargetDelegate callback , bool checkPhy = true)
        {
            // The attacker sector entries take their range from the attacker's f_fhurtRange.
            CheckSectorHurtTarget(attacker, null, false, checkPhy, attacker.f_fhurtRange, false, callback);
        }
        /// <summary>
        /// Bullet sector search. The owner's team and radius are used, the range is the bullet's
        /// f_fHurtRange, and bBullet decides whether the bullet's position and target replace the
        /// owner's.
        /// </summary>
        public static void CheckSectorHurtTarget(CSBullet bullet, bool bBullet, OnChecktargetDelegate callback, bool checkPhy = true)
        {
            CheckSectorHurtTarget(bullet.owner, bullet, bBullet, checkPhy, bullet.f_fHurtRange, false, callback);
        }
        /// <summary>
        /// Attacker sector search with optional overrides for a team switch, fort mode, an explicit
        /// hurt position and a sky-only hurt type. The range is still the attacker's f_fhurtRange.
        /// </summary>
        public static void CheckSectorHurtTarget(CSBaseAttacker attacker, OnChecktargetDelegate callback, bool bOnlySameType , bool checkPhy = true ,bool bTargetIsPlayer = false , bool bIsFort = false , Vector3 vecHurtPos = new Vector3() , string sHurtType = "")
        {
            CheckSectorHurtTarget(attacker, null, false, checkPhy, attacker.f_fhurtRange, bOnlySameType, callback, bTargetIsPlayer, bIsFort, vecHurtPos, sHurtType);
        }
        /*
         * damage function
         * parameter bBullet is true then attack point take a location in bullet else in attacker 
         * parameter bOnlySameType for not use now
         * parameter checkPhy for physical check target ( pass wall you attacker hurt target ?)
         * parameter bTargetIsPlayer for tongji skill
         * parameter vecHurtPos specific damage place
         * parameter sHurtType specific target type
        */
        private static void CheckSectorHurtTarget(CSBaseAttacker attacker, CSBullet bullet, bool bBullet, bool checkPhy, float Range, bool bOnlySameType, OnChecktargetDelegate callback , bool bTargetIsPlayer = false , bool bIsFort = false , Vector3 vecHurtPos = new Vector3() , string sHurtType = "")
        {
            // Core sector search. It finds a direction from the attack point toward the current
            // target, or fixed +x for forts, and an angle threshold from SetAngle. Each candidate
            // must be within Range + radii and inside the angle, and it must pass an optional
            // line-of-sight raycast against ms_layer.
            float fAngle;
            // bTargetIsPlayer only switches the layer lists to the attacker's own team. The
            // building checks below always use the attacker's enemy team.
            CSTeam teamTarget = bTargetIsPlayer ? attacker.f_ownTeam : attacker.f_enemyTeam;
            Vector3 attackPoint = bBullet ? bullet.f_position : attacker.f_position;

            bool bAir = false;
            bool bGround = false;
            bool bUnder = false;
            Vector3 TargetDir;
            // A zero vector means no override, so a hurt position exactly at the world origin
            // cannot be requested.
            if (vecHurtPos != Vector3.zero)
                attackPoint = vecHurtPos;
            // The non-fort path needs a current target. Without one it returns before any
            // callback, and ms_layer keeps its previous value.
            if (!bIsFort)
            { 
                  CSBaseSufferer targetTarget = bBullet ? bullet.target : attacker.f_target;
                  if (targetTarget == null)
                  return;
                  string attackSolidersType = attacker.f_sAttackSolidersType;
            string targetSolidersType = targetTarget != null ? targetTarget.f_sSoliderType : "天空地面地下";
            bAir = (targetSolidersType.Contains("天空") && attackSolidersType.Contains("天空"));
            bGround = (targetSolidersType.Contains("地面") && attackSolidersType.Contains("地面"));
            bUnder = (targetSolidersType.Contains("地下") && attackSolidersType.Contains("地下"));
            // ms_layer becomes the bit of the layer named "Enemy" for player attackers and
            // "Player" otherwise. Raycasts then stop only on colliders of the opposing side.
            ms_layer =  attacker.f_bIsPlayer ? (1 << LayerMask.NameToLayer("Enemy")) : (1 << LayerMask.NameToLayer("Player"));
            // The sector axis points at the nearest point of the current target rather than its
            // centre, which matters for large targets.
            TargetDir = targetTarget.GetNearestPos(attackPoint) - attackPoint;
                  // f_fhurtAngle is taken from the attacker even when a bullet supplies the
                  // position.
                  fAngle = SetAngle(attacker.f_fhurtAngle);
            // An sHurtType of "天空" keeps only the sky layer, if it was enabled. Any other value
            // leaves the flags from the type intersection unchanged.
            switch (sHurtType)
            {
                case "天空":
                    {
                        bGround = false;
                        bUnder = false;
                    }
                    break;
            }
            }
            else
            {
                // Fort mode searches all three layers, uses a fixed +x direction and takes its
                // angle from the CSFort's f_fHurtAngle. The attacker must really be a CSFort for
                // the cast to yield one.
                bAir = true;
                bGround = true;
                bUnder = true;
                TargetDir = Vector3.right;
                CSFort fort = attacker as CSFort;
                fAngle = SetAngle(fort.f_fHurtAngle);
            }
            float fAngleTargetDir = Mathf.Atan2(TargetDir.z, TargetDir.x);
            if (bAir)
            { 
                for (int i = 0; i < teamTarget.f_lstSkyMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstSkyMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    // The distance gate comes before the angle test. With Range 3 and radii 0.5
                    // and 0.5, members beyond 4 units are never angle-checked.
                    if (MemberPoint.magnitude <= Range + member.f_fRadius + attacker.f_fRadius)
                    {
                        // A member is inside the sector only when the dot product of the normalized
                        // TargetDir and offset is above the SetAngle threshold. A negative threshold,
                        // from an angle over 180, also admits members behind the attack point.
                        if (Vector3.Dot(TargetDir.normalized, MemberPoint.normalized) > fAngle)
                        {
                            // The ray length stops 0.2 short of the gap between surfaces. For
                            // example, a distance of 3 with both radii at 0.5 gives 3 - 0.5 - 0.5
                            // - 0.2 = 1.8.
                            float fMagnitude = MemberPoint.magnitude - member.f_fRadius - attacker.f_fRadius - 0.2f;
                            // A hit is accepted when checkPhy is false, when the surfaces are
                            // already within 0.2 (fMagnitude ≤ 0), or when no ms_layer collider
                            // lies along the ray.
                            if (!checkPhy || fMagnitude <= 0 || !(Physics.Raycast(attackPoint, MemberPoint, fMagnitude, ms_layer)))
                            {
                                callback(member);
                            }
                        }
                    }
                }
            }
            if (bGround)
            { 
                for (int i = 0; i < teamTarget.f_lstFloorMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstFloorMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    if (MemberPoint.magnitude <= Range + member.f_fRadius + attacker.f_fRadius)
                    {
                        if (Vector3.Dot(TargetDir.normalized, MemberPoint.normalized) > fAngle)
                        {
                            float fMagnitude = MemberPoint.magnitude - member.f_fRadius - attacker.f_fRadius - 0.2f;
                            if (!checkPhy || fMagnitude <= 0 || !(Physics.Raycast(attackPoint, MemberPoint, fMagnitude, ms_layer)))
                            {
                                callback(member);
                            }
                        }
                    }
                }
            }
            if (bUnder)
            { 
                for (int i = 0; i < teamTarget.f_lstUnderMembers.Count; ++i)
                {
                    CSBaseSufferer member = teamTarget.f_lstUnderMembers[i];
                    Vector3 MemberPoint = member.f_position - attackPoint;
                    if (MemberPoint.magnitude <= Range + member.f_fRadius + attacker.f_fRadius)
                    {
                        
                        if (Vector3.Dot(TargetDir.normalized, MemberPoint.normalized) > fAngle)
                        {
                            float fMagnitude = MemberPoint.magnitude - member.f_fRadius - attacker.f_fRadius - 0.2f;
                            if (!checkPhy || fMagnitude <= 0 || !(Physics.Raycast(attackPoint, MemberPoint, fMagnitude, ms_layer)))
                            {
                                callback(member);
                            }
                        }
                    }
                }
            }
            // The building checks test the angle against the nearest point of the wall and boss.
            // The ray starts at attacker.f_position even when attackPoint came from a bullet or
            // vecHurtPos.
            if (attacker.f_enemyTeam.f_wall != null)
            {
                Vector3 MemberPoint = attacker.f_enemyTeam.f_wall.GetNearestPos(attackPoint) - attackPoint;
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_wall.f_fRadius + attacker.f_fRadius)
                {
                    if (Vector3.Dot(TargetDir.normalized, MemberPoint.normalized) > fAngle)
                    {
                        float fMagnitude = MemberPoint.magnitude - attacker.f_enemyTeam.f_wall.f_fRadius - attacker.f_fRadius - 0.2f;
                        if (!checkPhy || fMagnitude <= 0 || !(Physics.Raycast(attacker.f_position, MemberPoint, fMagnitude, ms_layer)))
                        {
                            callback(attacker.f_enemyTeam.f_wall);
                        }
                    }
                }
            }
            if (attacker.f_enemyTeam.f_Boss != null)
            {
                Vector3 MemberPoint = attacker.f_enemyTeam.f_Boss.GetNearestPos(attackPoint) - attackPoint;
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_Boss.f_fRadius + attacker.f_fRadius)
                {
                    if (Vector3.Dot(TargetDir.normalized, MemberPoint.normalized) > fAngle)
                    {
                        float fMagnitude = MemberPoint.magnitude - attacker.f_enemyTeam.f_Boss.f_fRadius - attacker.f_fRadius - 0.2f;
                        if (!checkPhy || fMagnitude <= 0 || !(Physics.Raycast(attacker.f_position, MemberPoint, fMagnitude, ms_layer)))
                        {
                            callback(attacker.f_enemyTeam.f_Boss);
                        }
                    }
                }
            }
            if (attacker.f_enemyTeam.f_fort != null)
            {
                // The fort is measured to its centre, unlike the wall and boss, so a wide fort can
                // be outside the range while part of it is near.
                Vector3 MemberPoint = attacker.f_enemyTeam.f_fort.f_position - attackPoint;
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_fort.f_fRadius + attacker.f_fRadius)
                {
                    if (Vector3.Dot(TargetDir.normalized, MemberPoint.normalized) > fAngle)
                    {
                        float fMagnitude = MemberPoint.magnitude - attacker.f_enemyTeam.f_fort.f_fRadius - attacker.f_fRadius - 0.2f;
                        if (!checkPhy || fMagnitude <= 0 || !(Physics.Raycast(attacker.f_position, MemberPoint, fMagnitude, ms_layer)))
                        {
                            callback(attacker.f_enemyTeam.f_fort);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Converts a full cone angle in degrees into a dot-product threshold that is linear in the
        /// half-angle rather than its cosine. Inputs of 90, 180 and 360 give 0.5, 0 and -1, and a
        /// threshold of 0.5 admits offsets within about 60 degrees of the direction.
        /// </summary>
        private static float SetAngle(float fAngle)
        {
            // Half-angles below 90 map from 1 down toward 0. Half-angles of 90 and above map from
            // 0 down to -1 at 180, so wider sectors reach behind the attacker.
            fAngle /= 2;
            if (fAngle < 90)
                fAngle = 1f - (fAngle / 90);
            else
                fAngle = -((fAngle - 90) / 90);
            return fAngle;
        }

		/// <summary>
		/// Returns the nearest live member of one enemy layer whose nearest point is within fDis +
		/// both radii on the flat XZ plane, skipping "箭塔" sufferers. The result is null if nothing
		/// qualifies.
		/// </summary>
		public static CSBaseSufferer CheckOneTarget(CSBaseAttacker attacker,string sType,float fDis)
		{
            CSTeam teamTarget = attacker.f_enemyTeam;
            List<CSBaseSufferer> temp = new List<CSBaseSufferer>();
			// A type other than the three listed cases leaves temp as the new empty list, so the
			// method returns null.
			switch(sType)
			{
			case "天空":
                    temp = teamTarget.f_lstSkyMembers;
				break;
			case "地面":
                    temp = teamTarget.f_lstFloorMembers;
				break;
			case "地下":
                    temp = teamTarget.f_lstUnderMembers;
				break;
			}
			int nRet = -1;
			float fMin = float.MaxValue;
			CSBaseSufferer Target = null;
            for (int i = 0; i < temp.Count; ++i)
			{
                CSBaseSufferer s = temp[i];
				if (!s.f_bIsDie)
				{
					Vector3 pos = s.GetNearestPos(attacker.f_position);
					// The y components are zeroed before measuring, so height differences between
					// layers do not affect the distance.
					Vector3 disVec = new Vector3(pos.x,0,pos.z) - new Vector3(attacker.f_position.x,0,attacker.f_position.z);
					float idis = fDis+s.f_fRadius+attacker.f_fRadius;
					// The idis ≥ 0 guard drops everything when a negative fDis outweighs the
					// radii. For example, fDis 1 with radii 0.4 and 0.6 admits flat distances
					// below 2, and the nearest such member wins.
					if (idis >= 0 && s.f_suffererType != "箭塔" && disVec.magnitude < idis && disVec.magnitude < fMin)
					{
						fMin = disVec.magnitude;
						nRet = i;
					}
				}
			}
			if (nRet >= 0)
				Target = temp[nRet];
			return Target;
		}
        /// <summary>
        /// Returns the nearest enemy attacker on the attacker's own layer that is a candidate to
        /// pull toward it. Candidates must be live and not modelled as "英雄", must not be "箭塔" or
        /// already dragged, and need attackRange of at least 2, with battle distance under fRange
        /// plus both radii.
        /// </summary>
        public static CSBaseSufferer CheckComeHereTarget(CSBaseAttacker attacker, float fRange = 5f)
        {
            CSTeam teamTarget = attacker.f_enemyTeam;
            string sType = attacker.f_sSoliderType;
            List<CSBaseSufferer> temp = new List<CSBaseSufferer>();
            // The attacker's own f_sSoliderType picks the enemy layer, so only same-layer enemies
            // are considered. Any other type value leaves the list empty and returns null.
            switch (sType)
            {
                case "天空":
                    temp = teamTarget.f_lstSkyMembers;
                    break;
                case "地面":
                    temp = teamTarget.f_lstFloorMembers;
                    break;
                case "地下":
                    temp = teamTarget.f_lstUnderMembers;
                    break;
            }
            int nRet = -1;
            // Fixed minimum reach. Candidates whose attackRange is below 2.0 are skipped.
            float fAttackRange = 2.0f;
            float fMin = float.MaxValue;
            CSBaseSufferer Target = null;
            for (int i = 0; i < temp.Count; ++i)
            {
                CSBaseAttacker attack = temp[i] as CSBaseAttacker;
                if (attack != null && !attack.f_bIsDie && attack.GetModelName() != "英雄")
                {
                    float fDis = attack.GetBattleDistance(attacker.f_position, 0f);
                    // fMin ≤ fDis skips anything not strictly nearer than the best so far, which
                    // makes the loop keep the nearest valid candidate.
                    if (fDis < 0 || attack.f_suffererType == "箭塔" || fMin <= fDis || attack.f_bDrag || attack.attackRange < fAttackRange)  //hide
                        continue;
                    // With the default fRange of 5 and radii of 0.5 each, only enemies at a battle
                    // distance under 6 can be chosen.
                    if (fDis < (fRange + attacker.f_fRadius + attack.f_fRadius))
                    {
                        fMin = fDis;
                        nRet = i;
                    }
                }
            }
            if (nRet >= 0)
                Target = temp[nRet];
            return Target;
        }
		/// <summary>
		/// Picks a target for the attacker based on uState. It takes the nearest live member of the
		/// floor list the state names and, for state 0, the nearest live enemy floor member as
		/// well. A fort result or no result is replaced by the named team's wall when present, then
		/// the boss and the fort.
		/// </summary>
		public static void CheckHouseTarget(CSBaseAttacker attacker,int uState, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            CSTeam teamTarget = null;
            List<CSBaseSufferer> teamHouse = new List<CSBaseSufferer>();
			List<CSBaseSufferer> lstPlayerFloor = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers;
            List<CSBaseSufferer> lstEnemyFloor = CSBattleMgr.f_instance.f_enemyTeam.f_lstFloorMembers;
			// States 0 and 2 search the player floor and fall back to enemy buildings. State 1
			// searches the enemy floor and falls back to player buildings.
			switch(uState)
			{
			case 0:
                    teamHouse = lstPlayerFloor;
                    teamTarget = CSBattleMgr.f_instance.f_enemyTeam;
				break;
			case 1:
                    teamHouse = lstEnemyFloor;
                    teamTarget = CSBattleMgr.f_instance.f_playerTeam;
				break;
			case 2:
                    teamHouse = lstPlayerFloor;
                    teamTarget = CSBattleMgr.f_instance.f_enemyTeam;
				break;
			}
            int nr = -1;
            float fMinDis = float.MaxValue;
            CSBaseSufferer Target = null;
            for (int i = 0; i < teamHouse.Count; ++i)
            {
                CSBaseSufferer attack = teamHouse[i];
                if (attack.f_bIsDie)
                    continue;
                float fDis = attack.GetBattleDistance(attacker.f_position, 0f);
                if (fDis < 0) //hide
                    continue;
                if (fDis < fMinDis)
                {
                    fMinDis = fDis;
                    nr = i;
                }
            }
            if (nr >= 0)
            {
                Target = teamHouse[nr];
            }
			nr = -1;
			// Only state 0 also searches the enemy floor. fMinDis carries over from the first
			// loop, so the nearer of the two lists wins, and an enemy only replaces the
			// player-side pick when it is strictly nearer.
			if (uState == 0)
			{
				for (int i = 0; i < lstEnemyFloor.Count; ++i)
				{
					CSBaseSufferer attack = lstEnemyFloor[i];
					if (attack.f_bIsDie)
						continue;
					float fDis = attack.GetBattleDistance(attacker.f_position, 0f);
					if (fDis < 0) //hide
						continue;
					if (fDis < fMinDis)
					{
						fMinDis = fDis;
						nr = i;
					}
				}
				if (nr >= 0)
				{
					Target = lstEnemyFloor[nr];
				}
			}
            // A CSFort chosen from the floor lists gives way to teamTarget's wall when a wall
            // exists. If no wall exists, the fort remains the target.
            if (Target == null || Target as CSFort != null)    
			{
                if (null != teamTarget.f_wall)
                    Target = teamTarget.f_wall;
			}
            if (Target == null)
            {
                Target = teamTarget.f_Boss;
            }
			if (Target == null)
				Target = teamTarget.f_fort;
            callback(Target);
        }
        //Search Rect attack target
        public static void CheckRectHurtTarget(CSBaseAttacker attacker, float RangeWidth, float Range, OnChecktargetDelegate callback)
        {
            if (attacker == null)
                return;
            if (attacker.f_target == null)
                return;
            // Narrow-cone damage search on the enemy floor layer and the enemy buildings.
            // RangeWidth is passed through SetAngle as a cone angle, and the axis is the direction
            // to the current target's centre. Without a current target it returns with no
            // callback.
            CSTeam teamTarget = attacker.f_enemyTeam;
            Vector3 attackPoint = attacker.f_position;
            // Both the direction and each member offset are normalized before the dot test, as in
            // the sector search.
            Vector3 TargetDir = (attacker.f_target.f_position - attackPoint).normalized;
            // For example, a RangeWidth of 30 gives a threshold of 1 - 15/90 ≈ 0.83, so only
            // members close to the target line pass.
            float fAngle = SetAngle(RangeWidth);
            for (int i = 0; i < teamTarget.f_lstFloorMembers.Count; ++i)
            {
                CSBaseSufferer member = teamTarget.f_lstFloorMembers[i];
                Vector3 MemberPoint = member.f_position - attackPoint;
                if (MemberPoint.magnitude <= Range + member.f_fRadius + attacker.f_fRadius)
                {
                    if (Vector3.Dot(TargetDir, MemberPoint.normalized) > fAngle)
                    {
                        float fMagnitude = MemberPoint.magnitude - member.f_fRadius - attacker.f_fRadius - 0.2f;
                        // Unlike the sector search, the raycast cannot be turned off here. It uses
                        // ms_layer as last written by a sector search.
                        if (fMagnitude <= 0 || !(Physics.Raycast(attackPoint, MemberPoint, fMagnitude, ms_layer)))
                        {
                            callback(member);
                        }
                    }
                }
            }
            if (attacker.f_enemyTeam.f_wall != null)
            {
                Vector3 MemberPoint = attacker.f_enemyTeam.f_wall.GetNearestPos(attackPoint) - attackPoint;
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_wall.f_fRadius + attacker.f_fRadius)
                {
                    if (Vector3.Dot(TargetDir, MemberPoint.normalized) > fAngle)
                    {
                        float fMagnitude = MemberPoint.magnitude - attacker.f_enemyTeam.f_wall.f_fRadius - attacker.f_fRadius - 0.2f;
                        if (fMagnitude <= 0 || !(Physics.Raycast(attacker.f_position, MemberPoint, fMagnitude, ms_layer)))
                        {
                            callback(attacker.f_enemyTeam.f_wall);
                        }
                    }
                }
            }
            if (attacker.f_enemyTeam.f_Boss != null)
            {
                Vector3 MemberPoint = attacker.f_enemyTeam.f_Boss.GetNearestPos(attackPoint) - attackPoint;
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_Boss.f_fRadius + attacker.f_fRadius)
                {
                    if (Vector3.Dot(TargetDir, MemberPoint.normalized) > fAngle)
                    {
                        float fMagnitude = MemberPoint.magnitude - attacker.f_enemyTeam.f_Boss.f_fRadius - attacker.f_fRadius - 0.2f;
                        if (fMagnitude <= 0 || !(Physics.Raycast(attacker.f_position, MemberPoint, fMagnitude, ms_layer)))
                        {
                            callback(attacker.f_enemyTeam.f_Boss);
                        }
                    }
                }
            }
            if (attacker.f_enemyTeam.f_fort != null)
            {
                // The fort is measured at its nearest point here, whereas the sector search
                // measures it at its centre.
                Vector3 MemberPoint = attacker.f_enemyTeam.f_fort.GetNearestPos(attackPoint) - attackPoint;
                if (MemberPoint.magnitude <= Range + attacker.f_enemyTeam.f_fort.f_fRadius + attacker.f_fRadius)
                {
                    if (Vector3.Dot(TargetDir, MemberPoint.normalized) > fAngle)
                    {
                        float fMagnitude = MemberPoint.magnitude - attacker.f_enemyTeam.f_fort.f_fRadius - attacker.f_fRadius - 0.2f;
                        if (fMagnitude <= 0 || !(Physics.Raycast(attacker.f_position, MemberPoint, fMagnitude, ms_layer)))
                        {
                            callback(attacker.f_enemyTeam.f_fort);
                        }
                    }
                }
            }
        }
        //Search target around target
        public static void CheckTargetAroundTarget(CSBaseAttacker attacker, Vector3 AttackPoint, float HurtRange, OnChecktargetDelegate Callback)
        {
            // Calls Callback for each enemy on the current target's layer within HurtRange +
            // member radius of AttackPoint. The attacker's radius and buildings are not included,
            // and the attacker must have a current target.
            CSTeam teamTarget = attacker.f_enemyTeam;
            // A "天空" target searches the enemy sky list. Any other type, including underground,
            // searches the enemy floor list.
            List<CSBaseSufferer> TargetLstMembers = attacker.f_target.f_sSoliderType == "天空" ? teamTarget.f_lstSkyMembers : teamTarget.f_lstFloorMembers;
            for (int i = 0; i < TargetLstMembers.Count; ++i)
            {
                CSBaseSufferer member = TargetLstMembers[i];
                float fDis = (AttackPoint - member.f_position).magnitude;
                // For example, HurtRange 2 and member radius 0.5 hit members whose centres are
                // within 2.5 units. Dead members are not filtered here.
                if (fDis <= HurtRange + member.f_fRadius)
                {
                    Callback(member);
                }
            }
        }

    }
}
