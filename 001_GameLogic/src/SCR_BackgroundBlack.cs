/*
 * Darkens the battle background and moves objects on the "TurnLight" layer onto their own camera.
 * While I_Unity2Dll.GetBackgroundBlack() is true, it raises the alpha of the material's
 * _DeltaColor toward the alpha of its _Color. When the flag clears, it puts back the camera masks
 * saved in Start.
 */
using GameLogic.Framework;
using UnityEngine;

public class SCR_BackgroundBlack : MonoBehaviour
{
    private float m_deltaAlpha = 0.0f;
    public  Camera   m_mainCamera;
    public  Camera   m_gameobjectLightCamera;
    public  Camera   m_effectCamera;

    private int m_mainCamera_oldMask;
    private int m_gameobject_LightCamera_oldMask;
    private int m_effectCamera_oldMask;

    void Start()
    {
        if (!GetComponent<Renderer>())
        {
            return;
        }

        Material mat = GetComponent<Renderer>().sharedMaterial;
        if (!mat)
            return;

        Color c = mat.GetColor("_Color");
        float t = mat.GetFloat("_Time");
        // The per-frame step is the target alpha divided by the material's _Time value, floored at
        // 1e-7. For example, alpha 0.6 with _Time 30 gives 0.02 per frame, so the fade takes about
        // 30 frames.
        m_deltaAlpha = c.a / t > 0.0000001f ? c.a / t : 0.0000001f;

        c.a = 0.0f;
        mat.SetColor("_DeltaColor", c);

        // An unassigned camera stores mask 0, but the routing methods only run when all three
        // cameras are assigned.
        m_mainCamera_oldMask = m_mainCamera ? m_mainCamera.cullingMask : 0;
        m_gameobject_LightCamera_oldMask = m_gameobjectLightCamera ? m_gameobjectLightCamera.cullingMask : 0;
        m_effectCamera_oldMask = m_effectCamera ? m_effectCamera.cullingMask : 0;
    }

    void GameObjectTurnLight()
    {
        // The light camera draws only TurnLight. The main camera drops that layer and takes over
        // the effect camera's saved layers, which the effect camera then stops drawing. Because it
        // is built from saved masks, repeating this every frame gives the same result.
        m_gameobjectLightCamera.cullingMask = (1 << LayerMask.NameToLayer("TurnLight"));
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

    void Update()
    {
        if (I_Unity2Dll.GetBackgroundBlack() == true)
        {
            if (!GetComponent<Renderer>())
            {
                return;
            }
            Material mat = GetComponent<Renderer>().sharedMaterial;
            if (!mat)
                return;

            if (m_mainCamera && m_gameobjectLightCamera && m_effectCamera)
            {
                GameObjectTurnLight();
            }

            Color deltacolor = mat.GetColor("_DeltaColor");
            Color c = mat.GetColor("_Color");
            // The fade stops before a step would overshoot the target, and the epsilon absorbs
            // float drift.
            if (deltacolor.a + m_deltaAlpha < c.a + 0.0000001f)
            {
                deltacolor.a = deltacolor.a + m_deltaAlpha;
                mat.SetColor("_DeltaColor", deltacolor);
            }
        }
        else
        {
            if (m_mainCamera && m_gameobjectLightCamera && m_effectCamera)
            {
                GameObjectRecover();
            }            
        }
    }
}
