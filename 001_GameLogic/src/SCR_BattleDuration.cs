/*
 * Runs the per-second battle clock for the HUD. A battle-start event picks the starting seconds
 * from the field id and schedules a repeating TimerStart, which updates the label and fill bar,
 * reports the count to the task-goal star tracker and fires time-based outcomes. Fields whose id
 * is exactly "RestTime" pause at the half-way mark for a rest break, with fort repair and MP
 * recovery chained on delayed Invokes, until CloseRest resumes the clock. OnDie serves both as a
 * death-event handler and as the internal pause. Warning markers laid along the time bar from
 * field config are revealed later by time key or stage index.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.Scene.BattleScene.TaskGoal;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SCR_BattleDuration : MonoBehaviour
{
	public static int m_fAmountGold = 0;
	/// <summary>
	/// Set by the first instance to run Start; later instances log an error and leave it unchanged.
	/// </summary>
	private static SCR_BattleDuration ms_instance;
	public UILabel _EnemyCount;
	public Transform _PlayerMp;
	public UISprite _TimeSp;
	public GameObject _CloseRestBtn;
	/// <summary>
	/// Filled by InitWarnImg. This dictionary and m_dicWarnCross are keyed by the config time key,
	/// while m_dicWarnNum and m_dicWarnCurImg use a 1-based order index. ShowWarnImg removes
	/// entries from this one as they fire.
	/// </summary>
	private Dictionary<float, GameObject> m_dictWarnImg;
	private Dictionary<float, GameObject> m_dicWarnCross;
	private Dictionary<int, GameObject> m_dicWarnNum;
	private Dictionary<int, string> m_dicWarnCurImg;
	private UILabel m_uiLabel;
	private TweenScale m_tweenScale;
	private SCR_RestTime m_scrRestTime;
	private int m_fCountDex;
	/// <summary>
	/// Seconds left on the logical clock. It drives the rest, lose-star and end-of-time checks and
	/// is the value passed to RetTimeCount.
	/// </summary>
	private int m_uTimer;
	private int m_uAddSoldierTime;
	private int m_uLoseStarTime;
	private int m_uBattleTime;
	private int m_uAddSpeed;
	/// <summary>
	/// Seconds shown on the label and fill bar. Where SetTimeType leaves it alone, it starts at
	/// m_uLoseStarTime while m_uTimer starts at the battle time. It therefore reaches zero exactly
	/// when m_uTimer equals m_uBattleTime - m_uLoseStarTime, for example at 60 with 180 and 120.
	/// </summary>
	private int m_uShowTime;
	/// <summary>
	/// Guards StartCountdown so that repeated battle-start events don't schedule a second tick.
	/// </summary>
	private bool m_bIsStart;
	private bool m_bAddTime;
	/// <summary>
	/// True only when the field id equals "RestTime". It enables the half-time rest in TimerStart
	/// and selects the battle-time branch in SetTimeType.
	/// </summary>
	private bool m_bCanSetRest;
	private bool m_bLostTime;
	private string m_sFieldType;
	private GameObject m_goDynamicTime;
	private GameObject m_showSecondLabel;
	private GameObject m_goCross;
	private GameObject m_goWarnImg;
	/// <summary>
	/// Seconds left in the next-wave tip, decremented by ShowSecondForNextWave.
	/// </summary>
	private int m_uNextWaveSecond;
	/// <summary>
	/// Holds the PvP result across the 2-second delay before PVPTimeGameOver awards it.
	/// </summary>
	private bool m_bIsGameWin;
	public int UTimer
	{
		get
		{
			return this.m_uTimer;
		}
		set
		{
			this.m_uTimer = value;
		}
	}
	public bool f_bLostTime
	{
		get
		{
			return this.m_bLostTime;
		}
	}
	public static SCR_BattleDuration f_instance
	{
		get
		{
			return SCR_BattleDuration.ms_instance;
		}
	}
	public Dictionary<int, GameObject> f_dicWarnNum
	{
		get
		{
			return this.m_dicWarnNum;
		}
	}
	public Dictionary<float, GameObject> f_dicWarnCross
	{
		get
		{
			return this.m_dicWarnCross;
		}
	}
	public Dictionary<float, GameObject> f_dictWarnImg
	{
		get
		{
			return this.m_dictWarnImg;
		}
	}
	public int f_fCountDex
	{
		get
		{
			return this.m_fCountDex;
		}
		set
		{
			this.m_fCountDex = value;
		}
	}
	/// <summary>
	/// Reads the lose-star and battle durations from battle config so that SetTimeType and
	/// InitWarnImg can use them. The rest guide registered here is unregistered in OnDestroy.
	/// </summary>
	private void Awake()
	{
		this.m_fCountDex = 0;
		this.m_bLostTime = false;
		SCR_GuideMgr.RegisterGuide("中场休息", new GuideDelegate(this.DoGuideRestTime));
		this.m_uLoseStarTime = CSBattleValueCfg.GetData("时间星丢失时间").num;
		this.m_uShowTime = this.m_uLoseStarTime;
		this.m_uBattleTime = CSBattleValueCfg.GetData("战斗时间").num;
		this.m_uAddSpeed = CSBattleValueCfg.GetData("中场休息增加速度").num;
	}
	/// <summary>
	/// Setting timeScale to 0 also freezes the scaled-time Invoke tick, so the clock stops while
	/// the guide window is open.
	/// </summary>
	private void DoGuideRestTime(string sGuideName)
	{
		Time.timeScale = 0f;
		GameLogic.Framework.I_Unity2Dll.ShowCommunicationWnd(sGuideName);
	}
	/// <summary>
	/// Subscribes to the battle-start and death events even when it is not the singleton; OnDestroy
	/// removes both handlers.
	/// </summary>
	private void Start()
	{
		if (SCR_BattleDuration.ms_instance == null)
		{
			SCR_BattleDuration.ms_instance = this;
		}
		else
		{
			Debug.LogError("已拥有此实例");
		}
		SCR_Dll2Unity.OnBattleStartEvent += new SCR_Dll2Unity.OnBattleStartDelegate(this.StartCountdown);
		SCR_Dll2Unity.OnDieEvent += new SCR_Dll2Unity.OnDieDelegate(this.OnDie);
		this.m_uiLabel = base.GetComponent<UILabel>();
		this.m_tweenScale = base.GetComponent<TweenScale>();
		this.m_tweenScale.enabled = false;
		this.m_sFieldType = GameLogic.Scene.CSSceneMgr.f_sCurFieldId;
		this.m_uAddSoldierTime = CSActivitiesValueCfg.GetData("限时杀敌出兵间隔").num;
		// This is an exact match, unlike the Contains checks used for the other field types.
		if (this.m_sFieldType == "RestTime")
		{
			this.m_bCanSetRest = true;
		}
		if(m_sFieldType.Contains("FightGoldHill"))
		{
			m_fAmountGold = 0;
		}
	}
	private void Update()
	{
	}
	public void SetEnemyCount(int uEnemyCount)
	{
		this._EnemyCount.text = uEnemyCount.ToString();
	}
	/// <summary>
	/// SetTimeType runs on every battle-start event and so resets the clock each time. The rest of
	/// the setup is guarded to run once.
	/// </summary>
	private void StartCountdown()
	{
		this.SetTimeType();
		if (!this.m_bIsStart)
		{
			this.m_bIsStart = true;
			string sCurFieldId =GameLogic.Scene.CSSceneMgr.f_sCurFieldId;
			// While the hero guide is open the tick is not scheduled here; StartTimeRepeat starts
			// it later.
			if (!SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
			{
				base.InvokeRepeating("TimerStart", 1f, 1f);
			}
			this.InitWarnImg();
			this._TimeSp.transform.parent.gameObject.SetActive(true);
			this.m_uiLabel.text = this.GetTime(this.m_uShowTime);
			if (CSTaskGoalStar.f_instance != null)
			{
				CSTaskGoalStar.f_instance.RetTimeCount(this.m_uTimer);
			}
		}
	}
	/// <summary>
	/// Starts the one-second tick. Calling it while a tick is already scheduled adds a second
	/// repeating invoke.
	/// </summary>
	public void StartTimeRepeat()
	{
		base.InvokeRepeating("TimerStart", 1f, 1f);
	}
	/// <summary>
	/// Picks the first matching rule, and order matters because most rules use Contains. For
	/// example, an id containing both "pvp" and "普通" gets the pvp time. Only the threeMinutes,
	/// FightGoldHill, NewGamingType and houseTest branches also set m_uShowTime.
	/// </summary>
	private void SetTimeType()
	{
		this.m_bAddTime = false;
		if (this.m_sFieldType.Contains("threeMinutes"))
		{
			this.m_uTimer = CSActivitiesValueCfg.GetData("threeMinutes").num;
			this.m_uShowTime= CSActivitiesValueCfg.GetData("threeMinutes").num;
		}
		else if (this.m_bCanSetRest)
		{
			this.m_uTimer = this.m_uBattleTime;
		}
		else if (this.m_sFieldType.Contains("FightGoldHill"))
		{
			this.m_uTimer = CSActivitiesValueCfg.GetData("FightGoldHill").num;
			this.m_uShowTime = CSActivitiesValueCfg.GetData("FightGoldHill").num;
		}
		else if (this.m_sFieldType.Contains("NewGamingType"))
		{
			this.m_uTimer = CSActivitiesValueCfg.GetData("NewGamingType").num;
			this.m_uShowTime = CSActivitiesValueCfg.GetData("NewGamingType").num;
		}
		else if (this.m_sFieldType.Contains("houseTest"))
		{
			this.m_uTimer = 180;
			this.m_uShowTime = this.m_uTimer;
		}else if (this.m_sFieldType.Contains("pvp"))
		{
			this.m_uTimer = (int)CSPVPValueCfg.GetData("战斗时间").f_fPVPValue;
		}
		else if (this.m_sFieldType.Contains("普通") || this.m_sFieldType.Contains("精英"))
		{
			this.m_uTimer = this.m_uBattleTime;
		}
		else
		{
			this.m_uTimer = 180;
		}
	}
	/// <summary>
	/// Ends the rest break and resumes the clock. Fields containing "FightThreeHeadsDragon" also
	/// spawn the wave after the current waveCount.
	/// </summary>
	public void CloseRest()
	{
		this.ResetRestState();
		base.InvokeRepeating("TimerStart", 1f, 1f);
		if (this.m_sFieldType.Contains("FightThreeHeadsDragon"))
		{
			int waveId = CSFightThreeDragon._instace.waveCount + 1;
			CSFightThreeDragon._instace.CreateWaveSoldiers(waveId);
		}
		if (CSTaskGoalStar.f_instance != null)
		{
			CSTaskGoalStar.f_instance.RetTimeCount(this.m_uTimer);
		}
	}
	/// <summary>
	/// Undoes the rest-start steps taken in TimerStart but does not restart the clock; CloseRest
	/// does that.
	/// </summary>
	public void ResetRestState()
	{
		this.RemoveFortRepair();
		CSBattleMgr.f_instance.f_bCanRestMove = false;
		CSBattleMgr.f_instance.f_bIsRestTime = false;
		CSBattleMgr.f_instance.SetRest(false, true, true);
		CSBattleMgr.f_instance.SetRestSp(false);
		this._CloseRestBtn.SetActive(false);
		SCR_ArmsBtnMgr.InstancePlayer.ResetAllArmBtnBuildCount();
		SCR_ArmsBtnCDMgr._PlayerInstance.RestSetArmCD(false);
		SCR_ArmsBtnMgr.InstancePlayer.SetRestTipActive(false);
		SCR_SkillBtnMgr.ms_Instance.SetActiveTrue();
	}
	/// <summary>
	/// Runs once per second through InvokeRepeating, so it pauses whenever Time.timeScale is 0.
	/// </summary>
	public void TimerStart()
	{
		if (!this.m_bAddTime)
		{
			this.m_uTimer--;
			this.m_uShowTime--;
		}
		else
		{
			this.m_uTimer++;
			this.m_uShowTime++;
		}
		string time = this.GetTime(this.m_uShowTime);
		this.m_uiLabel.text = time;
		// The fill is show time over lose-star time; for example, 90 of 180 seconds gives 0.5.
		this._TimeSp.fillAmount = (float)this.m_uShowTime / (float)this.m_uLoseStarTime;
		// Seconds until half-time, computed with integer halving. With a 180-second battle, the
		// rest prefab appears at m_uTimer 95 (value 5) and the break starts at 90 (value 0).
		int restCountdown = this.m_uTimer - this.m_uBattleTime / 2;
		if (this.m_bCanSetRest && restCountdown <= 5 && restCountdown >= 0)
		{
			// The prefab is created only on the tick where the countdown is exactly 5. The zero
			// branch destroys it, so that branch relies on the clock having passed through 5.
			if (this.m_uTimer - this.m_uBattleTime / 2 == 5)
			{
				GameObject goRest = CSPrefabMgr.CreateGameObject("Rest");
				this.m_scrRestTime = goRest.GetComponent<SCR_RestTime>();
			}
			if (restCountdown == 0)
			{
				I_Unity2Dll.ResetClientDataInfo("已完成指引");
				SCR_GuideMgr.TriggerEvent("中场触发休息");
				CSBattleMgr.f_instance.SetRest(true, false, true);
				CSBattleMgr.f_instance.f_bIsRestTime = true;
				CSBattleMgr.f_instance.f_bCanRestMove = true;
				SCR_ArmsBtnMgr.InstancePlayer.ResetAllArmBtnBuildCount();
				SCR_ArmsBtnCDMgr._PlayerInstance.RestSetArmCD(true);
				SCR_ArmsBtnMgr.InstancePlayer.SetRestTipActive(true);
				SCR_SkillBtnMgr.ms_Instance.SetActiveFalse();
				this._CloseRestBtn.SetActive(true);
				UnityEngine.Object.Destroy(this.m_scrRestTime.gameObject);
				this.m_scrRestTime = null;
				this.OnDie();
				base.Invoke("PlayFortRepair", 1f);
			}
			// At zero the prefab has just been destroyed and cleared, so only the values 5 down to
			// 1 are written.
			if (this.m_scrRestTime != null)
			{
				this.m_scrRestTime._RestTime.text = restCountdown.ToString();
			}
		}
		// Runs after the rest handling, so a tick that reaches zero can still end the battle.
		this.ActivitiesCheck();
		if (CSTaskGoalStar.f_instance != null)
		{
			CSTaskGoalStar.f_instance.RetTimeCount(this.m_uTimer);
		}
	}
	/// <summary>
	/// Stops soldier AI and the clock and marks the battle over before awarding. In a won PvP with
	/// units on the field, each CSCharacter celebrates, leaves the floor list and is flagged, and
	/// the award waits 2 seconds.
	/// </summary>
	public void TimeGameOver(bool bIsWin)
	{
		CSBattleMgr.f_instance.GameOverStopSoliderAI(false);
		this.OnDie();
		CSBattleMgr.f_instance.f_bGameOver = true;
		if (GameLogic.Scene.CSSceneMgr.f_sCurFieldId.Contains("pvp"))
		{
			this.m_bIsGameWin = bIsWin;
			List<GameLogic.Fight.Sufferer.CSBaseSufferer> floorMembers = CSBattleMgr.f_instance.f_playerTeam.f_lstFloorMembers;
			if (floorMembers.Count > 0 && this.m_bIsGameWin)
			{
				for (int i = 0; i < floorMembers.Count; i++)
				{
					GameLogic.ConcretEntity.Character.CSCharacter character = floorMembers[i] as GameLogic.ConcretEntity.Character.CSCharacter;
					if (character != null)
					{
						character.DoActionState(GameLogic.ConcretEntity.Character.EActionState.eAs_Celebrate, true);
						floorMembers.RemoveAt(i);
						// Steps back so the element that shifts into slot i after RemoveAt isn't
						// skipped. Entries that are not CSCharacter stay in the list.
						i--;
						character.f_bIsGameOver = true;
					}
				}
				base.Invoke("PVPTimeGameOver", 2f);
			}
			else
			{
				GameLogic.Fb.CSFbItemAward.FbWinAward(bIsWin);
			}
		}
		else
		{
			GameLogic.Fb.CSFbItemAward.FbWinAward(bIsWin);
		}
	}
	private void PVPTimeGameOver()
	{
		GameLogic.Fb.CSFbItemAward.FbWinAward(this.m_bIsGameWin);
	}
	/// <summary>
	/// At zero, threeMinutes fields end as a win and FightGoldHill fields as a loss. Other fields
	/// that are not already over stop the clock and destroy the player's fort. If the battle and
	/// lose-star times are equal, the zero branch takes precedence and m_bLostTime is not set.
	/// </summary>
	private void ActivitiesCheck()
	{
		if (this.m_uTimer == 0)
		{
			if (this.m_sFieldType.Contains("threeMinutes"))
			{
				this.TimeGameOver(true);
				return;
			}
			if (m_sFieldType.Contains("FightGoldHill"))
			{
				this.TimeGameOver(false);
				return;
			}
			if (!CSBattleMgr.f_instance.f_bGameOver)
			{
				this.OnDie();
				CSBattleMgr.f_instance.f_playerTeam.f_fort.Death(Vector3.zero, Vector3.zero, true, true, false, null);
				return;
			}
		}
		else if (this.m_uTimer == this.m_uBattleTime - this.m_uLoseStarTime)
		{
			if (this.m_sFieldType.Contains("普通") || this.m_sFieldType.Contains("精英"))
			{
				CSStarCrack.StarCrack(I_StaticTextCfg.GetStaticText(10015));
			}
			this.m_bLostTime = true;
		}
	}
	/// <summary>
	/// Starts repair on whichever forts exist, then schedules AddMp after the configured repair
	/// seconds.
	/// </summary>
	private void PlayFortRepair()
	{
		GameLogic.ConcretEntity.Building.Fort.CSFort fort = CSBattleMgr.f_instance.f_playerTeam.f_fort;
		if (fort != null)
		{
			fort.PlayFortRepair();
		}
		fort = CSBattleMgr.f_instance.f_enemyTeam.f_fort;
		if (fort != null)
		{
			fort.PlayFortRepair();
		}
		float f_fNum = CSBattleValueCfg.GetData("中场休息修理时间").f_fNum;
		base.Invoke("AddMp", f_fNum);
	}
	private void AddMp()
	{
		this.RestRecoverMP();
		this.ReadyRemoveRestSoldier();
	}
	private void RestRecoverMP()
	{
		// The recovered amount is the base rest MP plus its modifier.
		int addMp = CSBattleMgr.f_instance.f_uRestAddMp + CSBattleMgr.f_instance.f_uRestAddMpChange;
		CSBattleMgr.f_instance.RecoverMP(addMp);
	}
	private void ReadyRemoveRestSoldier()
	{
		GameLogic.ConcretEntity.Building.Fort.CSFort fort = CSBattleMgr.f_instance.f_playerTeam.f_fort;
		if (fort != null)
		{
			fort.ReadyRemoveRestSoldier();
		}
		fort = CSBattleMgr.f_instance.f_enemyTeam.f_fort;
		if (fort != null)
		{
			fort.ReadyRemoveRestSoldier();
		}
	}
	/// <summary>
	/// Called from ResetRestState, so ending a break stops repair on both forts.
	/// </summary>
	private void RemoveFortRepair()
	{
		GameLogic.ConcretEntity.Building.Fort.CSFort fort = CSBattleMgr.f_instance.f_playerTeam.f_fort;
		if (fort != null)
		{
			fort.RemoveFortRepair();
		}
		fort = CSBattleMgr.f_instance.f_enemyTeam.f_fort;
		if (fort != null)
		{
			fort.RemoveFortRepair();
		}
	}
	/// <summary>
	/// Formats seconds as zero-padded mm:ss. For example, 125 gives "02:05", 600 gives "10:00",
	/// 6000 gives "100:00", and zero or negative gives "00:00".
	/// </summary>
	private string GetTime(int allsScond)
	{
		string sTime = "";
		if (allsScond <= 0)
		{
			return "00:00";
		}
		int minutes = allsScond / 60;
		int seconds = allsScond % 60;
		if (minutes < 10)
		{
			sTime = sTime + "0" + minutes + ":";
		}
		else
		{
			sTime += minutes + ":";
		}
		if (seconds < 10)
		{
			sTime = sTime + "0" + seconds;
		}
		else
		{
			sTime += seconds;
		}
		return sTime;
	}
	/// <summary>
	/// Enters rest mode like TimerStart's zero branch, but keeps the close button hidden and skips
	/// fort repair.
	/// </summary>
	public void TriggerHalfTime()
	{
		CSBattleMgr.f_instance.SetRest(true, false, true);
		CSBattleMgr.f_instance.f_bIsRestTime = true;
		CSBattleMgr.f_instance.f_bCanRestMove = true;
		SCR_ArmsBtnMgr.InstancePlayer.ResetAllArmBtnBuildCount();
		SCR_ArmsBtnCDMgr._PlayerInstance.RestSetArmCD(true);
		SCR_ArmsBtnMgr.InstancePlayer.SetRestTipActive(true);
		SCR_SkillBtnMgr.ms_Instance.SetActiveFalse();
		this._CloseRestBtn.SetActive(false);
		this.OnDie();
	}
	/// <summary>
	/// Shows a 10-second next-wave tip and calls CloseRest when it ends, which resumes the clock.
	/// </summary>
	public void StartShowSecondForNextWave()
	{
		this.m_uNextWaveSecond = 10;
		this.m_showSecondLabel = CSPrefabMgr.CreateGameObject("NextWaveTip");
		this.ShowSecondForNextWave();
		base.Invoke("CloseRest", 10f);
	}
	/// <summary>
	/// Displays 10 down to 1, one second apart. After 1 is shown the counter hits 0 and the tip is
	/// destroyed a second later, matching the 10-second CloseRest.
	/// </summary>
	private void ShowSecondForNextWave()
	{
		UILabel labelSecond = this.m_showSecondLabel.transform.GetChild(0).transform.GetChild(0).GetComponent<UILabel>();
		labelSecond.text = this.m_uNextWaveSecond.ToString();
		this.m_uNextWaveSecond--;
		if (this.m_uNextWaveSecond > 0)
		{
			Invoke("ShowSecondForNextWave", 1f);
		}
		else
		{
			UnityEngine.Object.Destroy(this.m_showSecondLabel, 1f);
		}
	}
	/// <summary>
	/// Places one warning sprite and one hidden cross per configured time key. A null config leaves
	/// the dictionaries null, which ShowWarnImg checks for.
	/// </summary>
	private void InitWarnImg()
	{
		Dictionary<float, string> soliderWarnImg = CSMatchMpRefreshSoliderCfg.GetSoliderWarnImg(GameLogic.Scene.CSSceneMgr.f_sCurFieldId);
		float barWidth = 564f;
		// 564 is the bar width in local units, and unitWidth converts seconds to units; for
		// example, 564/120 gives 4.7.
		float unitWidth = barWidth / (float)this.m_uLoseStarTime;
		if (soliderWarnImg != null)
		{
			this.m_dictWarnImg = new Dictionary<float, GameObject>();
			this.m_dicWarnCross = new Dictionary<float, GameObject>();
			this.m_dicWarnNum = new Dictionary<int, GameObject>();
			this.m_dicWarnCurImg = new Dictionary<int, string>();
			int index = 0;
			foreach (KeyValuePair<float, string> pairWarn in soliderWarnImg)
			{
				float key = pairWarn.Key;
				string sSpriteName = pairWarn.Value;
				// Both branches yield m_uLoseStarTime/2 - key. With 120 seconds, key 30 lands at
				// +141 and key 90 at -141.
				float offsetTime = key - (float)this.m_uLoseStarTime / 2f;
				float offsetX = 0f;
				if (offsetTime > 0f)
				{
					offsetTime = -offsetTime;
				}
				else
				{
					offsetTime = (float)this.m_uLoseStarTime / 2f - key;
				}
				offsetX = offsetTime * unitWidth;
				GameObject goWarn = CSPrefabMgr.CreateGameObject("RefreshArmWarn");
				UISprite spriteWarn = goWarn.GetComponentInChildren<UISprite>();
				spriteWarn.spriteName = sSpriteName;
				goWarn.transform.parent = this._TimeSp.gameObject.transform;
				goWarn.transform.localPosition = Vector3.zero + Vector3.right * offsetX;
				goWarn.transform.localScale = Vector3.one;
				this.m_dictWarnImg[key] = goWarn;
				// Incremented before use, so indexes start at 1 and follow the config dictionary's
				// enumeration order.
				index++;
				this.m_dicWarnCurImg[index] = sSpriteName;
				GameObject goCross = CSPrefabMgr.CreateGameObject("RefreshArmCross");
				goCross.transform.parent = this._TimeSp.gameObject.transform;
				goCross.transform.localPosition = Vector3.zero + Vector3.right * offsetX;
				goCross.transform.localScale = Vector3.one;
				goCross.SetActive(false);
				this.m_dicWarnCross[key] = goCross;
				this.m_dicWarnNum[index] = goCross;
			}
		}
	}
	/// <summary>
	/// Needs an exact float key match. The entry is removed once its warning starts, so each marker
	/// fires only once.
	/// </summary>
	public void ShowWarnImg(float fTime, RefreshWarnCallBack callback)
	{
		if (this.m_dictWarnImg == null)
		{
			return;
		}
		if (this.m_dictWarnImg.ContainsKey(fTime))
		{
			GameObject goWarn = this.m_dictWarnImg[fTime];
			SCR_RefreshSoliderWarnShow warnShow = goWarn.AddComponent<SCR_RefreshSoliderWarnShow>();
			warnShow.StartShowWarn(callback);
			this.m_dictWarnImg.Remove(fTime);
		}
	}
	/// <summary>
	/// CountDex is the 1-based index built by InitWarnImg. The new sprite sits over that stage's
	/// cross, and both appear after 0.5 seconds via CurStage.
	/// </summary>
	public void ShowCurStage(int CountDex)
	{
		GameObject goWarn = CSPrefabMgr.CreateGameObject("RefreshArmWarn");
		UISprite spriteWarn = goWarn.GetComponentInChildren<UISprite>();
		spriteWarn.spriteName = this.m_dicWarnCurImg[CountDex];
		goWarn.SetActive(false);
		goWarn.transform.parent = this._TimeSp.gameObject.transform;
		goWarn.transform.localPosition = this.m_dicWarnNum[CountDex].transform.localPosition;
		goWarn.transform.localScale = Vector3.one;
		this.m_goCross = this.m_dicWarnNum[CountDex];
		this.m_goWarnImg = goWarn;
		Invoke("CurStage", 0.5f);
	}
	/// <summary>
	/// Reveals the cross and sprite that ShowCurStage stored most recently.
	/// </summary>
	public void CurStage()
	{
		this.m_goCross.SetActive(true);
		this.m_goWarnImg.SetActive(true);
	}
	/// <summary>
	/// Enters rest mode without touching arm cooldowns or the close button, and stops the clock.
	/// </summary>
	public void PVPRest()
	{
		CSBattleMgr.f_instance.SetRest(true, false, true);
		CSBattleMgr.f_instance.f_bIsRestTime = true;
		CSBattleMgr.f_instance.f_bCanRestMove = true;
		SCR_ArmsBtnMgr.InstancePlayer.ResetAllArmBtnBuildCount();
		SCR_SkillBtnMgr.ms_Instance.SetActiveFalse();
		this.OnDie();
	}
	/// <summary>
	/// Reverses PVPRest and restarts the one-second tick.
	/// </summary>
	public void StopPVPRest()
	{
		CSBattleMgr.f_instance.f_bCanRestMove = false;
		CSBattleMgr.f_instance.f_bIsRestTime = false;
		CSBattleMgr.f_instance.SetRest(false, true, true);
		CSBattleMgr.f_instance.SetRestSp(false);
		SCR_ArmsBtnMgr.InstancePlayer.ResetAllArmBtnBuildCount();
		SCR_SkillBtnMgr.ms_Instance.SetActiveTrue();
		base.InvokeRepeating("TimerStart", 1f, 1f);
	}
	/// <summary>
	/// Only cancels the tick, so any of the InvokeRepeating calls can resume the clock.
	/// </summary>
	private void OnDie()
	{
		base.CancelInvoke("TimerStart");
	}
	/// <summary>
	/// Delegates built from the same instance method compare equal, so removing a newly created
	/// delegate detaches the handler added in Start.
	/// </summary>
	private void OnDestroy()
	{
		SCR_Dll2Unity.OnDieEvent -= new SCR_Dll2Unity.OnDieDelegate(this.OnDie);
		SCR_Dll2Unity.OnBattleStartEvent -= new SCR_Dll2Unity.OnBattleStartDelegate(this.StartCountdown);
		SCR_GuideMgr.UnRegisterGuide("中场休息");
	}
	/// <summary>
	/// Allows one effect at a time. A destroyed object tests false, so a new one can be created 1.5
	/// seconds after the previous one.
	/// </summary>
	public void CreateDynamicTime()
	{
		if (this.m_goDynamicTime)
		{
			return;
		}
		this.m_goDynamicTime = CSPrefabMgr.CreateGameObject("Time");
		this.m_goDynamicTime.transform.parent = base.transform;
		this.m_goDynamicTime.transform.localPosition = Vector3.zero;
		this.m_goDynamicTime.transform.localScale = Vector3.one;
		UnityEngine.Object.Destroy(this.m_goDynamicTime, 1.5f);
	}
}
