/*
 * Plays the battle-start banner by setting the clip time from real time on each frame and sampling
 * it, so the banner runs even when game time is scaled or paused. It plays the start sound once
 * after a configured delay. When the clip length has elapsed, it tells the pre-battle screen to
 * hide and then destroys itself.
 */
using GameLogic.Config.ExposeToUnity;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Character;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.TaskGoal;
using System;
using UnityEngine;

public class SCR_BattleStart : MonoBehaviour
{
	private Animation m_aniBattleStart;
	private float m_fStartTime;
	private float m_fTimeCount;
	private float m_fPlayTime;
	private bool m_bShowTips;
	private bool m_bPlayStartSound;
	private float m_fPlaySoundTime;
	private void Awake()
	{
		this.m_aniBattleStart = base.GetComponent<Animation>();
		this.m_aniBattleStart.Play("NGUI_BattleStart");
		this.m_fPlayTime = this.m_aniBattleStart["NGUI_BattleStart"].clip.length;
		this.m_aniBattleStart["NGUI_BattleStart"].enabled = true;
		this.m_fStartTime = Time.realtimeSinceStartup;
		this.m_bShowTips = true;
		this.m_fPlaySoundTime = I_Unity2Dll.RetBattleValueCfgFloatNum("战斗开始音效播放时间");
	}
	private void Update()
	{
		if (this.m_bShowTips)
		{
			// Real seconds elapsed since Awake, used as the clip position.
			this.m_fTimeCount = Time.realtimeSinceStartup - this.m_fStartTime;
			this.m_aniBattleStart["NGUI_BattleStart"].time = this.m_fTimeCount;
			this.m_aniBattleStart.Sample();
			if (this.m_fTimeCount > this.m_fPlaySoundTime && !this.m_bPlayStartSound)
			{
				this.m_bPlayStartSound = true;
				I_Unity2Dll.PlaySound("战斗开始");
			}
			if (this.m_fTimeCount > this.m_fPlayTime)
			{
				this.m_bShowTips = false;
				this.m_aniBattleStart["NGUI_BattleStart"].enabled = false;
				SCR_Demo2SceneObj.f_instance._scrBattleStartPre.DoHide();
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}
}
