/*
 * Applies the _quality level while the object lives, and restores the level that was active at
 * Start when the object is destroyed.
 */
using UnityEngine;

public class SCR_QualityController : MonoBehaviour
{
	public int _quality;

	int m_originalQuality;

	void Start ()
	{
		m_originalQuality = QualitySettings.GetQualityLevel();
		QualitySettings.SetQualityLevel(_quality);
	}
	
	void OnDestroy()
	{
		// restore original setting
		QualitySettings.SetQualityLevel(m_originalQuality);
	}
}
