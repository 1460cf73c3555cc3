/*
 * Places a level badge over the enemy fort that faces the camera and shows the enemy fort's level
 * and sprite. The badge also runs a radial fill while an upgrade is in progress. Init, called
 * after Start, caches the camera and fort position. Except on fields whose id contains
 * FightGoldHill, it then spawns the badge prefab and fills it from CSBattleMgr. DoUpgrade starts
 * the fill, and EnemyFortUpgradeFinish reloads the text and sprite.
 */
using UnityEngine;

using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;

/// <summary>
/// 敌方基地图标显示器
/// 2013-3-26
/// </summary>
public class SCR_EnemyFortShowMgr : MonoBehaviour 
{
	public static SCR_EnemyFortShowMgr f_instance;
	
	UISprite m_EnemyFortSprite;
	UILabel m_EnemyFortLevel;
	UISprite m_CountDownSprite; // 作为倒计时个扇形遮罩
	
	#region 基地位置
	// 敌方基地位置
	Vector3 m_vecEnemyFortPos;
	#endregion
	
	#region 等级相关
	// 当前等级
	
	// Sprite
	float m_fCurFortLevel;
	string m_sNormalSprite;
	#endregion
	
	/// <summary>
	/// 摄像机的Transform
	/// </summary>
	Transform m_transCamera;
	
	
	/// <summary>
	/// 是否开启倒计时
	/// </summary>
	bool m_bIsStartUpgrade;
	
	/// <summary>
	/// 倒计时时间
	/// </summary>
	float m_fUpgradeSpeed;
	
	#region Unity函数
	
	void Start() 
	{
		f_instance = this;
	}
	#endregion
	
	#region 主要函数 (Init,Create,Update,SetValue)
	
	public void Init()
	{
		m_transCamera = Camera.main.transform;
		
		m_vecEnemyFortPos = CSBattleMgr.f_instance.f_vec3EnemyFortPos;
		
		string sSceneName = CSSceneMgr.f_sCurFieldId;
		// On FightGoldHill fields no badge is built, so the three UI references stay null.
		if( !sSceneName.Contains("FightGoldHill" ))
		{
			Create();
			SetValue();
		}
	}
	
	void Create()
	{
		transform.rotation = m_transCamera.rotation;	// 让自己与摄像机的角度相同
		transform.position = new Vector3( m_vecEnemyFortPos.x, m_vecEnemyFortPos.y, m_vecEnemyFortPos.z - 1 );
		
		GameObject enemyShowNumObj = CSPrefabMgr.CreateGameObject("EnemyFortLevelShow");
		enemyShowNumObj.transform.parent = transform;
		enemyShowNumObj.transform.localScale = Vector3.one*3;
		enemyShowNumObj.transform.localPosition = Vector3.zero;
		
		
		GameObject m_tempEnemyFortSprite = enemyShowNumObj.transform.FindChild("EnemyFortSprite").gameObject;
		GameObject m_tempEnemyFortLevel = enemyShowNumObj.transform.FindChild("EnemyFortLevel").gameObject;
        GameObject m_tempCountDownSprite = enemyShowNumObj.transform.FindChild("CountDownSprite").gameObject;
		
		// Each reference is null when its child has no matching component; SetValue checks the
		// sprite and label for this.
		m_EnemyFortSprite = m_tempEnemyFortSprite != null ? m_tempEnemyFortSprite.GetComponent<UISprite>() : null;
		m_EnemyFortLevel = m_tempEnemyFortLevel != null ? m_tempEnemyFortLevel.GetComponent<UILabel>() : null;
		m_CountDownSprite = m_tempCountDownSprite != null ? m_tempCountDownSprite.GetComponent<UISprite>() : null;   
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update() 
	{
		#region 当可以升级的时候开始刷新 扇形倒计时遮罩
		if( m_bIsStartUpgrade )
		{
			// The fill rises from its current value toward 1, then snaps back to 0 and stops. With
			// fTime 5 the rate is 0.2 per second, so an empty mask fills in about 5 seconds.
			if( m_CountDownSprite.fillAmount < 1 
				&& m_CountDownSprite.fillAmount >= 0 )
			{
				m_CountDownSprite.fillAmount += m_fUpgradeSpeed * Time.deltaTime;
			}
			else
			{
				m_bIsStartUpgrade = false;
				m_CountDownSprite.fillAmount = 0;
			}
		}
		#endregion
		
		#region 随着Camera的变化而变化
		if( transform != null && m_transCamera != null )
		{
			if( transform.rotation != m_transCamera.rotation )
				transform.rotation = m_transCamera.rotation;
		}
		#endregion
	}
	
	#region 刷新 UI

	/// <summary>
	/// 刷新等级UI
	/// </summary>
	void SetValue()
	{
		// Without an enemy team or fort, the previous level and sprite are reused; on the first
		// call that means level 0 and no sprite name.
		if( CSBattleMgr.f_instance.f_enemyTeam != null && CSBattleMgr.f_instance.f_enemyTeam.f_fort != null )
		{
			m_fCurFortLevel = CSBattleMgr.f_instance.f_enemyTeam.f_fort.f_fFortLevel;
			m_sNormalSprite = CSFortLevelCfg.GetData( m_fCurFortLevel ).f_sNormalSprite;
		}
		
		if( m_EnemyFortSprite != null )
		{
			m_EnemyFortSprite.spriteName = m_sNormalSprite;    
		}  
		if( m_EnemyFortLevel != null )
		{
			// The float level is appended as text, so level 2 shows as LV:2.
			m_EnemyFortLevel.text = "LV:" + m_fCurFortLevel ;
		}
	}
	#endregion
	
	/// <summary>
	/// 升级
	/// </summary>
	public void DoUpgrade( float fTime )
	{
		m_fUpgradeSpeed = 1 / fTime;
		m_bIsStartUpgrade = true;
	}
	
	/// <summary>
	/// 升级完毕
	/// </summary>
	public void EnemyFortUpgradeFinish()
	{
		// Refreshes only the text and sprite; the fill countdown keeps its own timing.
		SetValue();
	}
	
	#endregion
}
