/*
 * Turns screen positions raised by SCR_Dll2Unity's CreateProtectGuardEvent into hits on this
 * object's Forcefield, with at least FireRate seconds between hits. The event handler only stores
 * the latest position and sets a flag. Update advances a timer, and OnSuffer uses the stored
 * position once both the timer and the flag allow it. Positions that arrive between shots
 * overwrite each other.
 */
using UnityEngine;
using GameLogic.Framework;

public class ProtectGuard : MonoBehaviour {

    public float FireRate = 0.1f;
    public float hitPower = 10;

    private float curTime;
    private Vector3 m_vecPos;
    private bool m_bNewPos;
	// Use this for initialization
	void Start ()
	{
	    m_vecPos = new Vector3();
        m_bNewPos = false;

        SCR_Dll2Unity.CreateProtectGuardEvent += CreateProtectGuard;
	}
	
	// Update is called once per frame
	void Update ()
	{
        curTime += Time.deltaTime;
        OnSuffer();
	}

    void CreateProtectGuard(Vector3 vecPos)
    {
        m_vecPos = vecPos;
        m_bNewPos = true;
    }

    void OnSuffer()
    {
        if (curTime >= FireRate && m_bNewPos)
        {
            // curTime is reset only when a shot is taken, so while idle it keeps growing and the
            // next position fires on the next frame.
            curTime = 0;
            m_bNewPos = false;

            RaycastHit hit;
            // The stored position is treated as a screen point, and the ray reaches 500 units.
            Ray ray = Camera.main.ScreenPointToRay(m_vecPos);
            if (Physics.Raycast(ray, out hit, 500))
            {
                Forcefield scrForceField = gameObject.GetComponent<Forcefield>();
                if (scrForceField != null)
                {
                    scrForceField.OnHit(m_vecPos, hitPower, 1f);
                }
            }
        }
    }

    void OnDestroy()
    {
        // Unsubscribes so the static event stops calling this component once it is destroyed.
        SCR_Dll2Unity.CreateProtectGuardEvent -= CreateProtectGuard;
    }
}
