using UnityEngine;

/// <summary>
/// Heat distortion on a shock wave explosion, added only at the high effect level. The explosion
/// object is pooled, so Init restarts it each time; it stays on for m_fLifeTime seconds.
/// </summary>
internal class SCR_Heatwave : MonoBehaviour
{
    private float m_fLifeTime = 1f;
    private float m_fTime;

    public void Init()
    {
        m_fTime = 0;
        enabled = true;
    }

    void Update()
    {
        m_fTime += Time.deltaTime;
        if (m_fTime >= m_fLifeTime)
        {
            enabled = false;
        }
    }
}
