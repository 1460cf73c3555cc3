/*
 * Declares a parameterless void callback delegate, a two-value effect level enum, and platform SDK
 * codes numbered from 1.
 */
using UnityEngine;
using GameLogic.Config.MultiLevelMatEffect;

namespace GameLogic.Config
{
    public delegate void AppConfigCallBack();

    enum EEffectLevel
    {
        eEL_LevelM,
        eEL_LevelH, 
    }

    /// <summary>
    /// 每个平台的code
    /// </summary>
    public enum ePlatformSDKID
    {
        /// <summary>
        /// XiaoMi
        /// </summary>
        Xiaomi = 1,

    }
}
