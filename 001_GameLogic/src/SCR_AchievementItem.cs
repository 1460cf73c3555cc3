/*
 * Shows one achievement row and lets the player claim its reward. The caller sets
 * f_sAchievementName, f_bIsCanReceive, f_fStartPosX, f_fEndPosX and f_uIndex first, then calls
 * Init. Init reads the achievement and reward config, looks up progress in CSAchievementMgr's
 * static dictionaries, and builds the reward items. When an entry animation is requested, Update
 * slides the row from its start X to its end X. Rows with a lower index start earlier, and the row
 * that finishes last re-enables dragging of the scroll view.
 */
using UnityEngine;
using System.Collections.Generic;



using GameLogic.Config.Achievement;
using GameLogic.Achievement;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Rpc;
/// <summary>
/// 挂载到PRE_AchievementItem预设上
/// </summary>
public class SCR_AchievementItem : MonoBehaviour
{


	/// <summary>
	/// 成就的图标
	/// </summary>
	public UISprite _icon;

	/// <summary>
	/// 成就的名称
	/// </summary>
	public UILabel _name;

	/// <summary>
	/// 成就的进度
	/// </summary>
	public UILabel _plan;

	/// <summary>
	/// 成就的奖励
	/// </summary>
	public UIGrid _rewardGrid;

	/// <summary>
	/// 点击领取成就奖励的按钮
	/// </summary>
	public GameObject _getBtn;



	/// <summary>
	/// 成就的名称
	/// </summary>
	private string m_sAchievementName;

	/// <summary>
	/// 是否可以领取奖励
	/// </summary>
	private bool m_bIsCanReceive;

	
	/// <summary>
	/// Type key from the config, used to look up this achievement's progress in CSAchievementMgr.
	/// </summary>
	private string m_sAchievementType;

	private float m_fStartPosX;
	
	private float m_fEndPosX;

	
	private bool m_bIsShowEnterAni;
	
	private float m_fEnterSpeed;

	/// <summary>
	/// Stagger slot, set through f_uIndex. It delays this row's slide by index * 0.2 seconds.
	/// </summary>
	private float m_uIndex;


	private float m_fTimeCount;


	private UIDragScrollView m_uiDragScrollView;

	private bool m_bIsClickGetBtn;
	
	void Start()
	{
		UIEventListener.Get(_getBtn).onClick = OnClickGetBtn;
	}
	

	/// <summary>
	/// Needs f_sAchievementName to be set first. Every config read below uses it as the key.
	/// </summary>
	public void Init(bool bIsShowEnterAni)
	{
		_icon.spriteName = CSAchievementCfg.GetData(m_sAchievementName).f_sNormalSprite;
		
		_name.text = m_sAchievementName;
		
		string s = CSAchievementCfg.GetData(m_sAchievementName).f_sAchievementType;
		
		m_sAchievementType = CSAchievementCfg.GetData(m_sAchievementName).f_sAchievementType;

		List<int>  list = CSAchievementCfg.GetData(m_sAchievementName).f_lstMaxValue;

		

		// With one max value, progress comes from the single-key dictionary. For example, a max
		// list {10} with a stored 4 shows "4/10". A type with no stored value shows 0.
		if (list.Count == 1)
		{

			//没有此成就的信息时，默认为0
			int j = 0;
			if (CSAchievementMgr.ms_dicOneValueType == null || !CSAchievementMgr.ms_dicOneValueType.ContainsKey(m_sAchievementType))
			{
				j = 0;
			}
			else
			{
				j = CSAchievementMgr.ms_dicOneValueType[m_sAchievementType];
			}
			_plan.text = j + "/" + list[0];
		}
		else
		{
			int uValue = 0;
			
			// With two values, list[0] is the inner key and list[1] is the target. For example,
			// {5, 20} with 7 stored under key 5 shows "7/20". A missing dictionary, type or inner
			// key each counts as 0.
			if (CSAchievementMgr.ms_dicTwoValeType == null || !CSAchievementMgr.ms_dicTwoValeType.ContainsKey(m_sAchievementType) || !CSAchievementMgr.ms_dicTwoValeType[m_sAchievementType].ContainsKey(list[0]))
			{
				uValue = 0;
			}
			else
			{
				uValue = CSAchievementMgr.ms_dicTwoValeType[m_sAchievementType][list[0]];
			}
			
			_plan.text = uValue + "/" + list[1];

		}

		//加载成就的奖励物品
		List<CSAchievementRewardCfg> lstReward = CSAchievementRewardCfg.GetData(m_sAchievementName);

		// Spawns one award prefab per reward config entry under the grid. Position and scale are
		// reset so the grid's layout decides where each one sits.
		for (int i = 0 ; i < lstReward.Count ; i++)
		{
			GameObject go = CSPrefabMgr.CreateGameObject("AchievementAwardItem");
			go.transform.parent = _rewardGrid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;

			SCR_MemoAwardItem awarditem = go.GetComponent<SCR_MemoAwardItem>();
			if(awarditem != null)
			{
				awarditem.Init(lstReward[i].f_sRewardItemName, lstReward[i].f_uRewardItemNum, GameLogic.Config.CSBaseScaleValueCfg.GetData("成就奖励物品显示").f_fItemScale);
			}
			else
			{
				Debug.Log("PRE_AchievementAwardItem预设上缺少脚本[SCR_MemoAwardItem]");
			}
		}
		
		// Makes the grid lay out the newly added reward items.
		_rewardGrid.repositionNow = true;
		_getBtn.SetActive(m_bIsCanReceive);

		if(bIsShowEnterAni)
		{
			// Speed chosen so the slide takes 0.3 seconds. For example, start 600 and end 0 gives
			// 2000 units per second. Dragging is switched off so the scroll view cannot move while
			// the row slides.
			m_fEnterSpeed = (m_fStartPosX - m_fEndPosX) / 0.3f;
			m_uiDragScrollView = this.GetComponent<UIDragScrollView>();
			m_uiDragScrollView.enabled = false;
			m_bIsShowEnterAni = true;
		}
	}



	/// <summary>
	/// 点击领取成就奖励按钮的回调函数
	/// </summary>
	/// <param name="go">被点击的按钮</param>
	public void OnClickGetBtn(GameObject go = null)
	{
		CSAudioMgr.PlaySound("点击界面正确响应");

		// Exposed through f_bIsClickGetBtn so other code can tell whether this row's claim button
		// was pressed.
		m_bIsClickGetBtn = true;
		CSGac2GasShellCall.UpdateAchievement(m_sAchievementName);


		// Only the "加成就" guide step reacts here: the guide is closed out and the achievement
		// scroll is locked. During any other guide the click just sends the claim.
		switch (SCR_GuideMgr.m_sCurGuide)
		{
			case "加成就":
			{
				SCR_GuideMgr.DestroyGuideMark();

				SCR_GuideMgr.CanFinishGuide();

				SCR_GuideMgr.FinishedGuide();

				SCR_AchievementMgr.f_instance.LockAchievementScroll(true);


				break;

			}
			default:
			{
				return;
			}
		}

		

	}

	private void Update()
	{
		if (m_bIsShowEnterAni)
		{
			// Rows with index 3 or lower wait index * 0.2 seconds: index 0 moves at once, and
			// index 2 waits 0.4 seconds. The time counter keeps growing, so once reached the row
			// moves every frame. Higher indexes move at once.
			if (m_uIndex <= 3)
			{
				m_fTimeCount += Time.deltaTime;
				if (m_fTimeCount >= (m_uIndex * 0.2f))
				{
					EnterAni();
				}
			}
			else
			{
				EnterAni();
			}

		}
	}

	private void EnterAni()
	{
		Vector3 v3 = this.transform.localPosition;
		// Moves left each frame by speed times frame time, so the slide speed does not depend on
		// frame rate.
		v3.x -= m_fEnterSpeed * Time.deltaTime;
		// Clamps to the end position and stops. The item with index 3, or the last one when there
		// are fewer cards, stops last and re-enables scroll dragging.
		if (v3.x < m_fEndPosX)
		{
			this.transform.localPosition = new Vector3(m_fEndPosX, this.transform.localPosition.y, this.transform.localPosition.z);
			m_bIsShowEnterAni = false;

			if (m_uIndex == Mathf.Min(3, this.transform.parent.childCount - 1) && (SCR_AchievementMgr.f_instance != null))
			{
				SCR_AchievementMgr.f_instance.DragScrollViewEnabled();
			}
		}
		else
		{
			this.transform.localPosition = v3;
		}

	}


	#region 属性

	/// <summary>
	/// Read by Init as the config key, so it must be set before Init runs.
	/// </summary>
	public string f_sAchievementName
	{
		get{
			return m_sAchievementName;
		}
		
		set{
			m_sAchievementName = value;
		}
	}

	public bool f_bIsCanReceive
	{
		get{
			return m_bIsCanReceive;
		}
		
		set{
			m_bIsCanReceive = value;
		}
	}
	
	
	

	public float f_fStartPosX
	{
		set{
			m_fStartPosX = value;
		}
	}

	public float f_fEndPosX
	{
		set{
			m_fEndPosX = value;
		}
	}

	public int f_uIndex
	{
		set{
			m_uIndex = value;
		}
	}

	public bool f_bIsClickGetBtn
	{
		get{
			return m_bIsClickGetBtn;
		}
	}
	#endregion
}
