/*
 * Fires one-off enemy reinforcements as the fort loses health. Percentage thresholds map to spawn
 * lists in a static dictionary shared by every instance, and FortHurtAddSoldiers consumes at most
 * one threshold per call.
 */
using GameLogic;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;


namespace GameLogic.Scene.BattleScene.RefreshSoldiers.EnemyRefreshSoldiers
{
    class CSPercentageRefreshSoldiers
    {
        /// <summary>
        /// Registering a percentage that is already present overwrites its spawn list.
        /// </summary>
        static Dictionary<int, string> ms_dicSoldiers = new Dictionary<int, string>();
            
        public void RegistRefreshSoldiers(int uPercentage , string sRefreshSoldiers )
        {
            ms_dicSoldiers[uPercentage] = sRefreshSoldiers;
        }

        /// <summary>
        /// Fires the first key, in dictionary enumeration order, that is at or above the current
        /// percentage, then removes it. Returning right after the removal keeps the foreach from
        /// continuing over a modified dictionary, which would throw.
        /// </summary>
        public void FortHurtAddSoldiers(int uCurPercentage)
        {
            foreach (var item in ms_dicSoldiers)
            {
                if (item.Key >= uCurPercentage)
                {
                    RefreshSoliders(item.Key);

                    ms_dicSoldiers.Remove(item.Key);

                    return ;
                }
            }
        }

        /// <summary>
        /// Drops the string's first and last characters and splits the rest into name=count items,
        /// so "[A=2,B=1]" spawns 2 times A's refresh count, then B. An empty item stops the loop.
        /// Each soldier is sent from 5 units right of the camera, at y 3 and z 9.
        /// </summary>
        void RefreshSoliders(int percentage)
        {
            string str = ms_dicSoldiers[percentage];
            str = str.Substring(1, str.Length - 2);

            string[] _str = str.Split(',');

            for (int i = 0; i < _str.Length; i++)
            {
                if (_str[i].Length == 0)
                {
                    return;
                }

                string[] _MonstersCountName = _str[i].Split('=');
                string _monstersName = _MonstersCountName[0];
                int _num = int.Parse(_MonstersCountName[1]);

                int _uRefreshNum = CSSoldierCfg.GetData(_monstersName).f_uRefreshNum;

                float _CameraPositonX = SCR_BattleCameraMove.f_instance.f_CameraPosition.x + 5;
               
                Vector3 _vecFortPosition = new Vector3(_CameraPositonX, 3.0f, 9.0f);

                for (int j = 0; j < _num * _uRefreshNum; j++)
                {
                    CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(_monstersName, _vecFortPosition, false, false ,true, false, 0);
                }
            }
        }
    }
}
