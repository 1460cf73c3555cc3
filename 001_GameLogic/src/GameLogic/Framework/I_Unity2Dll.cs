/*
 * Exposes the game's logic layer to outside callers as one flat set of static members, each
 * forwarding to a battle, scene, config, save-data, login or server-call helper. Most getters look
 * up a config row with `GetData` by name, id or level and return one field. Many battle methods go
 * through the `CSBattleMgr.f_instance` singleton. Several lookups key on
 * `CSSceneMgr.f_sCurFieldId`, so they answer for whichever field is current when called. Setting
 * `f_Dll2Unity` hands a callback object to `CSDll2Unity.Init`, and several methods later call back
 * through `CSDll2Unity`. Calls that report progress go to the server through `CSGac2GasShellCall`.
 */
using UnityEngine;
using System.Collections;
using GameLogic.Scene.BattleScene;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic.Load;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Map;
using GameLogic.Fight.MagicEffect;
using GameEngine.Pool;
using GameLogic.Rpc;
using GameLogic.Item.Hero;
using GameLogic.Item.Equip;
using GameLogic.Config;
using Pathfinding;
using Pathfinding.RVO;
using GameLogic.Scene.selectLevelScene;
using System;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.Scene.BattleScene.PVP;
using GameLogic.ConcretEntity.Building;
using GameLogic.Guide;
using GameLogic.Item;
using GameLogic.CallSoldier;
using GameLogic.Settings;
using GameLogic.ConcretEntity.Building.Building;
using GameLogic.InitData;
using GameEngine.NetWork.TCP;
using GameLogic.Item.UseItem;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;
using GameLogic.Gm;
using GameLogic.Fb;
using GameLogic.Scene.selectLevelScene.card;
using GameLogic.Scene.LoginScene;
using GameEngine.Loader;
using GameEngine.SaveData;

namespace GameLogic.Framework
{
	/// <summary>
	/// Holds no fields of its own, so all state lives in the forwarded-to types. Most config
	/// getters dereference the `GetData` result directly. Only a few (`RetSolidersCDNum`,
	/// `IsHaveItem`, `ShowComplexWnd`, `GetEquipProperty`, `GetSkillImg`, `GetSkillName`,
	/// `RetRuneItem`) test for null and return a fallback instead.
	/// </summary>
	public class I_Unity2Dll
	{
		/// <summary>
		/// Write-only: there is no getter, so the value can only be passed into `CSDll2Unity.Init`
		/// and never read back from here.
		/// </summary>
		public static I_Dll2Unity f_Dll2Unity {
			set {
				CSDll2Unity.Init (value);
			}
		}

		/// <summary>
		/// Read from the battle singleton on every access rather than cached, so it reflects the
		/// current battle state at the moment of the call.
		/// </summary>
		public static bool f_bGameStart {
			get {
				return CSBattleMgr.f_instance.f_bGameStart;
			}
		}

		/// <summary>
		/// Static on the scene manager, so it does not depend on a battle instance existing.
		/// </summary>
		public static float f_fCameraDist {
			get {
				return CSSceneMgr.f_fCameraDist;
			}
		}

		/// <summary>
		/// Player and enemy fort top positions are read live from the battle singleton on each
		/// access.
		/// </summary>
		public static Vector3 f_vec3PlayerFortTopPos {
			get {
				return CSBattleMgr.f_instance.f_vec3PlayerFortTopPos;
			}
		}

		/// <summary>
		/// Reads the battle manager's field `f_vec3EmenyFortTopPos`, spelled as it stands there.
		/// </summary>
		public static Vector3 f_vec3EnemyFortTopPos {
			get {
				return CSBattleMgr.f_instance.f_vec3EmenyFortTopPos;
			}
		}

		/// <summary>
		/// All five arguments are forwarded unchanged. By default a call is not a battery spawn, is
		/// not limited to one unit, and uses MP (`bUseMP` true).
		/// </summary>
		public static void RecruitSoldiers (string sSoldierName, Vector3 vecBtnPos, bool Battery = false, bool bOnyOne = false, bool bUseMP = true)
		{
			CSAddArmsRefreshSoldiers.RecruitSoldiers (sSoldierName, vecBtnPos, Battery, bOnyOne,bUseMP);
		}

		public static void ParabolicRecruitSoldiers (string sSoldierName, Vector3 vecBtnPos, bool m_bPlayer){
			// The same `m_bPlayer` flag fills both the side argument and the following argument of
			// `RecruitSoldiersAndUseMP`, so the two always agree.
			CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(sSoldierName, vecBtnPos, m_bPlayer, m_bPlayer);
		}

		public static void RecruitSoldier (string sSoldierName, bool IsPlayer = true)
		{
			// Uses the top refresher rather than the add-arms refresher; `IsPlayer` defaults to
			// true, so a single-argument call spawns on the player side.
			CSTopRefreshSoldiers.RecruitSoldiers (sSoldierName, IsPlayer);
        }

		public static void ChangeSoldiersCamp()
		{
			CSAddArmsRefreshSoldiers.ChangeSoldiersCamp();
		}

		/// <summary>
		/// Forwards to the scene manager and returns its value unchanged.
		/// </summary>
		public static bool GetSceneBlur()
		{
		    bool blur = CSSceneMgr.GetSceneBlur();
		    return blur;
		}

		public static bool GetBackgroundBlack()
		{
		    // The background-black and camera-exposure flags are static members of `CSBattleMgr`,
		    // reached through the type rather than `f_instance`, so one value is shared by every
		    // use.
		    return CSBattleMgr.m_isBackgroundBlack;
		}

		public static void SetBackgroundBlack(bool bBlack)
		{
		    CSBattleMgr.m_isBackgroundBlack = bBlack;
		}

		public static bool GetCameraExposure()
		{
		    return CSBattleMgr.m_isCameraExposure;
		}

		public static void SetCameraExposure(bool bExposure)
		{
		    CSBattleMgr.m_isCameraExposure = bExposure;
		}

		/// <summary>
		/// The gather count is reset with `true` before the scene is recovered; keep this order so
		/// the recovery starts from the reset count.
		/// </summary>
		public static void RecoveryScene ()
		{
			CSBattleMgr.f_instance.ReSetGatherNum(true);
			CSSceneMgr.RecoveryScene ();
		}

        public static void RetSelectLevelScene(string sBattleType = "主线普通")
		{
            // Starts the loading flow with an empty first argument, the fixed key "退出战斗场景", and
            // the battle type, which defaults to "主线普通" when the caller passes none.
            CSBaseLoading.InitLoading("", "退出战斗场景", sBattleType);
			// 这样可以防止出现二指操作导致相机移动参数乱掉
			Input.multiTouchEnabled = false;
		}

		public static void RetMainLineScene()
		{
			CSSceneMgr.LoadMainLineScene ();
			// 这样可以防止出现二指操作导致相机移动参数乱掉
			Input.multiTouchEnabled = false;
		}

		public static void RetShowCounsellorScene()
		{
			CSSceneMgr.LoadShowCounsellorScene ();
			// Applies the same two-finger guard as the other two scene returns.
			Input.multiTouchEnabled = false;
		}

		public static void SetSceneBlur (bool blur)
		{
			CSSceneMgr.SetSceneBlur (blur);
		}

		/// <summary>
		/// Routes by substring of the level name, tested in order. A name containing "pvp" enters
		/// through the PVP server call. Otherwise a name containing "0_0" joins the battlefield
		/// scene locally. Anything else uses the normal server entry. A name holding both "pvp" and
		/// "0_0" takes the PVP branch.
		/// </summary>
		public static void EnterLevelScene (string sLevelName, string sNames)
		{

			if (sLevelName.Contains ("pvp")) {
				CSGac2GasShellCall.EnterPVPLevelScene (sLevelName, sNames);
			} else if (sLevelName.Contains ("0_0")) {
				CSSceneMgr.JoinBattleFieldScene (sLevelName);
			} else {
				CSGac2GasShellCall.EnterLevelScene (sLevelName, sNames);
			}
			
			// Runs after whichever branch was taken, so the chosen names are recorded for every
			// entry, local "0_0" fields included.
			CSGac2GasShellCall.RetPlayerPassSelectHeros (sLevelName, sNames);//记录玩家进入关卡的选择兵种

		}

		/// <summary>
		/// Marks the event finished in the local guide first, then reports it to the server, so
		/// `CheckFinished` sees it at once without waiting for a reply.
		/// </summary>
		public static void SaveFirstFinish (string sEventName)
		{
			CSGuide.AddFirstFinish (sEventName);
			CSGac2GasShellCall.SaveFirstFinish (sEventName);
		}

		/// <summary>
		/// Answers from the local guide record only; no server call is made.
		/// </summary>
		public static bool CheckFinished (string sEventName)
		{
			return CSGuide.CheckFinished (sEventName);
		}

		/// <summary>
		/// The value config rows (battle, skill, main-line) carry both an integer `num` and a float
		/// `f_fNum`; callers pick the getter matching the type they need.
		/// </summary>
		public static int RetBattleValueCfgNum (string sName)
		{
			return CSBattleValueCfg.GetData (sName).num;
		}

		public static float RetBattleValueCfgFloatNum (string sName)
		{
			return CSBattleValueCfg.GetData (sName).f_fNum;
		}

		public static int RetSkillValueCfgNum (string sName)
		{
			return CSSkillValueCfg.GetData (sName).num;
		}
		public static float RetSkillValueCfgFloatNum (string sName)
		{
			return CSSkillValueCfg.GetData (sName).f_fNum;
		}

		public static int RetMainLineValueCfgNum (string sName)
		{
			return CSMainLineValueCfg.GetData (sName).num;
		}

		public static float RetMainLineValueCfgFloatNum (string sName)
		{
			return CSMainLineValueCfg.GetData (sName).f_fNum;
		}

		/// <summary>
		/// Reads the soldier row's `f_uArmsDamageFortMP` field for the named soldier.
		/// </summary>
		public static int RetArmsDamageFortMP (string sName)
		{
			return CSSoldierCfg.GetData (sName).f_uArmsDamageFortMP;
		}

		/// <summary>
		/// Population added by one recruit equals refresh count times per-unit population, e.g.
		/// `f_uRefreshNum` 3 and population 2 give 3 × 2 = 6. The soldier row is looked up twice,
		/// once per field.
		/// </summary>
		public static int RetArmsAddPopulation (string sName)
		{
			int uTemp = 0;
			int uPopulation = CSSoldierCfg.GetData (sName).population;
			int uNum = CSSoldierCfg.GetData (sName).f_uRefreshNum;

			uTemp += uNum * uPopulation;
			return uTemp;
		}

		/// <summary>
		/// Result is just the refresh count of the soldier row, e.g. 3 units per recruit gives 3.
		/// </summary>
		public static int RetArmsAddCount (string sName)
		{
			int uTemp = 0;
			int uNum = CSSoldierCfg.GetData (sName).f_uRefreshNum;

			uTemp += uNum;
			return uTemp;
		}

		/// <summary>
		/// Unknown soldier names do not throw here: when no config row exists the cooldown falls
		/// back to 5.
		/// </summary>
		public static int RetSolidersCDNum (string sSoliderName)
		{
			CSSoldierCfg config = CSSoldierCfg.GetData (sSoliderName);
			if (config == null) {
				return 5;
			}
			return config.f_uArmsCD;
		}

		public static void TechUpgrade ()
		{
			// Passes `true`, so the upgrade is applied on the player side.
			CSBattleMgr.f_instance.TechUpgrade (true);
		}

        public static int RetPopulationLimit()
        {
            // Limit comes from the current field's config row, so it changes when `f_sCurFieldId`
            // changes.
            return CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uPlayerPopulationLimit;
        }

		public static string RetClientDataInfo (string sName)
		{
			// Returns an empty string when the saved dictionary has no "sMsg" entry, so callers
			// get "" rather than an exception for a missing message.
			string sBattleData = "";
            Dictionary<string, string> dic = CSSaveData.readData(sName);
            if (dic.ContainsKey("sMsg"))
			{
                sBattleData = dic["sMsg"];
			}
			return sBattleData;
		}

		public static void ResetClientDataInfo (string sName)
		{
            // Clears the entry by saving an empty string under the same name in the "逻辑数据"
            // category; `RetClientDataInfo` then reads back whatever the store returns for that
            // name.
            CSSaveData.saveData(sName, "", "逻辑数据");
		}

        public static void SaveSystemHeroData(string sNames)
        {
            // Stores the combined name string under the "系统兵种上阵" key; the hero and buddy setters
            // below use the same "逻辑数据" category with their own keys.
            CSSaveData.saveData("系统兵种上阵", sNames, "逻辑数据");
        }

		public static void SetArmsHeroNameData (string sNames)
		{
            CSSaveData.saveData("上阵英雄", sNames, "逻辑数据");
		}

		public static void SetBuddyNameData (string sNames)
		{
            CSSaveData.saveData("上阵伙伴", sNames, "逻辑数据");
		}

		//获得所有解锁的英雄信息
		public static string RetUnlockedSoldierName ()
		{
			// The unlocked heroes arrive as a single string from `CSInitHeroData`.
			string sNames = CSInitHeroData.GetAllUnlockedHeroName ();
			return sNames;
		}

		//所有兵种，在拥有的兵种中是否出现
		public static bool IsHaveHero (string sHeroName)
		{
			// A substring test on that single string, so a name counts as owned whenever its text
			// appears anywhere in the unlocked list.
			if ( CSInitHeroData.GetAllUnlockedHeroName ().Contains (sHeroName) ) {
				return true;
			}
			return false;
		}

		public static void ShowHero (List<Dictionary<string, string>> lstShowCard, int uCount, bool IsSalvage = false)
		{
			// `IsSalvage` defaults to false; the list of card dictionaries and the count pass
			// through unchanged.
			GameLogic.Item.Hero.CSShowHero.ShowHero (lstShowCard, uCount, IsSalvage);
		}

		public static string GetSoldierTypeName (string sSoliderName)
		{
			CSSoldierCfg config = CSSoldierCfg.GetData (sSoliderName);
			// Reads the same `f_sType` field that `GetHeroListType` returns.
			return config.f_sType;
		}

		public static string RetDisplayName (string sName)
		{
			return CSSoldierCfg.GetData (sName).f_sDisplayName;
		}

		public static string RetNormalSprite (string sName)
		{
			// Each card sprite getter reads one field of the card sprite row keyed by name.
			return CSCardSpriteCfg.GetData (sName).f_sNormalSprite;
		}

		public static string RetDisabledSprite (string sName)
		{
			return CSCardSpriteCfg.GetData (sName).f_sDisabledSprite;
		}

		public static string RetUsedBatterySprite (string sName)
		{
			return CSCardSpriteCfg.GetData (sName).f_sUsedBatterySprite;
		}

		public static string RetSelectSprite (string sName)
		{
			return CSCardSpriteCfg.GetData (sName).f_sSelectSprite;
		}

		public static string RetSelectUnSprite (string sName)
		{
			return CSCardSpriteCfg.GetData (sName).f_sSelectUnSprite;
		}

		public static string RetDeathSprite (string sName)
		{
			return CSCardSpriteCfg.GetData (sName).f_sDeathSprite;
		}

        public static float RetDeathCardScale(string sName)
        {
            // `f_uCardScale` is returned as a float.
            return CSCardSpriteCfg.GetData(sName).f_uCardScale;
        }

		public static GameObject CreateGameObject (string sName)
		{
			// Returns the object the prefab manager creates for the name.
			return CSPrefabMgr.CreateGameObject (sName);
		}

		public static void GetFinishLevel (string sFunname)
		{
			// The function-name string is forwarded to the server call. `GetChapUnlockedState`
			// reuses this call with "ChapIsUnlocked".
			CSGac2GasShellCall.GetFinishLevel (sFunname);
		}

		public static int RetChapter (string sName)
		{
			return CSBattlefieldSceneCfg.GetData (sName).f_uChapter;
		}

		public static string RetChapterField (string sName)
		{
			return CSBattlefieldSceneCfg.GetData (sName).f_sFieldName;
		}

		public static int GetLevelRewardExp (string sCurLevel)
		{
            // An empty level id means the current field, so `GetLevelRewardExp("")` returns the
            // experience of the level being played.
            if (sCurLevel == "")
            {
                sCurLevel = CSSceneMgr.f_sCurFieldId;
            }

            return CSBattlefieldSceneCfg.GetData (sCurLevel).f_uExp;
		}

		public static string RetFieldShowName (string FieldID)
		{
			return CSBattlefieldSceneCfg.GetData (FieldID).f_sFieldName;
		}

		public static Vector3 RetFieldUIPos (string FieldID)
		{
			return CSBattlefieldSceneCfg.GetData (FieldID).f_vecFieldUIPos;
		}

        public static string RetChapterNameIcon(int uChapter, string sType = "")
        {
			// Only "Tournament" and "TourElite" read a map config; any other type, including the
			// default "", returns an empty icon name. The colour and grey icon getters below
			// follow the same rule.
			switch (sType) {
			case "Tournament":
				return CSTournamentMapCfg.GetData(uChapter).f_sChapNameIcon;
			case "TourElite":
				return CSTournamentEliteMapCfg.GetData(uChapter).f_sChapNameIcon;
			default:
				return "";
			}
            
        }

        public static string RetChapterColorIcon(int uChapter, string sType = "")
        {
			switch (sType) {
			case "Tournament":
				return CSTournamentMapCfg.GetData(uChapter).f_sColorIcon;
			case "TourElite":
				return CSTournamentEliteMapCfg.GetData(uChapter).f_sColorIcon;
			default:
				return "";
			}
            
        }

        public static string RetChapterGreyIcon(int uChapter, string sType = "")
        {
			switch (sType) {
			case "Tournament":
				return CSTournamentMapCfg.GetData(uChapter).f_sGreyIcon;
			case "TourElite":
				return CSTournamentEliteMapCfg.GetData(uChapter).f_sGreyIcon;
			default:
				return "";
			}
            
        }

        public static void MapInfo(int uChapter)
		{
			Mapinfo.ReturnSetMapDesc (uChapter);
		}

		public static void PlaySound (string sSoundName)
        {
            CSAudioMgr.PlaySound(sSoundName);
		}

        public static void PlayUIBgAudioSound(string sSoundName)
        {
            CSAudioMgr.PlayUIBgSound(sSoundName);
        }

        public static void StopUIBgAudioSound()
        {
            CSAudioMgr.StopUIBgSound();
        }

		public static void ChangeAutoFightState (bool bAutoState)
		{
			// The bool is passed straight to the refresh manager's player auto-refresh switch.
			CSRefreshSoldiersMgr.instance.PlayerChangeRefreshSoliders (bAutoState);
		}

        //开始战斗
		public static void AutoFightBegin (string sCDName, int uCDTime)
		{
		    // Both the cooldown name and its time go to the refresh manager, which starts the
		    // automatic spawning.
		    CSRefreshSoldiersMgr.instance.AutoFightBegin(sCDName, uCDTime);
		}

		public static int RetMonsterLevel (string sId)
		{
			return CSBattlefieldSceneCfg.GetData (sId).f_uMonsterLevel;
		}

		public static GameObject PlayEffect (string sEffectName, Vector3 pos, float fDestoryTime)
		{
			// Returns the spawned effect object; pass that same object to `StopEffect` to release
			// it through the pool manager.
			return CSEffectControler.CreateParticleEffect (sEffectName, pos, fDestoryTime);
		}

		public static void StopEffect (GameObject gameObject)
		{
			CSPoolManager.Despawn (gameObject);
		}

		public static float RetPlayerFortCurHp ()
		{
			return CSBattleMgr.f_instance.RetPlayerFortCurHp ();
		}

		public static float RetPlayerFortMaxHp ()
		{
			// Max HP is the current field's fort HP times the HP factor of building level 1, e.g.
			// 1000 × 1.5 = 1500. The level is fixed at 1 regardless of any fort upgrade.
			float fMaxValue = CSBattlefieldSceneCfg.GetData (CSSceneMgr.f_sCurFieldId).f_fPlayerFortHP * CSBuildingLevelPropertyCfg.GetData (1).f_fHp;
			return fMaxValue;
		}

		public static List<string> RetEnemyDeath ()
		{
			return CSBattleMgr.f_instance.RetEnemyDeath ();
		}

		public static string GetPrefabPath (string sName)
		{
			// The model show row for a name supplies the prefab path and the animation names read
			// by the getters below.
			return CSModelShowCfg.GetData (sName).f_sShowModelPrePath;
		}

		public static string GetBirthAni (string sName)
		{
			return CSModelShowCfg.GetData (sName).f_sBirthAni;
		}

		public static string GetStandbyAni (string sName)
		{
			return CSModelShowCfg.GetData (sName).f_sStandbyAni;
		}

		public static string GetSelectedAni (string sName)
		{
			return CSModelShowCfg.GetData (sName).f_sSelectedAni;
		}

		public static string GetOnclickAni (string sName)
		{
			return CSModelShowCfg.GetData (sName).f_sOnclickAni;
		}

		public static void SaveCurLevelStar (int uCount)
		{
			// Saves the star count against the current field id, not a caller-supplied level.
			CSGac2GasShellCall.SaveCurLevelStar (uCount, CSSceneMgr.f_sCurFieldId);
		}

		public static void GameCountDown ()
		{
			// Ends the battle through `BattleFinish` with the fixed flags `false`, `true`.
			CSBattleMgr.f_instance.BattleFinish (false, true);
		}

		public static List<float> GetPropertyScale (string sName)
		{
			return CSSelectLevelMgr.f_instance.GetPropertyScale (sName);
		}

		public static List<float> GetCurProperty (string sName)
		{
			return CSSelectLevelMgr.f_instance.GetCurProperty (sName);
		}

		public static string GetHeroSkillDesc (string sName)
		{
			return CSModelShowCfg.GetData (sName).f_sIntroduction;
		}

		public static string GetHetoType(string sName)
		{
			// Reads `f_sSoliderType`, a different field from the `f_sType` returned by
			// `GetSoldierTypeName`.
			return CSSoldierCfg.GetData(sName).f_sSoliderType;
		}

		public static string GetHeroListType (string sHeroName)
		{
			CSSoldierCfg config = CSSoldierCfg.GetData (sHeroName);
			return config.f_sType;
		}

		public static int GetItemListType (string sItemName)
		{
			CSBaseItemCfg config = CSBaseItemCfg.GetData (sItemName);
			return config.f_uItemType;
		}

		public static void LoginGame (string sServerIp, int uServerPort, string sServerId, string sServerName, string sUsername, string sPassword, string sRecentUsername)
		{
			// Login details are passed as given to the login manager singleton; nothing is checked
			// here.
			CSLoginMgr.f_instance.Login (sServerIp, uServerPort, sServerId, sServerName, sUsername, sPassword, sRecentUsername);
		}

		public static bool CheckAutoFillLoginInfo (string sUsername, string sServerName, string sServerIp, int uServerPort)
		{
			return CSLoginMgr.f_instance.CheckAutoFillLoginInfo (sUsername, sServerName, sServerIp, uServerPort);
		}

		public static Dictionary<string, string> GetAllUsers()
		{
			return CSLoginMgr.f_instance.GetAllDifferentUsers ();
		}

		public static System.Collections.ArrayList GetRecentUser()
		{
			// Returns the login manager's non-generic `ArrayList`, so callers must cast the
			// elements themselves.
			return CSLoginMgr.f_instance.GetRecentUser ();
		}

		public static void LoadServerList()
		{
			CSLoginMgr.f_instance.LoadServerList ();
		}
		//判断科研项是否存在
		public static bool IsHaveItem (string sIndex)
		{
			// Uses the null result of `GetData` as the existence test, so this is the check to
			// call before the technology getters below, which dereference the row without testing
			// it.
			if(CSTechnologyCfg.GetData(sIndex) != null)
			{
				return true;
			}
			return false;
		}
		public static float GetItemValue (string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_fValue;
		}

		public static string GetItemDesc (string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_sDesc;
		}

		public static string GetItemType (string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_sType;
		}

		public static int GetItemConsume (string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_uConsume;
		}

		public static string GetShowPicturePath (string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_sShowPrebPath;
		}

		public static List<string> GetFirstRowIndexList()
		{
			// Returns the config's own list object, not a copy, so changes a caller makes to it
			// alter the shared list.
			return CSTechnologyCfg.f_firstRowIndexList;
		}

		public static List<string> GetLastRowIndexList()
		{
			return CSTechnologyCfg.f_lastRowIndexList;
		}

		//解锁需要的关联数
		public static int GetFollowCountUnLock(string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_uFollowCountUnLock;
		}

		public static string GetItemNormalBg(string sIndex)
		{
			
			return CSTechnologyCfg.GetData(sIndex).f_sNormalBg;
		}

		public static string GetItemDisableBg(string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_sDisableBg;
		}

		public static string GetItemOpenTerm(string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_sOpenTerm;
		}

		public static int GetRowCount()
		{
			return CSTechnologyCfg.f_uRowCount;
		}

		//根据科技名称判断是否包含科技
		public static bool IsContainTech (string sTechName)
		{
			return CSTechnologyCfg.IsContainTech (sTechName);
		}

		//检查是否有足够的钱买科研项
		public static void CheckBuyItem(string sIndex)
		{
			// Only sends the request; any answer about affordability comes back through the server
			// reply, not as a return value.
			CSGac2GasShellCall.CheckBuyItem(sIndex);
		}

		public static void UpdateUserPower(int uStarNum, string sNextItemName, string sCurItemName, string sCurItemType)
		{
			CSGac2GasShellCall.UpdateUserPower(uStarNum, sNextItemName, sCurItemName, sCurItemType);
		}
       

		public static void ResetLevelClearStar()
		{
			// Sends an empty string as the level argument.
			CSGac2GasShellCall.ResetLevelClearStar("");
		}

		public static string RetShopNormalSprite(string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_sNormalSptite;
		}

		public static string RetShopDisabledSprite (string sIndex)
		{
			return CSTechnologyCfg.GetData(sIndex).f_sDisabledSprite;
		}

		public static string RetEnemySoliders()
		{
			string sSoliders;
			// PVP fields take the enemy heroes from the PVP manager's static string. Every other
			// field reads them from its battlefield config row.
			if (CSSceneMgr.f_sCurFieldId.Contains("pvp"))
			{
				sSoliders = CSPVPMgr.ms_sEnemyHero;
			}
			else
			{
				sSoliders = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_sSoliders;
			}
			return sSoliders;
		}

        public static string GetCardName(int Index)
        {
            return CSDrawCardCfg.GetData(Index).f_sName;
        }

        public static int GetPlayerGatherNum()
        {
            // Counts current entries in each team's gather list.
            return CSBattleMgr.f_instance.f_playerTeam.f_lstGatherMembers.Count;
        }

        public static int GetEnemyGatherNum()
        {
            return CSBattleMgr.f_instance.f_enemyTeam.f_lstGatherMembers.Count;
        }        

        public static void GetHeroMainData(string heroName)
		{
            CSHeroMain.GetHeroMainData(heroName);
		}

        public static void SetMaxPopulation(int num)
        {
            // Sets the player team's population cap to `num`.
            CSBattleMgr.f_instance.f_playerTeam.SetMaxPopulation(num);
        }

        public static void SetPopulation()
        {
            CSBattleMgr.f_instance.f_playerTeam.SetPopulation();
        }

        public static bool CanUseBattery()
        {
            return CSBattleMgr.f_instance.f_playerTeam.CanUseBattery();
        }

        public static void UsePhysicalItem(string sItemName)
        {
            CSUseItem.UsePhysicalItem(sItemName);
        }

        public static void UseExpItem(string sItemName, string sHeroName)
        {
            CSUseItem.UseExpItem(sItemName, sHeroName);
        }

        public static int GetPlayerCurMp()
        {
            // `GetCurMP(true)` reads the player side's current MP.
            int uMpCount = CSBattleMgr.f_instance.GetCurMP(true);

            return uMpCount;
        }

		public static int RetFortUpgradeRecover(bool bIsPlayer)
		{
			// The side is chosen by `bIsPlayer`.
			return CSBattleMgr.f_instance.RetFortUpgradeRecover(bIsPlayer);
		}

		public static void SetGMRetMsg (string sGmRetMsg)
		{
			SCR_GMTools.SetGMRetMsg (sGmRetMsg);
		}

		public static void SetAutoArmsBtn (bool bAuto)
		{
			// Stores the auto-arms button state on the battle singleton.
			CSBattleMgr.f_instance.f_bAutoArmsBtn = bAuto;
		}

        public static List<float[]> GetBallGamePos()
        {
            // Flattens each ball-game position row into a five-float array in the fixed order
            // posX, posY, dirZ, scaleX, scaleY. Index 0 is posX and index 4 is scaleY, with one
            // array per row in config order.
            List<float[]> lstBallPosDir = new List<float[]>();

            List<CSBallGamePosCfg> lstBallGamePos = CSBallGamePosCfg.GetLstBallGamePos();

            for (int i = 0; i < lstBallGamePos.Count; i++ )
            {
                float[] arrPosDir = {lstBallGamePos[i].f_fPosX, lstBallGamePos[i].f_fPosY, lstBallGamePos[i].f_fDirZ,
                                    lstBallGamePos[i].f_fScaleX, lstBallGamePos[i].f_fScaleY};
                lstBallPosDir.Add(arrPosDir);
            }

            return lstBallPosDir;
        }
   
	    public static Vector3 GetHouse()
		{
			// Uses the first neutral entity only, so the neutrality list must hold at least one
			// entry when this is called.
			return CSBattleMgr.f_instance.f_lstNeutrality[0].f_position;
		}

		/// <summary>
		/// Casts the first neutral entity with `as`; if it is not a `CSBuilding` the cast yields
		/// null and the skill call fails, so that entry must be a building.
		/// </summary>
		public static void DoHouseSkill()
		{
			(CSBattleMgr.f_instance.f_lstNeutrality[0] as CSBuilding).DoHouseSkill();
		}

        public static void AddNewHero(string sHeroName)
        {
            CSGac2GasShellCall.AddNewHero(sHeroName);
        }

        public static void ActionEvent(string sEventName)
        {
            // The event name goes to the server. `GetActionEventLstData` and
            // `GetActionEventValueData` read the matching local config.
            CSGac2GasShellCall.ActionEvent(sEventName);
        }

        public static List<string> GetActionEventLstData(string sEventName)
        {
            return CSActionEventCfg.GetLstData(sEventName);
        }

        public static string GetActionEventValueData(string sEventName)
        {
            return CSActionEventCfg.GetData(sEventName).f_sActionEventValue;
        }

        public static void SetBattleShow()
        {
            // Forwards to `CSBattleShowMgr.ClearBattleShow`.
            CSBattleShowMgr.ClearBattleShow();
        }

        public static float GetPVPValue(string sPVPKey)
        {
            return CSPVPValueCfg.GetData(sPVPKey).f_fPVPValue;
        }

        // 停止战斗演练逻辑的检测
        public static void StopBattleShowCheck()
        {
            CSBattleShowMgr.StopBattleShowCheck();
        }

        // 让自己基地死亡
        public static void SelfFortDie()
        {
            CSFort csFort = CSBattleMgr.f_instance.f_playerTeam.f_fort;
            // Does nothing when the player team has no fort, so it can be called when no fort
            // exists.
            if(csFort != null)
            {
                // Passes zero vectors for both position arguments and `true` for both flags of
                // `Death`.
                csFort.Death(Vector3.zero, Vector3.zero, true, true);
            }
        }

        // 玩家点击全文对话的回调
        public static void ClickTalkDialogCallBack(bool isPress)
        {
            CSCommunication.ClickTalkDialogCallBack(isPress);
        }

		public static void ShowCommunicationWnd(string sCardName)
		{
			CSCommunication.PlayTalk(sCardName);
		}

		public static void DestroyCommunicationWnd()
		{
			CSCommunication.StopTalk();
		}

		public static void DoNextGuide()
		{
			CSCommunication.DoNextTalk();
		}

		public static void DestroyShowHero()
		{
			CSShowHero.DestroyShowHero();
		}

		public static List<string> GetSelectHeroData(string sHeroName)
		{
			// Result has six entries in a fixed order: attack-target type, attack type, soldier
			// type, hero level, star level, stage colour. Callers index by that position.
			List<string>  lstSelectHeroData  = new List<string>();
			CSSoldierCfg config = CSSoldierCfg.GetData(sHeroName);
			lstSelectHeroData.Add(config.f_sAttackSolidersType);
			lstSelectHeroData.Add(config.f_sAttackType);
			lstSelectHeroData.Add(config.f_sSoliderType);
            CSHeroData heroData = CSHeroData.GetHeroData(sHeroName);
            // A hero with no stored data is reported as level 1, star 1, stage 1, so the list is
            // still filled for heroes the player does not own.
            int uStarLevel = heroData != null ? heroData.f_uStarLevel : 1;
            int uHeroLevel = heroData != null ? heroData.f_uCurHeroLevel : 1;
            int uCurHeroStageLevel = heroData != null ? heroData.f_uHeroStage : 1;
            // The colour comes from the stage config of the hero's stage, or stage 1 when there is
            // no hero data.
            string sColor = CSStageCfg.GetData(uCurHeroStageLevel).f_sColor;
			lstSelectHeroData.Add(uHeroLevel.ToString());
			lstSelectHeroData.Add(uStarLevel.ToString());
			lstSelectHeroData.Add(sColor);
			return lstSelectHeroData;
		}

		//兵种召唤回调
		public static void ClickCallSoldierCallBack()
		{
			CSCallSoldier.f_instance.ClickCallSoldierCallBack();
			Debug.Log(2);
		}

		public static void ShowBattleStartTips()
		{
			SCR_BattleScene.m_scrBattleStartEffect.f_uiBattleStartTips.Show();
		}

		public static void DestroyBattleStartTips()
		{
			SCR_BattleScene.m_scrBattleStartEffect.f_uiBattleStartTips.DestroyTips();
		}

		public static void TimePause()
		{
			// Setting `Time.timeScale` to 0 stops scaled time for everything that uses it until
			// another call sets it back; the magic zoom is started afterwards.
			Time.timeScale = 0;
			CSDll2Unity.DoMagicZoom ();
		}

		public static void TipAdd()
		{
			CSDll2Unity.TipAdd();
		}

		public static void CameraHoming()
		{
			CSBattleMgr.f_instance.CameraHoming();
		}

		public static bool IsThisLevel(string sFieldId)
		{
			// Exact string comparison with the current field id; no substring matching as in
			// `EnterLevelScene`.
			if(sFieldId == CSSceneMgr.f_sCurFieldId)
			{
				return true;
			}
			return false;
		}

		public static void RunAway()
		{
			CSCallSoldier.f_instance.RunAway();
		}

		public static void ClickRunAwayCallBack()
		{
			// The run-away confirmation ends the battle through `CSDll2Unity.BattleOver(true)`.
			CSDll2Unity.BattleOver(true);
		}

		public static void ResetBattery()
		{
			CSBattleMgr.f_instance.ResetBattery();
		}

		public static void CameraMoveLeft()
		{
			CSCallSoldier.f_instance.CameraMoveLeft();
		}

		public static void CameraMoveRight()
		{
			CSCallSoldier.f_instance.CameraMoveRight();
		}

		public static void SetCanMoveCamera()
		{
			CSTopRefreshSoldiers.SetCanMoveCamera();
		}

		public static float GetFortLevel(bool bIsPlayer = true)
		{
			// Defaults to the player's fort.
			return CSBattleMgr.f_instance.GetFortLevel(bIsPlayer);
		}

		public static void Unity2DllUseMP(int uMp)
		{
            CSBattleMgr.f_instance.Unity2DllUseMP(uMp);
		}

		public static void FortUpgradeFinish()
		{
			CSBattleMgr.f_instance.FortUpgradeFinish();
		}

		public static string GetFortNormalSprite(int uCurLevel)
		{
			// The fort level rows supply the sprites, upgrade cost and upgrade cooldown for a
			// given current level.
			return CSFortLevelCfg.GetData(uCurLevel).f_sNormalSprite;
		}

		public static string GetFortUnlockedSprite(int uCurLevel)
		{
			return CSFortLevelCfg.GetData(uCurLevel).f_sUnlockedSprite;
		}

		public static string GetFortPressSprite(int uCurLevel)
		{
			return CSFortLevelCfg.GetData(uCurLevel).f_sPressSprite;
		}

		public static int GetFortUpgrateConsume(int uCurLevel)
		{
			return CSFortLevelCfg.GetData(uCurLevel).f_uConsume;
		}

		public static int GetFortUpgrateCD(int uCurLevel)
		{
			return CSFortLevelCfg.GetData(uCurLevel).f_uUpgradeCD;
		}
		//获取当前等级科技列表
		public static List<string> GetCurLevelTech(int uCurLevel)
		{
			// Asks the level's row for its list of technologies.
			return CSFortLevelCfg.GetData(uCurLevel).GetCurLevelTech();
		}

		//获取科技icon
		public static string GetTechIcon(string sTechName)
		{
			return CSFortLevelTechCfg.GetData(sTechName).f_sTechIcon;
		}

		//获取科技消耗mp
		public static int GetStudyTechConsume(string sTechName)
		{
			return CSFortLevelTechCfg.GetData(sTechName).f_uStudyConsume;
		}

		//获取提示文字
		public static string GetTechTips(string sTechName)
		{
			return CSFortLevelTechCfg.GetData(sTechName).f_sTips;
		}

		//获取科技的cd
		public static int GetStudyTechCD(string sTechName)
		{
			return CSFortLevelTechCfg.GetData(sTechName).f_uCD;
		}

		public static int GetEconomyTechLevel()
		{
			// Passes `true` to read the player side's economy tech level.
			return CSBattleMgr.f_instance.GetEcomomyTechLevel (true);
		}

		public static int GetMaxEconomyTechLevel()
		{
			string sFieldId = CSSceneMgr.f_sCurFieldId;
			CSBattlefieldSceneCfg config = CSBattlefieldSceneCfg.GetData(sFieldId);
			// The cap comes from the current field's config, so the same tech can have different
			// maximum levels on different fields.
			return config.f_uFortTechMaxLevel;
		}

		public static int GetEconomyTechConsume(int uLevel)
		{
			return CSFortLevelRelationMagicCfg.GetData(uLevel).f_uConsumeValue;
		}

		public static int GetSoliderLockConsume(string sName)
		{
			return CSSoldierCfg.GetData(sName).f_uLockConsume;
		}

		public static int GetSoliderLockCD(string sName)
		{
			return CSSoldierCfg.GetData(sName).f_uLockCD;
		}
        //临时加六神属性数据
		public static void AddCharacterProperty()
		{
            // Passes `true` to the battle singleton's `UpCharacterProperty`, applying it to the
            // player side.
            CSBattleMgr.f_instance.UpCharacterProperty(true);
		}

		//选取抽卡的兵种
		public static void LoadItem()
		{
			int uAllItemCount = CSDrawCardCfg.f_uAllItemCount;
		}

		public static string GetItemName(int uIndex)
		{
			// Reads the draw-card row by index; `GetCardName` above reads the same field.
			return CSDrawCardCfg.GetData(uIndex).f_sName;
		}

		//获取当前类型的项目
		public static int GetProjectByType(string sType)
		{
			// The project queries below all forward to the card manager with the stage and project
			// indices unchanged.
			return CSCardMgr.GetProjectByType(sType);
		}
		//获取当前阶段 某一特定项目
		public static int GetProjectByTime(int uWinnerStage, int uWinnerPojectIndex)
		{
			return CSCardMgr.GetProjectByTime(uWinnerStage, uWinnerPojectIndex);
		}
		//获取当前阶段 某一特定项目的 速度
		public static float GetStageSpeed(int uProjectIndex, int uStage)
		{
			return CSCardMgr.GetStageSpeed(uProjectIndex, uStage);
		}
		//获取当前阶段 某一特定项目的 完成时间
		public static float GetWinnerNeedTime(int uWinnerStage, int uWinnerPoject)
		{ 
			return CSCardMgr.GetWinnerNeedTime(uWinnerStage, uWinnerPoject);
		}
		//抽卡
		public static void GetRandomCard()
		{
			CSGac2GasShellCall.GetRandomCard();
		}

		//保存服务端
		public static void SaveCardInfo(int uConsumeType)
		{
			CSGac2GasShellCall.SaveCardInfo(uConsumeType);
		}

		//获取对话
		public static string GetDialogText(int uIndex)
		{
			return CSDrawCardDialogCfg.GetData(uIndex).f_sContent;
		}

		public static int GetDialogLength()
		{
			// Gives the number of dialog rows; `GetDialogText` and `GetDialogIsSelf` read
			// individual rows by index.
			return CSDrawCardDialogCfg.GetDialogLength();
		}

		public static bool GetDialogIsSelf(int uIndex)
		{
			return CSDrawCardDialogCfg.GetData(uIndex).f_bIsSelf;
		}

        //英雄升星
        public static void HeroRisingStar(string sHeroName)
        {
            CSHeroRisingStar.HeroRisingStar(sHeroName);
        }

        //判断英雄能否进阶
        public static bool IsHeroCanAdvance(string sHeroName)
        {
            // Returns the advance check result. `HeroAdvance` is a separate call that performs the
            // advance.
            return CSHeroAdvance.IsCanAdvance(sHeroName);
        }

        //英雄进阶
        public static void HeroAdvance(string sHeroName)
        {
            CSHeroAdvance.HeroAdvance(sHeroName);
        }

        //展示背包
        public static void ShowBagList(GameObject goBagContent, int uShowType)
        {
            CSBag.f_instance.ShowBagList(goBagContent, uShowType);
        }

        //展示符文背包
        public static void ShowRuneList(GameObject goBagContent, int uShowType)
        {
            CSRune.f_instance.ShowRuneList(goBagContent, uShowType);
        }

        //英雄召唤
        public static void SummonHero(string sHeroName)
        {
            CSGac2GasShellCall.SummonHero(sHeroName);
        }

        //返回等级配置表里的当前等级升级需要的经验
        public static int RetHeroLevelExp(int uLevel)
        {
            // Experience is read per level, e.g. `RetHeroLevelExp(5)` gives the experience needed
            // to go from level 5 up.
            return CSLevelParametersCfg.GetData(uLevel).f_uExpOfCurLevelUp;
        }

        //更新英雄经验
        public static void UpdateHeroLevelExp(int uAwardRecordID, string sHeroInfo = "")
        {
			// Adds the current field id to the request, so the experience update is tied to the
			// level just played.
			CSGac2GasShellCall.UpdateHeroLevelExp(CSSceneMgr.f_sCurFieldId, uAwardRecordID, sHeroInfo);
        }

		public static void ShowItemAward()
		{
			CSFbItemAward.ShowFbItemAward();
		}

		public static void RetFbItemAward(string sFieldID)
		{
			CSFbItemAward.RetFbItemAward(sFieldID);
		}

		public static void SetEnchactHeroList()
		{
			CSHeroEnchact.SetEnchactHeroList();
		}

		//显示增加经验的英雄
		public static void ShowAddExpHeroList()
		{
			CSShowAddExpHeroList.ShowAddExpHeroList();
		}

		//获取物品的属性类型
		public static string GetItemPropertyType(string sItemName)
		{
			// Uses only the first property row for the item, so any further rows for the same item
			// are ignored here.
			return CSItemPropertyCfg.GetData(sItemName)[0].f_sItemType;
		}

		//获取物品的属性值
		public static int GetItemPropertyValue(string sItemName)
		{
			return CSItemPropertyCfg.GetData(sItemName)[0].f_uPropertyValue;
		}

		public static void InitUserIntegral()
		{
			CSInitIntegral.InitUserIntegral();
		}

		public static void UpdateHero()
		{
			// Triggers the hero data update through `CSDll2Unity` with an empty string argument.
			CSDll2Unity.UpdateHeroData("");
		}

		public static float GetHeroAttakRange(string sHeroName)
		{
			return CSHeroProperyData.GetData(sHeroName).f_fAttackRange;
		}

		//获取英雄的穿戴装备的某一装备部位的状态
		public static int RetEquipState(string sHeroName, int uPos)
		{
			// Starts at -1 but both branches overwrite it. An inlaid slot reports 4; otherwise the
			// equip guide decides the state.
			int uEquipState = -1;
			if (CSInitHeroData.RetEquipInlayState(sHeroName, uPos))
			{
				uEquipState = 4;
			}
			else 
			{
				uEquipState = CSInitEquipMsgGuide.RetEquipState(sHeroName, uPos);
			}
			return uEquipState;
		}

		//根据英雄名称和穿戴部位 返回英雄进阶需要的物品
		public static string RetAdvanceNeedItem(string sHeroName, int uPart)
		{
			// Advance rows are keyed by hero name, underscore and current stage, e.g. hero "H" at
			// stage 2 reads row "H_2". The hero must have stored data.
			int uStage = CSHeroData.GetHeroData(sHeroName).f_uHeroStage;
			return CSHeroAdvanceCfg.GetData((sHeroName + "_" + uStage)).GetNeedItemName(uPart);
		}

        //根据穿戴部位镶嵌相关符文
        public static string RetRuneItem(string sHeroName, int uPart)
        {
            CSHeroRuneData heroRuneData = CSHeroRuneData.GetData(sHeroName);
            // Heroes without rune data yield the literal "none" rather than null or empty.
            if (heroRuneData != null)
            {
                string sItemName = heroRuneData.GetRuneNameByPart(uPart);
                return sItemName;
            }
            return "none";
        }

		//返回英雄阶级
		public static int RetHeroStage(string sHeroName)
		{
			// Reads the stage from the stored hero data without a null check, unlike
			// `GetSelectHeroData`.
			return CSHeroData.GetHeroData(sHeroName).f_uHeroStage;
		}

		public static void GetRuneWndInfo(GameObject obj, string sHeroName, int uPart)
		{
			CSRune.f_instance.RetRuneWndInfo(obj, sHeroName, uPart);
		}

		//英雄装备镶嵌
		public static void HeroEquipInLay(string sHeroName, int uPart)
		{
			CSEquipInlay.HeroEquipInlay(sHeroName, uPart);
		}

		//给英雄穿戴符文
		public static void HeroRunInLay(string sHeroName, string sRuneName, int uPart)
		{
			CSRuneInlay.HeroRuneInlay(sHeroName, sRuneName, uPart);
		}

		//判断是否时最后一个装备物品
		public static bool RetbIsCanInlay()
		{
			return CSInitEquipMsgGuide.f_bIsCanInlay;
		}

		//判断是否有合成材料
		public static bool ShowComplexWnd(string sItemName)
		{
			// Treats a missing complex config as "no materials" and returns false instead of
			// throwing.
			if(CSEquipComplexCfg.GetData(sItemName) != null)
			{
				return true;
			}
			return false;
		}

		//返回合成碎片的相关物品
		public static void RetComplexChipInfo(string sItemName)
		{
			CSEquipComplexCfg.RetComplexChipInfo(sItemName);
		}

		//合成物品
		public static void HeroEquipComplex(string sItemName)
		{
			CSEquipComplex.EquipComplex(sItemName);
		}

		//查看当前英雄是否有吸附装备
		public static void RetHeroEnchantEquip(string sHeroName)
		{
			CSHeroEnchact.RetEnchantEquip(sHeroName);
		}

		//返回物品的品质颜色
		public static string RetComplexItemSprite(string sItemName)
		{
			return CSBaseItemCfg.GetData(sItemName).f_sColorIconId;
		}

        //主线跳转关卡
		public static void GuideToLevel(int uChapter, string sFbName, bool bFromHeroMain, string sHeroName, string sEquipName, int uNeedItemCount)
        {
            // The skip target is stored on `Mapinfo` before the level-select scene is loaded with
            // the "ComplexSkip" mode, so the scene load happens with that target already set.
            Mapinfo.SetComplexSkipInfo(uChapter, sFbName);
            CSSceneMgr.LoadSelectLevelScene("ComplexSkip", bFromHeroMain, sHeroName, sEquipName, uNeedItemCount);
        }

        public static void GetChapUnlockedState()
        {
            CSGac2GasShellCall.GetFinishLevel("ChapIsUnlocked");
        }

		//章节解锁
		public static void RetChapUnlockedState(GameObject obj, int uChapter, string sFbName)
		{
			Mapinfo.GetChapUnlockedState(obj, uChapter, sFbName);
		}

		//读取关卡场景
		public static void LoadSelectLevelScene(string sFbType)
		{
			// Only "主线" and "精英" load a scene, mapped to the "主线普通" and "精英" modes; any other type
			// does nothing.
			switch(sFbType)
			{
			case "主线":
				CSSceneMgr.LoadSelectLevelScene("主线普通", true);
				break;
			case "精英":
				CSSceneMgr.LoadSelectLevelScene("精英", true);
				break;
			default:
				break;
			}
		}

		//改变英雄召唤面板动态
		public static void SetHeroSummonItemActive(bool bActive)
		{
			CSDll2Unity.SetHeroSummonItemActive(bActive);
		}

		//发送通关获得的英雄碎片
		public static void FbWinHeroAward()
		{
			// Reports the current field id so the server can grant that level's hero fragments.
			CSGac2GasShellCall.FbWinHeroAward(CSSceneMgr.f_sCurFieldId);
		}

		//获取装备的属性 显示
		public static List<string> GetEquipProperty(string sEquipName, string sHeroName)
		{
			List<string> lstPropertyString = new List<string>();
			Dictionary<string, float> dictPrpperty;
			CSEquipPropertyCfg config = CSEquipPropertyCfg.GetData(sEquipName);
			// An equipment name without a property config returns null, not an empty list, so
			// callers must check for null.
			if(config == null)
			{
				return null;
			}
			dictPrpperty = config.f_dictPrpperty;
			foreach( var item in dictPrpperty)
			{
                // Properties with value 0 are skipped, so only stats the equipment actually
                // changes are listed.
                if (item.Value != 0)
                {
                    // Recomputes the hero's stats for each listed property; the gain is the
                    // difference between this recomputed value and the value held in
                    // `CSHeroMain.ms_dicHeroData` for the same key.
                    Dictionary<string, float> dicNowHeroData = CSHeroMain.SetHeroData(sHeroName);
                    // Both dictionaries must hold the property key, or the indexer throws
                    // `KeyNotFoundException`.
                    float fPropertyValue = dicNowHeroData[item.Key] - CSHeroMain.ms_dicHeroData[item.Key];
                    // Formats as key, " + ", then the difference rounded to one decimal, e.g. a
                    // gain of 3.456 gives "K + 3.5" and 0.04 gives "K + 0.0".
                    string sValueName = item.Key + " + " + fPropertyValue.ToString("#0.0");
                    lstPropertyString.Add(sValueName);
                }
			}
			return lstPropertyString;
		}

        public static void OnAntiAliasingChanged(int nLevel)
        {
            // Anti-aliasing and shadow levels are only saved under "逻辑数据" here; nothing in this
            // method applies them.
            CSSaveData.saveData("抗锯齿设置", nLevel, "逻辑数据");
        }

        public static void OnShadowChanged(int nLevel)
        {
            CSSaveData.saveData("阴影设置", nLevel, "逻辑数据");
        }

        public static void OnLogicLevelChanged(int nLevel)
        {
            // Unlike the other two settings, the logic level is applied immediately to the
            // performance settings and then saved.
            CSPerformanceSettings.Inst().f_LogicUpdateFreq = nLevel;
            CSSaveData.saveData("运算精度设置", nLevel, "逻辑数据");
        }

		public static int RetBuffCfgIntValue(string sBuffName)
		{
			// A buff row carries an int, a float and a string value; each getter returns one of
			// them.
			return CSBuffCfg.GetData(sBuffName).f_uBuffInt;
		}

		public static float RetBuffCfgFloatValue(string sBuffName)
		{
            return CSBuffCfg.GetData(sBuffName).f_fBuffFloat;
		}

		public static string RetBuffCfgStringValue(string sBuffName)
		{
			return CSBuffCfg.GetData(sBuffName).f_sBuffString;
		}

		public static string GetPIPPrefabName(string sSkillName)
		{
			return CSSkillCfg.GetData(sSkillName).f_sPIPPrafabName;
		}

		public static string GetPIPAniName(string sSkillName)
		{
			return CSSkillCfg.GetData(sSkillName).f_sPIPAniName;
		}

		public static string GetNormalSprite(string sType)
		{
			return CSFightPromptCfg.GetData(sType).f_sNormalSprite;
		}

		public static string GetDisableSprite(string sType)
		{
			return CSFightPromptCfg.GetData(sType).f_sDisableSprite;
		}

		public static string GetNormalProp(string sType)
		{
			return CSSkillCfg.GetData(sType).f_sNormalPropn;
		}

		public static string GetDisabledProp(string sType)
		{
			return CSSkillCfg.GetData(sType).f_sDisabledPropn;
		}

		public static string GetPromptContent(string sType)
		{
			return CSFightPromptCfg.GetData(sType).f_sContent;
		}

		public static void RefreshNextWave(int uWaveIndex)
		{
			// The wave index is passed to the refresh manager unchanged.
			CSRefreshSoldiersMgr.instance.RefreshNextWaveSoldiers(uWaveIndex);
		}

        public static void LoadAssetBundleConfig(string ConfigName, string ConfigText)
        {
            // Config text is registered by name with the config loader.
            CSCfgLoad.SetCfgRes(ConfigName, ConfigText);
        }

        public static void LoadAssetBundleAStar(string sAStarName, TextAsset textAsset)
        {
            CSSceneMgr.SetAStar(sAStarName, textAsset);
        }

        public static void LoadAssetBundleRpc(TextAsset sRpcText)
        {
            CSRegisterRpcFunc.f_Inst.SetRpcTextAsset(sRpcText);
        }

        public static void SetDicAssetBundle(Dictionary<string, int> dicAssetBundle)
        {
            // The bundle dictionary is stored on `SCR_ResourcesLoad` before `SetLoadURLFileList`
            // is called; keep this order when changing the method.
            SCR_ResourcesLoad.f_dicAssetBundle = dicAssetBundle;
            SCR_ResourcesLoad.SetLoadURLFileList();
        }

        public static void SetAssetBundleURL(string sAssetBundleURL)
        {
        }

        public static void SetFilePathList(Dictionary<string, string[]> dicFilePathList)
        {
            // Remote and local path tables are stored in separate fields, `f_dicFilePathList` and
            // `f_dicLocalFilePathList`.
            SCR_ResourcesLoad.f_dicFilePathList = dicFilePathList;
        }

		public static void SetGacServerList(TextAsset textAssetGacServerList)
		{
			// Only stores the server list asset; `LoadServerList` is the separate call into the
			// login manager.
			CSLoginMgr.f_GacServerListAsset = textAssetGacServerList;
		}

        public static void SetLocalFilePathList(Dictionary<string, string[]> dicFilePathList)
        {
            SCR_ResourcesLoad.f_dicLocalFilePathList = dicFilePathList;
        }

        // 设置是否是开发模式
        public static void SetbIsDevelop(bool bIsDevelop)
        {
            SCR_ResourcesLoad.f_bIsDevelop = bIsDevelop;
        }

        public static void SetAssetbundleLocalPathURL(string sAssetbundleLocalPathURL)
        {
        }

        public static void DragCamera()
        {
            SCR_BattleScene.m_scrBattleCameraMove.DragCamera();
        }

        public static void DragEndCamera()
        {
            SCR_BattleScene.m_scrBattleCameraMove.DragEndCamera();
        }

        public static float GetSoldierGearValue(int uGear)
        {
            // Returns the Y position stored for the given gear.
            return CSSoldierGearsCfg.GetData(uGear).f_fPositionY;
        }
		//获取召唤兵的icon
		public static string GetSkillImg(string sHeroName)
		{
			CSHeroFightSkillCfg config = CSHeroFightSkillCfg.GetData(sHeroName);
			// Missing hero skill configs yield an empty string; `GetSkillName` follows the same
			// rule.
			if (config != null)
			{
				return config.f_sSkillImg;
			}
			return "";
		}
		//获取技能的名字
		public static string GetSkillName(string sHeroName)
		{
			CSHeroFightSkillCfg config = CSHeroFightSkillCfg.GetData(sHeroName);
			if (config != null)
			{
				return config.f_sSkillName;
			}
			return "";
		}

        public static void ShutDownAllConn()
        {
            // Passes null as the argument to `ShutDownAllConn`.
            SCR_AsyncConnClient.ShutDownAllConn(null);
        }

        public static void ForceLogin(bool bNeedSyncData)
        {
            CSGac2GasShellCall.ForceLogin(bNeedSyncData);
        }
        
        public static void TestRpcToGas()
        {
            CSGac2GasShellCall.TestRpcToGas();
        }

		public static void DestroySceneEffect()
		{
			CSBattleMgr.f_instance.DestroySceneEffect ();
		}

		public static void EnterPVP()
		{
			// PVP entry and enemy check both send an empty string argument.
			CSGac2GasShellCall.EnterPVP("");
		}

		public static void CheckPVPEnemy()
        {
			CSGac2GasShellCall.CheckPVPEnemy("");
		}

		public static void PVPAward(string sAward)
		{
			CSGac2GasShellCall.PVPAward(sAward);
		}

        public static void PVPDayAward(string sDayAward)
        {
            CSGac2GasShellCall.PVPDayAward(sDayAward);
        }

        public static void DoLoading()
        {
            CSBaseLoading.f_instance.DoLoading();
        }

        public static void FinishShowLoading(bool bDirectChangeScene = false)
        {
            // `bDirectChangeScene` defaults to false.
            CSBaseLoading.f_instance.FinishLoading(bDirectChangeScene);
        }

        //返回英雄的品族
        public static string RetHeroRaceType(string sHeroName)
        {
            return CSSoldierCfg.GetData(sHeroName).f_sRace;
        }

        //选择兵种增加
        public static void AddSelectHero(string sHeroName)
        {
            // Adding, removing and resetting selected heroes all go through the race yoke manager
            // singleton, which holds the selection.
            CSRaceYokeMgr.f_instance.AddHero(sHeroName);
        }

        //选择兵种减少
        public static void DelSelectHero(string sHeroName)
        {
            CSRaceYokeMgr.f_instance.DelHero(sHeroName);
        }

        //重置选择兵种
        public static void ResetSelectHero()
        {
            CSRaceYokeMgr.f_instance.Reset();
        }

        public static void EnterBattlerSetYokePro()
        {
            // Forwards to the race yoke manager's `EnterBattlerSetYokePro` on entering battle.
            CSRaceYokeMgr.f_instance.EnterBattlerSetYokePro();
        }

		public static void EnterBattleAddCounsellorSkill()
		{
			CSCounsellorSkillAdd.f_instace.EnterBattleAddCounsellorSkill ();
		}

        public static bool GetHeroNewMark(string sHeroName)
        {
            // Reads the flag from stored hero data without a null check.
            return CSHeroData.GetHeroData(sHeroName).f_bNewMark;
        }

        public static void ResetHeroNewMark(string sHeroName)
        {
            // Acts only when the mark is set, so repeated calls after the first send nothing more
            // to the server.
            if( CSHeroData.GetHeroData(sHeroName).f_bNewMark )
            {
                // 玩家查阅后，就不是NewMark了
                CSHeroData.GetHeroData(sHeroName).f_bNewMark = false;
                // 通CS端下系统也不是NewMark了
                CSGac2GasShellCall.ResetHeroNewMark(sHeroName);
            }
        }

        public static void ShowNextCartoon()
        {
            CSCartoon.ShowNextCartoon();
        }

        public static void CreateCartoonBubble()
        {
            CSCartoon.CreateCartoonBubble();
        }

        public static void ShowNextCartoonBubble()
        {
            CSCartoon.ShowNextCartoonBubble();
        }

		public static int GetFortRecoverMPRate()
		{
			// Returns 0 when there is no player team or no fort, so the MP rate can be polled
			// before a battle is set up.
			if (CSBattleMgr.f_instance.f_playerTeam != null && CSBattleMgr.f_instance.f_playerTeam.f_fort != null)
			{
				CSFort csFort = CSBattleMgr.f_instance.f_playerTeam.f_fort;
				int uMpRate = csFort.f_uMpNum;

				return uMpRate;
			}
			return 0;
		}

        public static string GetHerostageIcon(int uStage)
        {
            // The stage row's icon; `GetSelectHeroData` reads the colour from the same stage
            // config.
            return CSStageCfg.GetData(uStage).f_sIcon;
        }
	}
}
