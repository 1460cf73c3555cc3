// Stand-in for NGUI's RealTime: time that Time.timeScale does not slow (UI tweens and springs run while the game is paused).
using UnityEngine;

static public class RealTime
{
    static public float time { get { return Time.realtimeSinceStartup; } }
    static public float deltaTime { get { return Time.unscaledDeltaTime; } }
}
