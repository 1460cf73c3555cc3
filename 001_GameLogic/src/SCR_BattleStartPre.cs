/*
 * Drives the pre-battle intro. BattleStartAni shows the background, spawns player and enemy
 * portraits with enter animations, and adds the start banner. DoHide plays exit animations for
 * fields whose open style is "舞台", then FlyEnd destroys the portraits and shows the small icons
 * and both HP bars. DoEnd clears the start tips and enables auto fight.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Framework;
using System;
using UnityEngine;

public class SCR_BattleStartPre : MonoBehaviour
{
	public GameObject _goPlayerIcon;
	public GameObject _goEnemyIcon;
	public GameObject _goBackground;
	public Transform _transPlayer;
	public Transform _transEnemy;
	public Transform _transPlayerHp;
	public Transform _transEnemyHp;
	/// <summary>
	/// Turns true in DoHide as soon as the intro starts closing, before any exit animation
	/// finishes.
	/// </summary>
	public bool m_bBattleStartAniEnd;
	private GameObject m_goPlayerBigIcon;
	private GameObject m_goEnemyBigIcon;
	private Animation m_aniPlayer;
	private Animation m_aniEnemy;
	/// <summary>
	/// Overwritten by every Awake, so the most recently woken instance becomes the static instance.
	/// </summary>
	private static SCR_BattleStartPre ms_instance;
	private string m_sFieldName;
	public static SCR_BattleStartPre f_instance
	{
		get
		{
			return SCR_BattleStartPre.ms_instance;
		}
	}
	private void Awake()
	{
		SCR_BattleStartPre.ms_instance = this;
		this.m_bBattleStartAniEnd = false;
		this._goPlayerIcon.SetActive(false);
		this._goEnemyIcon.SetActive(false);
	}
	/// <summary>
	/// Stores the field so that later steps look up the same config entry.
	/// </summary>
	public void SetEnemyIcon(string sFieldName)
	{
		this.m_sFieldName = sFieldName;
		this._goEnemyIcon.GetComponent<UISprite>().spriteName = CSBattlefieldSceneCfg.GetData(sFieldName).f_sEnemyBattleIcon;
	}
	public void BattleStartAni(string sFieldName)
	{
		this.m_sFieldName = sFieldName;
		this._goBackground.SetActive(true);
		this.ShowCharacter();
	}
	private void ShowCharacter()
	{
		this.m_goPlayerBigIcon = CSPrefabMgr.CreateGameObject("PlayerBigIcon");
		this.m_goPlayerBigIcon.transform.parent = this._transPlayer;
		this.m_goPlayerBigIcon.transform.localPosition = Vector3.zero;
		this.m_goPlayerBigIcon.transform.localScale = Vector3.one;
		this.m_aniPlayer = this.m_goPlayerBigIcon.GetComponent<Animation>();

		this.m_goEnemyBigIcon = CSPrefabMgr.CreateGameObject("EnemyBigIcon");
		this.m_goEnemyBigIcon.transform.parent = this._transEnemy;
		this.m_goEnemyBigIcon.transform.localPosition = Vector3.zero;
		this.m_goEnemyBigIcon.transform.localScale = Vector3.one;
		this.m_aniEnemy = this.m_goEnemyBigIcon.GetComponent<Animation>();
		this.m_goEnemyBigIcon.GetComponent<UISprite>().spriteName = CSBattlefieldSceneCfg.GetData(this.m_sFieldName).f_sEnemyBattlePic;
		this._goEnemyIcon.GetComponent<UISprite>().spriteName = CSBattlefieldSceneCfg.GetData(this.m_sFieldName).f_sEnemyBattleIcon;
		this.m_aniPlayer.Play("PlayerEnter");
		this.m_aniEnemy.Play("EnemyEnter");
		this.ShowBattleStart();
	}
	private void ShowBattleStart()
	{
		GameObject gameObject = CSPrefabMgr.CreateGameObject("UIBattleStart");
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
	}
	/// <summary>
	/// The "舞台" branch needs ShowCharacter to have run first, since it plays the animations
	/// ShowCharacter stored.
	/// </summary>
	public void DoHide()
	{
		this._goBackground.SetActive(false);
		this.m_bBattleStartAniEnd = true;
		if (CSBattlefieldSceneCfg.GetData(this.m_sFieldName).f_sOpenStyle == "舞台")
		{
			this.m_aniPlayer.Play("PlayerOut");
			this.m_aniEnemy.Play("EnemyOut");
			// Waits for the player's exit clip plus 0.1 seconds; the enemy clip's length is not
			// taken into account.
			float time = this.m_aniPlayer["PlayerOut"].clip.length + 0.1f;
			base.Invoke("FlyEnd", time);
		}
		else
		{
			this.FlyEnd();
		}
	}
	private void FlyEnd()
	{
		UnityEngine.Object.Destroy(this.m_goPlayerBigIcon);
		UnityEngine.Object.Destroy(this.m_goEnemyBigIcon);
		this.DoBlood();
	}
	public void DoBlood()
	{
		this._goPlayerIcon.SetActive(true);
		this._goEnemyIcon.SetActive(true);
		// Each HP bar is enabled and then moved to its anchor; the bool marks the player side.
		GameObject goHpBar = SCR_HpBarMgr.ms_goPlayerHP;
		goHpBar.SetActive(true);
		goHpBar.GetComponent<SCR_MonsterHP>().SetHpSliderPos(this._transPlayerHp, true);
		goHpBar = SCR_HpBarMgr.ms_goMonsterHP;
		goHpBar.SetActive(true);
		goHpBar.GetComponent<SCR_MonsterHP>().SetHpSliderPos(this._transEnemyHp, false);
	}
	public void DoEnd()
	{
		I_Unity2Dll.DestroyBattleStartTips();
		SCR_AutoFishFightBtn.ms_bCanAutoFight = true;
	}
}
