/*
 * Drives the end-of-battle result window: star rating, item awards, a casualty tally of enemy
 * cards, and a separate PVP score panel. SucceedLabelAni decides which of three stars were earned
 * and sets their fly-in vectors. ShowAccountWnd then starts the stars, which Update moves each
 * frame, and optionally a row-by-row casualty reveal driven by Invoke chains. Once the account
 * flag is up and every star has landed, Update starts the award phase, and DoAwardBegin counts
 * each item's number upward. A background click snaps every running phase to its final state,
 * while Update does nothing when bIsPVP is set.
 */
using GameLogic;
using GameLogic.Config;
using GameLogic.Fb;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SCR_GameWinWnd : MonoBehaviour
{
	public GameObject _goAccountWnd;
	public GameObject _goStarWin;
	public GameObject _goStarHp;
	public GameObject _goStarTime;

	public GameObject _goStarWinAni;
	public GameObject _goStarHpAni;
	public GameObject _goStarTimeAni;
	public GameObject _goDeathPanel;
	public GameObject _AniWin;
	public GameObject _AniFail;
	public GameObject _goClickBg;
	public GameObject _goEliteExtraAward;
	public GameObject _PVP;
    public UISprite _LevelSp;
    public UISprite _ScoreBarGreen;
    public UISprite _ScoreBarYellow;
    public UISprite _ScoreBarRed;
    public UILabel _PVPPos;
    public UILabel _FloorLabel;
    public UILabel _TopLabel;
    public UILabel _ScoreValue;
    public UILabel _ScoreChangeValue;
    public UILabel _ScoreBefore;

    /// <summary>
    /// Death sprite keys from I_Unity2Dll.RetEnemyDeath; one card is built per entry.
    /// </summary>
    List<string> m_lstEnemyDeath = new List<string>();
	List<SCR_AwardItem> m_lstAwardItem = new List<SCR_AwardItem>();
	/// <summary>
	/// Cards in reveal order, indexed by m_uDeathIndex.
	/// </summary>
	List<GameObject> m_lstGoEnemyDeath = new List<GameObject>();
	/// <summary>
	/// One row object per m_uPreRowNum cards, indexed by m_uParentIndex; Move destroys old rows but
	/// leaves them in the list.
	/// </summary>
	List<GameObject> m_lstGoDeathParent = new List<GameObject>();
    List<string> m_lstAwardEquip = new List<string>();

    public bool bIsPVP;
	bool m_bIsAccount;
	public bool bShowDeath;
	bool m_bTime;
	bool m_bHp;
	bool m_bWin;
	bool m_bAward;
	bool m_bAwardT;
	bool m_bDeath;
	bool m_bLostTimeStar;
	bool m_bLostHpStar;
	bool m_bLostFirstStar;

	int m_uMaxFortHp;
	/// <summary>
	/// Delay in seconds before the next casualty card; it shrinks per card down to a floor of
	/// 0.025.
	/// </summary>
	float m_fVelocity;
	float m_fAcceleration;

	int m_uDeathCount;
	int m_uDeathIndex;
    int m_uEquipIndex;
	int m_uParentIndex;
	int m_uAwardIndex;
	int m_uNum;
	int m_uDeathPanelWidth;
	int m_uMoveLimit;
	int m_uH;
	int m_uV;
	int m_uPreRowNum;

	int m_uOwnStarCount;

    int m_uPVPPos;

	float m_fMoveTime;
	float m_fWinCount;
	float m_fTimeCount;
	float m_fHpCount;

	GameObject m_goDeathParent;

	Vector3 m_vecTimeDeltaPos;
	Vector3 m_vecHpDeltaPos;
	Vector3 m_vecWinDeltaPos;
	Vector3 m_vecTempPos;
	Transform m_transWinStar;
	Transform m_transTimeStar;
	Transform m_transHpStar;
	Transform m_transParent;

	/// <summary>
	/// Cards per equipment drop, or -1 when there is no equipment.
	/// </summary>
	int m_uDeathAwardNum;

	void Awake()
	{
		bIsPVP = false;
		bShowDeath = false;
		m_bHp = false;
		m_bTime = false;
		m_bAward = false;
		m_bAwardT = false;
		m_bDeath = false;
		m_bIsAccount = false;
		m_uDeathCount = 0;
		m_uDeathIndex = 0;
		m_uEquipIndex = 0;
		// Starts at -1 so the first card's row change raises it to 0.
		m_uParentIndex = -1;
		m_fVelocity = 0.05f;
		m_fAcceleration = 0.005f;
		m_uOwnStarCount = 0;
		// Flight time of each star in seconds; the per-second star velocities are divided by it.
		m_fMoveTime = 0.3f;

		m_uDeathPanelWidth = 900;
		m_uMaxFortHp = (int)I_Unity2Dll.RetPlayerFortMaxHp();
		m_uMoveLimit = I_Unity2Dll.RetBattleValueCfgNum("伤亡统计显示行数");
		m_uH = I_Unity2Dll.RetBattleValueCfgNum("伤亡统计水平间距");
		m_uV = I_Unity2Dll.RetBattleValueCfgNum("伤亡统计垂直间距");
		// Integer division gives the cards per row; with a horizontal spacing of 100 that is
		// 900/100+1 = 10. A spacing of 0 throws DivideByZeroException.
		m_uPreRowNum = m_uDeathPanelWidth / m_uH + 1;

		m_transTimeStar = _goStarTimeAni.transform;
		m_transHpStar = _goStarHpAni.transform;
		m_transWinStar = _goStarWinAni.transform;
		m_transParent = GameObject.FindGameObjectWithTag("UIRoot").transform;
		HideOther();
		_goAccountWnd.SetActive(false);

		UIEventListener.Get(_goClickBg).onClick = ClickShowAll;
	}

	void HideOther()
	{
		// Hides every UIRoot child except the three names checked, so only this window and those
		// stay visible.
		foreach (Transform trans in m_transParent)
		{
			if (trans.gameObject.name != "Camera" && trans.gameObject.name != "GameOverWin"
				&& trans.gameObject.name != "PlayerUpLevel")
			{
				trans.gameObject.SetActive(false);
			}
		}
	}
	
	public void SucceedLabelAni(int uCurWallHp, bool bIsWin = true)
	{
		if (bIsWin)
		{
			PlaySuccessEffect("SusseedAni", transform);
		}
		GetComponentInChildren<Animation>().enabled = true;

		if (CSSceneMgr.f_sCurFieldId.Contains("普通") || CSSceneMgr.f_sCurFieldId.Contains("精英")
			|| CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_sFieldType.Contains("活动"))
		{
			// A missing task-goal instance counts as keeping the first star.
			m_bLostFirstStar = SCR_TaskGoalStar.f_instance != null ? !SCR_TaskGoalStar.f_instance.HasCompleteTask() : false;
			m_bLostTimeStar = SCR_BattleDuration.f_instance.f_bLostTime;
			m_bLostHpStar = uCurWallHp <= 0 ? true : false;

			// Each kept star adds one to the running count before it is saved as the level's star
			// rating.
			m_uOwnStarCount = m_bLostFirstStar ? m_uOwnStarCount : m_uOwnStarCount + 1;
			m_uOwnStarCount = m_bLostTimeStar ? m_uOwnStarCount : m_uOwnStarCount + 1;
			m_uOwnStarCount = m_bLostHpStar ? m_uOwnStarCount : m_uOwnStarCount + 1;
			I_Unity2Dll.SaveCurLevelStar(m_uOwnStarCount);
		}
		else
		{
			_goStarHp.SetActive(false);
			_goStarTime.SetActive(false);
			_goStarWin.SetActive(false);
		}

		// Each animated star starts at vecBegin-vecEnd and moves by vecEnd-vecBegin over
		// m_fMoveTime, ending at local zero. For a slot at (100,0,0) it starts at (-600,400,0)
		// with velocity (2000,-1333,0) per second.
		Vector3 vecBegin = new Vector3(-500, 400, 0);
		Vector3 vecEnd = _goStarTime.transform.localPosition;
		m_transTimeStar.localPosition = vecBegin - vecEnd;
		m_vecTimeDeltaPos = (vecEnd - vecBegin) / m_fMoveTime;

		vecEnd = _goStarHp.transform.localPosition;
		m_transHpStar.localPosition = vecBegin - vecEnd;
		m_vecHpDeltaPos = (vecEnd - vecBegin) / m_fMoveTime;

		vecEnd = _goStarWin.transform.localPosition;
		m_transWinStar.localPosition = vecBegin - vecEnd;
		m_vecWinDeltaPos = (vecEnd - vecBegin) / m_fMoveTime;
	}

	public int f_uOwnStarCount
	{
		get
		{
			return m_uOwnStarCount;
		}
	}

	public bool f_bIsAccount
	{
		get
		{
			return m_bIsAccount;
		}
		set
		{
			m_bIsAccount = value;
		}
	}
	public void ShowAccountWnd()
	{
		_goAccountWnd.SetActive(true);
		StarFlyInBegin();
	}

	void Update()
	{
		// The PVP panel has no star, award or casualty phases.
		if (bIsPVP)
		{
			return;
		}
		if (m_bWin)
		{
			m_fWinCount += Time.deltaTime;
			m_transWinStar.localPosition = m_transWinStar.localPosition + m_vecWinDeltaPos * Time.deltaTime;
			// The last frame can overshoot, so the final state snaps the star back to zero.
			if (m_fWinCount >= m_fMoveTime)
			{
				WinFinalState();
			}
		}
		if (m_bTime)
		{
			m_fTimeCount += Time.deltaTime;
			m_transTimeStar.localPosition = m_transTimeStar.localPosition + m_vecTimeDeltaPos * Time.deltaTime;
			if (m_fTimeCount >= m_fMoveTime)
			{
				TimeFinalState();
			}
		}
		if (m_bHp)
		{
			m_fHpCount += Time.deltaTime;
			m_transHpStar.localPosition = m_transHpStar.localPosition + m_vecHpDeltaPos * Time.deltaTime;
			if (m_fHpCount >= m_fMoveTime)
			{
				HpFinalState();
			}
		}
		// m_bAwardT makes ShowItemAward fire only once. It is set below, after this check, so the
		// call comes on the next frame.
		if (m_bAward && m_bAwardT)
		{
			m_bAwardT = false;
			I_Unity2Dll.ShowItemAward();
		}
		// When the casualty tally runs, StarFlyInBegin leaves m_bIsAccount false, so only the
		// f_bIsAccount setter starts the award phase.
		if (m_bIsAccount && !m_bWin && !m_bHp && !m_bTime)
		{
			m_bIsAccount = false;
			m_bAward = true;
			m_bAwardT = true;
			bShowDeath = true;
		}

    }

	/// <summary>
	/// Each final-state method clears its own flag, so a second click only affects phases still
	/// running.
	/// </summary>
	void ClickShowAll(GameObject go)
	{
		if (m_bDeath)
		{
			DeathFinalState();
		}
		if (m_bAward)
		{
			AwardFinalState();
		}
		if (m_bWin)
		{
			WinFinalState();
		}
		if (m_bTime)
		{
			TimeFinalState();
		}
		if (m_bHp)
		{
			HpFinalState();
		}
	}

	void StarFlyInBegin()
	{
		if (!m_bLostFirstStar)
		{
			DoWinAni();
		}
		if (!m_bLostTimeStar)
		{
			DoTimeAni();
		}
		if (!m_bLostHpStar)
		{
			DoHpAni();
		}
		// The casualty tally only runs on fields whose id contains "threeMinutes" and only when at
		// least one enemy was killed.
		if (CSSceneMgr.f_sCurFieldId.Contains("threeMinutes") && CSBattleMgr.f_instance.RetKillEnemyCount() > 0)
		{
			DeathAni();
			_goDeathPanel.SetActive(true);
		}
		else
		{
			m_bIsAccount = true;
		}
	}

	void DoWinAni()
	{
		_goStarWinAni.SetActive(true);
		m_bWin = true;
		m_fWinCount = 0;
	}

	void WinFinalState()
	{
		m_bWin = false;
		PlaySuccessEffect("StarWin", _goStarWin.transform);
		m_transWinStar.localPosition = Vector3.zero;
		// After the star lands, the slot's sprite is switched to a named sprite.
		_goStarWin.GetComponent<UISprite>().spriteName = "透明贴图";
	}

	void DoTimeAni()
	{
		_goStarTimeAni.SetActive(true);
		m_bTime = true;
		m_fTimeCount = 0;
	}
	
	void TimeFinalState()
	{
		m_bTime = false;
		PlaySuccessEffect("StarWin", _goStarTime.transform);
		m_transTimeStar.localPosition = Vector3.zero;
		_goStarTime.GetComponent<UISprite>().spriteName = "透明贴图";
	}

	void DoHpAni()
	{
		_goStarHpAni.SetActive(true);
		m_bHp = true;
		m_fHpCount = 0;
	}

	void HpFinalState()
	{
		m_bHp = false;
		PlaySuccessEffect("StarWin", _goStarHp.transform);
		m_transHpStar.localPosition = Vector3.zero;
		_goStarHp.GetComponent<UISprite>().spriteName = "透明贴图";
	}

	/// <summary>
	/// Instantiates the named prefab under the given parent and resets its local position and
	/// scale.
	/// </summary>
	void PlaySuccessEffect(string sEffectName, Transform transParent)
	{
		GameObject go = I_Unity2Dll.CreateGameObject(sEffectName);
		go.transform.parent = transParent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}

	public void ShowEliteExtraAward()
	{
		// The static flag is cleared before spawning, so the extra award appears once per time it
		// is raised.
		if (CSFbItemAward.ms_bHasExtraAward)
		{
			CSFbItemAward.ms_bHasExtraAward = false;
			GameObject goEliteAward = I_Unity2Dll.CreateGameObject("EliteExtraAward");
			goEliteAward.transform.parent = _goEliteExtraAward.transform;
			goEliteAward.transform.localPosition = Vector3.zero;
			goEliteAward.transform.localScale = Vector3.one;
			goEliteAward.GetComponent<SCR_EliteExtraAward>().Init();
		}
	}

	public void DoAwardBegin(List<SCR_AwardItem> lstAwardItem)
	{
		if (lstAwardItem.Count > 0)
		{
			m_uAwardIndex = 0;
			m_lstAwardItem = lstAwardItem;
			DoAward();
		}
		else
		{
			// With no items there is nothing to count, so hero experience is updated at once, as
			// AwardFinalState does after a count.
			m_bAward = false;
			int uRecordID = SCR_GameMain.f_instance.f_uAwardRecordID;
			I_Unity2Dll.UpdateHeroLevelExp(uRecordID, "");
		}
	}

	void DoAward()
	{
		m_lstAwardItem[m_uAwardIndex]._goItem.SetActive(true);
		// Counting starts at most 30 below the target, so a count of 100 starts at 70 and takes 30
		// ticks of 0.02 s.
		m_uNum = m_lstAwardItem[m_uAwardIndex].f_uItemCount <= 30 ? 0 : m_lstAwardItem[m_uAwardIndex].f_uItemCount - 30;
		InvokeRepeating("DoNumChange", 0, 0.02f);
	}

	void DoNumChange()
	{
		// A zero count never increments; 0 >= 0 then ends that item on its first tick.
		if (m_lstAwardItem[m_uAwardIndex].f_uItemCount != 0)
		{
			m_uNum++;
		}
		m_lstAwardItem[m_uAwardIndex]._itemNum.text = m_uNum.ToString();
		// Finishing an item stops the repeat and either ends the phase or schedules the next item
		// 0.1 s later.
		if (m_uNum >= m_lstAwardItem[m_uAwardIndex].f_uItemCount)
		{
			m_uAwardIndex++;
			CancelInvoke("DoNumChange");
			if (m_uAwardIndex >= m_lstAwardItem.Count)
			{
				AwardFinalState();
			}
			else
			{
				Invoke("DoAward", 0.1f);
			}
		}
	}

	void AwardFinalState()
	{
		m_bAward = false;
		CancelInvoke("DoAward");
		CancelInvoke("DoNumChange");
		int uIndex;
		// Starts at the item being counted, so it and every unstarted item jump to their final
		// counts.
		for (uIndex = m_uAwardIndex; uIndex < m_lstAwardItem.Count; uIndex++)
		{
			m_lstAwardItem[uIndex]._goItem.SetActive(true);
			m_lstAwardItem[uIndex]._itemNum.text = m_lstAwardItem[uIndex].f_uItemCount.ToString();
		}
		int uRecordID = SCR_GameMain.f_instance.f_uAwardRecordID;
		I_Unity2Dll.UpdateHeroLevelExp(uRecordID, "");
	}


	void DeathAni()
	{
		m_bDeath = true;
		int uParentCount = 0;
		// Rows start centred on the visible window. With a limit of 5 rows and a spacing of 100,
		// uV starts at 300 and the rows sit at 200, 100, 0, -100, -200.
		int uV = m_uV * Mathf.CeilToInt(m_uMoveLimit * 0.5f);
		bool bFirst = true;
		float fX;
		float fY;
		float fOffest = 0;
        float fScale;
		string sSaveName = "";
		
		m_lstEnemyDeath = I_Unity2Dll.RetEnemyDeath();
		m_uDeathCount = m_lstEnemyDeath.Count;
        m_lstAwardEquip = CSFbItemAward.RetFbAwardEquip();
        // Every that-many-th card reveals a drop. For example, 20 kills and 4 equipment give 5, so
        // drops follow cards 4, 9, 14 and 19. Fewer kills than equipment give 0, which shows no
        // drops.
        m_uDeathAwardNum = m_lstAwardEquip != null && m_lstAwardEquip.Count > 0 ? CSBattleMgr.f_instance.RetKillEnemyCount() / m_lstAwardEquip.Count : -1;
		m_goDeathParent = null;
		
		UISprite spriteSave;
		GameObject goDeathEnemySave = null;
		for (int i = 0 ; i < m_uDeathCount ;i++)
		{
			// Opens a new hidden row at the first card and after every m_uPreRowNum cards.
			if (uParentCount % m_uPreRowNum == 0)
			{
				uParentCount = 0;
				uV -= m_uV;
				m_goDeathParent = I_Unity2Dll.CreateGameObject("EmptyObject");
				m_goDeathParent.SetActive(false);
				m_goDeathParent.transform.parent = _goDeathPanel.transform;
				m_goDeathParent.transform.localPosition = new Vector3(0, uV, 0);
				m_goDeathParent.transform.localScale = Vector3.one;
				m_lstGoDeathParent.Add(m_goDeathParent);
			}
			sSaveName = I_Unity2Dll.RetDeathSprite(m_lstEnemyDeath[i]);
			fScale = I_Unity2Dll.RetDeathCardScale(m_lstEnemyDeath[i]);
			goDeathEnemySave = I_Unity2Dll.CreateGameObject("DeathEnemy");
			goDeathEnemySave.SetActive(false);
			spriteSave = goDeathEnemySave.GetComponent<UISprite>();
			spriteSave.spriteName = sSaveName;
			goDeathEnemySave.transform.parent = m_goDeathParent.transform;
			if (bFirst)
			{
				bFirst = false;
				// Half the first card's drawn height, from NGUI's (left, bottom, right, top)
				// drawing dimensions; it is reused for every card.
				fOffest = (spriteSave.drawingDimensions.w - spriteSave.drawingDimensions.y) / 2;
			}
			// Scaled cards are raised by (scale-1) times that half height, so scale 1.5 with
			// height 80 gives fY = 20.
			fY = (fScale == 1) ? 0 : (fScale - 1) * fOffest;
			fX = m_uH * uParentCount;
			// Columns run rightward from the panel's left edge at x = -450.
			goDeathEnemySave.transform.localPosition = new Vector3(-m_uDeathPanelWidth * 0.5f, fY, 0) + Vector3.right * fX;
			goDeathEnemySave.transform.localEulerAngles = DeathEnemyRotation(i);
			goDeathEnemySave.transform.localScale = Vector3.one * fScale;
			m_lstGoEnemyDeath.Add(goDeathEnemySave);
			uParentCount++;
		}
		Invoke("ShowDeathEnemy", 0.5f);
	}

	Vector3 DeathEnemyRotation(int uIndex)
	{
		Vector3 vecResult = Vector3.zero;
		// The random sign is flipped on even indices, so neighbouring cards tilt in opposite
		// directions. Int Random.Range(5,10) gives 5 to 9 degrees.
		int nSign = UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;
		int nSign2 = uIndex % 2 == 1 ? nSign : -nSign;
		vecResult.z = UnityEngine.Random.Range(5, 10) * nSign2;
		return vecResult;
	}

	void ShowDeathEnemy()
	{
        if (m_lstGoEnemyDeath.Count == 0)
        {
            return;
        }
		// The first card of each row activates the next row, scrolling once the visible row limit
		// is reached.
		if (m_uDeathIndex % m_uPreRowNum == 0)
		{
			m_uParentIndex++;
			if (m_uParentIndex >= m_uMoveLimit)
			{
				Move();
			}
			m_lstGoDeathParent[m_uParentIndex].SetActive(true);
		}
		m_lstGoEnemyDeath[m_uDeathIndex].SetActive(true);
		// On a drop card, the tally does not schedule the next card here. ShowAwardEquip either
		// advances it or hands this component to the drop, and the tally waits until
		// ShowNextDeathEnemy is called again.
		if (m_uDeathAwardNum > 0 && m_uDeathIndex % m_uDeathAwardNum == m_uDeathAwardNum - 1)
		{
			ShowAwardEquip(m_lstGoEnemyDeath[m_uDeathIndex].transform.localPosition);
		}
		else
		{
			ShowNextDeathEnemy();
		}
	}

    void ShowAwardEquip(Vector3 vecPos)
    {
        // Once every item has been shown, further drop positions fall through to the next card.
        if (m_uEquipIndex >= m_lstAwardEquip.Count && m_lstAwardEquip.Count > 0)
        {
            ShowNextDeathEnemy();
            return;
        }
        GameObject goAwardEquip = GameLogic.Common.CSPrefabMgr.CreateGameObject("AwardEquip");
        goAwardEquip.transform.parent = m_lstGoDeathParent[m_uParentIndex].transform;
        // The drop is placed 10 units right of its card, inside the same row.
        goAwardEquip.transform.localPosition = vecPos + Vector3.right * 10;
        goAwardEquip.transform.localScale = Vector3.one;
        SCR_FbAwardEquip script = goAwardEquip.GetComponent<SCR_FbAwardEquip>();
        script.SetFbAwardEquip(this, m_lstAwardEquip[m_uEquipIndex]);
        m_uEquipIndex++;
    }

	public void ShowNextDeathEnemy()
	{
		// A drop shown before a background click (DeathFinalState) asks for the next card after the tally has ended.
		if (!m_bDeath)
		{
			return;
		}
		m_uDeathIndex++;
		// The delay falls by 0.005 per card: 0.045, 0.04 and so on, reaching 0.025 after five
		// cards and staying there.
		m_fVelocity -= m_fAcceleration;
		m_fVelocity = m_fVelocity <= 0.025f ? 0.025f : m_fVelocity;
		if (m_uDeathIndex == m_uDeathCount)
		{
			DeathFinalState();
		}
		else
		{
			Invoke("ShowDeathEnemy", m_fVelocity);
		}
	}

	void Move()
	{
		// The row m_uMoveLimit behind the newest row is removed, and that row and every later one
		// shift up one spacing. Unity's bool test on a destroyed object skips a row already gone.
		int uDestroyIndex = m_uParentIndex - m_uMoveLimit;
		if (!m_lstGoDeathParent[uDestroyIndex])
		{
			return;
		}
		UnityEngine.Object.Destroy(m_lstGoDeathParent[uDestroyIndex]);
		for (int i = uDestroyIndex; i < m_lstGoDeathParent.Count; i++)
		{
			m_vecTempPos = m_lstGoDeathParent[i].transform.localPosition;
			m_lstGoDeathParent[i].transform.localPosition = new Vector3(m_vecTempPos.x, m_vecTempPos.y + m_uV, m_vecTempPos.z);
		}
	}

	void DeathFinalState()
	{
		m_bDeath = false;
		CancelInvoke("ShowDeathEnemy");
		// Cards not yet revealed appear at once, without their equipment drops.
		for (int i = m_uDeathIndex; i < m_uDeathCount; i++)
		{
			m_lstGoEnemyDeath[i].SetActive(true);
		}
		// Remaining rows are activated in order through the same Move scroll, so the visible rows
		// match a completed step-by-step reveal.
		for (int i = m_uParentIndex + 1 ; i < m_lstGoDeathParent.Count ;i++)
		{
			m_uParentIndex++;
			if (i >= m_uMoveLimit)
			{
				Move();
			}
			m_lstGoDeathParent[i].SetActive(true);
		}
	}

    public void SetPVPOverPanel(bool bIsWin, int uPVPScoreChange, int uPVPLevel, int uPVPPos, int uPVPScoreBefore)
    {
        _goStarHp.SetActive(false);
        _goStarTime.SetActive(false);
        _goStarWin.SetActive(false);
        _PVP.gameObject.SetActive(true);
        _ScoreBarGreen.gameObject.SetActive(false);
        // Every bar is hidden, emptied and set to depth 5 first. The one bar shown for the change
        // goes to depth 4, beneath the yellow bar.
        _ScoreBarGreen.fillAmount = 0;
        _ScoreBarGreen.depth = 5;
        _ScoreBarYellow.gameObject.SetActive(false);
        _ScoreBarYellow.fillAmount = 0;
        _ScoreBarYellow.depth = 5;
        _ScoreBarRed.gameObject.SetActive(false);
        _ScoreBarRed.fillAmount = 0;
        _ScoreBarRed.depth = 5;
        string sLevelSp = "";
        float fFloorNum = 0;
        float fTopNum = 0;
        // Levels 3 and 4 share one sprite, and any other level leaves the sprite name empty.
        switch (uPVPLevel)
        {
            case 1:
                sLevelSp = "青铜级";
                break;
            case 2:
                sLevelSp = "白银级";
                break;
            case 3:
                sLevelSp = "黄金级";
                break;
            case 4:
                sLevelSp = "黄金级";
                break;
        }
        _LevelSp.spriteName = sLevelSp;

        m_uPVPPos = uPVPPos;
        // The rank label shows random numbers every 0.05 s for one second, then the real rank.
        InvokeRepeating("InvokeRepeatPVPPos", 0, 0.05f);
        Invoke("InvokePVPPos", 1f);
        if (uPVPLevel == 1)
        {
            fFloorNum = 100;
            _FloorLabel.text = "100(最低)";
        }
        else
        {
            // The floor is 100 at level 1 and level*1000-1200 otherwise, so 800 at level 2 and
            // 2800 at level 4.
            fFloorNum = uPVPLevel * 1000 - 1200;
            _FloorLabel.text = (uPVPLevel * 1000 - 1200).ToString() + "(降级)";
        }
        _FloorLabel.color = Color.red;

        if (uPVPLevel == 4)
        {
            fTopNum = 4000;
            _TopLabel.text = "4000(满级)";
        }
        else
        {
            fTopNum = uPVPLevel * 1000;
            _TopLabel.text = fTopNum.ToString() + "(升级)";
        }
        _TopLabel.color = Color.yellow;

        _ScoreValue.text = "积分" + uPVPScoreBefore;
        _ScoreBefore.text = uPVPScoreBefore.ToString();

        // For example, at level 2 with 1200 points before and a win of 60, the band is 800..2000.
        // That gives fT1 = 400/1200 = 0.333 and fT2 = 0.383.
        float fCurScore = uPVPScoreBefore - fFloorNum;
        float fSize = fTopNum - fFloorNum;
        float fT1 = fCurScore / fSize;
        float fT2 = (fCurScore + uPVPScoreChange) / fSize;
        float fT3 = (fCurScore - uPVPScoreChange) / fSize;
        // A starting score of 0 is shown as a gain even on a loss.
        if (bIsWin || uPVPScoreBefore == 0)
        {
            _ScoreChangeValue.text = "+" + uPVPScoreChange;
            _ScoreChangeValue.color = Color.green;
            // Yellow at the old fill over green at the new fill leaves the green strip showing the
            // gain.
            _ScoreBarYellow.gameObject.SetActive(true);
            _ScoreBarYellow.fillAmount = fT1;
            _ScoreBarGreen.gameObject.SetActive(true);
            _ScoreBarGreen.fillAmount = fT2;
            _ScoreBarGreen.depth = 4;
            SetScorePos(_ScoreBarYellow);
        }
        else
        {
            _ScoreChangeValue.text = "-" + uPVPScoreChange;
            _ScoreChangeValue.color = Color.red;
            // On a loss, yellow shows the new fill (old minus change) over red at the old fill, so
            // the red strip is the loss.
            _ScoreBarYellow.gameObject.SetActive(true);
            _ScoreBarYellow.fillAmount = fT3;
            _ScoreBarRed.gameObject.SetActive(true);
            _ScoreBarRed.fillAmount = fT1;
            _ScoreBarRed.depth = 4;
            SetScorePos(_ScoreBarRed);
        }
    }

    void InvokeRepeatPVPPos()
    {
        int uPos = UnityEngine.Random.Range(1, 200);
        // The "00" format pads to at least two digits.
        _PVPPos.text = uPos.ToString("00");
    }

    void InvokePVPPos()
    {
        CancelInvoke("InvokeRepeatPVPPos");
        _PVPPos.text = m_uPVPPos.ToString("00");
    }

    void SetScorePos(UISprite Sp)
    {
        float fWidth = Sp.width;
        Vector3 vecPos = _ScoreBefore.transform.localPosition;
        
        // Both branches give x = (fillAmount-0.5)*width, so a width of 400 and a fill of 0.25 put
        // the label at -100.
        if (Sp.fillAmount < 0.5f)
        {
            _ScoreBefore.transform.localPosition = new Vector3(-(0.5f - Sp.fillAmount) * fWidth, vecPos.y, vecPos.z);
        }
        else
        {
            _ScoreBefore.transform.localPosition = new Vector3((Sp.fillAmount - 0.5f) * fWidth, vecPos.y, vecPos.z);
        }
    }

    void OnDestroy()
    {
        // Stops the random rank ticker if the window is destroyed before InvokePVPPos runs.
        CancelInvoke("InvokeRepeatPVPPos");
    }

}
