/*
 * At battle start, reads the field's start-soldier entries and recruits each entry's soldier
 * f_uSoldierNum times through CSParabolicRefreshSoldiers, at five units up, for the side the entry
 * names. A field with no entries recruits nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers
{
    class CSBattleStartRefreshSoldier
    {
        public static void BattleStartRefreshSoldier(string sFieldID)
        {
            List<CSBattleStartRefreshSoldierCfg> dictData = CSBattleStartRefreshSoldierCfg.GetData(sFieldID);
            if (dictData == null)
            {
                return;
            }
            for (int i = 0, j = dictData.Count; i < j; i++)
            {
                // The count is read once per entry; an entry with a count of zero or less recruits
                // nothing.
                for (int k = 0, l = dictData[i].f_uSoldierNum; k < l; k++ )
                {
                    CSParabolicRefreshSoldiers.RectuitSoldiers(dictData[i].f_sSoldierName, Vector3.up * 5, dictData[i].f_bIsPlayer, false, true);
                }
            }
        }
    }
}
