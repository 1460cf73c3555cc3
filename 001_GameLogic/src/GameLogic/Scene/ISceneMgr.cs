/*
 * Requires scene managers to provide a parameterless OnPreLoadLevel hook.
 */
using UnityEngine;
using GameLogic.Config;

namespace GameLogic.Scene
{
    public interface ISceneMgr
    {
        void OnPreLoadLevel();
    }
}
