/*
 * Enumerates game IDs; its only member, eGI_Self, equals 1.
 */
using UnityEngine;
using GameLogic.Scene;
using GameLogic.Config;

namespace GameLogic.Scene.LoginScene
{
    public enum EGameID
    {
        eGI_Self = 1,
    }
}
