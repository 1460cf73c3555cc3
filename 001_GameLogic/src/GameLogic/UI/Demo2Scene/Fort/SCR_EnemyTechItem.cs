/*
 * Shows one tech icon with a radial mask that drains over a given study time. The owning manager
 * sets the names, then calls Init, DoStudy and StudyFinish.
 */
using UnityEngine;

namespace GameLogic.UI.Demo2Scene.Fort
{
	public class SCR_EnemyTechItem : MonoBehaviour 
	{
		#region 视图
		public UISprite _countdownMask;
		public UISprite _techIcon;
		#endregion
		
		#region 数据
		private string m_sTechName;

		/// <summary>
		/// 扇形倒数遮罩的计时
		/// </summary>
		private float m_fSpeed;
		/// <summary>
		/// 倒计时是否开启
		/// </summary>
		private bool m_bIsStart;
		
		// 技能图标Sprite的名字
		private string m_sIconName;
		#endregion
		
		#region 初始化时用到的函数
		
		/// <summary>
		/// 初始化
		/// </summary>
		public void Init()
		{
			_techIcon.spriteName = m_sIconName;	
		}
		#endregion
		
		#region 技能研发状态中用到的函数
		void Update()
		{
			if( m_bIsStart )
			{
				// Drains from the current fill toward zero and stops once the fill leaves the
				// range (0, 1]. A mask already at 0 when DoStudy is called stops on the next
				// frame.
				if( _countdownMask.fillAmount <= 1 && _countdownMask.fillAmount > 0 ) 
					_countdownMask.fillAmount -= m_fSpeed * Time.deltaTime;
				else
					m_bIsStart = false;
			}
		}
		
		/// <summary>
		/// 技能研发
		/// </summary>
		public void DoStudy( float fStudyTime )
		{
			// Turns a duration into a per-second rate: 4 seconds gives 0.25, so a full mask
			// empties in about 4 seconds.
			m_fSpeed = 1/fStudyTime;
			m_bIsStart = true;
		}
		/// <summary>
		/// 研发完毕
		/// </summary>
		public void StudyFinish()
		{
			// Refills the mask but leaves m_bIsStart as it is, so a running countdown starts
			// draining again from full.
			_countdownMask.fillAmount = 1;
		}
		#endregion
		
		#region 对外获取的控制变量
		public string f_sTechName
		{
			get
			{
				return m_sTechName;
			}
			set
			{
				m_sTechName = value;
			}
		}
		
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
