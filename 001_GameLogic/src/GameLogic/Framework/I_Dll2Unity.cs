/*
 * Collects the one-way calls through which game logic pushes state into the Unity presentation:
 * fort HP and MP, per-entity health bars and countdown icons, soldier and auto-fight buttons,
 * dialogue, hero, bag, rune, enchant and PVP panels, camera moves and guide wire frames. Every
 * member returns void and there are no properties, so the interface keeps no state and any answer
 * must come back through another path. Per-entity UI is addressed by an integer entity id, and
 * some panels are filled in Begin, item and End steps whose order the declarations do not enforce.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Fight.Sufferer;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity;

namespace GameLogic.Framework
{
    /// <summary>
    /// 由dll驱动，调用unity接口
    /// </summary>
    public interface I_Dll2Unity
    {
        /// <summary>
        /// Fort HP travels as floats while MP uses ints; the player MP call also carries the amount
        /// an upgrade needs, uUpgradeConMP.
        /// </summary>
        void SetPlayerFortHP(float fCurHP, float fMaxHP);
        void SetPlayerFortMP(int uCurMP, int uMaxMP, int uUpgradeConMP);
        void SetEnemyFortHP(float fCurHP, float fMaxHP);
        /// <summary>
        /// Unlike the fort-specific setters above, one method serves both sides, with bPlayer
        /// choosing whose MP is shown.
        /// </summary>
        void SetCurMaigcValue(bool bPlayer, int uCurMP, int uMaxMP);
        void SetPopulation(bool bIsPlayer, int uPopulation, bool bIsMaxGatherNum, int uMaxPopulation);
        void SetObjCount(int uCount);
        void RefreshFortLevel(int uCurLevel, int uMaxLevel);                    //  刷新升级按钮
        void SetUpConsumeValue(int uConsumeMP);                                 //  设置升级所需的mp数目

        void OnPreLoadLevel();
        void OnBattleStart();

        /// <summary>
        /// Later calls such as SufferShowHpBar, SetHpValue, UpdateSliderPos and DestroyHpBar take
        /// the same kind of uEntityId to reach this bar. Calls made through I_Dll2Unity get the
        /// trailing defaults declared here, whatever defaults an implementing class gives.
        /// </summary>
        void CreateHpBar(int uEntityId, Vector3 titlePos, bool bIsPlayerFort, bool bIsBerserkBuff, string sHeroName, bool bIsPlayer = false , bool bIsSoldier = false, string sType = "" , float fSpriteWide = 1.0f);       //  创建生命条
        void SufferShowHpBar(int uEntityId);
        /// <summary>
        /// Monster bars take a level count, uHPlevel, and SetMonsterHpValue then updates them with
        /// HP for the current level only.
        /// </summary>
        void CreateMonsterHpBar(int uEntityId, Vector3 Pos, int uHPlevel, bool bIsMonsterLevel = true);         //  创建妖怪生命条(关羽那种)
        /// <summary>
        /// With two separate fort flags a caller can mark a player fort, an enemy fort, or neither;
        /// bIsEnemyFort is false when omitted.
        /// </summary>
        void SetHpValue(int uEntityId, float fCurHP, float fMaxHP, bool bIsPlayerFort, bool bIsEnemyFort = false);                             //  设置血量
        void SetMonsterHpValue(int uEntityId, float fCurLevelHP, float fCurLevelMaxHP, int uCurLevel);                                         //  设置妖怪血量
        void BattleOver(bool bIsWin);                                                                                                          //  战斗结束
        void DestroyHpBar(int uEntityId);
        /// <summary>
        /// Countdown icons have their own create, move and destroy calls keyed by uEntityId, apart
        /// from the health bar calls.
        /// </summary>
        void DestroyCountdownIcon(int uEntityId);

        void OnDie();
        /// <summary>
        /// Carries uRecoverMP and uPreSecondRecover together for one entity; bIsGuide is false when
        /// omitted.
        /// </summary>
        void SetRecoverMP(int uEntityId, int uRecoverMP, bool bIsPlayer, int uPreSecondRecover, bool bIsGuide = false);                       //  mp回复数量显示
        void SetCollectCount(int uEntityId, int ucollectCount);
        void SetMapDesc(string sDesc, int uCurLevel, int uAllLevel);
        void UpdateSliderPos(int uEntityId, Vector3 pos);

        void UpdateCountDownIconPos(int uEntityId, Vector3 pos);
        void CreateCountDownIcon(int uEntityId, Vector3 pos);
        void ShowAutoFightBtn();                                                                                                               //  显示自动战斗按钮
        void EnemyAutoRefreshSoliders();                                                                                                       //  自动刷兵
        /// <summary>
        /// The player and enemy versions share one signature, so the side is picked by which method
        /// is called rather than by a flag.
        /// </summary>
        void AutoCheckPlayerProgress(float fRate, int uIndex, bool bCanAddSoldier);                                                            //  刷新自动刷兵的ui
        void AutoCheckEnemyProgress(float fRate, int uIndex, bool bCanAddSoldier);                                                             //  刷新自动刷兵的ui
        /// <summary>
        /// The player version names the soldier by string while the enemy version below picks it by
        /// int index, though both still take bIsPlayer.
        /// </summary>
        void ClickPlayerArmsBtn(bool bIsPlayer, string sSoliderName);                                                                          //  点击完某按钮后其他按钮自动不点击
        void ClickEnemyArmsBtn(bool bIsPlayer, int index);                                                                                     //  点击兵
        #region 说话通用控件
        /// <summary>
        /// Takes fourteen positional values with no defaults, so every dialogue call spells out
        /// styles, text, show time, the uPicPos slot and six display flags.
        /// </summary>
        void SetCommunication(string sTalkIndex, string sPeopleImgStyle, string sPeopleImg, string sDialogStyle, string sTalkDes, string sPeopleName, float fShowTime, int uPicPos, bool bShowSkipBtn, bool bShowCard, bool bBirthSerial, bool bDieSerial, bool bShowWireFrame, bool bPlayDieAni);
        #endregion
        void DoMagicZoom();                                                                                                                    //  释放法术相机特效
        void TipAdd();                                                                                                                         //  添加城堡后的提示
        void ShowTaskGoal();
        /// <summary>
        /// ReturnFinishAntiLevel below has the identical signature, so only the method called tells
        /// the two apart.
        /// </summary>
        void ReturnFinishLevel(string sFinishCustomsPass, int uCurChapter, int uLevelCount);
        void ReturnFinishAntiLevel(string sFinishCustomsPass, int uCurChapter, int uLevelCount);
        void RefreshBatteryPower(int uCurPower, int uMaxPower);
        void SetConnectingPanel(bool bIsClose, string sMessage);
        void SetMessageBox(string sMessage);
        void ShowForceLoginPanel();
        void SetBatteryActive(bool bIsActive);
        /// <summary>
        /// Both hero-list setters receive the UI list item as go; the summoned variant adds star
        /// level, level, stage image, int-keyed equipment names and quality.
        /// </summary>
        void SetHeroListUnSummonItemMsg(GameObject go, string sHeroName, string sHeroDisName, string sImgId, int uStone, int uNeedStone);    //  设置ui上英雄列表中对应的未召唤的英雄的数据
        void SetHeroListSummonItemMsg(GameObject go, string sHeroName, string sHeroDisName, string sImgId, int uStarLevel, int uLevel, string sStageImgId, Dictionary<int, string> dicEguipItemName, string sHeroQuality);                            //  设置UI上英雄列表中对应已召唤(英雄展示图片，名字，品质(金色银色)，星级(几颗星星)，等级(几级)，阶段(2阶，3阶))
        /// <summary>
        /// index is -1 when omitted; EndAddShowHeroList also receives the item count.
        /// </summary>
        void BeginAddShowHeroList(GameObject go, int index = -1);               //  开始添加英雄展示列表
        void AddShowHeroList(GameObject go);                                    //  添加英雄展示
        void EndAddShowHeroList(GameObject go, int uCount);                     //  结束添加英雄展示列表
        void ResetPinchCamera();                                                //  重置英雄界面相机的FOV
        /// <summary>
        /// Skill data comes as four separate arrays, and nothing in the signature ties their
        /// lengths together.
        /// </summary>
        void SetHeroSkillData(string sHeroName, string[] arrSkillName, string[] arrSkillImg, string[] arrSkillDescription, bool[] arrSkillState);
        void SetHeroMainData(string sHeroRealName, Dictionary<int, string> dicEguipImgId, Dictionary<int, string> dicEquipLabel, Dictionary<int, string> dicEquipStage, int uStoneNum, int uMaxStoneNum, List<string> sunmmonHeroList);
        void SetHeroMainRuneData(Dictionary<int, int> dictRuneState, string sHeroRealName);

        #region 设置抽卡数据
        void SetRandomCard(string sNeecLoadItem, int uCount, int uGive);
        #endregion

        #region 设置表现胜利的武将界面
        void SetWinner(int uWinnerIndex, bool bIsHeroStone);
        #endregion

        #region 设置背包列表数据
        /// <summary>
        /// The bag item carries its position uIndex, while the rune item below does not.
        /// </summary>
        void SetBagListItemMsg(GameObject go, int uIndex, string sItemName, int uItemNum, int uItemType);
        void SetRuneListItemMsg(GameObject go, string sItemName, int uItemNum, int uItemType);
        #endregion

        #region 胜利武将
        void SetWinHeroBg(string sHeroName, string sHeroCard, GameObject winHeroBg);
        #endregion

        #region runeNiGHT 符文界面
        void RetRuneWndInfo(GameObject obj, int uState, string sItemRealName, string sName, string[] arrDes, int uRuneCount, string sRuneDes);
        #endregion

        #region ComplexChipNight 碎片合成
        /// <summary>
        /// Chip synthesis data arrives as a Begin call, item calls and an End call, an order the
        /// interface does not enforce.
        /// </summary>
        void RetComplexChipInfoBegin();
        void RetComplexChipInfo(string sItemName, int uNeedCount, int uOwnCount);
        void RetComplexChipInfoEnd();
        #endregion
        #region FbAward
        void RetFbAwardItemBegin();
        void RetFbAwardItem(string sColorIconId, string sStageImgId, int uItemCount);
        #endregion

        #region FnightProtocol
        /// <summary>
        /// The equipment inlay and synthesis results come back as a single success flag each, with
        /// no error detail.
        /// </summary>
        void RetEquipInlayRes(bool bIsSuc);
        void RetEquipComplexRes(bool bIsSuc);
        #endregion

        #region ChapIsUnlocked
        void RetChapIsUnlocked(GameObject obj, bool bIsUnLocked);
        #endregion

        #region 设置附魔界面力量英雄
        /// <summary>
        /// Hero details arrive as four separate lists, as do the enchant equipment and experience
        /// data below; nothing enforces equal lengths.
        /// </summary>
        void SetEnchactHeroList(List<string> lstHeroName, List<string> lstImgID, List<int> lstStarLevel, List<int> lstLevel);//显示附魔界面英雄信息
        #endregion
        #region 关于狂暴Buff的函数
        /// <summary>
        /// Start and end of the berserk effect carry no data, so which state is current is known
        /// only from call order.
        /// </summary>
        void BerserkBuffBegin();
        void BerserkBuffEnd();
        #endregion

        #region 设置士气系统的数据
        void SetMoraleValue(float m_fMoraleNum);
        void SetMoraleActive(bool bIsActive);
        #endregion

        #region 附魔界面装备信息界面
        void SetEnchantEquip(List<string> lstItemName, List<string> lstImg, List<string> lstQuality, List<int> lstEnchantLevel, List<bool> lstHaveEquip);//附魔界面装备信息
        #endregion

        #region 英雄升级升星升阶后做的事情
        void ShowAdvanceProperty(Dictionary<string, string> dicChangePro);
        #endregion

        #region hero幽灵船时
        void ShowAddExpHeroList(List<string> lstHeroName, List<string> lstHeroImg, List<string> lstHeroQuality, List<int> lstHeroLevel, List<int> lstHeroStarLevel, List<float> lstHeroCurExp, List<float> lstHeroMaxExp, List<int> lstHeroStage);
        #endregion

        #region 关卡中采集的guide
        void CollectGuide();
        #endregion
        
        #region 初始化出兵列表
        void InitArmsBtnPanel();
        #endregion

        #region 加经验
        /// <summary>
        /// Passes level and experience from both before and after the gain, with the amount added
        /// and the max, so the change can be shown from this one call.
        /// </summary>
        void UpDateHeroExp(string sHeroName, int uHeroPreLevel, int uHeroPreLevelExp, int uHeroCurLevel, int uHeroCurLevelExp, int uHeroAddExp, int uHeroMaxExp, bool bflag);
        #endregion

        void SetToolsCameraAlive(bool bIsOpenTestMode);

        #region 更新私有数据
        void CanUpdateHeroMainData();
        void UpdateHeroData(string sHeroName);
        #endregion
        #region 在卡关的界面显示处理
        /// <summary>
        /// sContent is optional; bIsPlayer picks the side the prompt belongs to.
        /// </summary>
        void CreateFightPrompt(bool bIsPlayer, string sType, string sContent = "");
        #endregion
        #region 在抽卡的界面有可能断网
        void DrawCardDisconnection();
        void RaceDisconnection();
        #endregion

        /// <summary>
        /// Next-wave soldiers come as a string-to-int dictionary, and the same uWaveIndex is given
        /// to HideNextWaveBtn.
        /// </summary>
        void NextWaveSoldiers(int uWaveIndex, float fShowBtnTime, Dictionary<string, int> dictSoliders);                                     //  下一波怪物
        void HideNextWaveBtn(int uWaveIndex);                                                                                                //  隐藏下一波怪物按钮

        void ResetAutoArmsBtns();                                                                                                            //  重置每个武将按钮自动战斗的图片
        void ResetAutoArms();                                                                                                                //  重置出兵按钮
        void SetBombActive(bool bActive);                                                                                                    //  设置那个一颗核弹炸全部的按钮
        void SetLightMove(Vector3 vector3, int uCount);                                                                                      //  设置核弹升空动画路径
        void CreateProtectGuard(Vector3 vecPos);
        void MainlineLoaded();
        /// <summary>
        /// fForce is 1.0 when omitted, and the shake is tied to the bomb position vecBombPos.
        /// </summary>
        void ShakeCamera(Vector3 vecBombPos, float fForce = 1.0f);
        /// <summary>
        /// sFlag is "Birth" when not given; the current gear is set separately through
        /// SetCameraCurGear.
        /// </summary>
        void SetCameraOldMaxGear(int uOldMaxGear, string sFlag = "Birth");
        void SetCameraCurGear(int uCurGear);
        void ClearAllCD();
        void ResumeCamera();
        #region 英雄相机界面
        void CreateMainLineWireFrame();
        void CreateSelectLevelWireFrame();
        void GotoSalvagelWireFrame();
        void CaptainWireFrame();
        void CreateFirstLevelWireFrame();
        /// <summary>
        /// The camera target arrives as separate Y and Z positions and an X rotation, scaled by
        /// fSpeedScale; m_bIsAuto is true when omitted.
        /// </summary>
        void CameraAutoMove(float fPositonY, float fPositionZ, float fRotationX, float fSpeedScale, bool m_bIsAuto = true);
        void SelectGuideHero();
        void SetShowHero(GameObject goHeroShow, string sHeroRealName, string sType, int uCount, int uStarLevel, bool IsSalvage = false);
        void CreateEquipeWireFrame();
        void SetGuideState();
        void LoadingSelectLevelScene();
        void CreateCloseHeroMainWireFrame();
        #endregion
        void CreateAdvanceWireFrame();
        /// <summary>
        /// Takes nine values, with both int and string parameters named for PVP level and score.
        /// </summary>
        void CanEnterPVP(int uPVPGuideNum, int uPVPScore, int uPVPLevel, int uPVPPos, string sLevel, string sName, string sScore, int uPVPCount, int uPVPDiffTime);

        #region PVPPrepareProtocol
        void SetPVPEnemyHero(string sPVPEnemyName);
        void SetPVPCheckPanel(int uEnemyPVPPos);
        #endregion

        void ShowYokeWnd(GameObject goParent, GameObject goItem, string sTitle, string sDes);
        void ShowWaveLabel(string sDes);
        void SetBlackShow(bool bShowBlack);
        void SetPVPEvent(bool bIsWin, int uPVPScoreChange, string sEnemyID, int uPVPLevel, int uPVPPos, int uPVPScoreBefore);
        void ClearSoldierCD();
        void SetHeroSummonItemActive(bool bActive);
    }
}
