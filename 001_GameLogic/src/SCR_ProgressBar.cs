/*
 * Animates one tech progress bar. The owner sets the icon, speed, label text and manager, then
 * calls Init to start filling. Update adds speed times elapsed real time to fillAmount. Once the
 * bar is full, it shows the label and plays FlyEnter_Ani, waits that clip's length plus 2 seconds,
 * plays FlyOut_Ani, and then asks SCR_FortLevelTechMgr to destroy the bar.
 */
using UnityEngine;
using GameLogic.Framework;

/// <summary>
/// 科技ProgressBar
/// </summary>
public class SCR_ProgressBar : MonoBehaviour
{
	//显示优化科技的icon图标
	public UISprite _icon;
	//Bar的进度条
	public UISprite _progressSprite;
	//显示硬件界面进度条Txt
	public UILabel _label;
	//科技icon图标
	private string m_sIconName;
	//进度条速度
	private float m_fSpeed;
	//开始进度条
	private bool m_bIsStart;
	//主场景的脚本
	private SCR_FortLevelTechMgr m_csFortLevelTechMgr;
	//ProgressBar的时间
	private float m_fStartTime;
	//显示Progress进度的图片名
	private string m_sAtlas;
	//进度的文本信息
	private string m_sLabelText;

	private Animation m_ani;
	
	// Use this for initialization
	void Start ()
	{
		m_ani = GetComponent<Animation>();
		// The label stays hidden until the bar is full.
		_label.gameObject.SetActive(false);
		_label.text = "";
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_bIsStart)
        {
			// Real time is used, so the bar keeps filling while Time.timeScale is 0. Resetting the
			// start time makes fTimeLast one frame's real delta; at speed 0.05 the bar fills in
			// about 20 s.
			float fTimeLast = Time.realtimeSinceStartup - m_fStartTime;
			m_fStartTime = Time.realtimeSinceStartup;
			
			if(_progressSprite.fillAmount <1)
			{
				_progressSprite.fillAmount += m_fSpeed*fTimeLast;
			}
			else
			{
				m_bIsStart = false;

				_label.gameObject.SetActive(true);
				_label.text = m_sLabelText;

				if(m_ani != null)
				{
					m_ani.Play("FlyEnter_Ani");
				}

				// Without an Animation component, fixed times of 1 s and 0.5 s are used, so the
				// bar still removes itself: 3 s after filling plus 0.5 s.
				float time = (m_ani == null) ? 1.0f : m_ani["FlyEnter_Ani"].length;

				Invoke("StartCountDown", time + 2);
			}

		}

	}

	private void StartCountDown()
	{
		if(m_ani != null)
		{
			m_ani.Play("FlyOut_Ani");
		}
		
		float time = (m_ani == null) ? 0.5f : m_ani["FlyOut_Ani"].length;
	
		Invoke("DestroyBar", time);
	}

	private void DestroyBar()
	{
		m_csFortLevelTechMgr.DestoryBar(this.gameObject);
	}
	
	/// <summary>
	/// 科技栏初始化
	/// </summary>
	public void Init()
	{
		// f_sIconName must be set before this call, and f_csFortLevelTechMgr before the bar
		// finishes, because DestroyBar calls it.
		_icon.spriteName = m_sIconName;
		m_bIsStart = true;
		m_fStartTime = Time.realtimeSinceStartup;
	}

	public string f_sIconName
	{
		get
		{
			return m_sIconName;
		}
		set
		{
			m_sIconName = value;
		}
	}
		
	public float f_fSpeed
	{
		get
		{
			return m_fSpeed;
		}
		set
		{
			m_fSpeed = value;
		}
	}
		
	public SCR_FortLevelTechMgr f_csFortLevelTechMgr
	{
		get
		{
			return m_csFortLevelTechMgr;
		}
		set
		{
			m_csFortLevelTechMgr = value;
		}
	}

	public string f_sAtlas
	{
		get
		{
			return m_sAtlas;
		}
		set
		{
			m_sAtlas = value;
		}
	}

	public string f_sLabelText
	{
		get
		{
			return m_sLabelText;
		}
		set
		{
			m_sLabelText = value;
		}
	}
}
