/*
 * Builds a row of enemy soldier icons beside the enemy fort and keeps the row turned toward the
 * main camera. Init is called from outside after Start. It caches three things: the UIGrid on this
 * object, the enemy fort position from CSBattleMgr, and the camera. CreateBattleSoldiers then
 * spawns one item prefab for each soldier id in the current field's config and lets the grid lay
 * them out. Each item's icon name has to be set before its Init, because Init copies it into the
 * sprite.
 */
using UnityEngine;

using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;

namespace GameLogic.UI.Demo2Scene.Fort
{
	/// <summary>
	/// 敌方战斗英雄管理器  
	/// </summary>
	public class SCR_EnemyBattleSoldiersMgr : MonoBehaviour 
	{
		/// <summary>
		/// Assigned in Start, so it stays null until that has run; the last instance to start wins.
		/// </summary>
		public static SCR_EnemyBattleSoldiersMgr f_instance = null;
		
		UIGrid m_grid;
		
		#region 基地位置
		// 敌方基地位置
		Vector3 m_vecEnemyFortPos;
		#endregion
		
		/// <summary>
		/// 摄像机的Transform
		/// </summary>
		Transform m_transCamera;
		
		void Start() 
		{
			f_instance = this;
		}
		
		//---------------------------主要函数-----------------------------
		
		/// <summary>
		/// 初始化函数 在CSSceneBattleMgr中被调用
		/// </summary>
		public void Init()
		{
			m_grid = GetComponent<UIGrid>();
			
			// 敌方基地是作为战场的锚点存在
			m_vecEnemyFortPos = CSBattleMgr.f_instance.f_vec3EnemyFortPos;
			
			m_transCamera = Camera.main.transform;
			
			CreateBattleSoldiers();
		}
		/// <summary>
		/// 创建敌方战斗索引界面的头像
		/// </summary>
		void CreateBattleSoldiers() 
		{
			CSBattlefieldSoliderCfg tempBattlefieldSoliderCfg = CSBattlefieldSoliderCfg.GetData( CSSceneMgr.f_sCurFieldId );
			if( tempBattlefieldSoliderCfg == null )
				return;
			
			string[] arrSolider = tempBattlefieldSoliderCfg.f_arrSolider;
			// A missing soldier list is treated as empty: the grid is still rotated and scaled,
			// but it is not moved and gets no children.
			if( arrSolider == null )
				arrSolider = new string[0];

			m_grid.transform.rotation = m_transCamera.rotation;	// 让自己与摄像机的角度相同
			m_grid.transform.localScale = new Vector3( 2, 2, 1 );
			
			if( arrSolider.Length > 0 )
			{
				//设置坐标等级显示的位置
				m_grid.transform.position = new Vector3( m_vecEnemyFortPos.x - 1.5f, m_vecEnemyFortPos.y + 0.5f, m_vecEnemyFortPos.z + 4f );			
				
				for( int i = 0; i < arrSolider.Length; ++i )
				{
					GameObject goSoldier = CSPrefabMgr.CreateGameObject( "EnemyBattleSoliderItem" );
					
					goSoldier.transform.parent = m_grid.transform;
					goSoldier.transform.localPosition = Vector3.one;
					goSoldier.transform.localScale = Vector3.one;
					// Children are named battleSoldier0, battleSoldier1 and so on, in config
					// order.
					goSoldier.transform.name = "battleSoldier" + i.ToString();
					
					SCR_EnemyBattleSolidersItem csSoldier = goSoldier.GetComponent<SCR_EnemyBattleSolidersItem>();
					csSoldier.f_sIconName = CSCardSpriteCfg.GetData( arrSolider[i]).f_sSelectSprite;
					csSoldier.Init();
				}
				
				// Asks UIGrid to lay the new children out, replacing the localPosition set on each
				// one above.
				m_grid.repositionNow = true;
			}
		}
		
		void Update()
		{
			if( transform != null && m_transCamera != null )
			{
				// m_grid is on this same object, so this keeps the icon row facing the camera as
				// it moves.
				if( transform.rotation != m_transCamera.rotation )
					transform.rotation = m_transCamera.rotation;
			}			
		}
	}

	public class SCR_EnemyBattleSolidersItem : MonoBehaviour 
	{
		/// <summary>
		/// 视图
		/// </summary>
		public UISprite _icon;
		
		private string m_sIconName;
		
		#region 初始化时用到的函数
		
		/// <summary>
		/// 初始化
		/// </summary>
		public void Init()
		{
			// The name is read only here; changing f_sIconName later has no effect until Init runs
			// again.
			_icon.spriteName = m_sIconName;	
		}
		#endregion
		
		#region 对外获取的控制变量
		public string f_sIconName
		{
			get
			{
				return m_sIconName;
			}
			set
			{
				m_sIconName = value;
			}
		}
		#endregion
	}
}
