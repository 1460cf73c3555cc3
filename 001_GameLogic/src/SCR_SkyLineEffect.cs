/*
 * Draws a line from this object down to the point that GetSuitGraphPostion returns on FloorGraph,
 * and places the particle effect 0.1 above that point. Nothing is drawn until InitSkyLine runs.
 * After that, Update moves the line ends every frame, while the particle position is set only
 * once.
 */
using UnityEngine;

public class SCR_SkyLineEffect : MonoBehaviour 
{
	private LineRenderer m_lineSkyEffect;
	private ParticleSystem m_particleSkyEffect;
	
	private bool m_bShow;

	void Awake() 
	{
		m_bShow = false;
	}

	public void InitSkyLine() 
	{
		m_bShow = true;

		m_lineSkyEffect = transform.GetComponentInChildren<LineRenderer>();
		m_particleSkyEffect = transform.GetComponentInChildren<ParticleSystem>();

		Vector3 vecPos = AstarPath.active.GetSuitGraphPostion(this.transform.position, "FloorGraph");
		m_particleSkyEffect.transform.position = vecPos + Vector3.up * 0.1f;
	}
	
	void Update() 
	{
		if (!m_bShow) 
		{
			return;
		}

		Vector3 vecPos = AstarPath.active.GetSuitGraphPostion(this.transform.position, "FloorGraph");
		m_lineSkyEffect.SetPosition(0, this.transform.position);
		m_lineSkyEffect.SetPosition(1, vecPos);
	}
}
