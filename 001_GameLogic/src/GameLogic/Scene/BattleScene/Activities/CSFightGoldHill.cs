/*
 * Holds one static gold counter for the gold-hill fight, starting at zero and shared by all
 * callers.
 */
using UnityEngine;

using GameLogic.Config;

namespace GameLogic.Scene.BattleScene.Activities
{
    class CSFightGoldHill
    {
        public static int ms_uGoldNum = 0;
    }
}
