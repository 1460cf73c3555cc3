/*
 * Lists five camera states; with no explicit values they run from 0 (eCAS_Drag) to 4
 * (eCAS_Freeze).
 */
using UnityEngine;
using GameEngine.Utility;
using GameLogic.GameEngine.Config;

namespace GameLogic.Scene.BattleScene
{
    public enum ECameraAnimatorState
    {
        eCAS_Drag,
        eCAS_HorizontalShockWave,
        eCAS_FollowSolider,
        eCAS_Default,
        eCAS_Freeze
    }
}
