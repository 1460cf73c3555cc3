/*
 * Shows the fort's MP recovery rate as a sprite with a label. The sprite starts invisible, jumps
 * to full alpha on ShowFortRecoverRate, and fades out after HideFortRecoverRate. Start reads the
 * fade time from battle config and turns it into an alpha-per-second rate, which Update applies
 * each frame while hiding. Start also stores the instance in f_instance.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.ConcretEntity.Building;
using GameLogic.Common;
using GameLogic.Config;

public class SCR_FortRecoverRate : MonoBehaviour
{

	//渐隐速率
	private float m_fMoveSpeed = 1f;
	private float m_fMoveTime = 0.5f;
	//显示魔法回复速率的UILable
	public UILabel _recoverLabel;

	public bool _bIsShowRate = true;
		
	public static SCR_FortRecoverRate f_instance;
	private bool m_bIsStartHide = false;

	// Use this for initialization
	void Start ()
	{
		// Callers can reach the instance only after Start has run.
		f_instance = this;

		m_fMoveTime = CSBattleValueCfg.GetData ("点击屏幕出现的渐隐渐现的统一时间").f_fNum;
		// The rate is alpha per second; a configured time of 0.5 gives 2, so alpha goes from 1 to
		// 0 in half a second.
		m_fMoveSpeed = 1f / m_fMoveTime;

		_recoverLabel.text = I_Unity2Dll.GetFortRecoverMPRate ().ToString () + "/s";
		
		Color color = transform.GetComponent<UISprite>().color;
		color.a = 0;
		gameObject.GetComponent<UISprite>().color = color;

		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_bIsStartHide)
		{
			GraduallyHide();
		}
	}


	private void GraduallyHide()
	{
		float falpha = gameObject.GetComponent<UIWidget>().alpha;
		if(falpha > 0f)
		{
			// Alpha can step below 0 on the last frame; the next frame finds it not above 0 and
			// ends the fade.
			falpha -= m_fMoveSpeed * Time.deltaTime;
			gameObject.GetComponent<UIWidget>().alpha = falpha;
		}
		else
		{
			m_bIsStartHide = false;
		}
	}

	public void ShowFortRecoverRate()
	{
		// This cancels any fade in progress so the label stays at full alpha and shows the current
		// recovery value.
		m_bIsStartHide = false;
		_recoverLabel.text = CSFortMp.CurMagicRecover.ToString () + "/s";
		gameObject.GetComponent<UIWidget>().alpha = 1;
	}

	public void HideFortRecoverRate()
	{
		m_bIsStartHide = true;
	}
}
