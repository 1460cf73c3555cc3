using UnityEngine;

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
        // The camp is open: the name the behaviour tree checks for an unlocked camp.
        Lib_Open = ecs_UnLock,
    }
}
