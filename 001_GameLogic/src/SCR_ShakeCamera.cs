/*
 * Shakes a camera after an explosion reported through SCR_Dll2Unity.ShakeCameraEvent. ShakeCamera
 * sets the strength. Each frame, Update removes the previous random offset and adds a new one,
 * scaled by the strength divided by the camera's distance to the blast, then divides the strength
 * by _DecayRate.
 */
using UnityEngine;

public class SCR_ShakeCamera : MonoBehaviour
{
	public float _Parameter = 1.2f;
	public float _DecayRate = 1.01f;

	private float m_fParameter;

	private bool isshakeCamera = false;
	private Vector3 m_vecDeltaPos = Vector3.zero;
	private Vector3 m_vecBombPos = Vector3.zero;
	private float m_fForce;

	public Camera cam;
	void Start()
	{
		SCR_Dll2Unity.ShakeCameraEvent += new SCR_Dll2Unity.ShakeCameraDelegate (ShakeCamera);
	}

	void Update () {
		if (!isshakeCamera) {
			return;
		}
		
		cam.transform.position -= m_vecDeltaPos;
		float fDistance = Vector3.Distance (cam.transform.position, m_vecBombPos);
		
		m_vecDeltaPos = Random.insideUnitSphere*m_fParameter / fDistance;
		cam.transform.position += m_vecDeltaPos;
		
		// With the default values of 1.2 and 1.01 and a force of 1, the strength falls below 0.01
		// after about 482 frames.
		m_fParameter /= _DecayRate;
		if (m_fParameter < 0.01f) {
			isshakeCamera = false;
			m_fParameter = _Parameter * m_fForce;
			
			m_vecDeltaPos = Vector3.zero;
		}
	}

	void ShakeCamera(Vector3 vecBombPos, float fForce = 1.0f)
	{
		isshakeCamera = true;
		m_fForce = fForce;
		m_fParameter = _Parameter * fForce;
		
		// Removes any offset still applied before zeroing it.
		cam.transform.position -= m_vecDeltaPos;
		m_vecDeltaPos = Vector3.zero;
		m_vecBombPos = vecBombPos;
	}

	void OnDestroy()
	{
		SCR_Dll2Unity.ShakeCameraEvent -= new SCR_Dll2Unity.ShakeCameraDelegate (ShakeCamera);
	}
}
