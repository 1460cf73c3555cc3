/*
 * Builds six tech icons at the player's fort position, faces them toward the camera, and indexes
 * them by tech name so callers can drive each one's countdown. Init must run first: it creates the
 * dictionary, caches the grid, camera and fort position, then fills the grid. GetCSEnemyTechItem
 * only reads that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;

namespace GameLogic.UI.Demo2Scene.Fort
{
	/// <summary>
	/// 敌方科技管理器
	/// </summary>
	public class SCR_EnemyLevelTechMgr : MonoBehaviour 
	{
		public static SCR_EnemyLevelTechMgr	f_instance = null;
		
		UIGrid m_grid;
		
		/// <summary>
		/// 科技项字典
		/// </summary>
		/// <remarks>
		/// key: 科技名
		/// value: UI item
		/// </remarks>
		Dictionary<string, SCR_EnemyTechItem> m_dicEnemyTechItem;
		
		/// <summary>
		/// 摄像机的Transform
		/// </summary>
		Transform m_transCamera;

		#region 基地位置
		// 已方基地位置
		Vector3 m_vecPlayerFort;
		#endregion
		
		void Start() 
		{
			f_instance = this;
		}
		
		//---------------------------主要函数-----------------------------
		
		public void Init()
		{
			// Each Init makes a fresh dictionary; items from an earlier call stay in the grid but
			// can no longer be found by name.
			m_dicEnemyTechItem = new Dictionary<string, SCR_EnemyTechItem>();
			
			m_grid = GetComponent<UIGrid>();
			
			m_transCamera = Camera.main.transform;
			m_vecPlayerFort = CSBattleMgr.f_instance.f_vec3PlayerFortPos;
			
			CreateEnemyTechItem();
		}
		
		void CreateEnemyTechItem() 
		{
			if( m_dicEnemyTechItem == null )
				m_dicEnemyTechItem = new Dictionary<string, SCR_EnemyTechItem>();
			
			m_grid.transform.position = m_vecPlayerFort;	// 在已方基地创建索引列表
			m_grid.transform.rotation = m_transCamera.rotation;	// 让自己与摄像机的角度相同
			m_grid.transform.localScale = new Vector3( 2, 2, 1 );
			
			// 每次创建6个item，分别为所有科技项
			for( int i = 0; i < 6; ++i )
			{
				GameObject goTech = CSPrefabMgr.CreateGameObject( "EnemyTechItem" );				
				goTech.transform.parent = m_grid.transform;
				goTech.transform.localScale = Vector3.one;
				goTech.transform.name = "tech" + i.ToString();
				
				// Tech indexes are 1-based: loop index 0 requests tech 1 and index 5 requests tech
				// 6.
				string sTechName = CSFortLevelTechCfg.GetTechName( i + 1 );				
				SCR_EnemyTechItem csTech = goTech.GetComponent<SCR_EnemyTechItem>();
				csTech.f_sTechName = sTechName;
				csTech.f_sIconName = CSFortLevelTechCfg.GetData( sTechName ).f_sTechIcon;
				csTech.Init();
				
				// Dictionary.Add throws if two indexes return the same tech name, which leaves the
				// later items unbuilt.
				m_dicEnemyTechItem.Add( sTechName, csTech );		
			}
			
			m_grid.repositionNow = true;
		}
		
		/// <summary>
		/// 根据技能名获取 UI item
		/// </summary>
		public SCR_EnemyTechItem GetCSEnemyTechItem( string sName )
		{
			// Returns null before Init, or for a name that was not built above.
			if( m_dicEnemyTechItem != null && m_dicEnemyTechItem.ContainsKey( sName ))
			{
				return m_dicEnemyTechItem[sName];
			}
			return null;
		}
	}
}
