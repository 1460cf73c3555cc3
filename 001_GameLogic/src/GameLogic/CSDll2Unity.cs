/*
 * Passes every call from the game logic to one I_Dll2Unity object held in a single static field,
 * so logic code can drive Unity-side objects without holding a reference to that object itself.
 * Init must run first to store that object. Each other static method does nothing but call the
 * method of the same name on it, with its arguments in the same order, and returns nothing. No
 * method checks the field, so calling any of them before Init, or after Init(null), throws
 * NullReferenceException. The class keeps no other state, so pairs such as Begin/End calls are
 * paced entirely by callers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    namespace Framework
    {
        /// <summary>
        /// Every member is static, so the one target set by Init is shared by all callers in the
        /// application domain. An instance of this class would carry no state of its own.
        /// </summary>
        public class CSDll2Unity
        {
            /// <summary>
            /// The single receiver of every call made through this class. It is null until Init
            /// runs, and each later Init replaces it outright. Calls made after a second Init go to
            /// the new receiver; calls already made stay with the old one.
            /// </summary>
            private static I_Dll2Unity ms_Dll2Unity;

            /// <summary>
            /// 初始化Dll2Unity
            /// </summary>
            public static void Init(I_Dll2Unity dll2Unity)
            {
                // Stores the reference as given, with no null check and no guard against being
                // called twice. Whichever object is passed last receives all later calls.
                ms_Dll2Unity = dll2Unity;
            }

            /// <summary>
            /// 设置玩家、电脑能量恢复速度
            /// </summary>
            /// <param name="uEntityId">显示哪个城堡的能量,如果是玩家不需要ID,如果是电脑则传ID</param>
            /// <param name="uRecoverMP">没秒恢复能量</param>
            /// <param name="bIsPlayer">标示是否是玩家的自己的城堡</param>
            /// <param name="uPreSecondRecover">每次恢复能量的频率(多少秒恢复一次)</param>
            public static void SetRecoverMP(int uEntityId, int uRecoverMP, bool bIsPlayer, int uPreSecondRecover, bool bIsGuide = false)
            {
                // bIsGuide defaults to false at the call site, so SetRecoverMP(2, 5, false, 1)
                // reaches the receiver as (2, 5, false, 1, false). C# compiles optional-parameter
                // defaults into the calling code, so changing this default only takes effect once
                // callers are recompiled.
                ms_Dll2Unity.SetRecoverMP(uEntityId, uRecoverMP, bIsPlayer, uPreSecondRecover, bIsGuide);
            }

            /// <summary>
            /// 设置玩家城堡血量值
            /// </summary>
            /// <param name="fCurHP">当前HP</param>
            /// <param name="fMaxHP">最大HP</param>
            public static void SetPlayerFortHP(float fCurHP, float fMaxHP)
            {
                // The floats pass straight through. fCurHP is not clamped against fMaxHP, and
                // fMaxHP of zero is not rejected here, so any ratio the receiver computes sees
                // exactly the caller's values.
                ms_Dll2Unity.SetPlayerFortHP(fCurHP, fMaxHP);
            }

            /// <summary>
            /// 设置玩家的显示效果
            /// </summary>
            /// <param name="uCurMP">当前能量</param>
            /// <param name="uMaxMP">最大能量</param>
            /// <param name="uUpgradeConMP">升级要消耗的能量值</param>
            public static void SetPlayerFortMP(int uCurMP, int uMaxMP, int uUpgradeConMP)
            {
                // All three arguments are int and go out in declared order. Swapping uMaxMP and
                // uUpgradeConMP at a call site still compiles, so the argument order has to match
                // the receiver's signature by hand.
                ms_Dll2Unity.SetPlayerFortMP(uCurMP, uMaxMP, uUpgradeConMP);
            }


            /// <summary>
            /// 设置敌方城堡血量值
            /// </summary>
            /// <param name="fCurHP">当前HP</param>
            /// <param name="fMaxHP">最大HP</param>
            public static void SetEnemyFortHP(float fCurHP, float fMaxHP)
            {
                // Takes the same float pair as SetPlayerFortHP. The two sides are told apart only
                // by which receiver method is called, not by any flag argument.
                ms_Dll2Unity.SetEnemyFortHP(fCurHP, fMaxHP);
            }

            /// <summary>
            /// 设置魔法值
            /// </summary>
            /// <param name="bPlayer">true玩家自己，false敌方</param>
            /// <param name="uCurMP">当前值</param>
            /// <param name="uMaxMP">最大值</param>
            public static void SetCurMaigcValue(bool bPlayer, int uCurMP, int uMaxMP)
            {
                // Unlike the two fort HP setters, one method serves both sides here. bPlayer picks
                // the side and is forwarded unchanged with the two int values.
                ms_Dll2Unity.SetCurMaigcValue(bPlayer, uCurMP, uMaxMP);
            }

            /// <summary>
            /// 设置采集人口
            /// </summary>
            /// <param name="bIsPlayer">是否玩家</param>
            /// <param name="uPopulation">人口数量</param>
            /// <param name="bIsMaxGatherNum">是否已达最大采集人口</param>
            /// <param name="uMaxPopulation">人口上限</param>
            public static void SetPopulation(bool bIsPlayer, int uPopulation, bool bIsMaxGatherNum, int uMaxPopulation)
            {
                // bIsMaxGatherNum is passed as the caller supplies it, not worked out from
                // uPopulation and uMaxPopulation. A call with population 10, maximum 10 and the
                // flag false reaches the receiver exactly like that.
                ms_Dll2Unity.SetPopulation(bIsPlayer, uPopulation, bIsMaxGatherNum, uMaxPopulation);
            }

            /// <summary>
            /// 设置当前obj个数
            /// </summary>
            public static void SetObjCount(int uCount)
            {
                // One int is forwarded unchecked, so zero or negative counts reach the receiver
                // unchanged.
                ms_Dll2Unity.SetObjCount(uCount);
            }

            /// <summary>
            /// 刷新城堡等级
            /// </summary>
            /// <param name="uCurLevel">当前等级</param>
            /// <param name="uMaxLevel">最大等级</param>
            public static void RefreshFortLevel(int uCurLevel, int uMaxLevel)
            {
                // Level values are not compared here. A uCurLevel of 6 with a uMaxLevel of 5 is
                // forwarded as it is.
                ms_Dll2Unity.RefreshFortLevel(uCurLevel, uMaxLevel);
            }

            /// <summary>
            /// 设置升级需要消耗的能量
            /// </summary>
            public static void SetUpConsumeValue(int uConsumeMP)
            {
                // Only a consumption value is sent. SetPlayerFortMP also carries an upgrade cost,
                // and this class stores neither, so the receiver alone decides which value shown
                // last wins.
                ms_Dll2Unity.SetUpConsumeValue(uConsumeMP);
            }

            /// <summary>
            /// 战斗开始前，需要读取的资源
            /// </summary>
            public static void OnPreLoadLevel()
            {
                // Takes no parameters and adds no sequencing. Any ordering between this call,
                // OnBattleStart and BattleOver depends only on the order in which callers make
                // them.
                ms_Dll2Unity.OnPreLoadLevel();
            }

            /// <summary>
            /// 战斗开始
            /// </summary>
            public static void OnBattleStart()
            {
                // A second call forwards a second time. Nothing here records that a battle has
                // already started.
                ms_Dll2Unity.OnBattleStart();
            }

            /// <summary>
            /// 创建英雄头上血条
            /// </summary>
            public static void CreateHpBar(int uEntityId, Vector3 titlePos, bool bIsPlayerFort
                , bool bIsBerserkBuff = false, string sHeroName = "", bool bIsPlayer = false
                , bool bIsSoldier = false, string sType = "", float fSpriteWide = 1f)
            {
                // The eight defaults are filled in at the caller. CreateHpBar(7, pos, false)
                // reaches the receiver as (7, pos, false, false, "", false, false, "", 1f).
                // titlePos is a Vector3 struct, so the receiver gets a copy and later changes to
                // the caller's vector do not reach it.
                ms_Dll2Unity.CreateHpBar(uEntityId, titlePos, bIsPlayerFort, bIsBerserkBuff, sHeroName
                    , bIsPlayer, bIsSoldier, sType, fSpriteWide);
            }

            /// <summary>
            /// 受击后显示英雄血量
            /// </summary>
            /// <param name="uEntityId">实体Id</param>
            public static void SufferShowHpBar(int uEntityId)
            {
                // Entity ids pass through with no mapping. Linking this call to a bar made by
                // CreateHpBar or CreateMonsterHpBar therefore relies on callers using the same
                // int.
                ms_Dll2Unity.SufferShowHpBar(uEntityId);
            }
            /// <summary>
            /// 创建怪物头上血条
            /// </summary>
            /// <param name="uEntityId">实体Id</param>
            /// <param name="Pos">血条图片位置</param>
            /// <param name="uHPlevel">血量层级</param>
            /// <param name="bIsMonsterLevel">是否最后逐渐显示等级</param>
            public static void CreateMonsterHpBar(int uEntityId, Vector3 Pos
                , int uHPlevel, bool bIsMonsterLevel = true)
            {
                // bIsMonsterLevel defaults to true, so CreateMonsterHpBar(4, p, 3) is forwarded as
                // (4, p, 3, true). Pass false explicitly to change that.
                ms_Dll2Unity.CreateMonsterHpBar(uEntityId, Pos, uHPlevel, bIsMonsterLevel);
            }

            /// <summary>
            /// 设置英雄血量值
            /// </summary>
            /// <param name="uEntityId">实体Id</param>
            /// <param name="fCurHP">当前血量</param>
            /// <param name="fMaxHP">最大血量</param>
            /// <param name="bIsPlayerFort">是否玩家城堡</param>
            /// <param name="bIsEnemyFort">是否敌方城堡</param>
            public static void SetHpValue(int uEntityId, float fCurHP, float fMaxHP
                , bool bIsPlayerFort, bool bIsEnemyFort = false)
            {
                // bIsEnemyFort defaults to false, so SetHpValue(4, 50f, 200f, false) goes out as
                // (4, 50f, 200f, false, false). Both fort flags may be true at once, because
                // nothing here checks them against each other.
                ms_Dll2Unity.SetHpValue(uEntityId, fCurHP, fMaxHP, bIsPlayerFort, bIsEnemyFort);
            }

            /// <summary>
            /// 设置怪物的血量
            /// </summary>
            /// <param name="uEntityId">实体Id</param>
            /// <param name="fCurLevelHP">当前等级血量</param>
            /// <param name="fCurLevelMaxHP">当前等级最大血量</param>
            /// <param name="uCurLevel">当前等级</param>
            public static void SetMonsterHpValue(int uEntityId, float fCurLevelHP
                , float fCurLevelMaxHP, int uCurLevel)
            {
                // Unlike SetHpValue, this call carries a per-level current and maximum plus the
                // level number. All three go out unchanged, for example (9, 30f, 100f, 2).
                ms_Dll2Unity.SetMonsterHpValue(uEntityId, fCurLevelHP, fCurLevelMaxHP, uCurLevel);
            }

            /// <summary>
            /// 战斗结束服务器返回数据，释放战斗资源
            /// </summary>
            public static void BattleOver(bool bIsWin)
            {
                // Only the win flag is sent. ms_Dll2Unity is not cleared, so calls after
                // BattleOver still reach the same receiver.
                ms_Dll2Unity.BattleOver(bIsWin);
            }

            /// <summary>
            /// 销毁血条
            /// </summary>
            /// <param name="uEntityId">实体Id</param>
            public static void DestroyHpBar(int uEntityId)
            {
                // Calling this twice for the same id forwards twice. How the receiver handles an
                // id it has already removed is up to the receiver.
                ms_Dll2Unity.DestroyHpBar(uEntityId);
            }

            /// <summary>
            /// 销毁技能CD
            /// </summary>
            public static void DestroyCountdownIcon(int uEntityId)
            {
                // Shares the entity-id space with CreateCountDownIcon and UpdateCountDownIconPos.
                // Ids are forwarded without any lookup.
                ms_Dll2Unity.DestroyCountdownIcon(uEntityId);
            }

            /// <summary>
            /// 死亡掉落
            /// </summary>
            public static void OnDie()
            {
                // No entity id or position is carried, so the receiver cannot learn from this call
                // alone which entity died.
                ms_Dll2Unity.OnDie();
            }

            /// <summary>
            /// 设置采集器采集个数
            /// </summary>
            /// <param name="uEntityId">采集器Id</param>
            /// <param name="ucollectCount">采集个数</param>
            public static void SetCollectCount(int uEntityId, int ucollectCount)
            {
                // Both ints are forwarded unchecked. A negative collect count reaches the receiver
                // as it is.
                ms_Dll2Unity.SetCollectCount(uEntityId, ucollectCount);
            }

            /// <summary>
            /// 设置局部关卡描述
            /// </summary>
            public static void SetMapDesc(string sDesc, int uCurLevel, int uAllLevel)
            {
                // sDesc is passed on even when it is null. The two level numbers are not compared
                // with each other.
                ms_Dll2Unity.SetMapDesc(sDesc, uCurLevel, uAllLevel);
            }

            /// <summary>
            /// 更新UI显示元素
            /// </summary>
            public static void UpdateSliderPos(int uEntityId, Vector3 pos)
            {
                // pos is a Vector3 and is copied on the way through. A caller that moves an entity
                // every frame has to call again with each new position.
                ms_Dll2Unity.UpdateSliderPos(uEntityId, pos);
            }

            /// <summary>
            /// 更新技能CD图片位置
            /// </summary>
            /// <param name="uEntityId">实体Id</param>
            /// <param name="pos">位置</param>
            public static void UpdateCountDownIconPos(int uEntityId, Vector3 pos)
            {
                // Uses the same id-plus-position shape as UpdateSliderPos, but goes to the
                // receiver's count-down icon method instead.
                ms_Dll2Unity.UpdateCountDownIconPos(uEntityId, pos);
            }

            /// <summary>
            /// 创建技能CD图片
            /// </summary>
            /// <param name="uEntityId">实体Id</param>
            /// <param name="pos">位置</param>
            public static void CreateCountDownIcon(int uEntityId, Vector3 pos)
            {
                // The icon is keyed only by the entity id passed here. Later updates and
                // DestroyCountdownIcon have to use the same id.
                ms_Dll2Unity.CreateCountDownIcon(uEntityId, pos);
            }

            /// <summary>
            /// 显示自动战斗按钮
            /// </summary>
            public static void ShowAutoFightBtn()
            {
                // Takes no parameters. Repeated calls are all forwarded, since nothing records
                // whether the button is already shown.
                ms_Dll2Unity.ShowAutoFightBtn();
            }

            /// <summary>
            /// 电脑自动出兵
            /// </summary>
            public static void EnemyAutoRefreshSoliders()
            {
                // Passes no timing or index, so any pacing of enemy soldier output comes from
                // callers and the receiver.
                ms_Dll2Unity.EnemyAutoRefreshSoliders();
            }

            /// <summary>
            /// 玩家出兵进度
            /// </summary>
            public static void AutoCheckPlayerProgress(float fRate, int uIndex, bool bCanAddSoldier)
            {
                // fRate is not clamped to any range. AutoCheckPlayerProgress(0.5f, 2, true)
                // reaches the receiver as exactly those three values.
                ms_Dll2Unity.AutoCheckPlayerProgress(fRate, uIndex, bCanAddSoldier);
            }

            /// <summary>
            /// 电脑出兵进度
            /// </summary>
            public static void AutoCheckEnemyProgress(float fRate, int uIndex, bool bCanAddSoldier)
            {
                // Same shape as the player version. The two are told apart only by which receiver
                // method is called.
                ms_Dll2Unity.AutoCheckEnemyProgress(fRate, uIndex, bCanAddSoldier);
            }

            /// <summary>
            /// 点击出兵按钮
            /// </summary>
            public static void ClickPlayerArmsBtn(bool bIsPlayer, string sSoliderName)
            {
                // The player side names a soldier by string, while ClickEnemyArmsBtn uses an
                // index. bIsPlayer is forwarded in both as the caller gives it.
                ms_Dll2Unity.ClickPlayerArmsBtn(bIsPlayer, sSoliderName);
            }

            /// <summary>
            /// 电脑点击出兵
            /// </summary>
            public static void ClickEnemyArmsBtn(bool bIsPlayer, int index)
            {
                // index is forwarded without a range check against any list of soldier types.
                ms_Dll2Unity.ClickEnemyArmsBtn(bIsPlayer, index);
            }

            /// <summary>
            /// (城堡旁)显示对话内容
            /// </summary>
            /// <param name="sTalkIndex">第几句对话</param>
            /// <param name="sPeopleImgStyle">对话人Image资源路径</param>
            /// <param name="sPeopleImg">对话人Image资源名称</param>
            /// <param name="sDialogStyle">对话框类型</param>
            /// <param name="sTalkDes">对话内容</param>
            /// <param name="sPeopleName">对话人名字</param>
            /// <param name="fShowTime">对话停留时间</param>
            /// <param name="uPicPos">左0右1对话框位置</param>
            /// <param name="bShowSkipBtn">是否显示跳过战斗按钮</param>
            /// <param name="bShowCard">是否显示跳过随机卡牌按钮</param>
            /// <param name="bBirthSerial">()是否显示出生连击数</param>
            /// <param name="bDieSerial">(城堡旁)是否显示死亡连击数</param>
            /// <param name="bShowWireFrame">(城堡旁)是否單機引导frame</param>
            /// <param name="bPlayDieAni">(城堡旁)是否显示死亡骷髅</param>
            public static void SetCommunication(string sTalkIndex, string sPeopleImgStyle, string sPeopleImg
                , string sDialogStyle, string sTalkDes, string sPeopleName
                , float fShowTime, int uPicPos, bool bShowSkipBtn, bool bShowCard, bool bBirthSerial
                , bool bDieSerial, bool bShowWireFrame, bool bPlayDieAni)
            {
                // All fourteen arguments go out in declared order. Six strings and six bools sit
                // in adjacent runs, so a swapped pair at a call site compiles without warning and
                // reaches the receiver swapped.
                ms_Dll2Unity.SetCommunication(sTalkIndex, sPeopleImgStyle, sPeopleImg, sDialogStyle
                    , sTalkDes, sPeopleName, fShowTime, uPicPos, bShowSkipBtn, bShowCard, bBirthSerial
                    , bDieSerial, bShowWireFrame, bPlayDieAni);
            }

            /// <summary>
            /// 显示魔法发射器放大区域
            /// </summary>
            public static void DoMagicZoom()
            {
                // Takes no parameters. Repeated calls are all forwarded.
                ms_Dll2Unity.DoMagicZoom();
            }

            /// <summary>
            /// PVP添加icon
            /// </summary>
            public static void TipAdd()
            {
                // Takes no parameters. No count of added icons is kept here.
                ms_Dll2Unity.TipAdd();
            }

            /// <summary>
            /// 显示联机全程任务提示
            /// </summary>
            public static void ShowTaskGoal()
            {
                // Takes no parameters and keeps no flag, so the receiver gets every call.
                ms_Dll2Unity.ShowTaskGoal();
            }

            /// <summary>
            /// 完成功关卡
            /// </summary>
            /// <param name="sFinishCustomsPass">通关信息</param>
            /// <param name="uCurChapter">当前章节</param>
            /// <param name="uLevelCount">当前关卡数</param>
            public static void ReturnFinishLevel(string sFinishCustomsPass, int uCurChapter, int uLevelCount)
            {
                // Has the same parameters as ReturnFinishAntiLevel. Callers pick the kind of level
                // only by which of the two methods they call.
                ms_Dll2Unity.ReturnFinishLevel(sFinishCustomsPass, uCurChapter, uLevelCount);
            }
            /// <summary>
            /// 完成功镜像关卡
            /// </summary>
            /// <param name="sFinishCustomsPass">通关信息</param>
            /// <param name="uCurChapter">当前章节</param>
            /// <param name="uLevelCount">当前关卡数</param>
            public static void ReturnFinishAntiLevel(string sFinishCustomsPass, int uCurChapter, int uLevelCount)
            {
                // The chapter and level numbers are forwarded as ints with no bounds check.
                ms_Dll2Unity.ReturnFinishAntiLevel(sFinishCustomsPass, uCurChapter, uLevelCount);
            }

            /// <summary>
            /// 刷新电池
            /// </summary>
            public static void RefreshBatteryPower(int uCurPower, int uMaxPower)
            {
                // uCurPower is not compared with uMaxPower. A call of (12, 10) reaches the
                // receiver unchanged.
                ms_Dll2Unity.RefreshBatteryPower(uCurPower, uMaxPower);
            }

            /// <summary>
            /// 设置连接服务器的界面(opentype:0关闭，1显示)
            /// </summary>
            /// <param name="bIsClose">显示连接UI？隐藏连接UI</param>
            /// <param name="sMessage">连接时显示的文本</param>
            public static void SetConnectingPanel(bool bIsClose, string sMessage)
            {
                // The flag is forwarded untouched. Whether true shows or hides the panel is
                // decided by the receiver.
                ms_Dll2Unity.SetConnectingPanel(bIsClose, sMessage);
            }

            /// <summary>
            /// 设置消息显示框
            /// </summary>
            /// <param name="sMessage">显示内容</param>
            public static void SetMessageBox(string sMessage)
            {
                // sMessage is passed on as it is, including null or an empty string.
                ms_Dll2Unity.SetMessageBox(sMessage);
            }

            /// <summary>
            /// 强制退出状态显示
            /// </summary>
            public static void ShowForceLoginPanel()
            {
                // Takes no parameters and keeps no state about the login panel.
                ms_Dll2Unity.ShowForceLoginPanel();
            }

            /// <summary>
            /// 技能可用时的电池冒烟设置
            /// </summary>
            public static void SetBatteryActive(bool IsActive)
            {
                // The bool reaches the receiver unchanged. Calling with the same value twice
                // forwards twice.
                ms_Dll2Unity.SetBatteryActive(IsActive);
            }

            /// <summary>
            /// 英雄列表中未召唤的英雄item
            /// </summary>
            public static void SetHeroListUnSummonItemMsg(GameObject go, string sHeroName, string sHeroDisName, string sImgId, int uStone, int uNeedStone)
            {
                // go is a reference, so the receiver works on the caller's own GameObject rather
                // than a copy. uStone and uNeedStone are not compared here.
                ms_Dll2Unity.SetHeroListUnSummonItemMsg(go, sHeroName, sHeroDisName
                    , sImgId, uStone, uNeedStone);
            }

            /// <summary>
            /// 英雄列表中已召唤英雄item
            /// </summary>
            public static void SetHeroListSummonItemMsg(GameObject go, string sHeroName, string sHeroDisName, string sImgId
                                    , int uStarLevel, int uLevel, string sStageImgId
                                    , Dictionary<int, string> dicEguipItemName
                                    , string sHeroQuality)
            {
                // The dictionary instance itself is handed on without being copied. Changing it
                // after this call changes the object the receiver was given.
                ms_Dll2Unity.SetHeroListSummonItemMsg(go, sHeroName, sHeroDisName, sImgId, uStarLevel, uLevel
                                , sStageImgId, dicEguipItemName, sHeroQuality);
            }

            /// <summary>
            /// 开始添加HeroList控件
            /// </summary>
            public static void BeginAddShowHeroList(GameObject go, int index)
            {
                // Only go and index are passed. No count or open-sequence flag is kept here, so
                // pairing this call with EndAddShowHeroList is the callers' job.
                ms_Dll2Unity.BeginAddShowHeroList(go, index);
            }

            /// <summary>
            /// 添加HeroList中具体item
            /// </summary>
            public static void AddShowHeroList(GameObject go)
            {
                // Adds nothing beyond forwarding go. Calls made outside a Begin/End pair are not
                // detected here.
                ms_Dll2Unity.AddShowHeroList(go);
            }

            /// <summary>
            /// 添加HeroList中的item数量结束
            /// </summary>
            public static void EndAddShowHeroList(GameObject go, int index)
            {
                // Takes the same argument pair as BeginAddShowHeroList. This class does not check
                // that the values match the earlier Begin call.
                ms_Dll2Unity.EndAddShowHeroList(go, index);
            }

            /// <summary>
            /// 背包界面Item显示
            /// </summary>
            public static void SetBagListItemMsg(GameObject go, int uIndex, string sItemName, int uItemNum, int uItemType)
            {
                // uItemType is a plain int forwarded without any mapping or range check.
                ms_Dll2Unity.SetBagListItemMsg(go, uIndex, sItemName, uItemNum, uItemType);
            }

            /// <summary>
            /// 符文背包显示item
            /// </summary>
            public static void SetRuneListItemMsg(GameObject go, string sItemName, int uItemNum, int uItemType)
            {
                // Same as SetBagListItemMsg but without an index argument.
                ms_Dll2Unity.SetRuneListItemMsg(go, sItemName, uItemNum, uItemType);
            }

            /// <summary>
            /// 城堡特写结束，相机恢复
            /// </summary>
            public static void ResetPinchCamera()
            {
                // Takes no parameters. The facade holds no camera state to restore.
                ms_Dll2Unity.ResetPinchCamera();
            }

            /// <summary>
            /// 设置随机卡牌
            /// </summary>
            public static void SetRandomCard(string sNeecLoadItem, int uCount, int uGive)
            {
                // The item string and both counts go out unchanged. uGive larger than uCount is
                // not rejected here.
                ms_Dll2Unity.SetRandomCard(sNeecLoadItem, uCount, uGive);
            }

            /// <summary>
            /// 设置战斗结算界页面的胜负信息
            /// </summary>
            public static void SetWinner(int uWinnerIndex, bool bIsHeroStone)
            {
                // The winner index is an int with no range check.
                ms_Dll2Unity.SetWinner(uWinnerIndex, bIsHeroStone);
            }

            /// <summary>
            /// 设置英雄主页面的信息
            /// </summary>
            public static void SetHeroMainData(string sHeroRealName, Dictionary<int, string> dicEguipImgId
                , Dictionary<int, string> dicEquipLabel, Dictionary<int, string> dicEquipStage
                , int uStoneNum, int uMaxStoneNum, List<string> sunmmonHeroList)
            {
                // The three int-keyed dictionaries and the list are passed by reference. Nothing
                // here checks that the dictionaries share the same keys.
                ms_Dll2Unity.SetHeroMainData(sHeroRealName, dicEguipImgId, dicEquipLabel, dicEquipStage
                    , uStoneNum, uMaxStoneNum, sunmmonHeroList);
            }

            /// <summary>
            /// 设置英雄主页面符文信息
            /// </summary>
            public static void SetHeroMainRuneData(Dictionary<int, int> dictRuneState, string sHeroRealName)
            {
                // The dictionary is not copied. Keys and values reach the receiver as the caller's
                // instance holds them.
                ms_Dll2Unity.SetHeroMainRuneData(dictRuneState, sHeroRealName);
            }

            /// <summary>
            /// 设置英雄主页面技能信息
            /// </summary>
            public static void SetHeroSkillData(string sHeroName, string[] arrSkillName, string[] arrSkillImg
                , string[] arrSkillDescription, bool[] arrSkillState)
            {
                // The four arrays are not checked for equal length. Lining up element i across all
                // four is the caller's responsibility.
                ms_Dll2Unity.SetHeroSkillData(sHeroName, arrSkillName, arrSkillImg, arrSkillDescription, arrSkillState);
            }

            /// <summary>
            /// 设置所增加的英雄背景信息
            /// </summary>
            public static void SetWinHeroBg(string sHeroName, string sHeroCard, GameObject winHeroBg)
            {
                // winHeroBg is passed by reference, so the receiver acts on the caller's object.
                ms_Dll2Unity.SetWinHeroBg(sHeroName, sHeroCard, winHeroBg);
            }

            public static void RetRuneWndInfo(GameObject obj, int uState, string sItemRealName, string sName, string[] arrDes
                , int uRuneCount, string sRuneDes)
            {
                // arrDes is the caller's array instance. The count and the separate description
                // string are forwarded alongside it unchanged.
                ms_Dll2Unity.RetRuneWndInfo(obj, uState, sItemRealName, sName, arrDes, uRuneCount, sRuneDes);
            }

            /// <summary>
            /// 返回合成碎片界面合成信息开始添加
            /// </summary>
            public static void RetComplexChipInfoBegin()
            {
                // Opens a Begin/Info/End run with no tracking here. Nested or unmatched Begin
                // calls are all forwarded as they come.
                ms_Dll2Unity.RetComplexChipInfoBegin();
            }

            /// <summary>
            /// 返回合成碎片界面合成信息
            /// </summary>
            public static void RetComplexChipInfo(string sItemName, int uNeedCount, int uOwnCount)
            {
                // Each call sends one entry. Need and own counts are not compared, so (name, 5, 3)
                // arrives as it is.
                ms_Dll2Unity.RetComplexChipInfo(sItemName, uNeedCount, uOwnCount);
            }

            /// <summary>
            /// 返回合成碎片界面合成信息添加完毕
            /// </summary>
            public static void RetComplexChipInfoEnd()
            {
                // Closes the run started by RetComplexChipInfoBegin. The count of entries between
                // the two calls is not checked here.
                ms_Dll2Unity.RetComplexChipInfoEnd();
            }

            /// <summary>
            /// 返回副本显示开始添加
            /// </summary>
            public static void RetFbAwardItemBegin()
            {
                // Has no parameters and keeps no state about entries that follow.
                ms_Dll2Unity.RetFbAwardItemBegin();
            }

            /// <summary>
            /// 返回副本显示
            /// </summary>
            public static void RetFbAwardItem(string sColorIconId, string sStageImgId, int uItemCount)
            {
                // Sends one award entry per call, unvalidated.
                ms_Dll2Unity.RetFbAwardItem(sColorIconId, sStageImgId, uItemCount);
            }

            /// <summary>
            /// 装备镶嵌信息返回
            /// </summary>
            public static void RetEquipInlayRes(bool bIsSuc)
            {
                // The result flag is the only data sent.
                ms_Dll2Unity.RetEquipInlayRes(bIsSuc);
            }

            public static void RetEquipComplexRes(bool bIsSuc)
            {
                // Same shape as RetEquipInlayRes, but routed to the receiver's complex result
                // method.
                ms_Dll2Unity.RetEquipComplexRes(bIsSuc);
            }

            /// <summary>
            /// 返回章节是否解锁
            /// </summary>
            public static void RetChapIsUnlocked(GameObject obj, bool bIsUnLocked)
            {
                // obj is forwarded by reference together with the unlock flag.
                ms_Dll2Unity.RetChapIsUnlocked(obj, bIsUnLocked);
            }

            /// <summary>
            /// 装备界面英雄列表信息
            /// </summary>
            public static void SetEnchactHeroList(List<string> lstHeroName, List<string> lstImgID
                , List<int> lstStarLevel, List<int> lstLevel)
            {
                // The four lists are parallel by position but are not checked for equal length.
                // Entry i of each must describe the same hero.
                ms_Dll2Unity.SetEnchactHeroList(lstHeroName, lstImgID, lstStarLevel, lstLevel);
            }

            /// <summary>
            /// 添加狂暴Buff标记（开始）
            /// </summary>
            public static void BerserkBuffBegin()
            {
                // Begin and End of the berserk mark are separate calls. No nesting depth is
                // counted here.
                ms_Dll2Unity.BerserkBuffBegin();
            }

            /// <summary>
            /// 添加狂暴Buff标记（结束）
            /// </summary>
            public static void BerserkBuffEnd()
            {
                // An End with no earlier Begin is still forwarded.
                ms_Dll2Unity.BerserkBuffEnd();
            }

            /// <summary>
            /// 设置觉醒值
            /// </summary>
            public static void SetMoraleValue(float m_fMoraleNum)
            {
                // The float is passed without clamping.
                ms_Dll2Unity.SetMoraleValue(m_fMoraleNum);
            }

            /// <summary>
            /// 觉醒图标是否激活
            /// </summary>
            public static void SetMoraleActive(bool bIsActive)
            {
                // The flag is forwarded as it is.
                ms_Dll2Unity.SetMoraleActive(bIsActive);
            }

            /// <summary>
            /// 设置装备界面中的装备状态
            /// </summary>
            public static void SetEnchantEquip(List<string> lstItenName, List<string> lstImg
                , List<string> lstQuality, List<int> lstEnchantLevel, List<bool> lstHaveEquip)
            {
                // The five lists are read by position. No length check is made, so callers keep
                // them index-aligned.
                ms_Dll2Unity.SetEnchantEquip(lstItenName, lstImg, lstQuality, lstEnchantLevel, lstHaveEquip);
            }

            /// <summary>
            /// 更新英雄升级中的英雄属性
            /// </summary>
            public static void ShowAdvanceProperty(Dictionary<string, string> dicChangePro)
            {
                // The dictionary instance is handed over without copying.
                ms_Dll2Unity.ShowAdvanceProperty(dicChangePro);
            }

            /// <summary>
            /// 更新经验英雄列表
            /// </summary>
            public static void ShowAddExpHeroList(List<string> lstHeroName, List<string> lstHeroImg, List<string> lstHeroQuality
                , List<int> lstHeroLevel, List<int> lstHeroStarLevel, List<float> lstHeroCurExp, List<float> lstHeroMaxExp
                , List<int> lstHeroStage)
            {
                // Eight parallel lists arrive unvalidated. Entry i across all eight describes one
                // hero, so a list shorter than the others is passed on as it is.
                ms_Dll2Unity.ShowAddExpHeroList(lstHeroName, lstHeroImg, lstHeroQuality, lstHeroLevel, lstHeroStarLevel
                    , lstHeroCurExp, lstHeroMaxExp, lstHeroStage);
            }

            /// <summary>
            /// 采集引导
            /// </summary>
            public static void CollectGuide()
            {
                // Takes no parameters.
                ms_Dll2Unity.CollectGuide();
            }

            /// <summary>
            /// 添加英雄后初始化出兵按钮界面
            /// </summary>
            public static void InitArmsBtnPanel()
            {
                // Takes no parameters. Any link to a hero having just been added rests with
                // callers.
                ms_Dll2Unity.InitArmsBtnPanel();
            }

            /// <summary>
            /// 更新经验英雄界面信息
            /// </summary>
            public static void UpDateHeroExp(string sHeroName, int uHeroPreLevel, int uHeroPreLevelExp, int uHeroCurLevel
                , int uHeroCurLevelExp, int uHeroAddExp, int uHeroMaxExp, bool bflag)
            {
                // The eight values go out in order. Previous and current level and experience are
                // not checked against each other here.
                ms_Dll2Unity.UpDateHeroExp(sHeroName, uHeroPreLevel, uHeroPreLevelExp, uHeroCurLevel, uHeroCurLevelExp, uHeroAddExp
                    , uHeroMaxExp, bflag);
            }

            /// <summary>
            /// 设置DEBUG的相机是否激活
            /// </summary>
            public static void SetToolsCameraAlive(bool m_bIsOpenTestMode)
            {
                // The bool reaches the receiver unchanged.
                ms_Dll2Unity.SetToolsCameraAlive(m_bIsOpenTestMode);
            }

            /// <summary>
            /// 可更新英雄主界面界面信息
            /// </summary>
            public static void CanUpdateHeroMainData()
            {
                // Takes no parameters and keeps no flag.
                ms_Dll2Unity.CanUpdateHeroMainData();
            }

            /// <summary>
            /// 更新英雄主界面数据
            /// </summary>
            public static void UpdateHeroData(string sHeroName)
            {
                // Only the hero name is sent. Any lookup by name happens in the receiver.
                ms_Dll2Unity.UpdateHeroData(sHeroName);
            }

            /// <summary>
            /// 线上线下 创建战斗提示Icon
            /// </summary>
            /// <param name="sType">1：反攻 2：引导 3：完成 4：攻略</param>
            public static void CreateFightPrompt(bool bIsPlayer, string sType, string sContent = "")
            {
                // sContent defaults to an empty string, so CreateFightPrompt(true, "2") goes out
                // as (true, "2", ""). sType stays a string and is not parsed here.
                ms_Dll2Unity.CreateFightPrompt(bIsPlayer, sType, sContent);
            }

            /// <summary>
            /// 抽卡断线重连
            /// </summary>
            public static void DrawCardDisconnection()
            {
                // Takes no parameters.
                ms_Dll2Unity.DrawCardDisconnection();
            }

            /// <summary>
            /// 匹配断线重连
            /// </summary>
            public static void RaceDisconnection()
            {
                // Takes no parameters.
                ms_Dll2Unity.RaceDisconnection();
            }

            /// <summary>
            /// 更新下一波士兵数据
            /// </summary>
            public static void NextWaveSoldiers(int uWaveIndex, float fShowTime, Dictionary<string, int> dictSolider)
            {
                // The dictionary instance is forwarded without copying, along with the wave index
                // and display time.
                ms_Dll2Unity.NextWaveSoldiers(uWaveIndex, fShowTime, dictSolider);
            }

            /// <summary>
            /// 隐藏下一侯按钮
            /// </summary>
            public static void HideNextWaveBtn(int uWaveIndex)
            {
                // Only the wave index is sent.
                ms_Dll2Unity.HideNextWaveBtn(uWaveIndex);
            }

            /// <summary>
            /// 重置所有自动出兵按钮
            /// </summary>
            public static void ResetAutoArmsBtns()
            {
                // Clears nothing itself. Any reset happens in the receiver.
                ms_Dll2Unity.ResetAutoArmsBtns();
            }

            /// <summary>
            /// 重置所有自动出兵
            /// </summary>
            public static void ResetAutoArms()
            {
                // Has no parameters, like ResetAutoArmsBtns, but is routed to a separate receiver
                // method.
                ms_Dll2Unity.ResetAutoArms();
            }

            /// <summary>
            /// 设置爆炸按按钮是否显示
            /// </summary>
            public static void SetBombActive(bool bActive = true)
            {
                // bActive defaults to true, so SetBombActive() forwards true. Hiding the button
                // needs an explicit false.
                ms_Dll2Unity.SetBombActive(bActive);
            }

            /// <summary>
            /// 设置光团的开始和结束位置
            /// 不涉及将士冷却时间的路程光团，uCount传0
            /// </summary>
            public static void SetLightMove(Vector3 vector3, int uCount)
            {
                // The Vector3 is copied on the way through. uCount is forwarded unchecked.
                ms_Dll2Unity.SetLightMove(vector3, uCount);
            }

            /// <summary>
            /// 创建出兵保护帐篷
            /// </summary>
            public static void CreateProtectGuard(Vector3 vecPos)
            {
                // vecPos is copied as a Vector3 value.
                ms_Dll2Unity.CreateProtectGuard(vecPos);
            }

            /// <summary>
            /// 1-4主线关地图加载完成
            /// </summary>
            public static void MainlineLoaded()
            {
                // Takes no parameters.
                ms_Dll2Unity.MainlineLoaded();
            }

            /// <summary>
            /// 引起震动的地点，震动力度
            /// </summary>
            public static void ShakeCamera(Vector3 vecBombPos, float fForce = 1)
            {
                // fForce defaults to 1, so ShakeCamera(pos) forwards (pos, 1f). Values above or
                // below 1 pass through unclamped.
                ms_Dll2Unity.ShakeCamera(vecBombPos, fForce);
            }

            /// <summary>
            /// 开始获取最大档次的位置，在降档的过程中，最大档次的获取有两种方式 1-Birth在英雄出生的时候，2-Achieve在城堡满足近拉后的一段时间
            /// </summary>
            public static void SetCameraOldMaxGear(int uOldMaxGear, string sFlag = "Birth")
            {
                // sFlag defaults to "Birth", so SetCameraOldMaxGear(3) forwards (3, "Birth"). Any
                // other string is passed on without being checked.
                ms_Dll2Unity.SetCameraOldMaxGear(uOldMaxGear, sFlag);
            }

            /// <summary>
            /// 没帧设置当前档次的位置，拉进拉远都能够播放，它看的是当前档次相对于初始档次的差异值
            /// </summary>
            public static void SetCameraCurGear(int uCurGear)
            {
                // Called per frame as the existing comment says. The gear int is forwarded with no
                // comparison to the old maximum.
                ms_Dll2Unity.SetCameraCurGear(uCurGear);
            }

            /// <summary>
            /// 清除所有cd
            /// </summary>
            public static void ClearAllCD()
            {
                // Takes no parameters and holds no cooldown data of its own.
                ms_Dll2Unity.ClearAllCD();
            }

            /// <summary>
            /// 城堡内靠近结束 相机恢复
            /// </summary>
            public static void ResumeCamera()
            {
                // Takes no parameters.
                ms_Dll2Unity.ResumeCamera();
            }

            /// <summary>
            /// 营地引导Wireframe
            /// </summary>
            public static void CreateMainLineWireFrame()
            {
                // Takes no parameters.
                ms_Dll2Unity.CreateMainLineWireFrame();
            }

            /// <summary>
            /// 选择关卡界面闪烁引导
            /// </summary>
            public static void CreateSelectLevelWireFrame()
            {
                // Takes no parameters.
                ms_Dll2Unity.CreateSelectLevelWireFrame();
            }

            /// <summary>
            /// 碎片引导罩子
            /// </summary>
            public static void GotoSalvagelWireFrame()
            {
                // Takes no parameters.
                ms_Dll2Unity.GotoSalvagelWireFrame();
            }

            /// <summary>
            /// 出完第一波兵引导罩子
            /// </summary>
            public static void CaptainWireFrame()
            {
                // Takes no parameters.
                ms_Dll2Unity.CaptainWireFrame();
            }

            /// <summary>
            /// 创建第一关引导界面
            /// </summary>
            public static void CreateFirstLevelWireFrame()
            {
                // Takes no parameters.
                ms_Dll2Unity.CreateFirstLevelWireFrame();
            }

            /// <summary>
            /// 摄像机自动运动
            /// </summary>
            public static void CameraAutoMove(float fPositonY, float fPositionZ, float fRotationX, float fSpeedScale, bool m_bIsAuto = true)
            {
                // m_bIsAuto defaults to true, so CameraAutoMove(5f, -10f, 30f, 1f) forwards (5f,
                // -10f, 30f, 1f, true).
                ms_Dll2Unity.CameraAutoMove(fPositonY, fPositionZ, fRotationX, fSpeedScale, m_bIsAuto);
            }

            /// <summary>
            /// 选择指引英雄
            /// </summary>
            public static void SelectGuideHero()
            {
                // Takes no parameters.
                ms_Dll2Unity.SelectGuideHero();
            }

            /// <summary>
            /// 显示英雄(野蛮人碎片、英雄主界面)
            /// </summary>
            public static void SetShowHero(GameObject goHeroShow, string sHeroRealName, string sType, int uCount, int uStarLevel, bool IsSalvage = false)
            {
                // IsSalvage defaults to false. goHeroShow is the caller's GameObject, passed by
                // reference.
                ms_Dll2Unity.SetShowHero(goHeroShow, sHeroRealName, sType, uCount, uStarLevel, IsSalvage);
            }

            /// <summary>
            /// 装备界面坐标罩子
            /// </summary>
            public static void CreateEquipeWireFrame()
            {
                // Takes no parameters.
                ms_Dll2Unity.CreateEquipeWireFrame();
            }

            /// <summary>
            /// 设置当前引导状态
            /// </summary>
            public static void SetGuideState()
            {
                // Takes no parameters, so the receiver gets no state value from this call.
                ms_Dll2Unity.SetGuideState();
            }

            /// <summary>
            /// 进入选择关卡界面
            /// </summary>
            public static void LoadingSelectLevelScene()
            {
                // Takes no parameters.
                ms_Dll2Unity.LoadingSelectLevelScene();
            }

            /// <summary>
            /// 关闭英雄主界面引导罩子
            /// </summary>
            public static void CreateCloseHeroMainWireFrame()
            {
                // Takes no parameters.
                ms_Dll2Unity.CreateCloseHeroMainWireFrame();
            }

            /// <summary>
            /// 升级引导罩子
            /// </summary>
            public static void CreateAdvanceWireFrame()
            {
                // Takes no parameters.
                ms_Dll2Unity.CreateAdvanceWireFrame();
            }

            /// <summary>
            /// 可以匹配
            /// </summary>
            public static void CanEnterPVP(int uPVPGuideNum, int uPVPScore, int uPVPLevel, int uPVPPos
                , string sLevel, string sName, string sScore, int uPVPCount, int uPVPDiffTime)
            {
                // The nine arguments mix ints and strings in a fixed order and are forwarded
                // unchanged.
                ms_Dll2Unity.CanEnterPVP(uPVPGuideNum, uPVPScore, uPVPLevel, uPVPPos, sLevel, sName, sScore, uPVPCount, uPVPDiffTime);
            }

            /// <summary>
            /// 设置PVP敌人英雄
            /// </summary>
            public static void SetPVPEnemyHero(string sPVPEnemyName)
            {
                // Only the enemy name string is sent.
                ms_Dll2Unity.SetPVPEnemyHero(sPVPEnemyName);
            }

            /// <summary>
            /// 敌人已经放怪了
            /// </summary>
            public static void SetPVPCheckPanel(int uEnemyPVPPos)
            {
                // The position int is forwarded unchecked.
                ms_Dll2Unity.SetPVPCheckPanel(uEnemyPVPPos);
            }

            public static void ShowYokeWnd(GameObject goParent, GameObject goItem, string sTitle, string sDes)
            {
                // Both GameObjects are passed by reference along with the two strings.
                ms_Dll2Unity.ShowYokeWnd(goParent, goItem, sTitle, sDes);
            }

            public static void ShowWaveLabel(string sDes)
            {
                // sDes is forwarded as it is.
                ms_Dll2Unity.ShowWaveLabel(sDes);
            }

            public static void SetBlackShow(bool bShowBlack)
            {
                // The bool reaches the receiver unchanged.
                ms_Dll2Unity.SetBlackShow(bShowBlack);
            }

            public static void SetPVPEvent(bool bIsWin, int uPVPScoreChange, string sEnemyID, int uPVPLevel, int uPVPPos, int uPVPScoreBefore)
            {
                // The score change and the earlier score are sent separately. No resulting score
                // is computed here.
                ms_Dll2Unity.SetPVPEvent(bIsWin, uPVPScoreChange, sEnemyID, uPVPLevel, uPVPPos, uPVPScoreBefore);
            }

            public static void ClearSoldierCD()
            {
                // Takes no parameters. It is separate from ClearAllCD and goes to its own receiver
                // method.
                ms_Dll2Unity.ClearSoldierCD();
            }

            /// <summary>
            /// 设置英雄召唤引导对应英雄的按钮是否可点击
            /// </summary>
            public static void SetHeroSummonItemActive(bool bActive)
            {
                // The flag is forwarded as it is, and nothing is tracked here.
                ms_Dll2Unity.SetHeroSummonItemActive(bActive);
            }
        }
    }
}
