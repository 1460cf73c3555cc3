/*
 * Runs a looping demo battle. BattleShow spawns the soldiers listed for the current show name,
 * then advances a wrapping index so the next call plays the next show. When the config flag is 1,
 * a repeating tick runs CheckHeroNum, which keeps each side topped up to a configured minimum with
 * random heroes from _HeroNames. AddCharacter and RemoveCharacter keep the per-side counters that
 * this check reads, while _lstCharacter tracks every spawned unit so ClearBattleShow and
 * StopBattleShowCheck can kill the live ones. StopBattleShowCheck also sets bCloseBattleShow,
 * which blocks BattleShow until something clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Common;
using GameEngine.Tick;
using GameLogic.Scene.BattleScene;
using GameEngine.Pool;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.Scene
{
    class CSBattleShowMgr
    {   
        /// <summary>
        /// Handle of the CheckHeroNum tick; null means none is registered, which keeps BattleShow
        /// from registering a second one.
        /// </summary>
        private static CSTick _Tick = null;
        /// <summary>
        /// Position in _lstBattleShowName of the next show to spawn.
        /// </summary>
        private static int uBattleShowIndex = 0;
        private static int uPlayerNum = 0;
        private static int uEnemyNum = 0;
        private static int uMinSoldierNum = 0;
        public static string[] _HeroNames = null;
        public static List<string> _lstBattleShowName = new List<string>();
        public static List<CSCharacter> _lstCharacter = new List<CSCharacter>();
        /// <summary>
        /// While true, BattleShow returns at once; CSLoadSceneUIRoot clears it when loading
        /// loginScene.
        /// </summary>
        public static bool bCloseBattleShow = false ;

        public static void BattleShow()
        {
            if (bCloseBattleShow)
            {
                return;
            }
            uMinSoldierNum = GameLogic.Config.CSBattleValueCfg.GetData("展示补兵底线").num;
            int bShow = Config.CSBattleValueCfg.GetData("是否开启战斗演示").num;
            if (bShow == 1 && _Tick == null)
            {
                _Tick = CSBattleMgr.f_instance.RegisterTick(CheckHeroNum, 500);
            }
            // The name list is filled lazily through CSBattleShowCfg.Init. If it is still empty
            // after that, no show is spawned, though the tick above may already be registered.
            if (_lstBattleShowName.Count == 0)
            {
                Config.CSBattleShowCfg.Init();
            }

            if (_lstBattleShowName.Count == 0)
            {
                return;
            }
            Framework.CSDll2Unity.SetBlackShow(false);
            List<Config.CSBattleShowCfg> lst = Config.CSBattleShowCfg.GetBattleShowData(_lstBattleShowName[uBattleShowIndex]);
            for (int i = 0; i < lst.Count; i++)
            {
                // One soldier is recruited per config entry, placed and sided as the entry says,
                // and the first element of the returned list is tracked.
                List<CSCharacter> lstCharacter = CSBattleMgr.f_instance.RecruitSoldiers(lst[i].f_sSoldierName, 1, lst[i].f_vecSoldierPos, lst[i].f_bIsPlayer, false, false, false, false, 0, 1f, true);
                AddCharacter(lstCharacter[0]);

            }

            for (int i = 0; i < _lstCharacter.Count; i++)
            {
                _lstCharacter[i].ResetTarget();
            }
            // With three show names, index 2 becomes 3 and wraps to 0, so the shows repeat in
            // order.
            uBattleShowIndex++;
            if (uBattleShowIndex == _lstBattleShowName.Count)
            {
                uBattleShowIndex = 0;
            }
        }

        public static void CheckHeroNum()
        {
            if (_HeroNames == null || _HeroNames.Length == 0)
            {
                return;
            }
            // Each call adds at most one unit per side, so a side short by three needs three ticks
            // to recover.
            if (uPlayerNum < uMinSoldierNum)
            {
                int iIndex = UnityEngine.Random.Range(0, _HeroNames.Length);
                List<CSCharacter> lstCharacter = CSBattleMgr.f_instance.RecruitSoldiers(_HeroNames[iIndex], 1, CSBattleMgr.f_instance.f_vec3PlayerFortPos, true, false, false, false, false, 0, 1f, true);
                AddCharacter(lstCharacter[0]);
            }
            if (uEnemyNum < uMinSoldierNum)
            {
                int iIndex = UnityEngine.Random.Range(0, _HeroNames.Length);
                List<CSCharacter> lstCharacter = CSBattleMgr.f_instance.RecruitSoldiers(_HeroNames[iIndex], 1, CSBattleMgr.f_instance.f_vec3EnemyFortPos, false, false, false, false, false, 0, 1f, true);
                AddCharacter(lstCharacter[0]);
            }
        }

        public static void ClearBattleShow()
        {
            for (int i = 0; i < _lstCharacter.Count; i++)
            {
                if (!_lstCharacter[i].f_bIsDie)
                {
                    if (_lstCharacter[i].f_sModelName == "尖叫鸡")
                    {
                        _lstCharacter[i].f_bDeathWait = false;
                    }
                    _lstCharacter[i].f_bIsImmediately = true;
                    // Only live units are killed here; the counters and the list are reset below
                    // regardless.
                    _lstCharacter[i].Death(Vector3.zero, Vector3.zero, true, true, true);
                }
            }
            _lstCharacter.Clear();
            uPlayerNum = 0;
            uEnemyNum = 0;

            // Clearing immediately starts the next show in the cycle.
            BattleShow();
        }

        public static void AddCharacter(CSCharacter character)
        {
            _lstCharacter.Add(character);
            if (character.f_bIsPlayer)
            {
                uPlayerNum++;
            }
            else
            {
                uEnemyNum++;
            }
        }

        public static void StopBattleShowCheck()
        {
            CSBattleMgr.f_instance.UnRegisterTick(_Tick);
            _Tick = null;
            for (int i = 0; i < _lstCharacter.Count; i++)
            {
                if (!_lstCharacter[i].f_bIsDie)
                {
                    if (_lstCharacter[i].f_sModelName == "尖叫鸡")
                    {
                        _lstCharacter[i].f_bDeathWait = false;
                    }
                    _lstCharacter[i].f_bIsImmediately = true;
                    _lstCharacter[i].Death(Vector3.zero, Vector3.zero, true, true, true);
                }
            }
            _lstCharacter.Clear();
            uPlayerNum = 0;
            uEnemyNum = 0;

            bCloseBattleShow = true;
        }

        /// <summary>
        /// Only the counter changes and the unit stays in _lstCharacter; CheckHeroNum reads this
        /// counter to decide on top-ups.
        /// </summary>
        public static void RemoveCharacter(bool bIsPlayer)
        {
            if (bIsPlayer)
            {
                uPlayerNum--;
            }
            else
            {
                uEnemyNum--;
            }
        }

        public static List<string> f_lstBattleShowName
        {
            get 
            {
                // Every read calls CSBattleShowCfg.Init before returning the shared list.
                Config.CSBattleShowCfg.Init();
                return _lstBattleShowName; 
            }
        }
    }
}
