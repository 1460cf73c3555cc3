/*
 * Shows a battle prompt banner, on the left for the player or on the right for the enemy AI. It
 * also mirrors two background effect flags into scene objects every frame. Prompts arrive through
 * SCR_Dll2Unity.CreateFightPromptEvent and run a timed chain of Invoke calls: birth animation, a
 * hold for the configured show time, die animation, then destruction. At most one prompt window
 * exists at a time, and once OnDieEvent fires no new prompt is created.
 */
using UnityEngine;

using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.Config.MultiLevelMatEffect;

/// <summary>
/// 战斗提示管理器
/// </summary>
public class SCR_FightPromptMgr : MonoBehaviour 
{
	private static SCR_FightPromptMgr ms_instance;
	
	/// <summary>
	/// 战斗提示窗口
	/// </summary>
	private GameObject m_promptWnd;	
	/// <summary>
	/// 动画组建
	/// </summary>
	private Animation m_Ani;
	
	/// <summary>
	/// 是否为玩家
	/// </summary>
	private bool m_bIsPlayer;
	
	/// <summary>
	/// 游戏是否结束
	/// </summary>
	private bool m_bBattleIsEnd = false;

    [HideInInspector]
    public GameObject _goBackgroundBlack;

    [HideInInspector]
    public GameObject _goCameraExposure;

	
	/// <summary>
	/// 战斗提示展示时间
	/// </summary>
	private float m_fShowTime;

	void Awake()
	{
		// Only the first instance to awake is kept; later instances do not replace it.
		if( ms_instance == null )
			ms_instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		SCR_Dll2Unity.CreateFightPromptEvent += CreateFightPrompt;
		SCR_Dll2Unity.OnDieEvent += OnDie;
		
		#region 材质全屏特效
		// The camera blur stays enabled only at the high material level.
		if( CSMultiLevelMatEffect.f_CurMaterialLevel != EMaterialLevel.eML_High )
		{
			Camera.main.GetComponent<SRC_CameraBlur>().enabled = false;
		}	
		#endregion
		
		// Read once; later config changes do not affect the hold time.
		m_fShowTime = CSBattleValueCfg.GetData("战斗提示展示时间").f_fNum;
	}
	
	void OnDie()
	{
		// From here on, CreateFightPrompt ignores requests, but a prompt already on screen still
		// finishes its chain.
		m_bBattleIsEnd = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Comparing with activeSelf limits SetActive to state changes, so the exposure effect
		// restarts only when it switches from hidden to shown.
		if( I_Unity2Dll.GetBackgroundBlack() == true && _goBackgroundBlack.activeSelf == false )
			_goBackgroundBlack.SetActive(true);
		else if( I_Unity2Dll.GetBackgroundBlack() == false && _goBackgroundBlack.activeSelf == true )
			_goBackgroundBlack.SetActive(false);

        if (I_Unity2Dll.GetCameraExposure() == true && _goCameraExposure.activeSelf == false)
        {
            _goCameraExposure.SetActive(true);
            _goCameraExposure.GetComponent<SCR_Exposure>().ReStart();
        }
        else if (I_Unity2Dll.GetCameraExposure() == false && _goCameraExposure.activeSelf == true)
            _goCameraExposure.SetActive(false);
	}
	
	/// <summary>
	/// 创建战斗提示
	/// </summary>
	/// <param name='bIsPlayer'>
	/// 屏幕左侧与右侧
	/// </param>
	/// <param name='sType'>
	/// 提示类型
	/// </param>
	/// <param name='sContent'>
	/// 特殊提示
	/// </param>
	public void CreateFightPrompt( bool bIsPlayer, string sType, string sContent = "" )
	{
		if( m_bBattleIsEnd == false )
		{
			//创建第二次战斗提示时，删除之前未完成的战斗提示
			if( m_promptWnd != null )
			{
				Destroy( m_promptWnd );
				m_promptWnd = null;
				// CancelInvoke stops every pending Invoke on this component, so the old chain's
				// DestroyWnd cannot remove the new window.
				CancelInvoke();
				
				m_Ani = null;
			}
			
			m_bIsPlayer = bIsPlayer;  //true玩家战斗解说   false 敌方AI战斗解说
			
			GameObject UIRoot = GameObject.FindGameObjectWithTag( "UIRoot" );
			if( m_bIsPlayer == true )
			{
				m_promptWnd = I_Unity2Dll.CreateGameObject("FightPromptLeft");  
			}
			else
			{
				m_promptWnd = I_Unity2Dll.CreateGameObject("FightPromptRight");
			}
			m_promptWnd.transform.parent = UIRoot.transform;
			m_promptWnd.transform.localScale = new Vector3( 1, 1, 1 );
			m_promptWnd.transform.localPosition = new Vector3( 0, 60, 0 );
			
			string sNormalSprite = I_Unity2Dll.GetNormalSprite( sType );
			string sContentText = I_Unity2Dll.GetPromptContent( sType );
			
			Transform ShowWnd = m_promptWnd.transform.FindChild( "ShowWnd" );
			ShowWnd.FindChild("NormalSprite").GetComponent<UISprite>().spriteName = sNormalSprite;
			
			if( sContent != "" ) 
			{
				ShowWnd.FindChild("Content").GetComponent<UILabel>().text = sContent;
				
				// GetChild(1) is the window's second child by index, so these lookups depend on
				// the prefab's child order.
				GameObject goSprite = m_promptWnd.transform.GetChild( 1 ).FindChild( "Sprite" ).gameObject;;
				GameObject goContent = m_promptWnd.transform.GetChild( 1 ).FindChild( "Content" ).gameObject;;
				
				goSprite.transform.localScale = new Vector3 ( 2.25f, 1, 1);
				goContent.transform.localPosition = new Vector3 ( 136, 0, 0);
				UILabel tempLabel = goContent.GetComponent<UILabel>();
				tempLabel.width = 500;
				
				// Uses exact float comparison: rates 1 to 4 each pick a sprite name and a label
				// colour. Any other rate keeps the label colour, and sSpriteNum stays as
				// initialised.
				float fPopulation = SCR_SetPopulationText.f_instance.f_fRate;
				string sSpriteNum = "";
				
				if( fPopulation == 1f )
				{
					sSpriteNum = "小魔法";
					tempLabel.color = Color.white;
				}
				else if( fPopulation == 2f )
				{
					sSpriteNum = "绿水滴";
					tempLabel.color = Color.green;
				}
				else if( fPopulation == 3f )
				{
					sSpriteNum = "黄水滴";
					tempLabel.color = Color.yellow;
				}
				else if( fPopulation == 4f )
				{
					sSpriteNum = "红水滴";
					tempLabel.color = Color.red;
				}
				
				ShowWnd.FindChild("NormalSprite").GetComponent<UISprite>().spriteName = sSpriteNum;
			}
			else
			{
				ShowWnd.FindChild("Content").GetComponent<UILabel>().text = sContentText;
			}
			
			m_Ani = m_promptWnd.GetComponent<Animation>();
			float fAniLength = 0.5f;
			string sAnimationName = "FightPrompt_Birth";
			
			// Without an Animation component, a fixed 0.5 seconds is used for the birth phase.
			fAniLength = m_Ani == null ? fAniLength : m_Ani[sAnimationName].length;
			
			if( m_Ani != null )
				m_Ani.Play( sAnimationName );
			// With a 0.5 s birth clip, a 3 s show time and a 0.5 s die clip, the window is
			// destroyed about 4 seconds after creation.
			Invoke( "Remain", fAniLength );
		}
	}
	
	void Remain()
	{
		// Second link in the chain: waits the configured show time before the exit animation.
		Invoke( "PlayReturn", m_fShowTime );
	}
	
	/// <summary>
	/// 动画播放完毕后销毁自己
	/// </summary>
	void PlayReturn()
	{
		string sAnimationName = "FightPrompt_Die";
		
		if( m_Ani != null )
			m_Ani.Play( sAnimationName );
		
		float fAniLength = 0.5f;
		fAniLength = m_Ani == null ? fAniLength : m_Ani[sAnimationName].length;
		
		// Destruction waits for the die clip, or for 0.5 seconds when there is no Animation
		// component.
		Invoke( "DestroyWnd", fAniLength );
	}
	
	void DestroyWnd()
	{
		Destroy( m_promptWnd );
		m_promptWnd = null;
		m_Ani = null;
	}
	
	void OnDestroy()
	{
		SCR_Dll2Unity.CreateFightPromptEvent -= CreateFightPrompt;
	}
	
	//---------------------------get/set-----------------------------
	
	/// <summary>
	/// 获取战斗提示窗口
	/// </summary>
	/// <value>
	/// The f_prompt wnd.
	/// </value>
	public GameObject f_promptWnd
	{
		get
		{
			return m_promptWnd;
		}
	}
	
	/// <summary>
	/// 获取动画组建
	/// </summary>
	/// <value>
	/// The f_Ani.
	/// </value>
	public Animation f_Ani
	{
		get
		{
		  return m_Ani;	
		}
	}
	
	public static SCR_FightPromptMgr f_instance
    {
        get
        {
            return ms_instance;
        }
    }
}
