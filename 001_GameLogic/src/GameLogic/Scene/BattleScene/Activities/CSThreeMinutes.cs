/*
 * Builds the land and air hero lists of the timed-kill activity from two CSBattleStrValueCfg
 * strings and recruits random heroes from them. The static constructor fills _FloorHero, _AirHero
 * and the combined _sHeroNames once, treating the value "空" as an empty side.
 * ParabolicRecruitSoldiers then picks a non-empty side and a hero on it at random, and recruits
 * that hero above the enemy fort.
 */
using System;
using System.Collections.Generic;
using GameLogic.Config;
using UnityEngine;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;

namespace GameLogic.Scene.BattleScene.Activities
{
    class CSThreeMinutes
    {
        public static string[] _FloorHero;
        public static string[] _AirHero;

        public static List<string> _sHeroNames = new List<string>();
                
        /// <summary>
        /// A string containing a comma is split through CSBattleMgr.f_instance.StrToArr, so that
        /// instance must exist before this class is first touched. Any other string becomes a
        /// one-element array.
        /// </summary>
        static  CSThreeMinutes()
        {
            string sFloorHeroes = CSBattleStrValueCfg.GetData("限时杀敌陆军").Value;
            string sAirHeroes = CSBattleStrValueCfg.GetData("限时杀敌空军").Value;

            if(sFloorHeroes.Contains(","))
            {
                 _FloorHero = CSBattleMgr.f_instance.StrToArr(CSBattleStrValueCfg.GetData("限时杀敌陆军").Value);

                for (int i = 0; i < _FloorHero.Length; i++) { _sHeroNames.Add(_FloorHero[i]); }
                
            }
            else 
            { 
                 _FloorHero = new string[1]; 
                 _FloorHero[0] = sFloorHeroes ; 

                 // A lone "空" stays in the array as the empty marker but is kept out of
                 // _sHeroNames.
                 if (_FloorHero[0] != "空") { _sHeroNames.Add(_FloorHero[0]); }
            }

            if(sAirHeroes.Contains(","))
            {
                _AirHero = CSBattleMgr.f_instance.StrToArr(CSBattleStrValueCfg.GetData("限时杀敌空军").Value);

                for (int i = 0; i < _AirHero.Length; i++) { _sHeroNames.Add(_AirHero[i]); }
            }
            else 
            { 
                _AirHero = new string[1]; 
                _AirHero[0] = sAirHeroes; 

                if (_AirHero[0] != "空") { _sHeroNames.Add(_AirHero[0]); }
            }
            
        }
            
        public static void ParabolicRecruitSoldiers()
        {
            // With both sides empty nothing is recruited; with one side empty the other is always
            // used.
            if (_AirHero[0] == "空" && _FloorHero[0] == "空") { return; }

            string[] arrHeroNames;

            if (_AirHero[0] == "空")
            {
                arrHeroNames = _FloorHero;
            }
            else if (_FloorHero[0] == "空")
            {
                arrHeroNames = _AirHero;
            }
            else
            {
                // Unity's integer Random.Range excludes the maximum, so this yields 1 or 2, an
                // even choice between land and air.
                int uSide = UnityEngine.Random.Range(1, 3);

                if (uSide == 1) { arrHeroNames = _FloorHero; }
                else { arrHeroNames = _AirHero; }
            }        
            
            // The index runs from 0 to Length-1, so every hero on the chosen side is equally
            // likely.
            int uHeroIndex = UnityEngine.Random.Range(0, arrHeroNames.Length);

            CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP
            (
                arrHeroNames[uHeroIndex],
                CSBattleMgr.f_instance.f_vec3EnemyFortPos + Vector3.up * 7f,
                false,
                false,
                true,
                false
            );
        }
    }
}
