using UnityEngine;

/// <summary>
/// Full-screen blur on the battle camera, used at the high material level only
/// (SCR_FightPromptMgr turns it off below that). There is no renderer here to draw it, so the
/// component only carries its enabled state.
/// </summary>
public class SRC_CameraBlur : MonoBehaviour
{
}
