/*
 * Pins a tip object at a fixed offset from the player or enemy fort top. The offset is 3 units
 * outward (right of the player fort, left of the enemy's), 1.5 toward negative z and 3.5 lower.
 * Start computes the point once from I_Unity2Dll, and Update sets it again every frame.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_FortTips : MonoBehaviour {
    public bool _bIsPlayer;
    private float m_fCameraDist;
    private Vector3 m_vec3TargetPos;

    // Use this for initialization
    void Start()
    {
        m_fCameraDist = I_Unity2Dll.f_fCameraDist;
        m_vec3TargetPos = _bIsPlayer ? I_Unity2Dll.f_vec3PlayerFortTopPos : I_Unity2Dll.f_vec3EnemyFortTopPos;
        m_vec3TargetPos.x = _bIsPlayer ? m_vec3TargetPos.x + 3 : m_vec3TargetPos.x - 3;
        m_vec3TargetPos.z -= 1.5f;
        m_vec3TargetPos.y -= 3.5f;
    }

    // Update is called once per frame
    void Update()
    {
        float someFormat = Camera.main.orthographic ? m_fCameraDist / Camera.main.orthographicSize : m_fCameraDist / Camera.main.transform.position.y;

        transform.position = m_vec3TargetPos;
    }

    void OnDestroy()
    {
        Destroy(gameObject);
    }
}
