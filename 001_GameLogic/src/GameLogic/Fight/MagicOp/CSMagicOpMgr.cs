/*
 * Runs a named magic operation for a battler by looking it up in one of two prebuilt tables. The
 * static constructor fills one table for player battlers and one for enemy battlers. Both tables
 * use the same nine keys, but each holds its own instances. DoMagicOp picks the table from the
 * battler's f_bIsPlayer flag and calls Do on the entry. Operations such as the horizontal shock
 * wave keep per-cast state in fields, so separate instances stop a player cast and an enemy cast
 * from overwriting each other.
 */
using GameLogic.Fight.MagicOp.MOP;
using GameLogic.Fight.Sufferer;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    class CSMagicOpMgr
    {
        /// <summary>
        /// Table used when the battler is a player. Each entry is one instance, reused by every
        /// player cast under that key.
        /// </summary>
        static Dictionary<string, CSFunctionMagicOp> ms_dictMagicOpPlayer;
        static Dictionary<string, CSFunctionMagicOp> ms_dictMagicOpEnemy;

        static CSMagicOpMgr()
        {
            ms_dictMagicOpPlayer = new Dictionary<string, CSFunctionMagicOp>();
            ms_dictMagicOpEnemy = new Dictionary<string, CSFunctionMagicOp>();

            #region 玩家
            ms_dictMagicOpPlayer["英雄横向冲击波"] = new CSHorizontalShockWaveMOP();
            ms_dictMagicOpPlayer["英雄纵向冲击波"] = new CSVerticalShockWaveMOP();
            ms_dictMagicOpPlayer["大头狗冲击波"] = new CSSpitfireMOP();
            ms_dictMagicOpPlayer["Boss纵向冲击波"] = new CSBossVerticalShockWaveMOP();

            ms_dictMagicOpPlayer["招兵"] = new CSReinforceMOP();
            ms_dictMagicOpPlayer["集火"] = new CSGankMOP();
            ms_dictMagicOpPlayer["震地"] = new CSThunderClapMOP();
            ms_dictMagicOpPlayer["冲锋"] = new CSRushMOP();
            ms_dictMagicOpPlayer["核武器"] = new CSBombMOP();
            #endregion

            #region 敌方

            ms_dictMagicOpEnemy["英雄横向冲击波"] = new CSHorizontalShockWaveMOP();
            ms_dictMagicOpEnemy["英雄纵向冲击波"] = new CSVerticalShockWaveMOP();
            ms_dictMagicOpEnemy["大头狗冲击波"] = new CSSpitfireMOP();
            ms_dictMagicOpEnemy["Boss纵向冲击波"] = new CSBossVerticalShockWaveMOP();

            ms_dictMagicOpEnemy["招兵"] = new CSReinforceMOP();
            ms_dictMagicOpEnemy["集火"] = new CSGankMOP();
            ms_dictMagicOpEnemy["震地"] = new CSThunderClapMOP();
            ms_dictMagicOpEnemy["冲锋"] = new CSRushMOP();
            ms_dictMagicOpEnemy["核武器"] = new CSBombMOP();
            #endregion
        }

        /// <summary>
        /// An unknown name is logged and ignored, not thrown. A null battler throws when
        /// f_bIsPlayer is read, and a null name throws from ContainsKey.
        /// </summary>
        public static void DoMagicOp(string sMOPName, CSBaseSufferer battler)
        {
            if (battler.f_bIsPlayer)
            {
                if (!ms_dictMagicOpPlayer.ContainsKey(sMOPName))
                {
                    Debug.LogError("没有该魔法操作：" + sMOPName);
                    return;
                }

                ms_dictMagicOpPlayer[sMOPName].Do(battler);
            }
            else
            {
                if (!ms_dictMagicOpEnemy.ContainsKey(sMOPName))
                {
                    Debug.LogError("没有该魔法操作：" + sMOPName);
                    return;
                }

                ms_dictMagicOpEnemy[sMOPName].Do(battler);
            }
        }
    }
}
