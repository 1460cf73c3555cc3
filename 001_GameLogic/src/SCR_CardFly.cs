/*
 * Flies a card sprite from a start point to a target at 5 world units per second and scales it
 * between 1 and 1.433 on the way. Init sets the path and starts the effect, and Update steps it
 * each frame until the card arrives.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Load;

public class SCR_CardFly : MonoBehaviour
{
    private GameObject m_goChooseBtn;
    private Vector3 m_vecStartPos = Vector3.zero;
    private Vector3 m_vecEndPos = Vector3.zero;
    private float m_fStartScal = 0.0f;
    private float m_fEndScal = 0.0f;
    private bool m_bPlayAddArmsFlash = false;

    public void Init(Transform patent, Vector3 startPos, Vector3 endPos, string normalSprite, GameObject go, bool bAdd = true)
    {
        UISprite sprite = GetComponentInChildren<UISprite>();
        sprite.spriteName = normalSprite;
        m_vecStartPos = startPos;
        m_vecEndPos = endPos;

        transform.parent = patent;
        transform.position = m_vecStartPos;
        transform.localScale = bAdd ? new Vector3(1.43f, 1.43f, 1.43f) : Vector3.one;

        // When adding, the button go stays hidden until the card lands and the card shrinks.
        // Otherwise go is ignored and the card grows.
        if(bAdd)
        {
            m_goChooseBtn = go;
            go.SetActive(false);
            m_fStartScal = 1.433f;
            m_fEndScal = 1f;
        }
        else
        {
            m_fStartScal = 1f;
            m_fEndScal = 1.433f;
        }

        m_bPlayAddArmsFlash = true;
    }

    void Update()
    {
        if(m_bPlayAddArmsFlash)
        {
            // The scale change for a frame is the full scale span times that frame's step length.
            // With deltaTime 0.02 the step is 0.1, so an added card shrinks by 0.433 × 0.1 ≈
            // 0.043.
            float delScal = m_fEndScal - m_fStartScal;
            Vector3 delDis = m_vecEndPos - gameObject.transform.position;
            // Arrival is within 0.1 units or one frame's step; the card is placed on the target,
            // the button is shown again and the effect stopped.
            if(delDis.magnitude < 0.1f || delDis.magnitude <= 5 * Time.deltaTime)
            {
                gameObject.transform.position = m_vecEndPos;
                // Zeroing the offset means the move and scale steps below add nothing on the
                // arrival frame.
                delDis = Vector3.zero;
                if(m_goChooseBtn != null)
                {
                    m_goChooseBtn.SetActive(true);
                }
                m_bPlayAddArmsFlash = false;
                I_Unity2Dll.StopEffect(gameObject);
            }
            delScal *= (delDis.normalized * 5 * Time.deltaTime).magnitude;
            gameObject.transform.position += delDis.normalized * 5 * Time.deltaTime;
            // On a frame where the scale has left 1..1.433, it is snapped back into range instead
            // of having the step added.
            if(gameObject.transform.localScale.x > 1.433f)
            {
                gameObject.transform.localScale = Vector3.one * 1.433f;
            }
            else if(gameObject.transform.localScale.x < 1f)
            {
                gameObject.transform.localScale = Vector3.one * 1f;
            }
            else
            {
                gameObject.transform.localScale += Vector3.one * delScal;   
            }
        }
    }

    void OnDisEnable()
    {
        m_goChooseBtn = null;
        m_bPlayAddArmsFlash = false;
        I_Unity2Dll.StopEffect(gameObject);
    }
}
