/*
 * Implements the in-battle return button. It hides itself in Awake and reappears when
 * SCR_Dll2Unity raises its battle-start event, but Start can hide it again during one guide. A
 * click clears guide flags and the task-goal instance, resets the rest timer if it is running, and
 * saves auto-fight data. It then picks a return scene from the current field id, resets HP bars
 * and time scale, settles skills and clears counsellor state.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity;
using GameLogic.Framework;
using GameLogic.Guide;
using GameLogic.Item.Counsellor;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.TaskGoal;
using GameLogic.SDK;
using GameLogic.UI.MainlineScene.PVP;
using GameLogic.Rpc; 

public class SCR_CloseGameBtn : MonoBehaviour
{

	private void Awake()
	{
		// The handler is subscribed before the object deactivates itself, so the event can still
		// re-activate the hidden button.
		SCR_Dll2Unity.OnBattleStartEvent += SetCloseGameBtnActive;
		this.gameObject.SetActive(false);
	}

	private void SetCloseGameBtnActive()
	{
		this.gameObject.SetActive(true);
	}

	// Use this for initialization
	void Start ()
	{
		// Start runs only on the first activation, which comes after the battle-start event, so
		// this hides the button again for that guide.
		if(SCR_GuideMgr.m_sCurGuide == "0_0战斗")
		{
			this.gameObject.SetActive(false);
		}
	}
	
	private void OnClick ()
	{
		if(SCR_Demo2SceneObj.ms_bIsOpenHeroGuide == true) //自动编队内部流程使用的标识符号，需要关闭
		{
			SCR_Demo2SceneObj.ms_bIsOpenHeroGuide = false;
			CSCommunication._isAutoGuide = false;
		}
				
		I_Unity2Dll.PlaySound("返回关闭按钮");
		//进入主线场景就拿到主线Instance的数据  
		CSTaskGoalStar.f_instance = null;
		//玩家在战斗界面点击返回按钮，自动将电池使用CD刷新 
		if(CSBattleMgr.f_instance.f_bIsRestTime)
		{
			SCR_BattleDuration.f_instance.ResetRestState(); //刷新CD
		}
		//点返回设置战斗场景数据保存  
		SCR_AutoFightFishResetSolider.SaveAutoFightData();
		string sCurScene = CSSceneMgr.f_sCurFieldId;

		// Order matters: an id containing "竞技精英" also contains "精英", so it must be tested before
		// the plain "精英" branch.
		if(sCurScene.Contains("普通"))
		{
			I_Unity2Dll.RetSelectLevelScene("主线普通");
		}
		else if(sCurScene.Contains("竞技精英"))
		{
			I_Unity2Dll.RetSelectLevelScene("主线精英");
		}
		else if(sCurScene.Contains("精英"))
		{
			I_Unity2Dll.RetSelectLevelScene("精英");
		}
		else if(sCurScene == "pvp0")
		{
			// Once a pvp0 game is over, the click returns here and skips every step below: HP
			// bars, time scale, skill accounting and counsellor state.
			if(CSBattleMgr.f_instance.f_bGameOver)
			{
				return;
			}
			I_Unity2Dll.SelfFortDie();
		}
		else
		{
			I_Unity2Dll.RetMainLineScene();
		}

		//血条修改
		GameObject go = GameObject.Find("Main");
		if(go != null)
		{
			go.GetComponent<SCR_HpBarMgr>().Reset();
		}

		// Game speed is set back to normal on leaving, whatever speed the battle had set.
		Time.timeScale = 1;
		
		CSBattleSkillMgr.f_instance.SkillAccounts();
		
		SCR_SelectCounsellorMgr.isCreateCounsellor = false;
		
		// The counsellor state is cleared only when one is on the field, and a delete call is then
		// sent with an empty name string.
		if(CSCounsellor._sOnBattleCounsellorName != null)
        {
            CSCounsellor._sOnBattleCounsellorName = null; 
            CSCounsellor._OnBattleCounsellor = null;
            CSCounsellor._RandomCounsellorNames = "not exist";
            string sRandom = "";
            CSGac2GasShellCall.DeleteRandomCounsellorNames(sRandom);
            //发送请求到列表中去删除
            //发送删除军师的RPC
        }
	}


	private void OnDestroy()
	{
		SCR_Dll2Unity.OnBattleStartEvent -= SetCloseGameBtnActive;
	}
}
