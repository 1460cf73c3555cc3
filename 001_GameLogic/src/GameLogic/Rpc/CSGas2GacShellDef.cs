/*
 * Receives server-to-client RPC messages. Each public static handler takes a connection id and a
 * CSDataTypeUnPack, reads its fields one after another in a fixed order, and passes the values to
 * a login, account, hero, battle, PVP, task, achievement or mini-game manager; no handler here
 * uses the connection id. Because reads take values in sequence, the order of Read calls must
 * match the order the server packed them, and a field that is not forwarded still has to be read
 * when later fields follow it. Many reply handlers first close the wait-for-stable-connection
 * panel. Several data sets are split across Begin, per-item and End handlers that forward to
 * matching calls on one manager.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Item.Equip;
using GameEngine.NetWork.TCP;
using GameLogic.Scene;
using GameLogic.Scene.LoginScene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Scene.selectLevelScene.card;
using GameLogic.Scene.selectLevelScene;
using GameLogic.Fb;
using GameLogic.DayTask;
using GameLogic.Item;
using GameLogic.InitData;
using GameLogic.Framework;
using GameLogic.Item.Equip;
using GameLogic.Item.Hero;
using GameLogic.Scene.BattleScene.PVP;
using GameLogic.UI.Activities;
using GameLogic.Item.UseItem;
using GameLogic.Scene.BattleScene.Activities;
using GameLogic.UI.Activies;
using GameLogic.Item.Counsellor;
using GameLogic.Gm;
using GameLogic.Map;
using GameLogic.Scene.MainlineScene.AddupLogin;
using GameLogic.Common;
using GameLogic.Achievement;


namespace GameLogic.Rpc
{
	/*
	 * server vr end --- Gas2Gacshell
	 * script type --- gac
	 * */
	public class CSGas2GacShellDef
	{

		/// <summary>
		/// The login-flow handlers from here through EnterGame each read one string and pass it to
		/// the matching callback on the CSLoginMgr singleton.
		/// </summary>
		public static void RegisterSuccess( ushort eConnID, CSDataTypeUnPack dt )
		{
			string strMsg = dt.ReadString();
			CSLoginMgr.f_instance.OnRegisterSuccess(strMsg);
		}

		public static void RegisterFailed( ushort eConnID, CSDataTypeUnPack dt )
		{
			string strMsg = dt.ReadString();
			CSLoginMgr.f_instance.OnRegisterFailed(strMsg);
		}

		public static void AuthSuccess( ushort eConnID, CSDataTypeUnPack dt )
		{
			string strMsg = dt.ReadString();
			CSLoginMgr.f_instance.OnAuthSuccess(strMsg);
		}

		public static void AuthFailed( ushort eConnID, CSDataTypeUnPack dt )
		{
			string strMsg = dt.ReadString();
			CSLoginMgr.f_instance.OnAuthFailed(strMsg);
		}

		/// <summary>
		/// SDK login failures take the same path as a failed auth and end in OnAuthFailed with the
		/// server's string.
		/// </summary>
		public static void SDKLoginFailed( ushort eConnID, CSDataTypeUnPack dt )
		{
			string strMsg = dt.ReadString();
			CSLoginMgr.f_instance.OnAuthFailed(strMsg);
		}

		public static void LoginSuccess( ushort eConnID, CSDataTypeUnPack dt )
		{
			string strMsg = dt.ReadString();
			CSLoginMgr.f_instance.OnLoginSuccess(strMsg);
		}

		public static void EnterGame( ushort eConnID, CSDataTypeUnPack dt )
		{
			string strMsg = dt.ReadString();
			CSLoginMgr.f_instance.OnEnterGame(strMsg);
		}

		/// <summary>
		/// Resume uses the same one-string shape and passes the string to OnResumeGame.
		/// </summary>
		public static void ResumeGame(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sMsg = dt.ReadString();
			CSLoginMgr.f_instance.OnResumeGame(sMsg);
		}

		/// <summary>
		/// The login manager decides on a forced login only when the loaded level is "loginScene".
		/// From any other scene the client answers the server at once with ForceLogin(false) and
		/// returns without calling CSLoginMgr.
		/// </summary>
		public static void IfNeedForceLogin(ushort eConnID, CSDataTypeUnPack dt)
		{
			string strMsg = dt.ReadString();
			if (SCR_InitGame.LoadedLevelName != "loginScene")
			{
				CSGac2GasShellCall.ForceLogin(false);
				return;
			}
			CSLoginMgr.f_instance.IfNeedForceLogin();
		}

		//强制断线
		public static void ForcedLogout(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The server's text goes to the connection handler, which carries out the forced
			// logout.
			string strMsg = dt.ReadString();
			CSConnMgrHandler.f_Inst.ForcedLogout(strMsg);
		}

		/// <summary>
		/// A database transaction error only writes the server text to the Unity log and changes no
		/// client state.
		/// </summary>
		public static void ErrorOnDBTrans( ushort eConnID, CSDataTypeUnPack dt )
		{
			string strMsg = dt.ReadString();
			Debug.Log( strMsg );
		}
	/*
	* 账户数据相关
	* */
		public static void SetAccountLevelStar(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The star data arrives as one string, and SCR_AccountDataMgr handles its format.
			string sStar = dt.ReadString();
			SCR_AccountDataMgr.SetAccountLevelStar(sStar);
		}
		/// <summary>
		/// Reads a string and then an int, in that order, and forwards both.
		/// </summary>
		public static void GetCurLevelStar(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sLvStar = dt.ReadString();
			int uStarLv = dt.ReadInt32();
			SCR_AccountDataMgr.GetCurLevelStar(sLvStar, uStarLv);
		}

		public static void ResetLevelStar(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sLvStar = dt.ReadString();
			SCR_AccountDataMgr.ResetLevelStar();
		}

		/// <summary>
		/// The power value is an int followed by a date string, read in the same order as the
		/// forwarded arguments.
		/// </summary>
		public static void InitAccountPower(ushort eConnID, CSDataTypeUnPack dt)
		{
			int uPowerVal = dt.ReadInt32();
			string sPowerDate = dt.ReadString();
			SCR_AccountDataMgr.InitAccountPower(uPowerVal, sPowerDate);
		}
		/// <summary>
		/// Closes the wait panel before reading, then forwards the item list string and the id
		/// string to AccountOwnItem.
		/// </summary>
		public static void InitUserOwnItem(ushort eConnID, CSDataTypeUnPack dt)
		{
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			string slst = dt.ReadString();
			string sid = dt.ReadString();
			SCR_AccountDataMgr.AccountOwnItem(slst, sid);
		}
		/// <summary>
		/// Two ints, power amount then buy times, are forwarded unchanged.
		/// </summary>
		public static void InitAccountCanbuyItem(ushort eConnID, CSDataTypeUnPack dt)
		{
			int uPowerNum = dt.ReadInt32();
			int uBuyTimes = dt.ReadInt32();
			SCR_AccountDataMgr.InitAccountCanbuyItem(uPowerNum, uBuyTimes);
		}
		/// <summary>
		/// After the wait panel closes, a single flag saying whether the purchase can go through is
		/// applied.
		/// </summary>
		public static void CheckFinishBuy(ushort eConnID, CSDataTypeUnPack dt)
		{
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			bool bCanBuy = dt.ReadBool();
			SCR_AccountDataMgr.CheckFinishBuy(bCanBuy);
		}
		/// <summary>
		/// The state string decides what is done with the level name. "Init" sends it to
		/// SplitFinishCustomsPass, "ChapIsUnlocked" sends it to RetChapIsUnlocked, and "AddupLogin"
		/// stores it as the last normal field name and then starts SCR_AddupLogin. Any other state
		/// only closes the wait panel. For example, the pair ("X", "AddupLogin") runs only the
		/// third branch.
		/// </summary>
		public static void ReturnFinishLevel( ushort eConnID, CSDataTypeUnPack dt )
		{
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			string sFinishLevelName = dt.ReadString();
		    string sFinishLevelState = dt.ReadString();
		    if (sFinishLevelState == "Init")
		    {
                Mapinfo.SplitFinishCustomsPass(sFinishLevelName);
		    }else if(sFinishLevelState == "ChapIsUnlocked")
            {
                Mapinfo.RetChapIsUnlocked(sFinishLevelName);
            }
		    // This check is separate from the if/else above. The three states are distinct
		    // strings, so at most one branch runs for each message.
		    if (sFinishLevelState == "AddupLogin")
		    {
		        Mapinfo.InitNormalLastFieldName(sFinishLevelName);
                // InitNormalLastFieldName runs first, so the name is already stored when
                // SCR_AddupLogin initialises.
                SCR_AddupLogin.f_instance.Init();

            }

        }
		/// <summary>
		/// Stores the award record id on SCR_GameMain only when that singleton exists. It then
		/// joins the battle scene for the instance id in every case.
		/// </summary>
		public static void ReturnEnterLevelScene(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sFbInstanceId = dt.ReadString();
			int uAwardRecordID = dt.ReadInt32();
			if (SCR_GameMain.f_instance != null)
			{
				SCR_GameMain.f_instance.f_uAwardRecordID = uAwardRecordID;
			}
			CSSceneMgr.JoinBattleFieldScene(sFbInstanceId);
		}


		//添加提示提示
		public static void ReturnLevelSceneFailed(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sMsg = dt.ReadString();
			CSShowWaveLabel.ShowWaveLabel(sMsg, Vector3.zero, false, 1.0f,true );
		}
		//从服务器返回数据并发送go到BattleScene
		public static void ReturnEnterPVPLevelScene(ushort eConnID, CSDataTypeUnPack dt)
		{
			// PVP entry needs only the instance id and uses the same scene join call as normal
			// levels.
			string sPVPInstanceId = dt.ReadString();
			CSSceneMgr.JoinBattleFieldScene(sPVPInstanceId);
		}
        //从服务器返回数据并发送go到BattleScene
        public static void ReturnEnterPVCLevelScene(ushort eConnID, CSDataTypeUnPack dt)
        {
            string sPVCInstanceId = dt.ReadString();
            CSSceneMgr.JoinBattleFieldScene(sPVCInstanceId);
        }

		/// <summary>
		/// Reads the hero name and five ints in a fixed order (skin level, level, star, star type,
		/// star exp) and passes them to the hero data initialiser.
		/// </summary>
		public static void InitHeroMsgBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			string heroName = dt.ReadString();
			int uSkinLv = dt.ReadInt32();
			int uHeroLv = dt.ReadInt32();
			int uHeroStar = dt.ReadInt32();
			int uStarType = dt.ReadInt32();
			int uHeroStarExp = dt.ReadInt32();
			CSInitHeroData.InitHeroDataBegin(heroName, uSkinLv, uHeroLv, uHeroStar, uStarType, uHeroStarExp);
		}
		//初始化军师信息
		public static void InitCounsellorBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Each message adds one owned counsellor, with its level, to CSCounsellor's list.
			string sCounsellorId = dt.ReadString();
			int uCounsellorLevel = dt.ReadInt32();
			CSCounsellor.AddOwneredCounsellorList(sCounsellorId, uCounsellorLevel);
		}
		public static void AddCounsellorInfo(ushort eConnID, CSDataTypeUnPack dt)
		{

		}
		public static void UpdateCounsellorInfo(ushort eConnID, CSDataTypeUnPack dt)
		{

		}
		/// <summary>
		/// Overwrites CSCounsellor's shared fight-times field with the server value.
		/// </summary>
		public static void GetCounsellorFightTimes(ushort eConnID, CSDataTypeUnPack dt)
		{
			int uFightTimes = dt.ReadInt32();
			CSCounsellor._uFightTimes = uFightTimes;
		}
		/// <summary>
		/// Stores the server string as it is; any splitting is left to CSCounsellor.
		/// </summary>
		public static void GetRandomCounsellorNames(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sRandomCounsellorNames = dt.ReadString();
			CSCounsellor._RandomCounsellorNames = sRandomCounsellorNames;
		}
		
		/// <summary>
		/// Ends the hero init sequence started by InitHeroMsgBegin. InitHeroDataEnd takes no
		/// arguments.
		/// </summary>
		public static void InitHeroMsgEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string heroName = dt.ReadString();
			CSInitHeroData.InitHeroDataEnd();
		}
		/// <summary>
		/// Opens an update batch on the update manager; no fields are read from this message.
		/// </summary>
		public static void UpDateHeroMsgBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			CSUpDateHeroDataMgr.f_Instacne.UpDateHeroMsgBegin();
		}
		/// <summary>
		/// Uses the same field order as InitHeroMsgBegin, but the values go to the update manager
		/// inside the batch opened by UpDateHeroMsgBegin.
		/// </summary>
		public static void UpDateHeroMsg(ushort eConnID, CSDataTypeUnPack dt)
		{
			string heroName = dt.ReadString();
			int uSkinLv = dt.ReadInt32();
			int uHeroLv = dt.ReadInt32();
			int uHeroStar = dt.ReadInt32();
			int uStarType = dt.ReadInt32();
			int uHeroStarExp = dt.ReadInt32();

			CSUpDateHeroDataMgr.f_Instacne.UpDateHeroMsg(heroName, uSkinLv, uHeroLv, uHeroStar, uStarType, uHeroStarExp);
		}
		/// <summary>
		/// Closes the update batch through RetHeroUpgradeInfoEnd.
		/// </summary>
		public static void UpDateHeroMsgEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string heroName = dt.ReadString();
			CSUpDateHeroDataMgr.f_Instacne.RetHeroUpgradeInfoEnd();
		}

		//更新到游戏中的经验
		public static void UpDateHeroExp(ushort ConnID, CSDataTypeUnPack dt)
		{
			// The wire order is card name, exp, level, skin level, star level, star exp, star
			// type, then the skin-up flag. This differs from UpDateHeroMsg, where skin level comes
			// before level and star type before star exp, so the two read sequences cannot be
			// swapped.
			string sCardName = dt.ReadString();
			int uCardExp = dt.ReadInt32();
			int uCardLv = dt.ReadInt32();
            int uCardSkinLv = dt.ReadInt32();
			int uCardStarLv = dt.ReadInt32();
			int uCardStarExp = dt.ReadInt32();
			int uStarType = dt.ReadInt32();
            bool bUpSkinLevel = dt.ReadBool(); //用于判断英雄升级后是否提升了皮肤等级
			CSUseItem.UpDateHeroExp(sCardName, uCardExp, uCardLv, uCardSkinLv, uCardStarLv, uCardStarExp, uStarType, bUpSkinLevel);
		}
		//服务器返回技能点值
		public static void ReturnSkillPointNum(ushort ConnID, CSDataTypeUnPack dt)
		{
			// The buy count follows the point count. Both are applied only if the main skill
			// window exists; otherwise they are dropped.
			int uSkillPointNum = dt.ReadInt32();
			int uBuyNum = dt.ReadInt32();
			if (SCR_HeroMainSkill.f_instance != null)
			{
				SCR_HeroMainSkill.f_instance.InitSkillPointNum(uSkillPointNum, uBuyNum);
			}
		}
        //返回买技能点
        public static void ReturnBuySkillPoint(ushort ConnID, CSDataTypeUnPack dt)
        {
            // The server text is shown every time. On success the skill window is refreshed if it
            // exists, and the skill-point buy counter in CSInitIntegral is reset even when the
            // window is closed.
            bool bFinish = dt.ReadBool();
            string sRetMsg = dt.ReadString();
            int uSkillPointNum = dt.ReadInt32();
            int uBuyNum = dt.ReadInt32();
            CSShowWaveLabel.ShowWaveLabel(sRetMsg, new Vector3(0, 200, 0), false, 1f,true);

            if (bFinish && SCR_HeroMainSkill.f_instance != null)
            {
                SCR_HeroMainSkill.f_instance.InitSkillPointNum(uSkillPointNum, uBuyNum);
            }
            if (bFinish)
            {
                CSInitIntegral.ResetBugSkillPointCount();
            }
        }
		//服务器发送添加英雄是否成功
		public static void AddNewHeroReturn(ushort ConnID, CSDataTypeUnPack dt)
		{
			// A failure is only logged as an error; a success has no visible effect on the client.
			bool bFinish = dt.ReadBool();
			if(!bFinish)
			{
				Debug.LogError("添加英雄失败了");
			}
		}
		//返回是否触发事件成功
		public static void RetActionEvent(ushort ConnID, CSDataTypeUnPack dt)
		{
			// The event name decides the reaction. An exact match on one name loads the
			// select-level scene. Any name containing the add-hero phrase notifies the tournament
			// chapter manager, which is told to show the hero only when bFinish is true.
			bool bFinish = dt.ReadBool();
			string sActionEvent = dt.ReadString();
			if (sActionEvent.Equals("主线1加英雄"))
			{
				CSDll2Unity.LoadingSelectLevelScene();
			}
			if (sActionEvent.Contains("增加英雄"))
			{
				// AddEventDoClick runs whether or not the event succeeded.
				SCR_TournamentChapMgr.f_instance.AddEventDoClick();
				if (bFinish)
				{
					SCR_TournamentChapMgr.f_instance.SetCanShowHero();
				}
			}
		}

		//初始化英雄装备
		public static void InitHeroEquipInlayMsgBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Reads hero id, skin level and equip id, in that order, to start the equipment inlay
			// data for one hero.
			string sHeroId = dt.ReadString();
			int uSkinLv = dt.ReadInt32();
			string sEquipId = dt.ReadString();
			CSInitHeroData.InitHeroEquipInlayMsgBegin(sHeroId, uSkinLv, sEquipId);
		}
		public static void InitHeroEquipInlayMsgEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Ends the inlay sequence begun by InitHeroEquipInlayMsgBegin.
			string sHeroId = dt.ReadString();
		    CSInitHeroData.InitHeroEquipInlayMsgEnd();
		    
			
		}
		//初始化背包装备
		public static void InitPlayerBagBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Bag setup reads grid count and capacity as ints, then the equip list as a string,
			// then the page id.
			int uGridCount = dt.ReadInt32();
			int uBagCapacity = dt.ReadInt32();
			string uEquipNum = dt.ReadString();
            int uSplitPageId = dt.ReadInt32();
			CSInitHeroData.InitPlayerBagBegin(uGridCount, uBagCapacity, uEquipNum, uSplitPageId);
		}
		public static void InitPlayerBagEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Closes the wait panel, then ends the bag setup begun by InitPlayerBagBegin.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			string sid = dt.ReadString();
			CSInitHeroData.InitPlayerBagEnd();
		}
		//从服务器返回镶嵌装备是否成功
		public static void ReturnHeroEquipInlay(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Closes the wait panel, then forwards the success flag and the message to
			// CSEquipInlay.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			bool bFinish = dt.ReadBool();
			string sRetMsg = dt.ReadString();
			CSEquipInlay.ReturnHeroEquipInlay(bFinish, sRetMsg);
		}
		public static void ReturnHeroAdvance(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The advance result is a flag, a message, then the new star type.
			bool bFinish = dt.ReadBool();
			string sRetMsg = dt.ReadString();
			int uHeroStarType = dt.ReadInt32();
			CSHeroAdvance.ReturnHeroAdvance(bFinish, sRetMsg, uHeroStarType);
		}
		//英雄升星
		public static void ReturnHeroRisingStar(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The rising-star result is a flag, a message, the hero id, the star level and the
			// star type, in that order.
			bool bFinish = dt.ReadBool();
			string sRetMsg = dt.ReadString();
			string sHeroId = dt.ReadString();
			int uStarLv = dt.ReadInt32();
			int uStarType = dt.ReadInt32();
			CSHeroRisingStar.ReturnCSHeroRisingStar( bFinish, sRetMsg, sHeroId, uStarLv, uStarType);
		}
		//服务器返回召唤英雄
		public static void ReturnSummonHero(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Acts only when summoning is allowed. It builds a one-entry list whose dictionary
			// maps the card name to "Hero" and shows it with a count of 1. It then refreshes the
			// hero list window if one exists. A refused summon does nothing on the client.
			string sCardName = dt.ReadString();
			bool bIsCanSummon = dt.ReadBool();
			if (bIsCanSummon)
			{
				// GetData must return a config for this card name, because a field of the result
				// is read without a null check.
				CSCardSpriteCfg cardConfig = CSCardSpriteCfg.GetData(sCardName);
				string sPath = cardConfig.f_sDeathSprite;
				List<Dictionary<string, string>> dictionaryList = new List<Dictionary<string, string>>();
				Dictionary<string, string> data = new Dictionary<string, string>();
				data[sCardName] = "Hero";
				dictionaryList.Add(data);
				CSShowHero.ShowHero(dictionaryList, 1, false);
				// The list is refreshed only when the window's GameObject is active, so a hidden
				// list is not rebuilt.
				if (SCR_HeroListWnd.f_instance != null && SCR_HeroListWnd.f_instance.gameObject.activeSelf)
				{
					SCR_HeroListWnd.f_instance.ShowHeroList();
				}
			}
		}
		//服务器返回合成装备是否成功
		public static void ReturnEquipComplex(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The compose result is a flag followed by a message.
			bool bFinish = dt.ReadBool();
			string sRetMsg = dt.ReadString();
			CSEquipComplex.ReturnEquipComplex(bFinish, sRetMsg);
		}
        //更改英雄附魔数据
        public static void InitHeroEquipEnchantMsg(ushort eConnID, CSDataTypeUnPack dt)
        {
            // Enchant data is read in this order: equip id, hero id, skin level, star level.
            string sEquipId = dt.ReadString();
            string sHeroId = dt.ReadString();
            int uHeroSkinLv = dt.ReadInt32();
            int uHeroStarLv = dt.ReadInt32();
            CSEquipEnchantData.UpdateHeroEnchantMsg(sEquipId,sHeroId,uHeroSkinLv,uHeroStarLv);
        }
		//服务器返回设置卡片是否成功
		public static void SetRandomCard(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Closes the wait panel, then sets the drawn card with its quality and count.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			string sCardName = dt.ReadString();
			int uCardQuality = dt.ReadInt32();
			int uCardCount = dt.ReadInt32();
			CSCardMgr.SetRandomCard(sCardName, uCardQuality, uCardCount);
		}
		//服务器发送卡片信息
		public static void ReturnCardInfo(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The card index and the win flag go to CSCardMgr.SetWinner.
			int uNum = dt.ReadInt32();
			bool bIsWin = dt.ReadBool();
			CSCardMgr.SetWinner(uNum, bIsWin);
		}
		//服务器返回刷新卡片是否成功
		public static void ReturnGiveInfo(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The refresh result is read in this order: can-random flag, automatic flag, message,
			// gold amount.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();

			bool bIsCanRandom = dt.ReadBool();
			bool bAutomatic = dt.ReadBool();
			string sMsg = dt.ReadString();
			int uGlodNum = dt.ReadInt32();
			CSCardMgr.ReturnGiveInfo(bIsCanRandom, bAutomatic, sMsg, uGlodNum);
		}
		
		//返回通天塔卡片次数是否够使用
		public static void NotHaveEnoughTicket(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Closes the wait panel and notifies CSCardMgr through NotHaveEnoughTicket, which
			// takes no arguments.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			string sMsg = dt.ReadString();
			CSCardMgr.NotHaveEnoughTicket();
		}

		//获取服务器上装备信息
		public static void InitEquipMsgGuideBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Equipment guide data comes as this Begin, one InitEquipMsgGuide per entry, then
			// InitEquipMsgGuideEnd.
			string sMsg = dt.ReadString();
			CSInitEquipMsgGuide.InitEquipMsgGuideBegin();
		}
		public static void InitEquipMsgGuide(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Each entry is an id, a level and a VIP flag.
			string sId = dt.ReadString();
			int uLv = dt.ReadInt32();
            bool bIsVip = dt.ReadBool();
			CSInitEquipMsgGuide.InitEquipMsgGuide(sId, uLv, bIsVip);
		}
		public static void InitEquipMsgGuideEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sMsg = dt.ReadString();
			CSInitEquipMsgGuide.InitEquipMsgGuideEnd();
		}

		//获取服务器上打捞神器信息
		public static void InitRuneMsgGuideBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Rune guide data uses the same Begin, entry, End pattern on the same
			// CSInitEquipMsgGuide class.
			string sMsg = dt.ReadString();
			CSInitEquipMsgGuide.InitRuneMsgGuideBegin();
		}
		public static void InitRuneMsgGuide(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Each rune entry carries an id, a level and a star count.
			string sId = dt.ReadString();
			int uLv = dt.ReadInt32();
			int uStar = dt.ReadInt32();
			CSInitEquipMsgGuide.InitRuneMsgGuide(sId, uLv, uStar);
		}
		public static void InitRuneMsgGuideEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sMsg = dt.ReadString();
			CSInitEquipMsgGuide.InitRuneMsgGuideEnd();
		}
		//服务器返回战斗结算
		public static void ReturnFbAwardBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Battle settlement comes as this Begin with a result code, then one ReturnFbAward per
			// item, then ReturnFbAwardEnd.
			string resultCode = dt.ReadString();
			CSFbItemAward.ReturnFbAwardBegin(resultCode);
		}
		public static void ReturnFbAward(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Each item is a type int, an item id string and a value int.
			int uItemType = dt.ReadInt32();
			string sItemId = dt.ReadString();
			int uItemValue = dt.ReadInt32();
			CSFbItemAward.ReturnFbAward(uItemType, sItemId, uItemValue);
		}
		/// <summary>
		/// Closes the wait panel first. It then copies the win flag onto the battle manager when
		/// one exists, before CSFbItemAward finishes the settlement.
		/// </summary>
		public static void ReturnFbAwardEnd(ushort eConnID, CSDataTypeUnPack dt)
		{

			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();

			bool bIsWin = dt.ReadBool();
			string sLevelName = dt.ReadString();
			string resultCode = dt.ReadString();
			if (CSBattleMgr.f_instance != null)
			{
				CSBattleMgr.f_instance.f_bIsWin = bIsWin;
			}
			CSFbItemAward.ReturnFbAwardEnd(bIsWin, sLevelName, resultCode);
		}
		public static void RetThreeMinExtraAward(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The extra award arrives as one string, which CSFbItemAward interprets.
			string threeMinExtraAward = dt.ReadString();
			CSFbItemAward.RetThreeMinExtraAward(threeMinExtraAward);
		}

		//服务器返回PVP战斗结算
		public static void ReturnPVPAwardBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// PVP settlement uses the Begin, per-item, End pattern, but its Begin and End calls
			// take no arguments.
			string sMsg = dt.ReadString();
			CSPVPAward.ReturnPVPAwardBegin();
		}
		public static void ReturnPVPAward(ushort eConnID, CSDataTypeUnPack dt)
		{
			// PVP award items send both type and number as strings, followed by an int drop-rate
			// value.
			string sItemType = dt.ReadString();
			string sItemNum = dt.ReadString();
			int uIsDropRate = dt.ReadInt32();
			CSPVPAward.ReturnPVPAward(sItemType, sItemNum, uIsDropRate);
		}
		public static void ReturnPVPAwardEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sMsg = dt.ReadString();
			CSPVPAward.ReturnPVPAwardEnd();
		}

		//服务器返回PVP每日额外奖励
		public static void ReturnPVPDayAwardBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Daily PVP awards come as this Begin, one ReturnPVPDayAward per item (an id and an
			// int count), then the End.
			string sMsg = dt.ReadString();
			CSPVPAward.ReturnPVPDayAwardBegin();
		}
		public static void ReturnPVPDayAward(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sItemId = dt.ReadString();
			int uItemNum = dt.ReadInt32();
			CSPVPAward.ReturnPVPDayAward(sItemId, uItemNum);
		}
		public static void ReturnPVPDayAwardEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sMsg = dt.ReadString();
			CSPVPAward.ReturnPVPDayAwardEnd();
		}

		//活动相关
		public static void ReturnActivityCount(ushort eConnID, CSDataTypeUnPack dt)
		{
			// A positive count opens hero selection for the named activity. A count of zero or
			// less clears SCR_ActivityBtn's activity name and shows a fixed notice at the screen
			// centre.
			string sActivityName = dt.ReadString();
			int uCount = dt.ReadInt32();
			if (uCount > 0)
			{

				SCR_MainLineWndMgr.f_instance.CreateActivitiesSelectHero(sActivityName);
			}
			else
			{
				SCR_ActivityBtn.f_sActivityName = "";
				CSShowWaveLabel.ShowWaveLabel("次数用完", Vector3.zero, false, 1.0f,true );
			}
		}

		//章节相关
		public static void ReturnChapterAwardBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Chapter awards follow the Begin, item, End pattern; only the End carries a success
			// flag.
			string sMsg = dt.ReadString();
			CSChapterAward.ReturnChapterAwardBegin();
		}
		public static void ReturnChapterAward(ushort eConnID, CSDataTypeUnPack dt)
		{
			int uItemType = dt.ReadInt32();
			string sItemId = dt.ReadString();
			int uItemValue = dt.ReadInt32();
			CSChapterAward.ReturnChapterAward(uItemType, sItemId, uItemValue);
		}
		public static void ReturnChapterAwardEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			bool bIsSucceed = dt.ReadBool();
			CSChapterAward.ReturnChapterAwardEnd(bIsSucceed);
		}

		//失败回调
		public static void ReturnFbFail(ushort eConnID, CSDataTypeUnPack dt)
		{
			// A battle failure carries no fields, and CSFbItemAward handles it.
			CSFbItemAward.ReturnFbFail();
		}
		public static void RetInitUserIntegral(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Reads gold, diamond and restore time as ints, in that order.
			int uGold = dt.ReadInt32();
			int uDiamond = dt.ReadInt32();
			int uRestoreTime = dt.ReadInt32();
			CSInitIntegral.RetInitUserIntegral(uGold, uDiamond, uRestoreTime);
		}
		public static void InitBuySkillPointMsg(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Sets the skill-point buy counter that ReturnBuySkillPoint resets after a successful
			// purchase.
			int uBugSkillPointCount = dt.ReadInt32();
			CSInitIntegral.SetBugSkillPointCount(uBugSkillPointCount);
		}
		//获取体力恢复时间
		public static void RetHPReplyTime(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Stores the remaining time directly in SCR_PlayerHPReply's static field.
			int uSurplusTime = dt.ReadInt32();
			SCR_PlayerHPReply.f_fSurplusTime = uSurplusTime;
		}
		//增加钻石或金币
		public static void RetAddIntegral(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Reads the amount first and the type second, and forwards both to CSInitIntegral.
			int uValuve = dt.ReadInt32();
			int uType = dt.ReadInt32();
			CSInitIntegral.RetAddIntegral(uValuve, uType);
		}
		//服务器是否通知显示第一次通关动画
		public static void ReturnFirstFinish(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Registers the level name with CSGuide.AddFirstFinish.
			string sLevelName = dt.ReadString();
			CSGuide.AddFirstFinish(sLevelName);
		}
		//返回升级神器是否成功
		public static void UpdateRuneInfo(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Rune upgrade progress carries an equip id and a message for the CSRune singleton.
			string sEquipId = dt.ReadString();
			string sMsg = dt.ReadString();
			CSRune.f_instance.UpdateRuneInfo(sEquipId, sMsg);
		}
		public static void UpdateRuneInfoEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The equip id must be read first to reach the hero id; only the hero id and the
			// message are forwarded.
			string sEquipId = dt.ReadString();
			string sHeroId = dt.ReadString();
			string sMsg = dt.ReadString();
			int uBallBonusNum = dt.ReadInt32();
            CSRune.f_instance.UpdateRuneInfoEnd(sHeroId, sMsg);
        }
		//返回神器信息
		public static void InitHeroRuneInlayMsgBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Hero rune data comes as UpdateHeroRuneDataBegin, one UpdateRuneData per rune, then a
			// property update at the end. The ReturnHeroRuneInlay handlers below use the same
			// calls.
			string sRuneId = dt.ReadString();
			CSHeroRuneData.UpdateHeroRuneDataBegin(sRuneId);
		}
		public static void InitHeroRuneInlayMsg(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Each rune is read in this order: id, level, hero id, points.
			string sRuneId = dt.ReadString();
			int uRuneLv = dt.ReadInt32();
			string sHeroId = dt.ReadString();
			int uRunePoint = dt.ReadInt32();
			CSHeroRuneData.UpdateRuneData(sRuneId, uRuneLv, sHeroId, uRunePoint);
		}
		public static void InitHeroRuneInlayMsgEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sRuneId = dt.ReadString();
			// GetData is called with true, and its result is used without a null check to call
			// UpdateRuneInlayProperty.
			CSHeroProperyData data = CSHeroProperyData.GetData(sRuneId, true);
			data.UpdateRuneInlayProperty();
		}

		//返回神器是否镶嵌成功
		public static void ReturnHeroRuneInlayMsgBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Uses the same Begin call as the init path above, here for the reply to an inlay
			// request.
			string sRuneId = dt.ReadString();
			CSHeroRuneData.UpdateHeroRuneDataBegin(sRuneId);
		}
		public static void ReturnHeroRuneInlayMsg(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sRuneId = dt.ReadString();
			int uRuneLv = dt.ReadInt32();
			string sHeroId = dt.ReadString();
			int uRunePoint = dt.ReadInt32();
			CSHeroRuneData.UpdateRuneData(sRuneId, uRuneLv, sHeroId, uRunePoint);

		}
		public static void ReturnHeroRuneInlayMsgEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Unlike the init End, this also reads a bonus count and refreshes the rune window
			// through RetRuneWndInfo with a null first argument. Only after that does it update
			// the property data.
			string sRuneId = dt.ReadString();
			int uBallBonusNum = dt.ReadInt32();
			CSRune.f_instance.RetRuneWndInfo(null, sRuneId, uBallBonusNum);
			CSHeroProperyData data = CSHeroProperyData.GetData(sRuneId, true);
			data.UpdateRuneInlayProperty();
		}

		//通知添加钻石
		public static void RetGuideAddDiamond(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Marks one guide step finished and then triggers the next guide event, in that order.
			string sHeroId = dt.ReadString();
			SCR_GuideMgr.FinishedGuide("打捞加钻石");
			SCR_GuideMgr.TriggerEvent("打捞界面");
		}

		

		//获取服务器上技能信息
		public static void InitHeroSkillMsgBegin(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Skill data for each hero is sent as hero id and skin level and applied at once by
			// UpdateSkillData.
			string sHeroId = dt.ReadString();
			int uSkinLv = dt.ReadInt32();
			CSHeroSkillData.UpdateSkillData(sHeroId, uSkinLv);
		}
		public static void InitHeroSkillMsgEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sHeroId = dt.ReadString();
		}
		//服务器返回升级技能是否成功
		public static void RetSkillUpgradeMsg(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The result flag and message index go to the skill window only if it exists.
			bool bIsSucceed = dt.ReadBool();
			int uMsgIndex = dt.ReadInt32();
			if (SCR_HeroMainSkill.f_instance != null)
			{
				SCR_HeroMainSkill.f_instance.UpgradeSkillEnd(bIsSucceed, uMsgIndex);
			}
		}

		//打金山活动
		public static void FightGoldHillAward(ushort eConnID, CSDataTypeUnPack dt)
		{
			// This activity skips the Begin and per-item messages. It stores the gold amount on
			// SCR_BattleDuration and calls ReturnFbAwardEnd directly with a win, a fixed result
			// name and an empty result code.
			int argAmountGold = dt.ReadInt32();
			bool bIsFinish = true;
			string sResult = "打金山";
            SCR_BattleDuration.m_fAmountGold = argAmountGold;
			CSFbItemAward.ReturnFbAwardEnd(bIsFinish, sResult, "");
		}


		//三头龙活动
		public static void ThreeHeadsDragonDef(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The type and number lists must each end with one trailing '/', which is removed
			// before splitting. For example, "1/2/" becomes "1/2" and then the array ["1", "2"].
			// The id list is passed on whole.
			string sItemCdsIdlst = dt.ReadString();
			string sItemTypelst = dt.ReadString();
			string sItemNumlst = dt.ReadString();
			sItemTypelst = sItemTypelst.Remove(sItemTypelst.Length - 1, 1);
			sItemNumlst = sItemNumlst.Remove(sItemNumlst.Length - 1, 1);
			CSFightThreeHeadsDragonAwardCfg.itemTypes = sItemTypelst.Split('/');
			CSFightThreeHeadsDragonAwardCfg.itemNums = sItemNumlst.Split('/');
			// Creates the award panel and parents it under the object tagged "UIRoot". It resets
			// the panel's local position and scale and enables the close button's collider before
			// the award items are filled in.
			GameObject AwardPanel = CSPrefabMgr.CreateGameObject("ThreeHeadsDragonAward");
			AwardPanel.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
			AwardPanel.transform.localPosition = Vector3.zero;
			AwardPanel.transform.localScale = new Vector3(1, 1, 1);
			GameObject.FindGameObjectWithTag("CloseGameBtn").GetComponent<BoxCollider>().enabled = true;
			SCR_ThreeHeadsDragonAward._instance.InitAwardItem(sItemCdsIdlst);
		}

		//落球游戏
		public static void SetBallGameData(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Three ints come first: gold amount, gold cooldown and buy count.
			CSBallGameMgr._uGoldNum = dt.ReadInt32();
			CSBallGameMgr._uGoldCDTime = dt.ReadInt32();
			CSBallGameMgr._uBuyNum = dt.ReadInt32();
			// Both lists are cleared first, so a repeated message replaces the previous data
			// instead of appending to it.
			CSBallGameMgr._lstAwardItem.Clear();
			CSBallGameMgr._lstHoleAwardItem.Clear();
			// Exactly eight award strings follow; this loop count must match what the server
			// sends.
			for (int i = 0; i < 8; i++)
			{
				CSBallGameMgr._lstAwardItem.Add(dt.ReadString());
			}
			// The hole list keeps only the non-empty slots, in their original order. If two of the
			// eight slots are empty strings, the list holds the other six.
			for (int i = 0; i < 8; i++)
			{
				if (CSBallGameMgr._lstAwardItem[i] != "")
				{
					CSBallGameMgr._lstHoleAwardItem.Add(CSBallGameMgr._lstAwardItem[i]);
				}
			}
			// Marks the data as current; NeedGetBallGameData sets this flag back to true.
			CSBallGameMgr._NeedGetBallGameData = false;

			// A pending open request creates the ball game prefab and opens it, and a pending
			// update request refreshes the existing instance. Each flag is cleared once used, so
			// each request acts only once.
			if (CSBallGameMgr._OpenBallGame)
			{
				GameObject BallGameBg = CSPrefabMgr.CreateGameObject("BallGameBg");
				BallGameBg.GetComponent<SCR_BallGameMgr>().OpenBallGame();
				CSBallGameMgr._OpenBallGame = false;
			}

			if (CSBallGameMgr._UpdateBallGame)
			{
                SCR_BallGameMgr.ms_Instance.OpenBallGame();
				CSBallGameMgr._UpdateBallGame = false;
			}

		}
		//通知客户端重新请求落球游戏数据
		public static void NeedGetBallGameData(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Reads no data and only sets the flag that SetBallGameData clears.
			CSBallGameMgr._NeedGetBallGameData = true;
		}
		//请求落球奖励是否成功
		public static void ReturnBallGameAward(ushort eConnID, CSDataTypeUnPack dt)
		{
			// A success shows the award only if the ball game instance exists, and a failure is
			// logged as an error. A success with no instance does nothing.
			bool bSucceed = dt.ReadBool();
			string sItemType = dt.ReadString();
			string sItemNum = dt.ReadString();
			int uGoldNum = dt.ReadInt32();
			if (bSucceed && SCR_BallGameMgr.ms_Instance != null)
			{
                SCR_BallGameMgr.ms_Instance.ShowAward(sItemType, sItemNum, uGoldNum);
			}
			else
			{
				if (!bSucceed)
				{
					Debug.LogError("落球奖励出错");
				}
			}
		}

		//服务器发送日常任务信息
		public static void RetDayTaskInfo(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The two flags arrive as ints: 1 means true and any other value means false.
			string sTaskInfo = dt.ReadString();
			int uAwardFlag = dt.ReadInt32();
			bool bIsDay = dt.ReadInt32() == 1 ? true : false;
			bool bIsReceive = dt.ReadInt32() == 1 ? true : false;
			CSDayTask.InitDayTaskMemo(sTaskInfo, uAwardFlag, bIsDay, bIsReceive);
		}
		public static void RetDayTaskInfoEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			CSDayTask.InitDayTaskMemoEnd();
		}

		//服务器发送任务奖励
		public static void RetDayTaskAwardInfo(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Applies the same int-to-bool rule, where only 1 counts as true.
			int uAwardIndex = dt.ReadInt32();
			bool bIsReceive = dt.ReadInt32() == 1 ? true : false;
			bool bIsCanReceive = dt.ReadInt32() == 1 ? true : false;
			CSDayTask.InitDayTaskAward(uAwardIndex, bIsReceive, bIsCanReceive);
		}

		//完成任务数量
		public static void RetCompleteTaskCount(ushort eConnID, CSDataTypeUnPack dt)
		{
			int uCompleteCount = dt.ReadInt32();
			CSDayTask.RetCompleteTaskCount(uCompleteCount);
		}

		//领取奖励是否成功
		public static void RetDayTaskReceive(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Closes the wait panel, then forwards the success flag and the receive info.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();

			bool bIsSucceed = dt.ReadBool();
			string sReceiveInfo = dt.ReadString();
			CSDayTask.RetDayTaskReceive(bIsSucceed, sReceiveInfo);
		}

		//领取任务大奖是否成功
		public static void RetTaskAwardReceive(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Closes the wait panel, then forwards the success flag and the award index.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			bool bIsSucceed = dt.ReadBool();
			int uAwardIndex = dt.ReadInt32();
			CSDayTask.RetTaskAwardReceive(bIsSucceed, uAwardIndex);
		}

		//通知客户端任务已经完成
		public static void RetDayTaskComplete(ushort eConnID, CSDataTypeUnPack dt)
		{
			bool bIsComplete = dt.ReadBool();
			string sTaskKey = dt.ReadString();
			CSDayTask.RetDayTaskComplete(bIsComplete, sTaskKey);
		}

		//通知客户端重新请求任务信息
		public static void NeedUpdateTaskInfo(ushort eConnID, CSDataTypeUnPack dt)
		{
			CSDayTask.NeedUpdateTaskInfo();
		}
		public static void RetUpdateTaskInfo(ushort eConnID, CSDataTypeUnPack dt)
		{
			bool bIsSucceed = dt.ReadBool();
			CSDayTask.RetUpdateTaskInfo();
		}

		//发送在线时间计时剩余时间
		public static void RetOnlineRestTime(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Both timer handlers read a key and an int remaining time and pass them to
			// CSDayTaskMemo.
			string sKey = dt.ReadString();
			int uRestTime = dt.ReadInt32();
			CSDayTaskMemo.RetOnlineRestTime(sKey, uRestTime);
		}
		//发送活动计时剩余时间
		public static void RetRestTime(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sKey = dt.ReadString();
			int uRestTime = dt.ReadInt32();
			CSDayTaskMemo.RetRestTime(sKey, uRestTime);
		}

		//发送活动按钮状态
		public static void RetShowActivityBtn(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Only the level requirement reaches the activities panel.
			bool bOpen = dt.ReadBool();
			int uActivityLvReq = dt.ReadInt32();
			SCR_ActivitiesPanel._instance.SetActivityBtnState(uActivityLvReq);
		}
		//服务器发送购买金币
		public static void RetPrepareBuyGold(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Gold purchase preparation reads an open flag, the gold amount for this purchase and
			// a message.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();

			bool bOpen = dt.ReadBool();
			int uThisTimeGold = dt.ReadInt32();
			string sMsg = dt.ReadString();
			CSInitIntegral.RetPrepareBuyGold(bOpen, uThisTimeGold, sMsg);
		}
		//返回购买是否成功
		public static void RetBuyGold(ushort eConnID, CSDataTypeUnPack dt)
		{
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			bool bSucceed = dt.ReadBool();
			string sMsg = dt.ReadString();
			CSInitIntegral.RetBuyGold(bSucceed, sMsg);
		}
		//服务器发送购买体力
		public static void RetPrepareBuyPower(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Power purchase preparation reads an open flag, the diamond cost and a tip string.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			bool bOpen = dt.ReadBool();
			int uCostDiamond = dt.ReadInt32();
			string sTip = dt.ReadString();
			CSInitIntegral.RetPrepareBuyPower(bOpen, uCostDiamond, sTip);
		}
		//返回购买是否成功
		public static void RetBuyPower(ushort eConnID, CSDataTypeUnPack dt)
		{
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			bool bSucceed = dt.ReadBool();
			string sMsg = dt.ReadString();
			CSInitIntegral.RetBuyPower(bSucceed, sMsg);
		}
		//返回GM命令的反馈信息
		public static void RetGMMsg(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The GM feedback text goes straight to SCR_GMTools.
			string sMsg = dt.ReadString();
			SCR_GMTools.SetGMRetMsg(sMsg);
		}
		public static void RetBIsOpenGM(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Reads nothing. It marks the client as a test client with GM open and enables the
			// debug tool and GM tool components on SCR_GameMain's object, which must already
			// exist.
			CSGacConfig.f_Inst.f_bIsTestClient = true;
			CSGacConfig.f_Inst.f_bIsOpenGM = true;
			SCR_GameMain.f_instance.gameObject.GetComponent<SCR_DebugToolButton>().enabled = true;
			SCR_GameMain.f_instance.gameObject.GetComponent<SCR_GMTools>().enabled = true;
		}

		//发送该玩家能否PVP
		public static void ReturnEnterPVP(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Fourteen values are read in a fixed order. The day-award flag in the middle is
			// written straight into CSPVPMgr.ms_bCanDayAward.
			int uPVPReceiveMaxNum = dt.ReadInt32();
			int uPVPReceiveNum = dt.ReadInt32();
			int uPVPLv = dt.ReadInt32();
			int uPowerValue = dt.ReadInt32();
			string sOtherMsg = dt.ReadString();
			string sPrice = dt.ReadString();
			string slstEquipId = dt.ReadString();
			int uPVPGuideAward = dt.ReadInt32();
			int uPVPGuideDayAward = dt.ReadInt32();
			int uPVPWinNum = dt.ReadInt32();
			int uPVPLoseNum = dt.ReadInt32();  
			CSPVPMgr.ms_bCanDayAward = dt.ReadBool();
			int uPVPApprenticeNum = dt.ReadInt32();
			int uPVPApprenticeDayNum = dt.ReadInt32();
			// The win/lose award check always runs. The daily check runs only when the flag just
			// read is true, and both checks run before CanEnterPVP.
			CSPVPMgr.CheckPVPAward(uPVPWinNum, uPVPLoseNum, uPVPLv, uPowerValue);
			if (CSPVPMgr.ms_bCanDayAward)
			{
				CSPVPMgr.CheckPVPDayAward(uPVPApprenticeNum, uPVPApprenticeDayNum);
			}
			CSDll2Unity.CanEnterPVP(uPVPReceiveMaxNum, uPVPReceiveNum, uPVPLv, uPowerValue, sOtherMsg, sPrice, slstEquipId, uPVPGuideAward, uPVPGuideDayAward);
		}
		//服务器发送对手属性
		public static void ReturnPVPEnemyHero(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Eleven values are read in a fixed order. The population limit is stored in the
			// battlefield config before the hero list is handled.
			string sHeroLst = dt.ReadString();
			int EnemyHeadIconIndex = dt.ReadInt32();
			string EnemyGuildName = dt.ReadString();
			int iHitPoint = dt.ReadInt32();
			int EnemyLV = dt.ReadInt32();
			string EnemyPlayerName = dt.ReadString();
			int uPVPWinNum = dt.ReadInt32();
			int uPVPLoseNum = dt.ReadInt32();
			int EnemyPopulationLimit = dt.ReadInt32();
			string sLstEquip = dt.ReadString();
			string sLstSkillInfo = dt.ReadString();
			CSBattlefieldSceneCfg._PVPEnemyPopulationLimit = EnemyPopulationLimit;

			Debug.Log("PVP上阵英雄：" + sHeroLst);

			// A hero list that parses as an int means a robot opponent. The number indexes
			// CSPVPRobotSoldierRuleCfg.DictTextData1, and that entry, with '/' replaced by ',',
			// becomes the enemy hero string. iHitPoint is stored as the robot level.
			int index;
			if (int.TryParse(sHeroLst, out index))
			{
				var CPVPRobotSoldierRuleConfig = CSPVPRobotSoldierRuleCfg.DictTextData1;
				CSPVPMgr.ms_sEnemyHero = CPVPRobotSoldierRuleConfig[index].Replace("/", ",");
				CSRefreshSoldiersMgr._isRobot = true;
				CSRefreshSoldiersMgr._configId = index;
				CSRefreshSoldiersMgr._robotLevel = iHitPoint;
			}
			else
			{
				// For a real player, each comma-separated entry keeps only the part before its
				// first '/', so "A/3,B/5" becomes "A,B". The full list is kept for the soldier
				// refresh.
				CSRefreshSoldiersMgr._isRobot = false;
				string[] t = sHeroLst.Split(',');
				string pvpHeroStr = "";
				string[] strsTemp = new string[2];
				for (int i = 0; i < t.Length; i++)
				{
					strsTemp = t[i].Split('/');
					pvpHeroStr += strsTemp[0];
					if (i != t.Length - 1)
					{
						pvpHeroStr += ",";
					}
				}
				CSPVPMgr.ms_sEnemyHero = pvpHeroStr;
				CSRefreshSoldiersMgr._pvpPlayerSoldierInfo = sHeroLst;
			}
			// Runs after the robot flag and enemy data for this message have been set.
			CSRefreshSoldiersMgr.instance.SetEnemyPvpInfo();
			
			SCR_PVPCheckMgr._instance.SetPVPPlayerInfo(sLstEquip, uPVPWinNum, uPVPLoseNum);
			SCR_PVPCheckMgr._instance.SetPVPEnemyInfo(sLstSkillInfo, sHeroLst, iHitPoint, EnemyLV);
			CSDll2Unity.SetPVPCheckPanel(EnemyHeadIconIndex);
		}
		//PVP结果
		public static void ReturnPVPEvent(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Stores the result and the player state on CSPVPMgr and copies the win flag to the
			// battle manager when one exists. It then forwards the grade data.
			bool bWin = dt.ReadBool();
			int uFightIndex = dt.ReadInt32();
			string sAwardPoint = dt.ReadString();
			int uGradeFloat = dt.ReadInt32();
			int uCurGrade = dt.ReadInt32();
			int uGradeLimit = dt.ReadInt32();
			int uState = dt.ReadInt32();
			CSPVPMgr._isWin = bWin;
			CSPVPMgr._uPlayerPVPState = uState;
			if (CSBattleMgr.f_instance != null)
			{
				CSBattleMgr.f_instance.f_bIsWin = bWin;
			}
			CSDll2Unity.SetPVPEvent(bWin, uFightIndex, sAwardPoint, uGradeFloat, uCurGrade, uGradeLimit);
		}

		/// <summary>
		/// Besides saving the level and index, feeds the level into the player-level achievement.
		/// It passes -1 in the max-level slot that UpdateAchievementValue below fills from the
		/// server.
		/// </summary>
		public static void RetPlayerLevel(ushort eConnID, CSDataTypeUnPack dt)
		{
			int uLv = dt.ReadInt32();
			int uIndex = dt.ReadInt32();
			CSUserData.SetPlayerInfo(uLv, uIndex);
			CSAchievementMgr.UpdateAchievementValue("主角等级", uLv, -1);
		}

		public static void RetFinishedAchievement(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Finished achievements arrive one string per message until RetFinishedAchievementEnd.
			string sInfo = dt.ReadString();
			CSAchievementMgr.RetFinishedAchievement(sInfo);
		}
		public static void RetFinishedAchievementEnd(ushort eConnID, CSDataTypeUnPack dt)
		{
			string sInfo = dt.ReadString();
			CSAchievementMgr.RetFinishedAchievementEnd();
		}

		//请求成就是否完成
		public static void UpdateAchievement(ushort eConnID, CSDataTypeUnPack dt)
		{
			// Closes the wait panel, then forwards the result and the message.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			bool bIsSucceed = dt.ReadBool();
			string sRetMsg = dt.ReadString();
			CSAchievementMgr.UpdateAchievement(bIsSucceed, sRetMsg);
		}

		public static void UpdateAchievementValue(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The key, value and max level go straight to the achievement manager.
			string sKey = dt.ReadString();
			int uValue = dt.ReadInt32();
			int uMaxLv = dt.ReadInt32();
			CSAchievementMgr.UpdateAchievementValue(sKey, uValue, uMaxLv);
		}

		//收集签到

		public static void RetCollectFinishInfo(ushort eConnID, CSDataTypeUnPack dt)
		{
			// The collect result is read in this order: success flag, finish list, data string.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			bool bIsSucceed = dt.ReadBool();
			string slstFinishInfo = dt.ReadString();
			string sData = dt.ReadString();
			CSAddupLoginMgr.f_instance.RetCollectFinishInfo(bIsSucceed,slstFinishInfo,sData);
		}

		public static void RetIsCollectToDay(ushort eConnID, CSDataTypeUnPack dt)
		{
			// A single int result for today's collection is read after the wait panel closes.
			CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
			int uResult = dt.ReadInt32();
			CSAddupLoginMgr.f_instance.RetIsCollectToDay(uResult);
		}
        public static void ShowCDKeyAward(ushort eConnID, CSDataTypeUnPack dt)
        {
            // Reads all four fields after closing the wait panel, but forwards them only when the
            // CD-key manager exists.
            CSConnMgrHandler.f_Inst.CloseWaitForStableConnPanel();
            bool bIsHaveCDKey = dt.ReadBool();
            string sJson = dt.ReadString();
            int resultCode = dt.ReadInt32();
            string sResut = dt.ReadString();
            if (SCR_CDKeyMgr.ms_instance != null)
            {
                SCR_CDKeyMgr.ms_instance.ShowCDKeyAward(bIsHaveCDKey,sJson, resultCode, sResut);
            }
        }

		/// <summary>
		/// These test handlers only write a fixed line to the Unity log.
		/// </summary>
		public static void TestRpcToGac(ushort eConnID, CSDataTypeUnPack dt)
		{
			Debug.Log("from lua TestRpcToGac");
		}
		
		public static void TestRpcToGac2(ushort eConnID, CSDataTypeUnPack dt)
		{
			Debug.Log("from lua TestRpcToGac2");
		}
		public static void TestRpcToGac3(ushort eConnID, CSDataTypeUnPack dt)
		{
			Debug.Log("from lua TestRpcToGac3");
		}

		//测试不传参rpc消息
		public static void TestRpcToGac4(ushort eConnID, CSDataTypeUnPack dt)
		{
			Debug.Log("测试不传参rpc消息的接收");

		}

	}
}
