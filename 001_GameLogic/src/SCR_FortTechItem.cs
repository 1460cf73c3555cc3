/*
 * Drives one fort tech slot in the battle tech panel. The owner sets f_sTechName and calls Init,
 * which reads the icon, tip, MP cost and study time through I_Unity2Dll. Init then picks the
 * locked, finished, studying or available state. Clicking study spends MP, registers a progress
 * bar with SCR_FortLevelTechMgr and starts a countdown. TechStuied applies the tech's effect and
 * records it in the manager's f_dicStudiedTech. While f_bIsGradual is set, Update fades the slot
 * sprite through the manager.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene.BattleScene;
using GameLogic.Framework;
using GameLogic.Scene;


public class SCR_FortTechItem : MonoBehaviour
{
	//背景图片
	public UISprite _baseSprite;
	//科技计划状态下的UISprite
	public UISprite _planSprite;
	//科技名称
	public UILabel _techName;
	//科技等级
	public UILabel _techLevel;
	//科技倒计时
	public UILabel _countdownLebel;
	//科技icon图片
	public UISprite _techIcon;
	//消耗魔法
	public UILabel _consumeLabel;
	//研究按钮
	public GameObject _study;
	//完成的Sprite
	public GameObject _finishSprite;
	//锁定的Sprite
	public GameObject _lockSprite;
	//鼠标进入时显示的Tips
	public GameObject _showTips;
	
	//主类
	private SCR_FortLevelTechMgr m_csFortLevelTechMgr;
	//编号
	private int m_uIndex;
	//科技名称
	private string m_sTechName;
	//科技可以升级到的等级
	private int m_uTechLevel;
	//科技图标名称
	private string m_sIconName;
	//科技消耗魔法
	private int m_uConsumeMP = 0;
	//研究科技
	private bool m_bIsStuding = false;
	//研究科技的速率
	private float m_fStudySpeed;
	//单位时间
	private float m_fStartTime = 0f;
	//研究科技的时间
	private int m_uTime;
	//按钮高度
	private float m_fHeight;
	//按钮宽度
	private float m_fWidth;
	//生成鼠标进入的提示
	private GameObject m_tipsObj;
	//鼠标进入时显示的提示信息
	private string m_sTips = "";
	
	private bool m_bIsGradual = false;
	private bool m_bShowOrHide;
	private UISprite m_gameObjectUISprite;
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(_study).onClick += StudyTech;
		UIEventListener.Get(_showTips).onPress += ShowTips;

		// The height places both the tips object and the "not enough MP" bubble above the slot.
		Vector4 vec4 = transform.GetComponent<UISprite>().drawingDimensions;
		//vec4：x 左 y下 z 右 w 上
		m_fHeight = vec4.w - vec4.y;
		m_fWidth = vec4.z - vec4.x;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Studing();
		if(m_bIsGradual)
		{
			// The fade continues until alpha reaches its end: 1 when showing, 0 when hiding. The
			// manager's Gradual changes the alpha, and the flag is cleared once the end is
			// reached.
			if(((m_bShowOrHide == true) && (m_gameObjectUISprite.color.a < 1))||((m_bShowOrHide == false) && (m_gameObjectUISprite.color.a > 0)))
			{
				m_csFortLevelTechMgr.Gradual(m_bShowOrHide, m_gameObjectUISprite);
			}
			else
			{
				m_bIsGradual = false;
			}
		}
	}

	/// <summary>
	/// 科技栏初始化
	/// </summary>
	public void Init()
	{
		// The manager comes from its static instance, so it must exist before Init. f_sTechName
		// must also already be set, because every lookup below uses it.
		if(m_csFortLevelTechMgr == null)
		{
			m_csFortLevelTechMgr = SCR_FortLevelTechMgr.ms_instance;
		}
		//获取科技图标名称
		m_sIconName = I_Unity2Dll.GetTechIcon (m_sTechName);
		//获取技能Tips
		m_sTips = I_Unity2Dll.GetTechTips (m_sTechName);
		if (m_sTechName == "出农民")
		{
			// For example, with current level 2 and max 5, 3 < 5, so the level-3 cost is read.
			// With current 4 and max 5, 5 is not below 5, so the level is capped at 5.
			int level = 0;
			//+1是读取等级+1的消耗，是为了初始化技能栏时能读到下一级农民的数值设置
			if(I_Unity2Dll.GetEconomyTechLevel()+1 < I_Unity2Dll.GetMaxEconomyTechLevel())
			{
				level = I_Unity2Dll.GetEconomyTechLevel()+1;
			}
			else
			{
				level = I_Unity2Dll.GetMaxEconomyTechLevel();
			}
			m_uConsumeMP = I_Unity2Dll.GetEconomyTechConsume(level);
			_techLevel.text = I_Unity2Dll.GetEconomyTechLevel().ToString();
			_techLevel.gameObject.SetActive(true);
		}
		else
		{
			m_uConsumeMP = I_Unity2Dll.GetStudyTechConsume (m_sTechName);
		}
		
		// This is the fraction of study done per second; a CD of 20 gives 0.05.
		m_fStudySpeed = 1f/I_Unity2Dll.GetStudyTechCD(m_sTechName);
		
		_techName.text = m_sTechName;
		_techIcon.spriteName = m_sIconName;
		
		// 科技名称是否被添加到科技mgr中
		bool bIsContainsKey = I_Unity2Dll.IsContainTech(m_sTechName);
		// Techs the tech manager knows are locked unless the player's owned dictionary has them.
		// Techs it doesn't know skip the ownership check.
		if (bIsContainsKey)
		{
			Dictionary<string, string> dicTemp = SCR_AccountDataMgr.f_dicUserFinalOwn;
			//判断技能栏技能是否为主角所有
			if (! dicTemp.ContainsKey(m_sTechName))
			{
				UnLockedState();
			}
			else
			{
				TechItemInit();
			}
		}
		else
		{
			TechItemInit();
		}
		
		// The slot starts fully transparent and becomes visible only through a show fade run by
		// Update.
		m_gameObjectUISprite = base.GetComponent<UISprite>();
		
		Color color = m_gameObjectUISprite.color;
		color.a = 0;
		m_gameObjectUISprite.color = color;
	}
	
	/// <summary>
	/// Finished takes priority over studying, and studying over available, so re-running Init
	/// during a study keeps the studying look.
	/// </summary>
	private void TechItemInit()
	{
		// 判断国土类科技是否完成
		if (m_csFortLevelTechMgr.f_dicStudiedTech.ContainsKey (m_sTechName))
		{
			FinishState ();
			_baseSprite.color = Color.yellow;
		}
		else if(m_bIsStuding)//判断国土类科技是否处于正在研究状态
		{
			LockedStateStudying ();
		}
		else//国土类科技未研究状态
		{
			_baseSprite.color = Color.white;
			LockedStateNotStudy ();
			_consumeLabel.text = m_uConsumeMP.ToString ();
		} 
	}
	
	/// <summary>
	/// 研究科技
	/// </summary>
	private void StudyTech(GameObject go)
	{
		// A second click while studying does nothing, so MP is never spent twice for one study.
		if (!m_bIsStuding)
		{
			// MP is deducted through Unity2DllUseMP only when the manager's f_uCurMP covers the
			// cost.
			if (m_csFortLevelTechMgr.f_uCurMP >= m_uConsumeMP)
			{
				// The bar receives the icon, the per-second speed from Init, and the text shown
				// when it completes.
				m_csFortLevelTechMgr.CreateBarAddToGrid(m_sIconName, m_fStudySpeed, m_sTechName + "已完成");
				
				m_bIsStuding = true;
				
				//记录此时的系统时间
				m_fStartTime = Time.realtimeSinceStartup;
				
				//扣魔法
				I_Unity2Dll.Unity2DllUseMP (m_uConsumeMP);
				
				LockedStateStudying ();
				_techLevel.gameObject.SetActive (false);
				
				//读取科技花费的时间
				m_uTime = I_Unity2Dll.GetStudyTechCD(m_sTechName);
				//显示研究时间Lable
				_countdownLebel.gameObject.SetActive(true);
				// The countdown starts at the full CD; for example, 75 shows "01:15" now and
				// "01:14" after the first tick. InvokeRepeating then calls Countdown after 1 s and
				// every second after that, until a CancelInvoke such as the one in the farmer
				// branch of TechStuied.
				_countdownLebel.text = GetTime (m_uTime);
				//1秒后开始倒计时,每1秒一次
				InvokeRepeating ("Countdown", 1, 1);
			} 
			else
			{
				I_Unity2Dll.PlaySound("点击界面错误反馈");
				CSBubble.ShowBubble("魔法不足", this._study.transform, m_fHeight, eBubbleType.eBT_FortUpgrade, true, 0f); //魔法不足气泡提示
			}
		}
	}
	
	/// <summary>
	/// 倒计时
	/// </summary>
	private void Countdown()
	{
		m_uTime--;
		_countdownLebel.text = GetTime(m_uTime);
	}
	
	public void Studing()
	{
	}
	
	/// <summary>
	/// 未解锁的状态
	/// </summary>
	private void UnLockedState()
	{
		_study.SetActive(false);
		_finishSprite.SetActive(false);
		_lockSprite.SetActive(true);

	}
	
	/// <summary>
	/// 解锁的状态
	/// </summary>
	private void LockedStateNotStudy()
	{
		_study.SetActive(true);
		_finishSprite.SetActive(false);
		_lockSprite.SetActive(false);
		_consumeLabel.gameObject.SetActive (true);
       
        // Only the farmer tech shows a level label.
        if (m_sTechName == "出农民")
		{
			_techLevel.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// 正在研究的状态
	/// </summary>
	private void LockedStateStudying()
	{
		_study.SetActive(true);
		_finishSprite.SetActive(false);
		_lockSprite.SetActive(false);
		
		_study.SetActive (false);
		_consumeLabel.gameObject.SetActive (false);
        
        if (m_sTechName == "出农民")
		{
			_techLevel.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 研究好的状态
	/// </summary>
	private void FinishState()
	{
		_study.SetActive(false);
		_finishSprite.SetActive(true);
		_lockSprite.SetActive(false);
		
		_baseSprite.color = Color.yellow;
	}
	
	/// <summary>
	/// 科技研究完毕后的操作
	/// </summary>
	public void TechStuied()
	{
		string str;
		// A null name skips every branch and only hides the countdown label.
		if ((str = this.m_sTechName) != null)
		{
            if (str == "出农民")
            {
                
                int specialEconomyTechLevel = I_Unity2Dll.GetEconomyTechLevel(); //农民的当前等级
                int specialMaxEconomyTechLevel = I_Unity2Dll.GetMaxEconomyTechLevel(); //农民的最大等级

                // With current 2 and max 5, the farmer upgrades and reopens for the next study,
                // and the cost shown is for level 4 (current+2). With current 4, 5 equals max, so
                // it takes the last upgrade and finishes. With current 5, it finishes without
                // upgrading.
                if (specialEconomyTechLevel + 1 < specialMaxEconomyTechLevel)
                {
                    I_Unity2Dll.TechUpgrade(); //升级农民的等级
                    m_bIsStuding = false;
                    CancelInvoke("Countdown");
                    
                    LockedStateNotStudy();
                    m_uConsumeMP = I_Unity2Dll.GetEconomyTechConsume (specialEconomyTechLevel + 2);
                    _consumeLabel.text = m_uConsumeMP.ToString();
                     
                    // This shows the post-upgrade level, current+1, which matches what
                    // GetEconomyTechLevel now reports.
                    _techLevel.text = (specialEconomyTechLevel + 1).ToString();
                    _techLevel.gameObject.SetActive(true);
                    
                    _study.SetActive(true);
                }
                else
                {
                    if (specialEconomyTechLevel + 1 == specialMaxEconomyTechLevel)
                    {
                        I_Unity2Dll.TechUpgrade();
                    }

                    FinishState();
                    // Dictionary.Add throws if the name is already present, so one tech must
                    // finish only once. TechItemInit checks only that the key exists, not the
                    // stored value.
                    m_csFortLevelTechMgr.f_dicStudiedTech.Add(m_sTechName, 10);
                }
            }
            else if (str == "电池")
				{
                FinishState();
				m_csFortLevelTechMgr.f_dicStudiedTech.Add(m_sTechName, 1);
				SCR_Battery.m_csBattery.Init();
				}
			else if (str == "升级攻防")
				{
                FinishState();
				m_csFortLevelTechMgr.f_dicStudiedTech.Add(m_sTechName, 1);
				I_Unity2Dll.AddCharacterProperty();
				} 
			else if (str == "加速")
			    {
                FinishState();
				m_csFortLevelTechMgr.f_dicStudiedTech.Add(m_sTechName, 1);
				SCR_BombBtn.m_csBomb.SetBombActive (true);
				// Unlike the other finished techs, this one keeps its study button active after
				// finishing.
				_study.SetActive(true);
			    }

		}
		// Every path ends by hiding the countdown label.
		_countdownLebel.gameObject.SetActive(false);

	}
	
	/// <summary>
	/// 时间表示，从秒化为分的函数
	/// </summary>
	private string GetTime(int allsScond)
	{
		// For example, 125 gives 2 and 5, formatted "02:05", and 600 gives "10:00". Minutes are
		// not wrapped into hours, so 3600 gives "60:00".
		string str = "";
		int minute = allsScond / 60;
		int second = allsScond % 60;
		if (minute < 10)
		{
			str += "0" + minute + ":";
		}
		else
		{
			str += minute + ":";
		}

		if (second < 10)
		{
			str += "0" + second;
		}
		else
		{
			str += second;
		}
		return str;
	}
	
	/// <summary>
	/// Shows the tips.
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	/// <param name='bIsPress'>
	/// If set to <c>true</c> b is press.
	/// </param>
	private void ShowTips(GameObject go, bool bIsPress)
	{
		if (bIsPress)
		{
			// The tips object is created on the first press and then reused. Each press re-parents
			// it, places it 20 units above the slot's height and shows it; release hides it.
			if (m_tipsObj == null)
			{
				m_tipsObj = I_Unity2Dll.CreateGameObject("Tips");
				m_tipsObj.GetComponentInChildren<UILabel>().text = m_sTips;
			}
			m_tipsObj.transform.parent = this.transform;
			m_tipsObj.transform.localScale = new Vector3 (1, 1, 1);
			m_tipsObj.transform.localPosition = new Vector3 (0, this.m_fHeight+20, 0);
			m_tipsObj.SetActive(true);
		}
		else
		{
			m_tipsObj.SetActive(false);
		}
	}

	public int f_uIndex
	{
		get
		{
			return m_uIndex;
		}
		set
		{
			m_uIndex = value;
		}
	}
	
	public string f_sTechName
	{
		get
		{
			return m_sTechName;
		}
		set
		{
			m_sTechName = value;
		}
	}
	
	public int f_uTechLevel
	{
		get
		{
			return m_uTechLevel;
		}
		set
		{
			m_uTechLevel = value;
		}
	}
	
	public bool f_bIsGradual
	{
		get
		{
			return m_bIsGradual;
		}
		set
		{
			m_bIsGradual = value;
		}
	}
	
	public bool f_bShowOrHide
	{
		get
		{
			return m_bShowOrHide;
		}
		set
		{
			m_bShowOrHide = value;
		}
	}
}
