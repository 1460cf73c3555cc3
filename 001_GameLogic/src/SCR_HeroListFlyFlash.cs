/*
 * Flies a hero list entry upward from fCurPosY to fEndPosY. It moves at up to 5000 units per
 * second and slows over the last 432 units. While the entry is within 500 units of the UI root's
 * centre, its x follows a parabola of its height, which bends it out to the side. At the end it
 * snaps to the final height, removes this component and lowers the scroll's m_uFlyCount.
 */
using UnityEngine;

public class SCR_HeroListFlyFlash : MonoBehaviour
{
    SCR_HeroListScroll m_heroLstScroll;
    Transform m_transUIRoot;
    float m_fCurPosY;
    float m_fEndPosY;
    float m_fDis;
    float m_fMaxSpeed = 5000f;
    bool m_bPlay;

    /// <summary>
    /// Init must run before motion starts, because Update does nothing while m_bPlay is false or no
    /// UI root is set.
    /// </summary>
    public void Init(Transform transUIRoot, float fCurPosY, float fEndPosY, SCR_HeroListScroll heroLstScroll)
    {
        m_transUIRoot = transUIRoot;
        m_fCurPosY = fCurPosY;
        m_fEndPosY = fEndPosY;
        m_fDis = 432f;
        m_bPlay = true;
        m_heroLstScroll = heroLstScroll;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (m_bPlay && m_transUIRoot != null)
        {
            // Movement only adds to y, so the end must lie above the start. If the start is
            // already at or above the end, the entry snaps on the first frame.
            if (m_fCurPosY >= m_fEndPosY)
            {
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, m_fEndPosY, 0f);
                // DestroyImmediate removes only this component, not the list entry.
                DestroyImmediate(this);
                m_heroLstScroll.m_uFlyCount--;
                return;
            }
            transform.localPosition = new Vector3(0f, m_fCurPosY, 0f);

            Vector3 vecPosInUIRoot = m_transUIRoot.InverseTransformPoint(transform.position);
            if (vecPosInUIRoot.y > -500 && vecPosInUIRoot.y < 500) //　纺锤界限
            {
                float fInitZ = 0f;
                float fInitY = vecPosInUIRoot.y;
                // Worked example: at root-space y 0, x is -220. At y 200, x is 57.14 + 100 - 220 =
                // -62.86.
                float fY = 0.0014285714f * fInitY * fInitY + 0.5f * fInitY - 220f;
                transform.localPosition = new Vector3(fY, transform.localPosition.y, fInitZ);
            }
            else //　纺锤界限外
            {
                transform.localPosition = new Vector3(0f, transform.localPosition.y, 0f);
            }

            float fSpeed = m_fMaxSpeed * Time.deltaTime;
            if (Mathf.Abs(m_fEndPosY - m_fCurPosY) < m_fDis)
            {
                // Within 432 units of the end, the step scales by the remaining fraction plus 0.2.
                // For example, 216 units left gives 0.5 + 0.2 = 0.7 of full speed, so the entry
                // never stalls.
                fSpeed = fSpeed * (Mathf.Abs(m_fEndPosY - m_fCurPosY) / m_fDis + 0.2f);
            }
            m_fCurPosY = m_fCurPosY + fSpeed;
        }
	}
}
