/*
 * On scaled time, strikes the object's Forcefield once at a fixed point after 0.1 seconds, then
 * from 4 seconds on calls I_Unity2Dll.DestroySceneEffect on each frame.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_SceneEffect : MonoBehaviour
{
    bool m_bHit = false;
    public float _HitPower = 10.0f;

    public float _StartAlpha = 0.02f;
	private float m_DisappearTime = 5;

    private float m_fTime = 0f;

    void Start()
    {
        m_bHit = false;
        m_fTime = 0f;
        Forcefield mForcefield = this.gameObject.GetComponent<Forcefield>();
        if(null!= mForcefield)
            {
	            // If a Forcefield is present, its DecaySpeed replaces the 5-second default.
	            m_DisappearTime = mForcefield.DecaySpeed;
				}
	}

    void CreateSceneEffect()
    {
        // Setting the flag first keeps Update from striking again on later frames.
        m_bHit = true;
        // The hit point is fixed and is passed together with the hit power and start alpha set in
        // the inspector.
        Vector3 tHitPos = new Vector3(0.3f, 0.2f, -3.1f);
        Forcefield mForcefield = this.gameObject.GetComponent<Forcefield>();
        if (null != mForcefield)
        {
            mForcefield.OnHit(tHitPos, _HitPower, _StartAlpha);
        }
    }
	
    void Update()
    {
        m_fTime += Time.deltaTime;
        if (m_fTime >= 0.1f && false == m_bHit)
        {
            CreateSceneEffect();
        }
        if (m_fTime >= 4f && true == m_bHit)
        {
            I_Unity2Dll.DestroySceneEffect();
        }
    }
}
