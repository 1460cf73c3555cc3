/*
 * Shows morale as a fill bar driven by SCR_Dll2Unity events; the bar is hidden unless the account
 * owns the "加速" entry.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Framework;
using GameLogic.Scene;

/// <summary>
/// 士气管理类
/// </summary>
public class SCR_MoraleMgr : MonoBehaviour 
{
	/// <summary>
	/// 显示士气气值UI
	/// </summary>
	public UISprite _Up;
	
	/// <summary>
	/// 士气杀怪最大数量
	/// </summary>
	private float m_fMaxMoraleNum;
	/// <summary>
	/// 玩家已获得的科技
	/// </summary>
	private Dictionary<string,string> m_dicUserFinalOwn;
	
	/// <summary>
	/// awake
	/// </summary>
	 void Awake() 
	{
		_Up.fillAmount = 0f;
		
		// Subscribed in Awake, before Start may hide the object, so SetMoraleActive can still show
		// it again.
		SCR_Dll2Unity.SetMoraleValueEvent += SetMoraleValue;
		SCR_Dll2Unity.SetMoraleActiveEvent += SetMoraleActive;
		
		// Read once; a maximum of 0 makes the float division below give infinity or NaN.
		m_fMaxMoraleNum = I_Unity2Dll.RetBattleValueCfgFloatNum("士气杀怪数量");
	}
	void Start()
	{
		m_dicUserFinalOwn = SCR_AccountDataMgr.f_dicUserFinalOwn;
		if( !m_dicUserFinalOwn.ContainsKey( "加速" ) )
			gameObject.SetActive( false );
	}
	
	/// <summary>
	/// 设置该按钮是否显示
	/// </summary>
	/// <param name='bIsActive'>
	/// 是否激活
	/// </param>
	void SetMoraleActive(bool bIsActive)
	{
		gameObject.SetActive(bIsActive);	
	}
	void SetMoraleValue( float m_fMoraleNum )
	{
		// Fill is the ratio of the value to the configured maximum: 15 out of 30 gives 0.5.
		_Up.fillAmount = m_fMoraleNum/(float)m_fMaxMoraleNum;
	}
	void OnDestroy()
	{
		SCR_Dll2Unity.SetMoraleValueEvent -= SetMoraleValue;
		SCR_Dll2Unity.SetMoraleActiveEvent -= SetMoraleActive;
	}
}
