/*
 * Builds client-to-server commands and sends them over the main connection, with one static method
 * per command. Each method asks SCR_AsyncConnClient.GetDataTypePack for a pack keyed by a command
 * string, writes its arguments into it in a fixed order, and passes it to SendShellCmd with
 * EConnClient.eCC_Main. The class keeps no state of its own, and each call gets its own pack, so
 * the methods are independent and can be called in any order. Some methods also open a
 * wait-for-stable-connection panel through CSConnMgrHandler.f_Inst right after sending. A few test
 * methods send fixed sample values, and one of them times a burst of sends.
 */
using System;
using UnityEngine;
using GameLogic;
using GameLogic.UI.Activities;
using GameEngine.NetWork.TCP;

namespace GameLogic.Rpc {
	/// <summary>
	/// The string passed to GetDataTypePack selects the command, not the C# method name. The
	/// sequence and types of the Write calls make up the payload, so reordering, adding or retyping
	/// a Write changes the message that is sent.
	/// </summary>
	public class CSGac2GasShellCall {
		/// <summary>
		/// Sends the account fields followed by a snapshot of the device taken at call time, as 13
		/// values in this order: server id, user name, password string, device id, model, device
		/// type, memory size, GPU name, OS, language, reachability, first-login flag and game id.
		/// The password string is written as given, with no hashing here.
		/// </summary>
		public static void LoginGame(string sServerId, string sUserName, string sPasswordMD5, bool bIsFirstLogin, int sGameId)
		{
			// Device details are read from Unity's SystemInfo and Application on every call, so
			// they describe the device at the moment of this login.
			string sDeviceId = SystemInfo.deviceUniqueIdentifier;
			string sModel = SystemInfo.deviceModel;
			// deviceType and systemLanguage are sent as their enum names through ToString, for
			// example "Handheld" or "English". systemMemorySize is an int in megabytes.
			string sDeviceType = SystemInfo.deviceType.ToString();
			int iMemSize = SystemInfo.systemMemorySize;
			string sGpuName = SystemInfo.graphicsDeviceName;
			string sOs = SystemInfo.operatingSystem;
			string sLanuage = Application.systemLanguage.ToString();
			// The reachability enum is cast to its int value: 0 for NotReachable, 1 for
			// ViaCarrierDataNetwork and 2 for ViaLocalAreaNetwork.
			int nNetReachabilit = (int)Application.internetReachability;

			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("LoginGame");
			pack.Write(sServerId);
			pack.Write(sUserName);
			pack.Write(sPasswordMD5);
			pack.Write(sDeviceId);
			pack.Write(sModel);
			pack.Write(sDeviceType);
			pack.Write(iMemSize);
			pack.Write(sGpuName);
			pack.Write(sOs);
			pack.Write(sLanuage);
			pack.Write(nNetReachabilit);
			pack.Write(bIsFirstLogin);
			pack.Write(sGameId);
			// Only sends the pack. No wait panel is opened here, unlike the purchase and award
			// commands further down.
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}
        /// <summary>
        /// Uses the same device snapshot and the same 13-value layout as LoginGame, but under the
        /// "SDKMILoginGame" command. sUid and sSession take the second and third slots in place of
        /// user name and password.
        /// </summary>
        public static void SDKMILoginGame(string sServerId, string sUid, string sSession, bool bIsFirstLogin, int sGameId)
        {
            // These device reads are separate from the ones in LoginGame, so changing the device
            // fields in one method does not change the other method's payload.
            string sDeviceId = SystemInfo.deviceUniqueIdentifier;
            string sModel = SystemInfo.deviceModel;
            string sDeviceType = SystemInfo.deviceType.ToString();
            int iMemSize = SystemInfo.systemMemorySize;
            string sGpuName = SystemInfo.graphicsDeviceName;
            string sOs = SystemInfo.operatingSystem;
            string sLanuage = Application.systemLanguage.ToString();
            int nNetReachabilit = (int)Application.internetReachability;

            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SDKMILoginGame");
            pack.Write(sServerId);
            pack.Write(sUid);
            pack.Write(sSession);
            pack.Write(sDeviceId);
            pack.Write(sModel);
            pack.Write(sDeviceType);
            pack.Write(iMemSize);
            pack.Write(sGpuName);
            pack.Write(sOs);
            pack.Write(sLanuage);
            pack.Write(nNetReachabilit);
            pack.Write(bIsFirstLogin);
            pack.Write(sGameId);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		/// <summary>
		/// The payload is a single bool after the command name.
		/// </summary>
		public static void ForceLogin(bool bNeedSyncData)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("ForceLogin");
			pack.Write(bNeedSyncData);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}
		/// <summary>
		/// Writes the int star count before the field id string.
		/// </summary>
		public static void SaveCurLevelStar(int uCount,string sCurFieldId)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SaveCurLevelStar");
            pack.Write(uCount);
            pack.Write(sCurFieldId);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
 		public static void ResetLevelClearStar(string str)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("ResetLevelClearStar");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		/// <summary>
		/// InitAccountPower, InitAccountCanbuyItem and ResetLevelClearStar each send one
		/// caller-built string unchanged. Any structure inside that string is left to the caller.
		/// </summary>
		public static void InitAccountPower(string rowInfo)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("InitAccountPower");
            pack.Write(rowInfo);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		public static void InitAccountCanbuyItem(string str)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("InitAccountCanbuyItem");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
 		/// <summary>
 		/// Sends the item index as a string and then opens the wait panel. The panel is opened only
 		/// after SendShellCmd has returned.
 		/// </summary>
 		public static void CheckBuyItem(string sIndex)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("CheckBuyItem");
			pack.Write(sIndex);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
		}
        /// <summary>
        /// The payload is an int star count followed by three strings: next item name, current item
        /// name and current item type. This command also opens the wait panel.
        /// </summary>
        public static void UpdateUserPower(int uStarNum, string sNextItemName, string sCurItemName, string sCurItemType)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UpdateUserPower");
            pack.Write(uStarNum);
			pack.Write(sNextItemName);
			pack.Write(sCurItemName);
			pack.Write(sCurItemType);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
        }

        /// <summary>
        /// Passes sFunname through as the only value and opens the wait panel.
        /// </summary>
        public static void GetFinishLevel(string sFunname)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GetFinishLevel");
            pack.Write(sFunname);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
        }


		/// <summary>
		/// Sends the level name and hero names, then a third value read from the static
		/// SCR_ActivitiesPanel.m_bCheckActivityNum. The PVP and PVC variants below send only the
		/// first two values.
		/// </summary>
		public static void EnterLevelScene(string sLevelName,string sHeroNames)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("EnterLevelScene");
            pack.Write(sLevelName);
            pack.Write(sHeroNames);
			// The static is read at this moment, so changing it after this call has no effect on
			// the message already built.
			pack.Write(SCR_ActivitiesPanel.m_bCheckActivityNum);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// Uses the same two-string payload as EnterPVCLevelScene and RetPlayerPassSelectHeros;
        /// only the command string differs.
        /// </summary>
        public static void EnterPVPLevelScene(string sLevelName, string sHeroNames)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("EnterPVPLevelScene");
            pack.Write(sLevelName);
            pack.Write(sHeroNames);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }	
        public static void EnterPVCLevelScene(string sLevelName, string sHeroNames)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("EnterPVCLevelScene");
            pack.Write(sLevelName);
            pack.Write(sHeroNames);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		public static void RetPlayerPassSelectHeros(string sLevelName,string sHeroNames)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("RetPlayerPassSelectHeros");
            pack.Write(sLevelName);
            pack.Write(sHeroNames);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		
    	/// <summary>
    	/// Sends the hero name and an int part slot, then opens the wait panel. The rune commands
    	/// below send similar fields without the panel.
    	/// </summary>
    	public static void HeroEquipInlay(string sHeroName , int uPart)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("HeroEquipInlay");
            pack.Write(sHeroName);
            pack.Write(uPart);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
        }

        /// <summary>
        /// The rune name sits between the hero name and the part, so the part is the third value
        /// here but the second in HeroUnLoadRune.
        /// </summary>
        public static void HeroRuneInlay(string sHeroName ,string sRuneName, int uPart)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("HeroRuneInlay");
            pack.Write(sHeroName);
			pack.Write(sRuneName);
            pack.Write(uPart);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void HeroUnLoadRune(string sHeroName, int uPart)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("HeroUnLoadRune");
            pack.Write(sHeroName);
            pack.Write(uPart);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// HeroAdvance, HeroRisingStar, SummonHero and AddNewHero each send only a hero name, under
		/// their own command strings.
		/// </summary>
		public static void HeroAdvance(string sHeroName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("HeroAdvance");
            pack.Write(sHeroName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		public static void HeroRisingStar(string sHeroName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("HeroRisingStar");
            pack.Write(sHeroName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		public static void SummonHero(string sHeroName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SummonHero");
            pack.Write(sHeroName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void AddNewHero(string sHeroName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("AddNewHero");
            pack.Write(sHeroName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// Sends the event name as the single value.
		/// </summary>
		public static void ActionEvent(string sEventName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("ActionEvent");
            pack.Write(sEventName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        /// <summary>
        /// Sends the equipment name as the single value.
        /// </summary>
        public static void EquipComplex(string sEquipName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("EquipComplex");
            pack.Write(sEquipName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        /// <summary>
        /// Sends three strings in this order: hero, equipment, items.
        /// </summary>
        public static void HeroEquipEnchant(string sHeroName,string sEquipName , string sItemsName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("HeroEquipEnchant");
            pack.Write(sHeroName);
            pack.Write(sEquipName);
            pack.Write(sItemsName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		/// <summary>
		/// GM_AddItem and DelItem share one layout: the item name string, then the int count.
		/// </summary>
		public static void GM_AddItem(string sItemName ,int uUseCount )
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GM_AddItem");
            pack.Write(sItemName);
            pack.Write(uUseCount);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		public static void DelItem(string sItemName ,int uUseCount )
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("DelItem");
            pack.Write(sItemName);
            pack.Write(uUseCount);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// Sends the field id string, the int award record id and the hero info string, in that
		/// order.
		/// </summary>
		public static void UpdateHeroLevelExp(string sFieldId , int uAwardRecordID ,string sHeroInfo )
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UpdateHeroLevelExp");
            pack.Write(sFieldId);
            pack.Write(uAwardRecordID);
            pack.Write(sHeroInfo);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		/// <summary>
		/// Sends the field id before the hero names string.
		/// </summary>
		public static void ResetLevelSelectHeros(string sFieldId , string sHeroNames )
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("ResetLevelSelectHeros");
            pack.Write(sFieldId);
            pack.Write(sHeroNames);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		/// <summary>
		/// Sends the hero names as one string.
		/// </summary>
		public static void ResetHeroNewMark(string sHeroNames )
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("ResetHeroNewMark");
            pack.Write(sHeroNames);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
		/// <summary>
		/// Sends the hero name, then the skill name, then the int type.
		/// </summary>
		public static void UpgradeHeroSkillLevel(string sHeroName , string sSkillName  , int type)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UpgradeHeroSkillLevel");
            pack.Write(sHeroName);
            pack.Write(sSkillName);
            pack.Write(type);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        /// <summary>
        /// Takes no arguments, so the pack carries only the command name. This command opens the
        /// wait panel.
        /// </summary>
        public static void GetRandomCard()
        {
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GetRandomCard");
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
		}
		/// <summary>
		/// Sends the int consume type and opens the wait panel.
		/// </summary>
		public static void SaveCardInfo(int uConsumeType)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SaveCardInfo");
			pack.Write(uConsumeType);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
		}
      
		/// <summary>
		/// Sends an empty-payload command and opens no wait panel.
		/// </summary>
		public static void SaveGiveHero()
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SaveGiveHero");
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}
        /// <summary>
        /// The optional arguments are still written, so the payload always has three values. For
        /// example, FbWinAward("F1") sends "F1", an empty string and 0. This command also opens the
        /// wait panel.
        /// </summary>
        public static void FbWinAward(string sFieldId , string sFlag= "", int uAwardRecordID = 0)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("FbWinAward");
            pack.Write(sFieldId);
            pack.Write(sFlag);
            pack.Write(uAwardRecordID);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
        }
        /// <summary>
        /// Sends the chapter name as the single value.
        /// </summary>
        public static void ChapterAward(string sChapterName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("ChapterAward");
            pack.Write(sChapterName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// Sends the field id as the single value.
		/// </summary>
		public static void FbGameOverFail(string sFieldId )
        {
           CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("FbGameOverFail");
            pack.Write(sFieldId);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// Sends the int kill count before the field name.
		/// </summary>
		public static void ThreeMinutesAward(int uKillEnemyNum , string sFieldName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("ThreeMinutesAward");
            pack.Write(uKillEnemyNum);
            pack.Write(sFieldName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// Sends two ints, hurtNum and then uGoldNum, followed by the field name. Because both ints
        /// share a type, the compiler will not catch arguments swapped at a call site.
        /// </summary>
        public static void FightGoldHillAward(int hurtNum, int uGoldNum, string sFieldName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("FightGoldHillAward");
            pack.Write(hurtNum);
            pack.Write(uGoldNum);
            pack.Write(sFieldName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// Sends fieldType as the single string value.
        /// </summary>
        public static void ThreeHeadsDragon(string fieldType)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("ThreeHeadsDragon");
            pack.Write(fieldType);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

    	/// <summary>
    	/// Sends the field id as the single value.
    	/// </summary>
    	public static void FbWinHeroAward(string sFieldId)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("FbWinHeroAward");
            pack.Write(sFieldId);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// Forwards the caller's string unchanged.
		/// </summary>
		public static void InitEquipMsgGuide(string str)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("InitEquipMsgGuide");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// The default argument still gets written, so calling InitRuneMsg() sends one empty string
		/// rather than an empty payload.
		/// </summary>
		public static void InitRuneMsg(string str = "")
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("InitRuneMsg");
			pack.Write(str);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}

		/// <summary>
		/// Sends the event name as the single value.
		/// </summary>
		public static void SaveFirstFinish(string sEventName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SaveFirstFinish");
            pack.Write(sEventName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		
		/// <summary>
		/// Sends the item name as the single value.
		/// </summary>
		public static void UsePhysicalItem(string sItemName)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UsePhysicalItem");
			pack.Write(sItemName);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}
        /// <summary>
        /// Sends the item name before the hero name.
        /// </summary>
        public static void UseExpItem(string sItemName , string sHeroName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UseExpItem");
            pack.Write(sItemName);
            pack.Write(sHeroName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// Each counsellor command from here through DeleteRandomCounsellorNames sends exactly one
        /// string. The methods that take conn forward it unchanged.
        /// </summary>
        public static void UserCounsellorInfo(string conn)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UserCounsellorInfo");
            pack.Write(conn);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// InsertNewCounsellorInfo and UpdateCounsellorInfo both send sNikeName as the only value,
        /// under different command strings.
        /// </summary>
        public static void InsertNewCounsellorInfo(string sNikeName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("InsertNewCounsellorInfo");
            pack.Write(sNikeName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void UpdateCounsellorInfo(string sNikeName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UpdateCounsellorInfo");
            pack.Write(sNikeName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void GetCounsellorFightTimes(string conn)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GetCounsellorFightTimes");
            pack.Write(conn);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void UpdateCounsellorFightTimes(string conn)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UpdateCounsellorFightTimes");
            pack.Write(conn);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        /// <summary>
        /// Takes no argument but writes an empty string, so the payload holds one string value
        /// rather than none. GuideAddDiamond below does the same.
        /// </summary>
        public static void PlayerHPReply()
        {
            string str = "";
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("PlayerHPReply");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        public static void GuideAddDiamond()
        {
            // Writing this empty string gives a one-value payload, unlike GetRandomCard, which
            // sends no values at all.
            string str = "";
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GuideAddDiamond");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        public static void GetRandomCounsellorNames(string conn)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GetRandomCounsellorNames");
            pack.Write(conn);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// Sends the caller's randomNames string unchanged.
        /// </summary>
        public static void InsertRandomCounsellorNames(string randomNames)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("InsertRandomCounsellorNames");
            pack.Write(randomNames);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void DeleteRandomCounsellorNames(string conn)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("DeleteRandomCounsellorNames");
            pack.Write(conn);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// Sends the int uTime as the single value.
		/// </summary>
		public static void GetBallGameData(int uTime)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GetBallGameData");
			pack.Write(uTime);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}

		/// <summary>
		/// Sends the int hole index as the single value.
		/// </summary>
		public static void BallGameAward(int uHoleIndex)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("BallGameAward");
			pack.Write(uHoleIndex);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);

		}

		/// <summary>
		/// Sends the activity name as the single value.
		/// </summary>
		public static void SetShowActivityBtn(string sActivityName)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SetShowActivityBtn");
			pack.Write(sActivityName);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}

        /// <summary>
        /// Sends the achievement name and then opens the wait panel.
        /// </summary>
        public static void UpdateAchievement(string sAchievementName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UpdateAchievement");
            pack.Write(sAchievementName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
            CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
        }

		/// <summary>
		/// DayTaskReceive sends a task name string and DayTaskAwardReceive sends an int task
		/// number. Both open the wait panel after sending.
		/// </summary>
		public static void DayTaskReceive(string sTaskName)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("DayTaskReceive");
			pack.Write(sTaskName);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
		}

		public static void DayTaskAwardReceive(int uTaskNum)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("DayTaskAwardReceive");
			pack.Write(uTaskNum);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
		}
		/// <summary>
		/// Unlike the two task commands above, this one sends without opening the wait panel.
		/// </summary>
		public static void DayTaskComplete(string sTaskName)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("DayTaskComplete");
			pack.Write(sTaskName);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}

        /// <summary>
        /// Sends the bUpdate flag as the single bool value.
        /// </summary>
        public static void NeedGetTaskInfo(bool bUpdate)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("NeedGetTaskInfo");
            pack.Write(bUpdate);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

		/// <summary>
		/// CheckOnlineTask and CheckTimeOnlineTask share the same one-string layout under different
		/// command strings.
		/// </summary>
		public static void CheckOnlineTask(string sTaskName)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("CheckOnlineTask");
			pack.Write(sTaskName);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}
		public static void CheckTimeOnlineTask(string sTaskName)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("CheckTimeOnlineTask");
			pack.Write(sTaskName);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}

		/// <summary>
		/// The buy commands come in pairs, PrepareBuyGold with BuyGold and PrepareBuyPower with
		/// BuyPower. None of the four has a payload, and each opens the wait panel. Nothing in this
		/// class makes the prepare step happen before the buy step.
		/// </summary>
		public static void PrepareBuyGold()
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("PrepareBuyGold");
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();			
		}
		public static void BuyGold()
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("BuyGold");
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
		}
		public static void PrepareBuyPower()
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("PrepareBuyPower");
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
		}
		public static void BuyPower()
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("BuyPower");
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
			CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
		}

		/// <summary>
		/// Sends the item name and then the int count, without opening the wait panel.
		/// </summary>
		public static void SellItem(string sItemName,int uCount)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SellItem");
			pack.Write(sItemName);
			pack.Write(uCount);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}


		/// <summary>
		/// The default uType is still written. For example, GM_SetChapter(3) sends 3 and then -1.
		/// </summary>
		public static void GM_SetChapter(int uChapter , int uType = -1)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GM_SetChapter");
			pack.Write(uChapter);
			pack.Write(uType);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}

		/// <summary>
		/// Sends the int star amount as the single value.
		/// </summary>
		public static void GM_AddStarNum(int uNum)
		{
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GM_AddStarNum");
			pack.Write(uNum);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}
		/// <summary>
		/// GM_AddHero and GM_AddIntegral each forward one caller-built string.
		/// </summary>
		public static void GM_AddHero(string sHeroStr)
		{
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GM_AddHero");
            pack.Write(sHeroStr);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}
		public static void GM_AddIntegral(string sIntegralStr)
		{
			CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GM_AddIntegral");
			pack.Write(sIntegralStr);
			SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
		}
        /// <summary>
        /// With no argument, this sends one empty string.
        /// </summary>
        public static void GM_BuyAllTech(string sIndex = "")
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GM_BuyAllTech");
            pack.Write(sIndex);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        /// <summary>
        /// Sends the int experience amount as the single value.
        /// </summary>
        public static void GM_AddPlayerExp(int uAddExp)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GM_AddPlayerExp");
            pack.Write(uAddExp);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// Sends the collect index as a string and opens the wait panel.
        /// </summary>
        public static void AddupLoginCollect(string sCollectIndex)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("AddupLoginCollect");
            pack.Write(sCollectIndex);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
            CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
        }

        /// <summary>
        /// Sends the key string unchanged and opens the wait panel.
        /// </summary>
        public static void CDKeyCollect(string sKey)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("CDKeyCollect");
            pack.Write(sKey);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
            CSConnMgrHandler.f_Inst.OpenWaitForStableConnPanel();
        }


        /// <summary>
        /// Sends the same six-value test command 1000 times and logs how long the loop took. Each
        /// iteration asks for a fresh pack rather than reusing the one just sent.
        /// </summary>
        public static void TestRpcToGas()
        {
            int iCount = 1000;
            // realtimeSinceStartup is not affected by Time.timeScale. The measured span covers
            // only the build-and-send calls made on this thread.
            float fBeginTime = Time.realtimeSinceStartup;
            for (int i = 0; i < iCount; i++)
            {
                bool bValue = true;
                float fValue = 123.321f;
                int iValue = 123456;
                string sValue = "hello server lua!";
                UInt32 uValue = 765123412;
                sbyte sbValue = 78;
                CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("TestRpcToGas");
                // Writes one value of each type in this order: bool, float, int, string, UInt32,
                // sbyte.
                pack.Write(bValue);
                pack.Write(fValue);
                pack.Write(iValue);
                pack.Write(sValue);
                pack.Write(uValue);
                pack.Write(sbValue);
                SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
            }
            // The elapsed time is computed once, after the loop. For example, a loop ending 0.25 s
            // after fBeginTime logs "time = 0.25 s."
            Debug.Log("NormalDLL : test send " + iCount + " rpc, time = " + (Time.realtimeSinceStartup - fBeginTime) + " s.");
        }

        /// <summary>
        /// Sends eight values: five strings, a UInt32, another string and a UInt32 zero. This
        /// checks that strings and unsigned numbers can be mixed, including a zero.
        /// </summary>
        public static void TestRpcToGas2()
        {
            string sFirst = "wo";
            string sSecond = "he";
            string sThird = "ni";
            string sComma = ",";
            string sFifth = "xin lian xin";
            UInt32 uNumber = 123456789;
            string sSeventh = "tong zhu di qiu cun";
            UInt32 uZero = 0u;
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("TestRpcToGas2");
            pack.Write(sFirst);
            pack.Write(sSecond);
            pack.Write(sThird);
            pack.Write(sComma);
            pack.Write(sFifth);
            pack.Write(uNumber);
            pack.Write(sSeventh);
            pack.Write(uZero);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        /// <summary>
        /// Mixes unsigned ints, an empty string, a negative int and a non-ASCII string, so the edge
        /// values of each type go through one pack.
        /// </summary>
        public static void TestRpcToGas3()
        {
            uint uFirst = 34534534;
            string sFirst = "asdas234234efgeg";
            uint uSecond = 234;
            string sEmpty = "";
            int iNegative = -54321;
            string sChinese = "中文看看怎么样";
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("TestRpcToGas3");
            pack.Write(uFirst);
            pack.Write(sFirst);
            pack.Write(uSecond);
            pack.Write(sEmpty);
            pack.Write(iNegative);
            pack.Write(sChinese);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        // 不传参的rpc调用, 以供测试
        public static void TestRpcToGas4()
        {
            Debug.Log("测试不传参rpc消息的发送");
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("TestRpcToGas4");
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        #region 竞技场
        /// <summary>
        /// The arena commands EnterPVP, CheckPVPEnemy, PVPAward and PVPDayAward each forward a
        /// single caller-built string.
        /// </summary>
        public static void EnterPVP(string str)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("EnterPVP");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// Sends bIsWin as the single bool value.
        /// </summary>
        public static void SetPVPGuideTime(bool bIsWin)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("SetPVPGuideTime");
            pack.Write(bIsWin);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void CheckPVPEnemy(string str)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("CheckPVPEnemy");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void PVPAward(string str)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("PVPAward");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        public static void PVPDayAward(string str)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("PVPDayAward");
            pack.Write(str);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        #endregion
        /// <summary>
        /// Sends two strings, items before counts. This method does not check that the two strings
        /// correspond.
        /// </summary>
        public static void UseSkillFort(string sUseItems, string sUseCounts)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("UseSkillFort");
            pack.Write(sUseItems);
            pack.Write(sUseCounts);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        #region  英雄修行
        /// <summary>
        /// Takes no arguments, so the pack carries only the command name.
        /// </summary>
        public static void RetSkillPointNum()
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("RetSkillPointNum");
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// Sends the int point amount as the single value.
        /// </summary>
        public static void GM_AddSkillPointNum(int uAddPoint)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GM_AddSkillPointNum");
            pack.Write(uAddPoint);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }
        /// <summary>
        /// The command string is "BuySkillPointNum", which differs from this method's name.
        /// Renaming the method leaves the message unchanged, but editing the string changes which
        /// command is sent.
        /// </summary>
        public static void BuySkillPoint()
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("BuySkillPointNum");
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }

        #endregion
        #region  天赋专精
        /// <summary>
        /// Sends the activity name as the single value.
        /// </summary>
        public static void GetActivityCount(string sActivityName)
        {
            CSDataTypePack pack = SCR_AsyncConnClient.GetDataTypePack("GetActivityCount");
            pack.Write(sActivityName);
            SCR_AsyncConnClient.SendShellCmd(EConnClient.eCC_Main, pack);
        }


        #endregion
    }
}
