/*
 * Shows a radial countdown above a soldier: Update drains the sprite's fill at a rate derived from
 * config and destroys the object when the fill reaches zero. The object sits one unit above the
 * point given through f_vecPos and Init, or through SetIconPos.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_BatteryCountdown : MonoBehaviour
{
	public UISprite _countdownSprite;							// 士兵头顶倒计时

	private float m_sCountdownSpeed = 0.2f;						// 改变量

    private Vector3 m_vecPos;

    public Vector3 f_vecPos
    {
        get
        {
            return m_vecPos;
        }
        set
        {
            m_vecPos = value;
        }
    }

	void Start () 
	{
        // Fill lost per second: a config value of 10 drains a full sprite in 10 seconds.
        m_sCountdownSpeed = 1 / (float)I_Unity2Dll.RetBattleValueCfgNum ("电池兵死亡时间") ;
	}

	public void Init()
	{
		this.transform.position = new Vector3(m_vecPos.x,m_vecPos.y + 1,m_vecPos.z);
	}

    void Update()
    {
        if (_countdownSprite.fillAmount > 0)
        {
            _countdownSprite.fillAmount -= m_sCountdownSpeed * Time.deltaTime;
        }
        else
        {
            Object.Destroy(this.gameObject);
        }
    }

    public void SetIconPos(Vector3 pos)
    {
        m_vecPos = pos;

        if(this.transform != null)
        {
            this.transform.position = new Vector3(m_vecPos.x, m_vecPos.y + 1, m_vecPos.z);            
        }
    }

    public void DestroyCountdownBar()
    {
        if (this.gameObject)
        {
            Object.Destroy(this.gameObject);
        }
    }
}
