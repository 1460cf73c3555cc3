/*
 * Runs a one-shot reveal effect when SCR_Dll2Unity raises SetLightMoveEvent. The camera first pans
 * sideways to a given position. Then two full-screen sprites slide in from the screen edges toward
 * that position, and a count label is shown before the object destroys itself. Update moves
 * through three flag-driven phases in order (m_bMoveCamera, then m_bMoveSprite, then m_bDestroy),
 * and each phase switches on the next one. The camera's SCR_DragAndScale is disabled while the
 * effect runs and enabled again at the end.
 */
using UnityEngine;

public class SCR_LightMove : MonoBehaviour {

    public GameObject _Left = null;
    public GameObject _Right = null;
    public UILabel _Num = null;

	Vector3 m_vecCameraStart = Vector3.zero;
	Vector3 m_vecCameraEnd  = Vector3.zero;
    Vector3 m_vecSkillPos   = Vector3.zero;

    Vector3 vecLeftEndPos = Vector3.zero;
    Vector3 vecRightEndPos = Vector3.zero;
    bool    m_bMoveCamera = false;
    bool    m_bMoveSprite = false;
    bool    m_bDestroy    = false;
    float   m_fMoveTime   = 0.0f;

    int m_uEnemyNum = 0;

    private UIRoot m_uiRoot;

    void Awake()
    {
        // Subscribing in Awake lets the effect start as soon as the event fires; OnDestroy removes
        // the handler so a destroyed object is not called.
        SCR_Dll2Unity.SetLightMoveEvent += SetLightMove;
        _Num.gameObject.SetActive(false);
    }

	void SetLightMove(Vector3 vecPos,int uCount)
	{
        // pixelSizeAdjustment converts screen pixels into NGUI units, so the sprites are sized to
        // cover the whole screen and placed one screen width to each side, just out of view.
        m_uiRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
        _Left.GetComponent<UISprite>().SetDimensions((int)(Screen.width * m_uiRoot.pixelSizeAdjustment), (int)(Screen.height * m_uiRoot.pixelSizeAdjustment));
        _Right.GetComponent<UISprite>().SetDimensions((int)(Screen.width * m_uiRoot.pixelSizeAdjustment), (int)(Screen.height * m_uiRoot.pixelSizeAdjustment));
        _Left.transform.localPosition = Vector3.left * Screen.width * m_uiRoot.pixelSizeAdjustment;
        _Right.transform.localPosition = Vector3.right * Screen.width * m_uiRoot.pixelSizeAdjustment;
        m_vecCameraStart = Camera.main.transform.position;		
		// Only x follows the target, so the camera keeps its height and depth during the pan.
		m_vecCameraEnd   = new Vector3(vecPos.x,m_vecCameraStart.y,m_vecCameraStart.z);
        Camera.main.GetComponent<SCR_DragAndScale>().enabled = false;
		
        m_bMoveCamera = true;
        m_vecSkillPos = vecPos;
        m_uEnemyNum = uCount;
	}
	
	void Update()
	{
        if (m_bMoveCamera)
        {
            // Time.unscaledDeltaTime follows real time regardless of frame rate. The Lerp reaches its end at
            // 1, but the pan phase lasts until the time reaches 5.
            m_fMoveTime += Time.unscaledDeltaTime;
            Camera.main.transform.position = Vector3.Lerp(m_vecCameraStart,m_vecCameraEnd,m_fMoveTime);
            if (m_fMoveTime >= 5)
            {
                m_bMoveCamera = false;
                m_bMoveSprite = true;
                m_fMoveTime = 0;
                // These end points are computed only after the pan has finished, so they are
                // screen positions half a world unit to each side of the skill position as seen
                // from the final camera view.
                vecLeftEndPos = Camera.main.WorldToScreenPoint(m_vecSkillPos + Vector3.left / 2);
                vecRightEndPos = Camera.main.WorldToScreenPoint(m_vecSkillPos + Vector3.right / 2);
            }
        }

        if (m_bMoveSprite)
        {
            // Translate moves each sprite one unit per real second toward the centre, in its own
            // local space.
            _Left.transform.Translate(Vector3.right * Time.unscaledDeltaTime);
            _Right.transform.Translate(Vector3.left * Time.unscaledDeltaTime);

            // Only the left sprite is tested, because both sprites start at mirrored positions and
            // move at the same speed. Example: with a screen width of 1000, an adjustment of 1 and
            // a left end x of 450, the slide stops once the local x rises above -550.
            if (_Left.transform.localPosition.x > -Screen.width*m_uiRoot.pixelSizeAdjustment + vecLeftEndPos.x*m_uiRoot.pixelSizeAdjustment)
            {
                m_bMoveSprite = false;
                m_bDestroy = true;
                // m_fMoveTime is reused here as a five-second countdown for the label phase.
                m_fMoveTime = 5;
            }
        }

        if (m_bDestroy)
        {
            _Num.gameObject.SetActive(true);
            _Num.text = m_uEnemyNum.ToString();
            m_fMoveTime -= Time.unscaledDeltaTime;
            if (m_fMoveTime < 0)
            {
                // The time scale is set back to 1 whatever its value was when the effect started.
                Time.timeScale = 1f;
                Camera.main.transform.GetComponent<SCR_DragAndScale>().enabled = true;
                Camera.main.transform.GetComponent<SCR_DragAndScale>().RegisterEvent();
                m_fMoveTime = 0;
                Destroy(gameObject);
            }
        }
	}
	
	void AddTween()
	{
		// AddTween is a tween-based alternative to the sprite slide: each sprite reaches its end x
		// in one second, and Invoke calls InvokeSetNum by name one second later.
		TweenPosition left = TweenPosition.Begin(_Left,1.0f,new Vector3(vecLeftEndPos.x,0,0));
		left.PlayForward();
		TweenPosition right = TweenPosition.Begin(_Right,1.0f,new Vector3(vecRightEndPos.x,0,0));
		right.PlayForward();
		
		Invoke("InvokeSetNum",1.0f);
	}
	
	void InvokeSetNum()
	{
		_Num.gameObject.SetActive(true);
		_Num.text = m_uEnemyNum.ToString();
		// Shows the count and then destroys the object after a one-second delay.
		Destroy(gameObject,1);
	}

    void OnDestroy()
    {
        SCR_Dll2Unity.SetLightMoveEvent -= SetLightMove;
    }
}
