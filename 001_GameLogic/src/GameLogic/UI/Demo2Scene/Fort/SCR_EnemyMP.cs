/*
 * Holds the labels for the enemy's MP and fort level text, and exposes the most recently awakened
 * instance through f_instance.
 */
using UnityEngine;

using GameLogic.Scene.BattleScene;

namespace GameLogic.UI.Demo2Scene.Fort
{
    /// <summary>
    /// 敌方MP条管理器 
	/// 2013-3-26
    /// </summary>
    public class SCR_EnemyMP : MonoBehaviour
    {

        public UILabel _lableMP;
		public UILabel _FortLevelText;
		
		private static SCR_EnemyMP ms_instance = null;

		void Awake()
		{
			ms_instance = this;
			
			// The visibility flag is read once, in Awake; later changes to it do not show or hide
			// this panel.
			if( CSBattleMgr.ms_bShowEnemyInfo )
				gameObject.SetActive( true );
			else
				gameObject.SetActive( false );
		}
					
		/// <summary>
		/// 设置敌方金币显示
		/// </summary>
		/// <param name='str'>
		/// 金币字符串
		/// </param>
        public void SetLable(string str)
        {
            _lableMP.text = str;
        }
		/// <summary>
		/// 设置炮塔信息显示
		/// </summary>
		/// <param name='str'>
		/// 炮塔信息字符串
		/// </param>
		public void SetFortLevelInfo( string str )
		{
			// The fort level label is optional; when none is assigned, the text is dropped.
			if( _FortLevelText != null )
			{
				_FortLevelText.text = str;
			}
		}
		
		
		//---------------------------------------------------------
		//--------------------------get/set------------------------
		//---------------------------------------------------------
		
		public static SCR_EnemyMP f_instance
		{
			get
			{
				return ms_instance;
			}
		}
    }
}
