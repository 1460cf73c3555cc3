/*
 * Makes a card sprite wobble and bob. On Awake it starts a rotation tween between +3 and -3
 * degrees about Z in a random direction. Update moves the item out along m_vecDeltaPos for
 * m_fMoveTime seconds, back the same way for the same time, and then asks RandomMove for the next
 * leg. The motion keeps repeating because RandomMove always sets m_bMove again.
 */
using UnityEngine;

public class SCR_ItemRock : MonoBehaviour
{

	TweenRotation 	m_tweenRotation;
	UISprite 		m_sprite;
	Transform     	m_transItem;

    Vector3   m_vecDeltaPos; 
	int   	  m_uCardWidth; 

    bool  m_bMove   = false;
    bool  m_bForwardDir = true; 
    float m_fMoveTime   = 1.5f;

	float    m_fTimeCount;

	void Awake()
	{
        m_bMove = false;
        m_bForwardDir = true;
        m_fMoveTime = 1.5f;

		m_transItem = gameObject.transform;
		m_sprite 	= gameObject.GetComponent<UISprite>();
		m_uCardWidth= m_sprite.width;

		m_tweenRotation = gameObject.GetComponent<TweenRotation>();

		RandomRotate();
        RandomMove(); 
	}
	
	
	void Update () 
	{
        if(m_bMove)
        {
			if(m_bForwardDir)
			{
				m_fTimeCount += Time.deltaTime;
				m_transItem.localPosition += m_vecDeltaPos*Time.deltaTime;
				if(m_fTimeCount > m_fMoveTime)
				{
					m_bForwardDir = false;
					m_fTimeCount = 0;	
				}
			}
			else
			{
				m_fTimeCount += Time.deltaTime;
				m_transItem.localPosition -= m_vecDeltaPos*Time.deltaTime;
				if(m_fTimeCount > m_fMoveTime)
				{
					m_bForwardDir = true;
					m_bMove = false;	

					RandomMove();
                }
			}
		}
	}


	public void RandomRotate()
	{
		int rotateDir = (Random.value > 0.5f) ? 1 : 0 ; 

        switch(rotateDir)
        {
			case 0:
				LeftRotate();
				break;
			case 1:
				RightRotate();
				break;
			default:
				break;
		}
	}


    /// <summary>
    /// A value below 0.2 moves the item up, and one between 0.4 and 0.7 moves it down. Any other
    /// value keeps the previous vector, which is zero before the first leg, so the item holds still
    /// for that leg. Speed is width/30/m_fMoveTime per second: a width of 90 gives 2 units per
    /// second and a 3-unit leg.
    /// </summary>
    void RandomMove()
    {
		int moveType = 3;
        
        float value = Random.value;
        if(value < 0.2f)
        {
			moveType = 0;
        }
        if(value>0.4f && value <0.7f)
        {
			moveType = 1;
        }

        switch(moveType)
        {
			case 0:
				m_vecDeltaPos = new Vector3(0,1,0)*m_uCardWidth/30.0f/m_fMoveTime;
				break;
			case 1:
				m_vecDeltaPos = new Vector3(0,-1,0)*m_uCardWidth/30.0f/m_fMoveTime;
				break;
			default:
				break;
		}

		m_bMove = true;
		m_fTimeCount = 0f;
    }


	void LeftRotate()
	{
		m_tweenRotation.from = new Vector3(0,0,3);
		m_tweenRotation.to   = new Vector3(0,0,-3);
		m_tweenRotation.enabled = true;
	}

	void RightRotate()
	{
		m_tweenRotation.from = new Vector3(0,0,-3);
		m_tweenRotation.to   = new Vector3(0,0,3);
		m_tweenRotation.enabled = true;
	}

}
