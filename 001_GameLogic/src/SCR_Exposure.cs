/*
 * Plays an exposure fade on this renderer's shared material and swaps camera culling masks while
 * it runs. ReStart copies _ExposureColor into _Delta and works out a per-frame alpha step. Each
 * Update lowers _Delta's alpha by that step while the light camera draws only the TurnLight layer.
 * Once the alpha is used up and the exposure flag is set, it restores the saved masks and clears
 * the flag.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_Exposure : MonoBehaviour
{
    private float m_deltaAlpha;

    public Camera m_mainCamera;

    public Camera m_gameobjectLightCamera;

    public Camera m_effectCamera;

    private int m_mainCamera_oldMask;
    private int m_gameobject_LightCamera_oldMask;
    private int m_effectCamera_oldMask;

	// Use this for initialization
	void Start()
	{
        ReStart();
	}

    public void ReStart()
    {
        if (!GetComponent<Renderer>())
            return;
        Material material = GetComponent<Renderer>().sharedMaterial;
        if (!material)
            return;

        Color color = material.GetColor("_ExposureColor");
        material.SetColor("_Delta", color);

        float time = material.GetFloat("_Time");
        // The step is alpha divided by _Time, with a floor of 1e-7: alpha 1 and _Time 20 give
        // 0.05, or about 20 Update calls, so the fade is counted in frames, not seconds.
        m_deltaAlpha = color.a / time > 1e-7f ? color.a / time : 1e-7f;

        // The masks saved here are the ones GameObjectRecover writes back, so ReStart must run
        // while the cameras hold their normal masks.
        m_mainCamera_oldMask = m_mainCamera ? m_mainCamera.cullingMask : 0;
        m_gameobject_LightCamera_oldMask = m_gameobjectLightCamera ? m_gameobjectLightCamera.cullingMask : 0;
        m_effectCamera_oldMask = m_effectCamera ? m_effectCamera.cullingMask : 0;
    }

    void GameObjectTurnLight()
    {
        // The light camera draws only TurnLight, the main camera drops TurnLight and takes over
        // the effect camera's saved layers, and the effect camera stops drawing those layers.
        m_gameobjectLightCamera.cullingMask = 1 << LayerMask.NameToLayer("TurnLight");

        m_mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("TurnLight"));
        m_mainCamera.cullingMask |= m_effectCamera_oldMask;

        m_effectCamera.cullingMask &= ~m_effectCamera_oldMask;
    }

    void GameObjectRecover()
    {
        m_gameobjectLightCamera.cullingMask = m_gameobject_LightCamera_oldMask;   
        m_mainCamera.cullingMask = m_mainCamera_oldMask;
        m_effectCamera.cullingMask = m_effectCamera_oldMask;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (!GetComponent<Renderer>())
            return;
        Material material = GetComponent<Renderer>().sharedMaterial;
        if (!material)
            return;

        if (m_mainCamera && m_gameobjectLightCamera && m_effectCamera && material.GetColor("_Delta").a - m_deltaAlpha > 1e-7f)
        {
            GameObjectTurnLight();
        }

        Color deltaColor = material.GetColor("_Delta");
        if (deltaColor.a - m_deltaAlpha > 1e-7f)
        {
            deltaColor.a -= m_deltaAlpha;
            material.SetColor("_Delta", deltaColor);
        }
        else if (I_Unity2Dll.GetCameraExposure() && this.gameObject.activeSelf)
        {
            if (m_mainCamera && m_gameobjectLightCamera && m_effectCamera)
            {
                GameObjectRecover();
            }
            I_Unity2Dll.SetCameraExposure(false);
        }
	}
}
