using UnityEngine;

/// <summary>
/// Heat distortion on a shock wave explosion, added only at the high effect level: a screen effect,
/// drawn by the renderer alone. The explosion object is pooled, so Init turns it on again each time.
/// </summary>
internal class SCR_Heatwave : MonoBehaviour
{
    public void Init()
    {
        enabled = true;
    }
}
