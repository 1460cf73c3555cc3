using UnityEngine;
using GameLogic.GameEngine.Config;
using GameLogic.ConcretEntity.Camp;
using GameEngine.Utility;
using GameLogic.ConcretEntity.ObjectPools;

namespace GameLogic.Scene.BattleScene
{
    /// <summary>
    /// Default value 0 is ecs_UnLock.
    /// </summary>
    enum ECampState
    {
        ecs_UnLock,
        ecs_Lock,
        ecs_Locking,
        ecs_CanUnLock,
        ecs_NeedLevel,
        ecs_NeedMp,
    }
}
