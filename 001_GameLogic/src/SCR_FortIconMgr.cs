using UnityEngine;
using GameLogic.Framework;

/// <summary>
/// 基地图标管理器
/// </summary>
public class SCR_FortIconMgr : MonoBehaviour 
{
	/// <summary>
	/// 当前基地等级
	/// </summary>
	public UILabel _fortLevel;
	/// <summary>
	/// 基地等级晋级所需MP
	/// </summary>
	public UILabel _consumeValue;
	
	/// <summary>
	/// 基地按钮
	/// </summary>
	public UIButton _fortBtn;
	
	/// <summary>
	/// 银币提示图标
	/// </summary>
	public GameObject _Prompt;
	
	/// <summary>
	/// 当前MP
	/// </summary>
	private int m_uCurMP;
	
	/// <summary>
	/// 基地当前等级
	/// </summary>
	private int m_uCurLevel;
	
	/// <summary>
	/// 基地最高科技
	/// </summary>
	private int m_uMaxLevel;
	
	/// <summary>
	/// 升级所需银币
	/// </summary>
	private int m_uConsumeValue;
	
	void Awake() 
	{
		// These handlers are removed from the static events in OnDestroy.
		SCR_Dll2Unity.RefreshFortLevelEvent += RefreshFortLevel;
		SCR_Dll2Unity.SetUpConsumeValueEvent += SetUpConsumeValue;
	}
	
	void OnDestroy()
	{
		SCR_Dll2Unity.RefreshFortLevelEvent -= RefreshFortLevel;
		SCR_Dll2Unity.SetUpConsumeValueEvent -= SetUpConsumeValue;
	}
	
	#region 响应dll事件
	/// <summary>
	/// 更新基地UI上的当前科技等级
	/// </summary>
	/// <param name='uCurLevel'>
	/// 基地当前科技等级
	/// </param>
	void RefreshFortLevel( int uCurLevel, int uMaxLevel )
	{
		m_uCurLevel = uCurLevel;
		m_uMaxLevel = uMaxLevel;
		
		_fortLevel.text = uCurLevel.ToString() + "级";
		
		RefreshFortIcon();
	}
	
	/// <summary>
	/// 设置基地升级消耗
	/// </summary>
	/// <param name='uConsumeValue'>
	/// 升级消耗
	/// </param>
	void SetUpConsumeValue( int uConsumeValue )
	{
		_consumeValue.text = uConsumeValue.ToString();
		m_uConsumeValue = uConsumeValue;
		
		RefreshFortIcon();
	}
	#endregion
	
	public int f_uCurMP
	{
		set
		{
			m_uCurMP = value;
			RefreshFortIcon();
		}
		get
		{
			return m_uCurMP;
		}
	}
	
	/// <summary>
	/// 根据当前MP,是否能够升级,是否已达最高等级刷新基地图标
	/// </summary>
	void RefreshFortIcon()
	{
		// While m_uCurMP equals m_uConsumeValue, for example both 0 before any event arrives, the
		// button counts as affordable.
		if( m_uCurMP >= m_uConsumeValue )
		{
			// 基地按钮可激活
			if( _fortBtn )
				_fortBtn.isEnabled = true;
			
			// 银币提示图标显示
			if( _Prompt )
				_Prompt.SetActive( true );
		}
		else
		{
			// 基地按钮取消激活
			if( _fortBtn )
				_fortBtn.isEnabled = false;
			
			// 银币提示图标取消显示
			if( _Prompt )
				_Prompt.SetActive( false );
		}
		
		// 如果已到达最高科技银币提示图标取消显示
		if( _Prompt && m_uCurLevel >= m_uMaxLevel )
		{
			_Prompt.SetActive( false );
		}
	}
}
