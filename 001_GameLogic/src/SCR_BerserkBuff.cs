/*
 * Shows or hides the berserk mark on every arms button listed by the SCR_ArmsBtnMgr on the same
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Framework;

public class SCR_BerserkBuff : MonoBehaviour 
{
	/// <summary>
	/// 缓存兵种按钮的脚本
	/// </summary>
	List <SCR_ArmsBtn> m_lstArmsBtn = new List<SCR_ArmsBtn>();
	
	
	/// <summary>
	/// 缓存狂暴对兵种的效果
	/// </summary>
	string m_sBerserkEffectName = ""; 
	
	void Start() 
	{
		// Taken in Start; before then the list is empty, and both methods do nothing.
		m_lstArmsBtn = this.GetComponent<SCR_ArmsBtnMgr>().f_lstArmsBtn;
	}

	/// <summary>
	/// 过狂暴对兵种的生成速度进行作用
	/// 1.将沙漏遮罩渲染出来
	/// </summary>
	public void DoBuffEffect()
	{
		// Looked up once from the buff config and cached; an empty string means it has not been
		// loaded yet.
		if( m_sBerserkEffectName == "" )
			m_sBerserkEffectName = I_Unity2Dll.RetBuffCfgStringValue( "狂暴" );
		
		for( int i = 0; i < m_lstArmsBtn.Count; i++ )
		{
			m_lstArmsBtn[i]._goBerserkMark.SetActive( true );
		}
	}
	
	/// <summary>
	/// 终止狂暴对兵种的生成速度进行作用
	/// 1.将沙漏遮罩去掉
	/// </summary>
	public void StopBuffEffect()
	{
		for( int i = 0; i < m_lstArmsBtn.Count; i++ )
		{
			m_lstArmsBtn[i]._goBerserkMark.SetActive( false );
		}
	}
}
