using UnityEngine;
using GameLogic.Config;
using GameLogic.Config.EffectHelper;

namespace GameLogic.Scene
{
    /// <summary>
    /// Hook called on the scene manager before a level loads.
    /// </summary>
    public interface ISceneMgr
    {
        void OnPreLoadLevel();
    }
}
