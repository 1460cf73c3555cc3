/*
 * Shows a one-shot button while the linked SCR_FortLevelTechMgr's studied-tech dictionary holds
 * the "加速" entry. Pressing the button removes that entry and hides the button.
 */
using UnityEngine;
using System.Collections.Generic;

using GameLogic.Framework;
using GameLogic.Common;

/// <summary>
/// 技能紧急冷救的UI控制
/// </summary>
public class SCR_BombBtn : MonoBehaviour 
{
	public UISprite _Filled;
	
	public SCR_FortLevelTechMgr _scrFortLevelTechMgr;
	
	/// <summary>
	/// 静态下的本地文件声明，用于外部访问;
	/// </summary>
	public static SCR_BombBtn m_csBomb; 
	
	void Awake() 
	{

	}
	
	void Start()
	{
        m_csBomb = this;

        // Checked only once, in Start; SetBombActive can show the button again later whether or
        // not the entry exists.
        if (_scrFortLevelTechMgr.f_dicStudiedTech == null || !_scrFortLevelTechMgr.f_dicStudiedTech.ContainsKey("加速"))
            gameObject.SetActive(false);
	}
	
	public void SetBombActive( bool bActive = true )
	{
		gameObject.SetActive( bActive );
	}
	
	public void Bomb()
	{
		// Without the manager or its dictionary, the press is ignored and the button stays
		// visible.
		if( _scrFortLevelTechMgr && _scrFortLevelTechMgr.f_dicStudiedTech != null)
		{	
        	if (_scrFortLevelTechMgr.f_dicStudiedTech.ContainsKey("加速"))
				_scrFortLevelTechMgr.f_dicStudiedTech.Remove("加速");

			gameObject.SetActive(false);
		}
	}
	
	void OnDestroy()
	{

	}
}
