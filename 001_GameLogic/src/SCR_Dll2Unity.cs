/*
 * Bridges a game-logic layer and Unity. Awake registers this component as I_Unity2Dll.f_Dll2Unity,
 * and the logic side then calls the I_Dll2Unity methods on it. Most of those methods only pass
 * their arguments on to a matching public static delegate, which UI and scene scripts fill through
 * the paired static events; with no subscriber the call does nothing. The remaining methods act on
 * Unity directly: they fetch components from GameObjects they are handed, flip static flags on
 * other scripts, or keep a five-entry PVP history in SCR_PVPMgr's lists. Because the delegates are
 * static, subscriptions outlive any one instance of this component and are shared by all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic;
using GameLogic.Framework;
using GameLogic.InitData;

/// <summary>
/// The logic side can only reach this component after its Awake has run, so an instance must be
/// awake in the scene before logic calls arrive. A second instance that awakes later replaces the
/// registered reference with itself, but both raise the same static delegates.
/// </summary>
public class SCR_Dll2Unity : MonoBehaviour, GameLogic.Framework.I_Dll2Unity
{
	/// <summary>
	/// Each notification has two members: a public static field holding a multicast delegate, and a
	/// static event whose add and remove accessors combine into that same field. Handlers added
	/// with += on either one land in a single invocation list and run in the order they were added.
	/// Assigning the field directly with = throws away every handler already attached, including
	/// those added through the event.
	/// </summary>
	public static SetPlayerFortHPDelegate SetPlayerFortHPDelegatessss;
	/// <summary>
	/// Removing a handler that was never added leaves the list as it was. Removing the last handler
	/// sets the field back to null, and null is the value every forwarding method tests for before
	/// invoking.
	/// </summary>
	public static event SetPlayerFortHPDelegate SetPlayerFortHPEvent { add { SetPlayerFortHPDelegatessss += value; } remove { SetPlayerFortHPDelegatessss -= value; } }

	public static SetPlayerFortMPDelegate SetPlayerFortMPDelegatessss;
	public static event SetPlayerFortMPDelegate SetPlayerFortMPEvent { add { SetPlayerFortMPDelegatessss += value; } remove { SetPlayerFortMPDelegatessss -= value; } }

	public static SetEnemyFortHPDelegate SetEnemyFortHPDelegatessss;
	public static event SetEnemyFortHPDelegate SetEnemyFortHPEvent { add { SetEnemyFortHPDelegatessss += value; } remove { SetEnemyFortHPDelegatessss -= value; } }

	/// <summary>
	/// The event keeps the Maigc spelling of its field and delegate type, so subscribers must name
	/// it exactly as written here.
	/// </summary>
	public static SetCurMaigcValueDelegate SetCurMaigcValueDelegatessss;
	public static event SetCurMaigcValueDelegate SetCurMaigcValueEvent { add { SetCurMaigcValueDelegatessss += value; } remove { SetCurMaigcValueDelegatessss -= value; } }

	public static SetPopulationDelegate SetPopulationDelegatessss;
	public static event SetPopulationDelegate SetPopulationEvent { add { SetPopulationDelegatessss += value; } remove { SetPopulationDelegatessss -= value; } }
	
	public static SetObjCountDelegate SetObjCountDelegatessss;
	public static event SetObjCountDelegate SetObjCountEvent { add { SetObjCountDelegatessss += value; } remove { SetObjCountDelegatessss -= value; } }
	
	public static RefreshFortLevelDelegate RefreshFortLevelDelegatessss;
	public static event RefreshFortLevelDelegate RefreshFortLevelEvent { add { RefreshFortLevelDelegatessss += value; } remove { RefreshFortLevelDelegatessss -= value; } }
	
	public static SetUpConsumeValueDelegate SetUpConsumeValueDelegatessss;
	public static event SetUpConsumeValueDelegate SetUpConsumeValueEvent { add { SetUpConsumeValueDelegatessss += value; } remove { SetUpConsumeValueDelegatessss -= value; } }

	public static OnPreLoadLevelDelegate OnPreLoadLevelDelegatessss;
	public static event OnPreLoadLevelDelegate OnPreLoadLevelEvent { add { OnPreLoadLevelDelegatessss += value; } remove { OnPreLoadLevelDelegatessss -= value; } }

	public static OnBattleStartDelegate OnBattleStartDelegatessss;
	public static event OnBattleStartDelegate OnBattleStartEvent { add { OnBattleStartDelegatessss += value; } remove { OnBattleStartDelegatessss -= value; } }

	/// <summary>
	/// CreateHpBar raises this event. In the delegate type the seventh parameter is named
	/// bIsShowIcon, and CreateHpBar fills that slot with its own bIsSoldier argument.
	/// </summary>
	public static CreateHpBarDelegate CreateHpBarDelegatessss;
	public static event CreateHpBarDelegate CreateHpBarEvent { add { CreateHpBarDelegatessss += value; } remove { CreateHpBarDelegatessss -= value; } }
	
	public static SufferShowHpBarDelegate SufferShowHpBarDelegatessss;
	public static event SufferShowHpBarDelegate SufferShowHpBarEvent { add { SufferShowHpBarDelegatessss += value; } remove { SufferShowHpBarDelegatessss -= value; } }

	public static CreateMonsterHpBarDelegate CreateMonsterHpBarDelegatessss;
	public static event CreateMonsterHpBarDelegate CreateMonsterHpBarEvent { add { CreateMonsterHpBarDelegatessss += value; } remove { CreateMonsterHpBarDelegatessss -= value; } }

	/// <summary>
	/// SetHpValue raises this event; it carries the entity id that also keys CreateHpBar,
	/// SufferShowHpBar, UpdateSliderPos and DestroyHpBar.
	/// </summary>
	public static SetHpValueDelegate SetHpValueDelegatessss;
	public static event SetHpValueDelegate SetHpValueEvent { add { SetHpValueDelegatessss += value; } remove { SetHpValueDelegatessss -= value; } }

	public static SetMonsterHpValueDelegate SetMonsterHpValueDelegatessss;
	public static event SetMonsterHpValueDelegate SetMonsterHpValueEvent { add { SetMonsterHpValueDelegatessss += value; } remove { SetMonsterHpValueDelegatessss -= value; } }
	
	public static BattleOverDelegate BattleOverDelegatessss;
	public static event BattleOverDelegate BattleOverEvent { add { BattleOverDelegatessss += value; } remove { BattleOverDelegatessss -= value; } }
	
	public static OnDieDelegate OnDieDelegatessss;
	public static event OnDieDelegate OnDieEvent { add { OnDieDelegatessss += value; } remove { OnDieDelegatessss -= value; } }
	
	public static DestroyHpBarDelegate DestroyHpBarDelegatessss;
	public static event DestroyHpBarDelegate DestroyHpBarEvent { add { DestroyHpBarDelegatessss += value; } remove { DestroyHpBarDelegatessss -= value; } }
	
	public static SetRecoverMPDelegate SetRecoverMPDelegatessss;
	public static event SetRecoverMPDelegate SetRecoverMPEvent { add { SetRecoverMPDelegatessss += value; } remove { SetRecoverMPDelegatessss -= value; } }
	
	public static SetCollectCountDelegate SetCollectCountDelegatessss;
	public static event SetCollectCountDelegate SetCollectCountEvent { add { SetCollectCountDelegatessss += value; } remove { SetCollectCountDelegatessss -= value; } }

	public static SetMapDescDelegate SetMapDescDelegatessss;
	public static event SetMapDescDelegate SetMapDescEvent { add { SetMapDescDelegatessss += value; } remove { SetMapDescDelegatessss -= value; } }	

	public static UpdateSliderPosDelegate UpdateSliderPosDelegatessss;
	public static event UpdateSliderPosDelegate UpdateSliderPosEvent { add { UpdateSliderPosDelegatessss += value; } remove { UpdateSliderPosDelegatessss -= value; } }

	public static ShowAutoFightBtnDelegate ShowAutoFightBtnDelegatessss;
	public static event ShowAutoFightBtnDelegate ShowAutoFightBtnEvent { add { ShowAutoFightBtnDelegatessss += value; } remove { ShowAutoFightBtnDelegatessss -= value; } }

	public static EnemyAutoRefreshSolidersDelegate EnemyAutoRefreshSolidersDelegatessss;
	public static event EnemyAutoRefreshSolidersDelegate EnemyAutoRefreshSolidersEvent { add { EnemyAutoRefreshSolidersDelegatessss += value; } remove { EnemyAutoRefreshSolidersDelegatessss -= value; } }

	public static AutoCheckPlayerProgressDelegate AutoCheckPlayerProgressDelegatessss;
	public static event AutoCheckPlayerProgressDelegate AutoCheckPlayerProgressEvent { add { AutoCheckPlayerProgressDelegatessss += value; } remove { AutoCheckPlayerProgressDelegatessss -= value; } }

	public static AutoCheckEnemyProgressDelegate AutoCheckEnemyProgressDelegatessss;
	public static event AutoCheckEnemyProgressDelegate AutoCheckEnemyProgressEvent { add { AutoCheckEnemyProgressDelegatessss += value; } remove { AutoCheckEnemyProgressDelegatessss -= value; } }

	public static ClickPlayerArmsBtnDelegate ClickPlayerArmsBtnDelegatessss;
	public static event ClickPlayerArmsBtnDelegate ClickPlayerArmsBtnEvent { add { ClickPlayerArmsBtnDelegatessss += value; } remove { ClickPlayerArmsBtnDelegatessss -= value; } }

	public static ClickEnemyArmsBtnDelegate ClickEnemyArmsBtnDelegatessss;
	public static event ClickEnemyArmsBtnDelegate ClickEnemyArmsBtnEvent { add { ClickEnemyArmsBtnDelegatessss += value; } remove { ClickEnemyArmsBtnDelegatessss -= value; } }

	public static SetCommunicationDelegate SetCommunicationDelegatessss;
	public static event SetCommunicationDelegate SetCommunicationEvent { add { SetCommunicationDelegatessss += value; } remove { SetCommunicationDelegatessss -= value; } }

	public static DoMagicZoomDelegate DoMagicZoomDelegatessss;
	public static event DoMagicZoomDelegate DoMagicZoomEvent { add { DoMagicZoomDelegatessss += value; } remove { DoMagicZoomDelegatessss -= value; } }

	public static ShowTaskGoalDelegate ShowTaskGoalDelegatessss;
	public static event ShowTaskGoalDelegate ShowTaskGoalEvent { add { ShowTaskGoalDelegatessss += value; } remove { ShowTaskGoalDelegatessss -= value; } }

	public static ReturnFinishLevelDelegate ReturnFinishLevelDelegatessss;
	public static event ReturnFinishLevelDelegate ReturnFinishLevelEvent { add { ReturnFinishLevelDelegatessss += value; } remove { ReturnFinishLevelDelegatessss -= value; } }

	public static ReturnFinishAntiLevelDelegate ReturnFinishAntiLevelDelegatessss;
	public static event ReturnFinishAntiLevelDelegate ReturnFinishAntiLevelEvent { add { ReturnFinishAntiLevelDelegatessss += value; } remove { ReturnFinishAntiLevelDelegatessss -= value; } }

	public static RefreshBatteryPowerDelegate RefreshBatteryPowerDelegatessss;
	public static event RefreshBatteryPowerDelegate RefreshBatteryPowerEvent { add { RefreshBatteryPowerDelegatessss += value; } remove { RefreshBatteryPowerDelegatessss -= value; } }

	public static SetBatteryActiveDelegate SetBatteryActiveDelegatessss;
	public static event SetBatteryActiveDelegate SetBatteryActiveEvent { add { SetBatteryActiveDelegatessss += value; } remove { SetBatteryActiveDelegatessss -= value; } }

	public static SetConnectingPanelDelegate SetConnectingPanelDelegatessss;
	public static event SetConnectingPanelDelegate SetConnectingPanelEvent { add { SetConnectingPanelDelegatessss += value; } remove { SetConnectingPanelDelegatessss -= value; } }

	public static SetMessageBoxDelegate SetMessageBoxDelegatessss;
	public static event SetMessageBoxDelegate SetMessageBoxEvent { add { SetMessageBoxDelegatessss += value; } remove { SetMessageBoxDelegatessss -= value; } }

	public static ShowForceLoginPanelDelegate ShowForceLoginPanelDelegatessss;
	public static event ShowForceLoginPanelDelegate ShowForceLoginPanelEvent { add { ShowForceLoginPanelDelegatessss += value; } remove { ShowForceLoginPanelDelegatessss -= value; } }

	public static TipAddDelegate TipAddDelegatessss;
	public static event TipAddDelegate TipAddEvent { add { TipAddDelegatessss += value; } remove { TipAddDelegatessss -= value; } }

	public static SetHeroMainDataDelegate SetHeroMainDataDelegatessss;
	public static event SetHeroMainDataDelegate SetHeroMainDataEvent { add { SetHeroMainDataDelegatessss += value; } remove { SetHeroMainDataDelegatessss -= value; } }

	public static SetHeroMainRuneDataDelegate SetHeroMainRuneDataDelegatessss;
	public static event SetHeroMainRuneDataDelegate SetHeroMainRuneDataEvent { add { SetHeroMainRuneDataDelegatessss += value; } remove { SetHeroMainRuneDataDelegatessss -= value; } }

	public static SetHeroSkillDataDelegate SetHeroSkillDataDelegatessss;
	public static event SetHeroSkillDataDelegate SetHeroSkillDataEvent { add { SetHeroSkillDataDelegatessss += value; } remove { SetHeroSkillDataDelegatessss -= value; } }

	public static ResetPinchCameraDelegate ResetPinchCameraDelegatessss;
	public static event ResetPinchCameraDelegate ResetPinchCameraEvent { add { ResetPinchCameraDelegatessss += value; } remove { ResetPinchCameraDelegatessss -= value; } }

	public static SetRandomCardDelegate SetRandomCardDelegatessss;
	public static event SetRandomCardDelegate SetRandomCardEvent { add { SetRandomCardDelegatessss += value; } remove { SetRandomCardDelegatessss -= value; } }

	public static SetWinnerDelegate SetWinnerDelegatessss;
	public static event SetWinnerDelegate SetWinnerEvent { add { SetWinnerDelegatessss += value; } remove { SetWinnerDelegatessss -= value; } }

	public static SetWinHeroBgDelegate SetWinHeroBgDelegatessss;
	public static event SetWinHeroBgDelegate SetWinHeroBgEvent { add { SetWinHeroBgDelegatessss += value; } remove { SetWinHeroBgDelegatessss -= value; } }

	/// <summary>
	/// The three RetComplexChipInfo events (Begin, per-item, End) are separate lists. Subscribers
	/// see them in whatever order the caller invokes the methods, because this class keeps no state
	/// linking them.
	/// </summary>
	public static RetComplexChipInfoBeginDelegate RetComplexChipInfoBeginDelegatessss;
	public static event RetComplexChipInfoBeginDelegate RetComplexChipInfoBeginEvent { add { RetComplexChipInfoBeginDelegatessss += value; } remove { RetComplexChipInfoBeginDelegatessss -= value; } }

	public static RetComplexChipInfoDelegate RetComplexChipInfoDelegatessss;
	public static event RetComplexChipInfoDelegate RetComplexChipInfoEvent { add { RetComplexChipInfoDelegatessss += value; } remove { RetComplexChipInfoDelegatessss -= value; } }

	public static RetComplexChipInfoEndDelegate RetComplexChipInfoEndDelegatessss;
	public static event RetComplexChipInfoEndDelegate RetComplexChipInfoEndEvent { add { RetComplexChipInfoEndDelegatessss += value; } remove { RetComplexChipInfoEndDelegatessss -= value; } }

	/// <summary>
	/// RetFbAwardItemBegin and RetFbAwardItem form a pair with no matching End event in this class.
	/// </summary>
	public static RetFbAwardItemBeginDelegate RetFbAwardItemBeginDelegatessss;
	public static event RetFbAwardItemBeginDelegate RetFbAwardItemBeginEvent { add { RetFbAwardItemBeginDelegatessss += value; } remove { RetFbAwardItemBeginDelegatessss -= value; } }

	public static RetFbAwardItemDelegate RetFbAwardItemDelegatessss;
	public static event RetFbAwardItemDelegate RetFbAwardItemEvent { add { RetFbAwardItemDelegatessss += value; } remove { RetFbAwardItemDelegatessss -= value; } }
	
	public static RetEquipInlayResDelegate RetEquipInlayResDelegatessss;
	public static event RetEquipInlayResDelegate RetEquipInlayResEvent { add { RetEquipInlayResDelegatessss += value; } remove { RetEquipInlayResDelegatessss -= value; } }

	public static RetEquipComplexResDelegate RetEquipComplexResDelegatessss;
	public static event RetEquipComplexResDelegate RetEquipComplexResEvent { add { RetEquipComplexResDelegatessss += value; } remove { RetEquipComplexResDelegatessss -= value; } }

	public static SetEnchactHeroListDelegate SetEnchactHeroListDelegatessss;
	public static event SetEnchactHeroListDelegate SetEnchactHeroListEvent { add { SetEnchactHeroListDelegatessss += value; } remove { SetEnchactHeroListDelegatessss -= value; } }

	/// <summary>
	/// SetEnchantEquip raises this event, so the method name does not match the field or event
	/// name.
	/// </summary>
	public static SetEnchactHeroEquipDelegate SetEnchactHeroEquipDelegatessss;
	public static event SetEnchactHeroEquipDelegate SetEnchactHeroEquipEvent { add { SetEnchactHeroEquipDelegatessss += value; } remove { SetEnchactHeroEquipDelegatessss -= value; } }

	public static BerserkBuffBeginDelegate BerserkBuffBeginDelegatessss;
	public static event BerserkBuffBeginDelegate BerserkBuffBeginEvent { add { BerserkBuffBeginDelegatessss += value; } remove { BerserkBuffBeginDelegatessss -= value; } }

	public static BerserkBuffEndDelegate BerserkBuffEndDelegatessss;
	public static event BerserkBuffEndDelegate BerserkBuffEndEvent { add { BerserkBuffEndDelegatessss += value; } remove { BerserkBuffEndDelegatessss -= value; } }

	public static SetMoraleValueDelegate SetMoraleValueDelegatessss;
	public static event SetMoraleValueDelegate SetMoraleValueEvent { add { SetMoraleValueDelegatessss += value; } remove { SetMoraleValueDelegatessss -= value; } }

	public static SetMoraleActiveDelegate SetMoraleActiveDelegatessss;
	public static event SetMoraleActiveDelegate SetMoraleActiveEvent { add { SetMoraleActiveDelegatessss += value; } remove { SetMoraleActiveDelegatessss -= value; } }

	public static ShowAdvancePropertyDelegate ShowAdvancePropertyDelegatessss;
	public static event ShowAdvancePropertyDelegate ShowAdvancePropertyEvent { add { ShowAdvancePropertyDelegatessss += value; } remove { ShowAdvancePropertyDelegatessss -= value; } }

	public static ShowAddExpHeroListDelegate ShowAddExpHeroListDelegatessss;
	public static event ShowAddExpHeroListDelegate ShowAddExpHeroListEvent { add { ShowAddExpHeroListDelegatessss += value; } remove { ShowAddExpHeroListDelegatessss -= value; } }

	public static CollectGuideDelegate CollectGuideDelegatessss;
	public static event CollectGuideDelegate CollectGuideEvent { add { CollectGuideDelegatessss += value; } remove { CollectGuideDelegatessss -= value; } }

	public static InitArmsBtnPanelDelegate InitArmsBtnPanelDelegatessss;
	public static event InitArmsBtnPanelDelegate InitArmsBtnPanelEvent { add { InitArmsBtnPanelDelegatessss += value; } remove { InitArmsBtnPanelDelegatessss -= value; } }

	public static UpDateHeroExpDelegate UpDateHeroExpDelegatessss;
	public static event UpDateHeroExpDelegate UpDateHeroExpEvent { add { UpDateHeroExpDelegatessss += value; } remove { UpDateHeroExpDelegatessss -= value; } }

	public static SetToolsCameraAliveDelegate SetToolsCameraAliveDelegatessss;
	public static event SetToolsCameraAliveDelegate SetToolsCameraAliveEvent { add { SetToolsCameraAliveDelegatessss += value; } remove { SetToolsCameraAliveDelegatessss -= value; } }

	public static CanUpdateHeroMainDataDelegate CanUpdateHeroMainDataDelegatessss;
	public static event CanUpdateHeroMainDataDelegate CanUpdateHeroMainDataEvent { add { CanUpdateHeroMainDataDelegatessss += value; } remove { CanUpdateHeroMainDataDelegatessss -= value; } }

	public static UpdateHeroDataDelegate UpdateHeroDataDelegatessss;
	public static event UpdateHeroDataDelegate UpdateHeroDataEvent { add { UpdateHeroDataDelegatessss += value; } remove { UpdateHeroDataDelegatessss -= value; } }

	public static SetShowSceneDelegate SetShowSceneDelegatessss;

	public static CreateFightPromptDelegate CreateFightPromptDelegatessss;
	public static event CreateFightPromptDelegate CreateFightPromptEvent { add { CreateFightPromptDelegatessss += value; } remove { CreateFightPromptDelegatessss -= value; } }

	public static DrawCardDisconnectionDelegate DrawCardDisconnectionDelegatessss;
	public static event DrawCardDisconnectionDelegate DrawCardDisconnectionEvent { add { DrawCardDisconnectionDelegatessss += value; } remove { DrawCardDisconnectionDelegatessss -= value; } }

	public static RaceDisconnectionDelegate RaceDisconnectionDelegatessss;
	public static event RaceDisconnectionDelegate RaceDisconnectionEvent { add { RaceDisconnectionDelegatessss += value; } remove { RaceDisconnectionDelegatessss -= value; } }

	/// <summary>
	/// NextWaveSoldiers raises this event, not a method named CreateNextWaveSoldiers.
	/// </summary>
	public static CreateNextWaveSoldiersDelegate CreateNextWaveSoldiersDelegatessss;
	public static event CreateNextWaveSoldiersDelegate CreateNextWaveSoldiersEvent { add { CreateNextWaveSoldiersDelegatessss += value; } remove { CreateNextWaveSoldiersDelegatessss -= value; } }
	
	/// <summary>
	/// HideNextWaveBtn raises this event.
	/// </summary>
	public static CreateHideNextWaveBtnDelegate CreateHideNextWaveBtnDelegatessss;
	public static event CreateHideNextWaveBtnDelegate CreateHideNextWaveBtnEvent { add { CreateHideNextWaveBtnDelegatessss += value; } remove { CreateHideNextWaveBtnDelegatessss -= value; } }

	public static SetBombActiveDelegate SetBombActiveDelegatessss;
	public static event SetBombActiveDelegate SetBombActiveEvent { add { SetBombActiveDelegatessss += value; } remove { SetBombActiveDelegatessss -= value; } }

	public static SetLightMoveDelegate SetLightMoveDelegatessss;
	public static event SetLightMoveDelegate SetLightMoveEvent { add { SetLightMoveDelegatessss += value; } remove { SetLightMoveDelegatessss -= value; } }

	public static CreateProtectGuardDelegate CreateProtectGuardDelegatessss;
	public static event CreateProtectGuardDelegate CreateProtectGuardEvent { add { CreateProtectGuardDelegatessss += value; } remove { CreateProtectGuardDelegatessss -= value; } }

	/// <summary>
	/// MainlineLoaded raises this event. Like the other parameterless events, it carries nothing
	/// but the fact that the call happened.
	/// </summary>
	public static MainlineLoadedDelegate MainlineLoadedDelegatessss;
	public static event MainlineLoadedDelegate MainlineLoadedEvent { add { MainlineLoadedDelegatessss += value; } remove { MainlineLoadedDelegatessss -= value; } }

	public static ShakeCameraDelegate ShakeCameraDelegatessss;
	public static event ShakeCameraDelegate ShakeCameraEvent { add { ShakeCameraDelegatessss += value; } remove { ShakeCameraDelegatessss -= value; } }

	public static SetCameraOldMaxGearDelegate SetCameraOldMaxGearDelegatessss;
	public static event SetCameraOldMaxGearDelegate SetCameraOldMaxGearEvent { add { SetCameraOldMaxGearDelegatessss += value; } remove { SetCameraOldMaxGearDelegatessss -= value; } }

	public static SetCameraCurGearDelegate SetCameraCurGearDelegatessss;
	public static event SetCameraCurGearDelegate SetCameraCurGearEvent { add { SetCameraCurGearDelegatessss += value; } remove { SetCameraCurGearDelegatessss -= value; } }

	public static ClearAllCDDelegate ClearAllCDDelegatessss;
	public static event ClearAllCDDelegate ClearAllCDEvent { add { ClearAllCDDelegatessss += value; } remove { ClearAllCDDelegatessss -= value; } }

	public static ClearSoldierCDDelegate ClearSoldierCDDelegatessss;
	public static event ClearSoldierCDDelegate ClearSoldierCDEvent { add { ClearSoldierCDDelegatessss += value; } remove { ClearSoldierCDDelegatessss -= value; } }

	public static CreateMainLineWireFrameDelegate CreateMainLineWireFrameDelegatessss;
	public static event CreateMainLineWireFrameDelegate CreateMainLineWireFrameEvent { add { CreateMainLineWireFrameDelegatessss += value; } remove { CreateMainLineWireFrameDelegatessss -= value; } }
	
	public static CreateSelectLevelWireFrameDelegate CreateSelectLevelWireFrameDelegatessss;
	public static event CreateSelectLevelWireFrameDelegate CreateSelectLevelWireFrameEvent { add { CreateSelectLevelWireFrameDelegatessss += value; } remove { CreateSelectLevelWireFrameDelegatessss -= value; } }

	public static GotoSalvagelWireFrameDelegate GotoSalvagelWireFrameDelegatessss;
	public static event GotoSalvagelWireFrameDelegate GotoSalvagelWireFrameEvent { add { GotoSalvagelWireFrameDelegatessss += value; } remove { GotoSalvagelWireFrameDelegatessss -= value; } }

	public static CaptainWireFrameDelegate CaptainWireFrameDelegatessss;
	public static event CaptainWireFrameDelegate CaptainWireFrameEvent { add { CaptainWireFrameDelegatessss += value; } remove { CaptainWireFrameDelegatessss -= value; } }

	public static CreateFirstLevelWireFrameDelegate CreateFirstLevelWireFrameDelegatessss;
	public static event CreateFirstLevelWireFrameDelegate CreateFirstLevelWireFrameEvent { add { CreateFirstLevelWireFrameDelegatessss += value; } remove { CreateFirstLevelWireFrameDelegatessss -= value; } }

	public static CameraAutoMoveDelegate CameraAutoMoveDelegatessss;
	public static event CameraAutoMoveDelegate CameraAutoMoveEvent { add { CameraAutoMoveDelegatessss += value; } remove { CameraAutoMoveDelegatessss -= value; } }
	
	public static SelectGuideHeroDelegate SelectGuideHeroDelegatessss;
	public static event SelectGuideHeroDelegate SelectGuideHeroEvent { add { SelectGuideHeroDelegatessss += value; } remove { SelectGuideHeroDelegatessss -= value; } }

	public static CreateEquipeWireFrameDelegate CreateEquipeWireFrameDelegatessss;
	public static event CreateEquipeWireFrameDelegate CreateEquipeWireFrameEvent { add { CreateEquipeWireFrameDelegatessss += value; } remove { CreateEquipeWireFrameDelegatessss -= value; } }
	
	public static LoadingSelectLevelSceneDelegate LoadingSelectLevelSceneDelegatessss;
	public static event LoadingSelectLevelSceneDelegate LoadingSelectLevelSceneEvent { add { LoadingSelectLevelSceneDelegatessss += value; } remove { LoadingSelectLevelSceneDelegatessss -= value; } }

	public static CreateCloseHeroMainWireFrameDelegate CreateCloseHeroMainWireFrameDelegatessss;
	public static event CreateCloseHeroMainWireFrameDelegate CreateCloseHeroMainWireFrameEvent { add { CreateCloseHeroMainWireFrameDelegatessss += value; } remove { CreateCloseHeroMainWireFrameDelegatessss -= value; } }

	public static CreateAdvanceWireFrameDelegate CreateAdvanceWireFrameDelegatessss;
	public static event CreateAdvanceWireFrameDelegate CreateAdvanceWireFrameEvent { add { CreateAdvanceWireFrameDelegatessss += value; } remove { CreateAdvanceWireFrameDelegatessss -= value; } }

	public static CanEnterPVPDelegate CanEnterPVPDelegatessss;
	public static event CanEnterPVPDelegate CanEnterPVPEvent { add { CanEnterPVPDelegatessss += value; } remove { CanEnterPVPDelegatessss -= value; } }

	public static InitLoadingMsgDelegate InitLoadingMsgDelegatessss;
	public static event InitLoadingMsgDelegate InitLoadingMsgEvent { add { InitLoadingMsgDelegatessss += value; } remove { InitLoadingMsgDelegatessss -= value; } }

	public static SetPVPCheckPanelDelegate SetPVPCheckPanelDelegatessss;
	public static event SetPVPCheckPanelDelegate SetPVPCheckPanelEvent { add { SetPVPCheckPanelDelegatessss += value; } remove { SetPVPCheckPanelDelegatessss -= value; } }

	public static SetBlackShowDelegate SetBlackShowDelegatessss;
	public static event SetBlackShowDelegate SetBlackShowEvent { add { SetBlackShowDelegatessss += value; } remove { SetBlackShowDelegatessss -= value; } }

	public static UpdateCountDownIconPosDelegate UpdateCountDownIconPosDelegatessss;
	public static event UpdateCountDownIconPosDelegate UpdateCountDownIconPosEvent { add { UpdateCountDownIconPosDelegatessss += value; } remove { UpdateCountDownIconPosDelegatessss -= value; } }

	public static CreateCountDownIconDelegate CreateCountDownIconDelegatessss;
	public static event CreateCountDownIconDelegate CreateCountDownIconEvent { add { CreateCountDownIconDelegatessss += value; } remove { CreateCountDownIconDelegatessss -= value; } }

	public static DestroyCountdownIconDelegate DestroyCountdownIconDelegatessss;
	public static event DestroyCountdownIconDelegate DestroyCountdownIconEvent { add { DestroyCountdownIconDelegatessss += value; } remove { DestroyCountdownIconDelegatessss -= value; } }

	/// <summary>
	/// Unlike the other fields, this one has no Delegatessss suffix. SetHeroSummonItemActive is the
	/// method that invokes it.
	/// </summary>
	public static SetHeroSummonItemActiveDelegate SetHeroSummonItemActivessss;
	public static event SetHeroSummonItemActiveDelegate SetHeroSummonItemActiveEvent { add { SetHeroSummonItemActivessss += value; } remove { SetHeroSummonItemActivessss -= value; } }

	/// <summary>
	/// Registration happens in Awake, so it runs once per instance before that instance's Start.
	/// </summary>
	void Awake()
	{
        // Plain assignment: the reference registered most recently is the only one the logic side
        // holds.
        I_Unity2Dll.f_Dll2Unity = this;
	}
	
	/// <summary>
	/// The same shape repeats in every forwarding method below. Read the static field, and invoke
	/// it only when at least one handler is attached; with none, the call is dropped. If a handler
	/// throws, the handlers after it do not run and the exception travels back to the logic-side
	/// caller.
	/// </summary>
	public void SetPlayerFortHP(float fCurHP, float fMaxHP)
	{	
		if (SetPlayerFortHPDelegatessss != null)
		{
			SetPlayerFortHPDelegatessss(fCurHP, fMaxHP);
		}
	}

	/// <summary>
	/// The three ints go to the handlers unchanged and in order; nothing here checks uCurMP against
	/// uMaxMP.
	/// </summary>
	public void SetPlayerFortMP(int uCurMP, int uMaxMP, int uUpgradeConMP)
	{	
		if (SetPlayerFortMPDelegatessss != null)
		{
			SetPlayerFortMPDelegatessss(uCurMP, uMaxMP, uUpgradeConMP);
		}
	}
	
	public void SetEnemyFortHP(float fCurHP, float fMaxHP)
	{	
		if (SetEnemyFortHPDelegatessss != null)
		{
			SetEnemyFortHPDelegatessss(fCurHP, fMaxHP);
		}
	}
	
	/// <summary>
	/// One event serves both sides. bPlayer is passed through unchanged so subscribers can branch
	/// on it.
	/// </summary>
	public void SetCurMaigcValue(bool bPlayer, int uCurMP, int uMaxMP)
	{	
		if (SetCurMaigcValueDelegatessss != null)
		{
			SetCurMaigcValueDelegatessss(bPlayer, uCurMP, uMaxMP);
		}
	}
	
	/// <summary>
	/// The four arguments reach the handlers in declaration order. uPopulation is not clamped
	/// against uMaxPopulation here, and bIsMaxGatherNum is not derived from the two counts; it
	/// arrives as given.
	/// </summary>
	public void SetPopulation(bool bIsPlayer, 
					int uPopulation,
					bool bIsMaxGatherNum,
					int uMaxPopulation)
	{	
		if (SetPopulationDelegatessss != null)
		{
			SetPopulationDelegatessss(bIsPlayer, uPopulation, bIsMaxGatherNum, uMaxPopulation);
		}
	}
	
	/// <summary>
	/// Forwards a single count. Zero or negative values are passed on unchanged.
	/// </summary>
	public void SetObjCount(int uCount)
	{	
		if (SetObjCountDelegatessss != null)
		{
			SetObjCountDelegatessss(uCount);
		}
	}

	public void RefreshFortLevel(int uCurLevel, int uMaxLevel)
	{
		if (RefreshFortLevelDelegatessss != null)
		{
			RefreshFortLevelDelegatessss(uCurLevel,uMaxLevel);
		}
	}

	public void SetUpConsumeValue(int uConsumeMP)
	{
		if (SetUpConsumeValueDelegatessss != null)
		{
			SetUpConsumeValueDelegatessss(uConsumeMP);
		}
	}

	/// <summary>
	/// OnPreLoadLevel and OnBattleStart are bare signals with no arguments. Any state their
	/// subscribers need must come from other calls.
	/// </summary>
	public void OnPreLoadLevel()
	{
		if (OnPreLoadLevelDelegatessss != null)
		{
			OnPreLoadLevelDelegatessss();
		}
	}

	public void OnBattleStart()
	{
		if (OnBattleStartDelegatessss != null)
		{
			OnBattleStartDelegatessss();
		}
	}
	
	/// <summary>
	/// The optional arguments take this method's defaults at the caller. All nine values are then
	/// passed explicitly to the delegate, so the defaults declared on CreateHpBarDelegate never
	/// take effect on this path. For example, CreateHpBar(7, pos, false, false, "x") sends
	/// bIsPlayer false, bIsSoldier false, sType "" and fBarScale 1.0 to every handler.
	/// </summary>
	public void CreateHpBar(int uEntityId, 
							Vector3 titlePos, 
							bool bIsPlayerFort, 
							bool bIsBerserkBuff,
							string sHeroName, 
						    bool bIsPlayer = false, 
							bool bIsSoldier = false, 
							string sType = "",
							float fBarScale = 1.0f)
	{
		if (CreateHpBarDelegatessss != null)
		{
			CreateHpBarDelegatessss(uEntityId, titlePos, bIsPlayerFort, bIsBerserkBuff, sHeroName, bIsPlayer, bIsSoldier, sType, fBarScale);
		}
	}
	
	/// <summary>
	/// Only the entity id goes out. This class keeps no record of which ids have bars, so an
	/// unknown id is the handler's concern.
	/// </summary>
	public void SufferShowHpBar(int uEntityId)
	{		
		if (SufferShowHpBarDelegatessss != null)
		{
			SufferShowHpBarDelegatessss(uEntityId);
		}
	}

	/// <summary>
	/// As in CreateHpBar, bIsMonsterLevel defaults to true at the caller and is always forwarded
	/// explicitly.
	/// </summary>
	public void CreateMonsterHpBar(int uEntityId, Vector3 Pos , int uHPlevel, bool bIsMonsterLevel = true)
	{		
		if (CreateMonsterHpBarDelegatessss != null)
		{
			CreateMonsterHpBarDelegatessss(uEntityId, Pos , uHPlevel, bIsMonsterLevel);
		}
	}
	
	/// <summary>
	/// A zero fMaxHP is forwarded as is; any current-to-max ratio is computed by the handler, not
	/// here. bIsEnemyFort defaults to false when the caller omits it.
	/// </summary>
	public void SetHpValue(int uEntityId, float fCurHP, float fMaxHP, bool bIsPlayerFort, bool bIsEnemyFort = false)
	{	
		if (SetHpValueDelegatessss != null)
		{
			SetHpValueDelegatessss(uEntityId, fCurHP, fMaxHP, bIsPlayerFort, bIsEnemyFort);
		}
	}
		
	/// <summary>
	/// Monster bars are keyed by entity id like ordinary ones, but they get their own event, so a
	/// SetHpValue subscriber never sees these calls.
	/// </summary>
	public void SetMonsterHpValue(int uEntityId, float fCurLevelHP, float fCurLevelMaxHP, int uCurLevel)
	{	
		if (SetMonsterHpValueDelegatessss != null)
		{
			SetMonsterHpValueDelegatessss(uEntityId, fCurLevelHP, fCurLevelMaxHP, uCurLevel);
		}
	}

	/// <summary>
	/// bIsGuide defaults to false and is forwarded with the other four values in the same order.
	/// </summary>
	public void SetRecoverMP(int uEntityId, int uRecoverMP, bool bIsPlayer, int uPreSecondRecover, bool bIsGuide = false)
	{
		if (SetRecoverMPDelegatessss != null)
		{
			SetRecoverMPDelegatessss(uEntityId, uRecoverMP, bIsPlayer, uPreSecondRecover, bIsGuide);
		}
	}	
	
	/// <summary>
	/// bIsWin is forwarded as given. This path does not touch the PVP history that SetPVPEvent
	/// keeps.
	/// </summary>
	public void BattleOver(bool bIsWin)
	{		
		if (BattleOverDelegatessss != null)
		{
			BattleOverDelegatessss(bIsWin);
		}
	}	
	
	public void OnDie()
	{			
		if (OnDieDelegatessss != null)
		{
			OnDieDelegatessss();
		}
	}
	
	/// <summary>
	/// The id is the same key used by CreateHpBar and SetHpValue. This class keeps no map of bars,
	/// so matching ids across calls is left to the subscribers.
	/// </summary>
	public void DestroyHpBar(int uEntityId)
	{		
		if (DestroyHpBarDelegatessss != null)
		{
			DestroyHpBarDelegatessss(uEntityId);
		}
	}
	
	/// <summary>
	/// Pairs an entity id with a count; both are forwarded unchanged.
	/// </summary>
	public void SetCollectCount(int uEntityId, int uCollectCount)
	{		
		if (SetCollectCountDelegatessss != null)
		{
			SetCollectCountDelegatessss(uEntityId, uCollectCount);
		}
	}
	
	/// <summary>
	/// The string and both level numbers go out as received; an empty or null sDesc is not
	/// filtered.
	/// </summary>
	public void SetMapDesc(string sDesc, int uCurLevel, int uAllLevel)
	{		
		if (SetMapDescDelegatessss != null)
		{
			SetMapDescDelegatessss(sDesc, uCurLevel, uAllLevel);
		}
	}
	
	/// <summary>
	/// Called with a new position for the bar tied to uEntityId. The Vector3 is a struct, so each
	/// handler receives its own copy.
	/// </summary>
	public void UpdateSliderPos(int uEntityId, Vector3 pos)
	{		
		if (UpdateSliderPosDelegatessss != null)
		{
			UpdateSliderPosDelegatessss(uEntityId, pos);
		}
	}

	public void ShowAutoFightBtn()
	{		
		if (ShowAutoFightBtnDelegatessss != null)
		{
			ShowAutoFightBtnDelegatessss();
		}
	}

	/// <summary>
	/// A bare signal; any list of soldiers the handlers act on is not passed along with it.
	/// </summary>
	public void EnemyAutoRefreshSoliders()
	{		
		if (EnemyAutoRefreshSolidersDelegatessss != null)
		{
			EnemyAutoRefreshSolidersDelegatessss();
		}
	}

	/// <summary>
	/// AutoCheckPlayerProgress and AutoCheckEnemyProgress have identical signatures but separate
	/// events, so a handler attached to one never receives the other side's updates.
	/// </summary>
	public void AutoCheckPlayerProgress(float fRate, int uIndex, bool bCanAddSoldier)
	{		
		if (AutoCheckPlayerProgressDelegatessss != null)
		{
			AutoCheckPlayerProgressDelegatessss(fRate, uIndex, bCanAddSoldier);
		}
	}

	public void AutoCheckEnemyProgress(float fRate, int uIndex, bool bCanAddSoldier)
	{		
		if (AutoCheckEnemyProgressDelegatessss != null)
		{
			AutoCheckEnemyProgressDelegatessss(fRate, uIndex, bCanAddSoldier);
		}
	}
	
	/// <summary>
	/// The player variant identifies the unit by a name string, while ClickEnemyArmsBtn uses an
	/// integer index. Both still carry bIsPlayer as their first argument.
	/// </summary>
	public void ClickPlayerArmsBtn(bool bIsPlayer, string sSoliderName)
	{
		if (ClickPlayerArmsBtnDelegatessss != null)
		{
			ClickPlayerArmsBtnDelegatessss(bIsPlayer, sSoliderName);
		}
	}
	
	public void ClickEnemyArmsBtn(bool bIsPlayer, int index)
	{
		if (ClickEnemyArmsBtnDelegatessss != null)
		{
			ClickEnemyArmsBtnDelegatessss(bIsPlayer, index);
		}
	}

	/// <summary>
	/// Fourteen values are forwarded by position. The delegate type names some of them differently
	/// (m_sPeopleName, m_fShowTime, m_uPicPos, m_bShowSkipBtn), but only order matters, so
	/// reordering arguments here or in the type silently swaps values.
	/// </summary>
	public void SetCommunication(string sTalkIndex, string sPeopleImgStyle, string sPeopleImg, string sDialogStyle, string sTalkDes, string sPeopleName, float fShowTime, int uPicPos, bool bShowSkipBtn, bool bShowCard, bool bBirthSerial, bool bDieSerial, bool bShowWireFrame, bool bPlayDieAni)
	{
		if (SetCommunicationDelegatessss != null)
		{
			SetCommunicationDelegatessss(sTalkIndex, sPeopleImgStyle, sPeopleImg, sDialogStyle, sTalkDes, sPeopleName, fShowTime, uPicPos, bShowSkipBtn, bShowCard, bBirthSerial, bDieSerial, bShowWireFrame, bPlayDieAni);
		}
	}

	public void DoMagicZoom()
	{
		if (DoMagicZoomDelegatessss != null)
		{
			DoMagicZoomDelegatessss();
		}
	}

	public void ShowTaskGoal()
	{
		if (ShowTaskGoalDelegatessss != null)
		{
			ShowTaskGoalDelegatessss();
		}
	}

	/// <summary>
	/// ReturnFinishLevel and ReturnFinishAntiLevel share a signature but raise different events,
	/// letting subscribers treat the two kinds of level separately.
	/// </summary>
	public void ReturnFinishLevel(string sFinishCustomsPass, int uCurChapter, int uLevelCount)
	{
		if (ReturnFinishLevelDelegatessss != null)
		{
			ReturnFinishLevelDelegatessss(sFinishCustomsPass, uCurChapter, uLevelCount);
		}
	}

	public void ReturnFinishAntiLevel(string sFinishCustomsPass, int uCurChapter, int uLevelCount)
	{
		if (ReturnFinishAntiLevelDelegatessss != null)
		{
			ReturnFinishAntiLevelDelegatessss(sFinishCustomsPass, uCurChapter, uLevelCount);
		}
	}

	/// <summary>
	/// Current and maximum power are forwarded without checking that the current value stays within
	/// the maximum.
	/// </summary>
	public void RefreshBatteryPower(int curPower, int maxPower)
	{
		if (RefreshBatteryPowerDelegatessss != null)
		{
			RefreshBatteryPowerDelegatessss(curPower, maxPower);
		}
	}

	/// <summary>
	/// bIsClose comes first and sMessage second. The message is forwarded even when bIsClose is
	/// true, and what to do with it is left to the handler.
	/// </summary>
	public void SetConnectingPanel(bool bIsClose, string sMessage)
	{
		if (SetConnectingPanelDelegatessss != null)
		{
			SetConnectingPanelDelegatessss(bIsClose, sMessage);
		}
	}

	/// <summary>
	/// A null or empty sMessage is passed on unchanged.
	/// </summary>
	public void SetMessageBox(string sMessage)
	{
		if (SetMessageBoxDelegatessss != null)
		{
			SetMessageBoxDelegatessss(sMessage);
		}
	}

	public void ShowForceLoginPanel()
	{
		if (ShowForceLoginPanelDelegatessss != null)
		{
			ShowForceLoginPanelDelegatessss();
		}
	}

	public void TipAdd()
	{
		if (TipAddDelegatessss != null)
		{
			TipAddDelegatessss();
		}
	}

	public void SetBatteryActive(bool bIsActive)
	{
		if (SetBatteryActiveDelegatessss != null)
		{
			SetBatteryActiveDelegatessss(bIsActive);
		}
	}	

    /// <summary>
    /// The four arrays are passed by reference, so handlers see the caller's own arrays. Nothing
    /// here checks that their lengths match.
    /// </summary>
    public void SetHeroSkillData(string sHeroName, string[] arrSkillName, string[] arrSkillImg, string[] arrSkillDescription, bool[] arrSkillState)
	{
		if (SetHeroSkillDataDelegatessss != null)
		{
			SetHeroSkillDataDelegatessss(sHeroName, arrSkillName, arrSkillImg, arrSkillDescription, arrSkillState);
		}
	}

	/// <summary>
	/// The dictionaries and the list are references to the caller's objects. If a handler changes
	/// them, the logic side sees the change, and the reverse also holds.
	/// </summary>
	public void SetHeroMainData(string sHeroRealName, Dictionary<int,string> dicEguipImgId, Dictionary<int,string> dicEquipLabel, Dictionary<int,string> dicEquipStage, int uStoneNum, int uMaxStoneNum, List<string> sunmmonHeroList)
	{
		if (SetHeroMainDataDelegatessss != null)
		{
			SetHeroMainDataDelegatessss(sHeroRealName, dicEguipImgId, dicEquipLabel, dicEquipStage, uStoneNum, uMaxStoneNum, sunmmonHeroList);
		}
	}

    /// <summary>
    /// The argument order is flipped compared with SetHeroMainData: the dictionary comes first and
    /// the hero name second.
    /// </summary>
    public void SetHeroMainRuneData(Dictionary<int, int> dictRuneState, string sHeroRealName)
    {
		if (SetHeroMainRuneDataDelegatessss != null)
		{
			SetHeroMainRuneDataDelegatessss(dictRuneState, sHeroRealName);
		}
    }

	public void ResetPinchCamera()
	{
		if (ResetPinchCameraDelegatessss != null)
		{
			ResetPinchCameraDelegatessss();
		}
	}	

	/// <summary>
	/// Instead of raising an event, this writes straight into the component on go. go must carry
	/// SCR_HeroListUnSummonItem: with no null check, a missing component makes the next line throw
	/// NullReferenceException.
	/// </summary>
	public void SetHeroListUnSummonItemMsg(GameObject go, string sHeroName, string sHeroDisName, string sImgId,int uStone, int uNeedStone)
	{
		SCR_HeroListUnSummonItem script = go.GetComponent<SCR_HeroListUnSummonItem>();
		script.ShowItem(sHeroName, sHeroDisName, sImgId, uStone, uNeedStone);
	}

	/// <summary>
	/// Same direct approach as the unsummoned variant, with the same rule: go must carry
	/// SCR_HeroListSummonItem. The dictionary is handed over by reference.
	/// </summary>
	public void SetHeroListSummonItemMsg(GameObject go, string sHeroName, string sHeroDisName, string sImgId, int uStarLevel, int uLevel, string sStageImgId, Dictionary<int,string> dicEguipItemName, string sHeroQuality)
	{
		SCR_HeroListSummonItem script = go.GetComponent<SCR_HeroListSummonItem>();
		script.ShowItem(sHeroName, sHeroDisName, sImgId, uStarLevel, uLevel, sStageImgId, dicEguipItemName, sHeroQuality);
	}

	/// <summary>
	/// Opens a three-step fill: BeginAddShowHeroList clears the list, AddShowHeroList is called
	/// once per item, and EndAddShowHeroList finishes. GetComponentInChildren searches go and then
	/// its descendants, and the method returns quietly if none has the script. An index of -1 means
	/// no guide. For example, index 2 clears the list and then calls SetGuide(2).
	/// </summary>
	public void BeginAddShowHeroList(GameObject go, int index = -1)
	{
		SCR_HeroListScroll script = go.GetComponentInChildren<SCR_HeroListScroll>();
		if (script == null)
		{
			return;
		}

		script.ClearHeroList();
		if (index != -1)
		{
			script.SetGuide(index);
		}
	}

	/// <summary>
	/// The scroll script is read from the item's grandparent, so each item must sit exactly two
	/// levels below the object carrying SCR_HeroListScroll (scroll, then container, then item). A
	/// shallower item, or a missing script, throws.
	/// </summary>
	public void AddShowHeroList(GameObject go)
	{
		SCR_HeroListScroll script = go.transform.parent.parent.GetComponent<SCR_HeroListScroll>();
		script.AddHeroList(go);
	}

	/// <summary>
	/// Uses the same lookup as BeginAddShowHeroList and the same quiet return when nothing is
	/// found. The first argument to EndAddHeroList is always 0; only uCount varies.
	/// </summary>
	public void EndAddShowHeroList(GameObject go, int uCount)
	{
		SCR_HeroListScroll script = go.GetComponentInChildren<SCR_HeroListScroll>();
		if (script == null)
		{
			return;
		}
		
		script.EndAddHeroList(0, uCount);
	}

    /// <summary>
    /// The item is filled first, then registered at uIndex with the nearest SCR_BagScrollView found
    /// on go or any of its ancestors. With no such script above it, the item is still shown but not
    /// registered.
    /// </summary>
    public void SetBagListItemMsg(GameObject go, int uIndex, string sItemName, int uItemNum, int uItemType)
    {
        SCR_BagListItem script = go.GetComponent<SCR_BagListItem>();
        script.ShowBagItem(go, sItemName, uItemNum, uItemType);
        SCR_BagScrollView script1 = go.GetComponentInParent<SCR_BagScrollView>();
        if (script1 != null)
        {
            script1.AddBagItem(uIndex, script);
        }
    }

    /// <summary>
    /// Only the direct parent is checked for a UIGrid. Reposition runs after every single item, so
    /// adding n runes lays the grid out n times.
    /// </summary>
    public void SetRuneListItemMsg(GameObject go, string sItemName, int uItemNum, int uItemType)
    {
        SCR_ShowRuneListItem script = go.GetComponent<SCR_ShowRuneListItem>();
        script.ShowRuneItem(sItemName, uItemNum, uItemType);
        UIGrid grid = go.transform.parent.gameObject.GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.Reposition();
        }
    }

	/// <summary>
	/// All three values are forwarded unchanged; sNeedLoadItem is not parsed here.
	/// </summary>
	public void SetRandomCard(string sNeedLoadItem, int uCount, int uGive)
	{
		if (SetRandomCardDelegatessss != null)
		{
			SetRandomCardDelegatessss(sNeedLoadItem, uCount, uGive);
		}
	}

	/// <summary>
	/// uWinnerIndex is passed through as given; it is not checked against any range here.
	/// </summary>
	public void SetWinner(int uWinnerIndex, bool bIsHeroStone)
	{
		if (SetWinnerDelegatessss != null)
		{
			SetWinnerDelegatessss(uWinnerIndex, bIsHeroStone);
		}
	}

	/// <summary>
	/// winHeroBg is a scene object reference handed to every handler. This method does not touch
	/// it.
	/// </summary>
	public void SetWinHeroBg(string sHeroName, string sHeroCard, GameObject winHeroBg)
	{
		if (SetWinHeroBgDelegatessss != null)
		{
			SetWinHeroBgDelegatessss(sHeroName, sHeroCard, winHeroBg);
		}
	}

    /// <summary>
    /// Writes directly into the SCR_ComplexDescWnd on obj, which must carry that component. arrDes
    /// is passed by reference.
    /// </summary>
    public void RetRuneWndInfo(GameObject obj, int uState, string sItemRealName, string sName, string[] arrDes, int uRuneCount, string sRuneDes)
    {
        SCR_ComplexDescWnd script = obj.GetComponent<SCR_ComplexDescWnd>();
        script.SetRuneWndInfo(uState, sItemRealName, sName, arrDes, uRuneCount, sRuneDes);
    }

	/// <summary>
	/// Marks the start of a batch of RetComplexChipInfo calls; nothing here counts or checks the
	/// items that follow.
	/// </summary>
	public void RetComplexChipInfoBegin()
    {
		if (RetComplexChipInfoBeginDelegatessss != null)
		{
			RetComplexChipInfoBeginDelegatessss();
		}
    }

	/// <summary>
	/// Raised once per chip item. Need and own counts are forwarded unchanged, so comparing them is
	/// left to the handler.
	/// </summary>
	public void RetComplexChipInfo(string sItemName, int uNeedCount, int uOwnCount)
    {
		if (RetComplexChipInfoDelegatessss != null)
		{
			RetComplexChipInfoDelegatessss(sItemName, uNeedCount, uOwnCount);
		}
    }

	/// <summary>
	/// Marks the end of the chip batch that RetComplexChipInfoBegin opened.
	/// </summary>
	public void RetComplexChipInfoEnd()
    {
		if (RetComplexChipInfoEndDelegatessss != null)
		{
			RetComplexChipInfoEndDelegatessss();
		}
    }

	/// <summary>
	/// Starts a batch of award items. This class declares no End counterpart, so subscribers cannot
	/// learn here when the batch is complete.
	/// </summary>
	public void RetFbAwardItemBegin()
	{
		if (RetFbAwardItemBeginDelegatessss != null)
		{
			RetFbAwardItemBeginDelegatessss();
		}
	}

	public void RetFbAwardItem(string sColorIconId, string sStageImgId, int uItemCount)
	{
		if (RetFbAwardItemDelegatessss != null)
		{
			RetFbAwardItemDelegatessss(sColorIconId, sStageImgId, uItemCount);
		}
	}
	
	/// <summary>
	/// RetEquipInlayRes and RetEquipComplexRes each forward a single success flag to their own
	/// separate event.
	/// </summary>
	public void RetEquipInlayRes(bool bIsSuc)
	{
		if (RetEquipInlayResDelegatessss != null)
		{
			RetEquipInlayResDelegatessss(bIsSuc);
		}
	}

	public void RetEquipComplexRes(bool bIsSuc)
	{
		if (RetEquipComplexResDelegatessss != null)
		{
			RetEquipComplexResDelegatessss(bIsSuc);
		}
	}

	/// <summary>
	/// Unlike the other direct-component methods, this one tolerates a missing SCR_ComplexWayItem
	/// and then does nothing.
	/// </summary>
	public void RetChapIsUnlocked(GameObject go, bool bIsUnlocked)
	{
		SCR_ComplexWayItem script = go.GetComponent<SCR_ComplexWayItem>();
		if (script != null)
		{
			script.RetChapIsUnlocked(bIsUnlocked);
		}
	}

	/// <summary>
	/// The four parallel lists are forwarded by reference; nothing here checks that their counts
	/// agree.
	/// </summary>
	public void SetEnchactHeroList(List<string> lstHeroName, List<string> lstImgID, List<int> lstStarLevel, List<int> lstLevel)
	{
		if (SetEnchactHeroListDelegatessss != null)
		{
			SetEnchactHeroListDelegatessss(lstHeroName, lstImgID, lstStarLevel, lstLevel);
		}
	}

	/// <summary>
	/// Raises SetEnchactHeroEquipDelegatessss. The five parallel lists are passed by reference, and
	/// their lengths are not checked.
	/// </summary>
	public void SetEnchantEquip(List<string> lstItemName, List<string> lstImg, List<string> lstQuality, List<int> lstEnchantLevel, List<bool> lstHaveEquip)
	{
		if (SetEnchactHeroEquipDelegatessss != null)
		{
			SetEnchactHeroEquipDelegatessss(lstItemName, lstImg, lstQuality, lstEnchantLevel, lstHaveEquip);
		}
	}

	/// <summary>
	/// BerserkBuffBegin and BerserkBuffEnd are separate events; this class does not track whether a
	/// buff is currently active.
	/// </summary>
	public void BerserkBuffBegin()
	{
		if (BerserkBuffBeginDelegatessss != null)
		{
			BerserkBuffBeginDelegatessss();
		}
	}

	public void BerserkBuffEnd()
	{
		if (BerserkBuffEndDelegatessss != null)
		{
			BerserkBuffEndDelegatessss();
		}
	}

	/// <summary>
	/// The float is forwarded unchanged, with no range check.
	/// </summary>
	public void SetMoraleValue(float m_fMoraleNum)
	{
		if (SetMoraleValueDelegatessss != null)
		{
			SetMoraleValueDelegatessss(m_fMoraleNum);
		}
	}

	public void SetMoraleActive(bool bIsActive)
	{
		if (SetMoraleActiveDelegatessss != null)
		{
			SetMoraleActiveDelegatessss(bIsActive);
		}
	}

	/// <summary>
	/// The dictionary is the caller's own instance, passed by reference.
	/// </summary>
	public void ShowAdvanceProperty(Dictionary<string,string> dicChangePro)
	{
		if (ShowAdvancePropertyDelegatessss != null)
		{
			ShowAdvancePropertyDelegatessss(dicChangePro);
		}
	}

	/// <summary>
	/// Eight parallel lists are forwarded in this exact order. A handler that indexes them together
	/// relies on the caller keeping them the same length.
	/// </summary>
	public void ShowAddExpHeroList(List<string> lstHeroName, List<string> lstHeroImg, List<string> lstHeroQuality, List<int> lstHeroLevel, List<int> lstHeroStarLevel, List<float> lstHeroCurExp, List<float> lstHeroMaxExp, List<int> lstHeroStage)
	{
		if (ShowAddExpHeroListDelegatessss != null)
		{
			ShowAddExpHeroListDelegatessss(lstHeroName, lstHeroImg, lstHeroQuality, lstHeroLevel, lstHeroStarLevel, lstHeroCurExp, lstHeroMaxExp, lstHeroStage);
		}
	}

	public void CollectGuide()
	{
		if (CollectGuideDelegatessss != null)
		{
			CollectGuideDelegatessss();
		}
	}

	public void InitArmsBtnPanel()
	{
		if (InitArmsBtnPanelDelegatessss != null)
		{
			InitArmsBtnPanelDelegatessss();
		}
	}

	/// <summary>
	/// Eight values are forwarded by position. Both the previous and the current level and
	/// experience are sent, so the handler can animate from one to the other.
	/// </summary>
	public void UpDateHeroExp(string sHeroName, int uHeroPreLevel, int uHeroPreLevelExp, int uHeroCurLevel, int uHeroCurLevelExp, int uHeroAddExp, int uHeroMaxExp, bool bflag)
	{
		if (UpDateHeroExpDelegatessss != null)
		{
			UpDateHeroExpDelegatessss(sHeroName, uHeroPreLevel, uHeroPreLevelExp, uHeroCurLevel, uHeroCurLevelExp, uHeroAddExp, uHeroMaxExp, bflag);
		}
	}

	/// <summary>
	/// The flag is forwarded as given.
	/// </summary>
	public void SetToolsCameraAlive(bool bIsOpenTestMode)
	{
		if (SetToolsCameraAliveDelegatessss != null)
		{
			SetToolsCameraAliveDelegatessss(bIsOpenTestMode);
		}
	}

	/// <summary>
	/// A bare signal; the data itself arrives through SetHeroMainData.
	/// </summary>
	public void CanUpdateHeroMainData()
	{
		if (CanUpdateHeroMainDataDelegatessss != null)
		{
			CanUpdateHeroMainDataDelegatessss();
		}
	}

	/// <summary>
	/// Forwards only a hero name; a null name is passed through.
	/// </summary>
	public void UpdateHeroData(string sHeroName)
	{
		if (UpdateHeroDataDelegatessss != null)
		{
			UpdateHeroDataDelegatessss(sHeroName);
		}
	}

	/// <summary>
	/// sContent defaults to the empty string when the caller omits it and is always forwarded
	/// explicitly.
	/// </summary>
	public void CreateFightPrompt(bool bIsPlayer, string sType, string sContent = "")
	{
		if (CreateFightPromptDelegatessss != null)
		{
			CreateFightPromptDelegatessss(bIsPlayer, sType, sContent);			
		}
	}

	/// <summary>
	/// DrawCardDisconnection and RaceDisconnection are separate parameterless events, so each
	/// screen subscribes only to its own.
	/// </summary>
	public void DrawCardDisconnection()
	{
		if (DrawCardDisconnectionDelegatessss != null)
		{
			DrawCardDisconnectionDelegatessss();
		}
	}

	public void RaceDisconnection()
	{
		if (RaceDisconnectionDelegatessss != null)
		{
			RaceDisconnectionDelegatessss();
		}
	}

	/// <summary>
	/// The method name differs from the event it raises (CreateNextWaveSoldiers). dictSoliders is
	/// forwarded by reference.
	/// </summary>
	public void NextWaveSoldiers(int uWaveIndex, float fShowBtnTime, Dictionary<string,int> dictSoliders)
	{
		if (CreateNextWaveSoldiersDelegatessss != null)
		{
			CreateNextWaveSoldiersDelegatessss(uWaveIndex, fShowBtnTime, dictSoliders);
		}
	}
	
	/// <summary>
	/// Raises the CreateHideNextWaveBtn event with the wave index.
	/// </summary>
	public void HideNextWaveBtn(int uWaveIndex)
	{
		if (CreateHideNextWaveBtnDelegatessss != null)
		{
			CreateHideNextWaveBtnDelegatessss(uWaveIndex);
		}
	}
	
	/// <summary>
	/// Clears the static index list that SCR_AutoArmsBtn shares across all its instances; no event
	/// is raised.
	/// </summary>
	public void ResetAutoArmsBtns()
	{
		SCR_AutoArmsBtn.m_lstAutoArmsIndex.Clear();
	}
	
	/// <summary>
	/// Flips the shared flag first, so both the message and the value pushed back to the logic side
	/// reflect the new state. For example, false becomes true, the turn-on message is sent, then
	/// SetAutoArmsBtn(true) is called.
	/// </summary>
	public void ResetAutoArms()
	{
		SCR_AutoArmsBtn.m_bAutoArms = !SCR_AutoArmsBtn.m_bAutoArms;
		if (SCR_AutoArmsBtn.m_bAutoArms)
		{
			I_Unity2Dll.SetGMRetMsg("开启连续出兵");
		}
		else
		{
			I_Unity2Dll.SetGMRetMsg("关闭连续出兵");
		}

		I_Unity2Dll.SetAutoArmsBtn(SCR_AutoArmsBtn.m_bAutoArms);
	}

	/// <summary>
	/// bActive defaults to true, so a call with no argument turns the bomb on.
	/// </summary>
	public void SetBombActive(bool bActive = true)
	{
		if (SetBombActiveDelegatessss != null)
		{
			SetBombActiveDelegatessss(bActive);
		}
	}

	/// <summary>
	/// Position and count are forwarded unchanged.
	/// </summary>
	public void SetLightMove(Vector3 vecPos, int uCount)
	{
		if (SetLightMoveDelegatessss != null)
		{
			SetLightMoveDelegatessss(vecPos, uCount);
		}
	}

	public void CreateProtectGuard(Vector3 vecPos)
	{
		if (CreateProtectGuardDelegatessss != null)
		{
			CreateProtectGuardDelegatessss(vecPos);
		}
	}	

	public void MainlineLoaded()
	{
		if (MainlineLoadedDelegatessss != null)
		{
			MainlineLoadedDelegatessss();
		}
	}

	/// <summary>
	/// fForce defaults to 1.0 when the caller omits it.
	/// </summary>
	public void ShakeCamera(Vector3 vecBombPos, float fForce = 1.0f)
	{
		if (ShakeCameraDelegatessss != null)
		{
			ShakeCameraDelegatessss(vecBombPos, fForce);
		}
	}

	/// <summary>
	/// sFlag defaults to "Birth" when the caller omits it; any other string is forwarded as given.
	/// </summary>
	public void SetCameraOldMaxGear(int uOldMaxGear, string sFlag = "Birth")
	{
		if (SetCameraOldMaxGearDelegatessss != null)
		{
			SetCameraOldMaxGearDelegatessss(uOldMaxGear, sFlag);
		}
	}

	public void SetCameraCurGear(int uCurGear)
	{
		if (SetCameraCurGearDelegatessss != null)
		{
			SetCameraCurGearDelegatessss(uCurGear);
		}
	}
	
	/// <summary>
	/// ClearAllCD and ClearSoldierCD are separate events, so a handler on one does not run for the
	/// other.
	/// </summary>
	public void ClearAllCD()
	{
		if (ClearAllCDDelegatessss != null)
		{
			ClearAllCDDelegatessss();
		}
	}

	public void ClearSoldierCD()
	{
		if (ClearSoldierCDDelegatessss != null)
		{
			ClearSoldierCDDelegatessss();
		}
	}

	/// <summary>
	/// Camera.main returns the first enabled camera tagged MainCamera. That camera must carry
	/// SCR_DragAndScale, because nothing here checks for null. The script is enabled before
	/// RegisterEvent is called.
	/// </summary>
	public void ResumeCamera()
	{	
		SCR_DragAndScale cs = Camera.main.GetComponent<SCR_DragAndScale>();
		cs.enabled = true;
		cs.RegisterEvent();
	}

	/// <summary>
	/// The five wire-frame methods that follow are separate parameterless events, each with its own
	/// subscriber list.
	/// </summary>
	public void CreateMainLineWireFrame()
	{
		if (CreateMainLineWireFrameDelegatessss != null)
		{
			CreateMainLineWireFrameDelegatessss();
		}
	}

	public void CreateSelectLevelWireFrame()
	{
		if (CreateSelectLevelWireFrameDelegatessss != null)
		{
			CreateSelectLevelWireFrameDelegatessss();
		}
	}
	
	public void GotoSalvagelWireFrame()
	{
		if (GotoSalvagelWireFrameDelegatessss != null)
		{
			GotoSalvagelWireFrameDelegatessss();
		}
	}

	public void CaptainWireFrame()
	{
		if (CaptainWireFrameDelegatessss != null)
		{
			CaptainWireFrameDelegatessss();
		}
	}

	public void CreateFirstLevelWireFrame()
	{
		if (CreateFirstLevelWireFrameDelegatessss != null)
		{
			CreateFirstLevelWireFrameDelegatessss();
		}
	}

	/// <summary>
	/// m_bIsAuto defaults to true. The three transform values and the speed scale are forwarded
	/// without any change.
	/// </summary>
	public void CameraAutoMove(float fPositonY, float fPositionZ, float fRotationX, float fSpeedScale, bool m_bIsAuto = true)
	{
		if (CameraAutoMoveDelegatessss != null)
		{
			CameraAutoMoveDelegatessss(fPositonY, fPositionZ, fRotationX, fSpeedScale, m_bIsAuto);
		}
	}

	public void SelectGuideHero()
	{
		if (SelectGuideHeroDelegatessss != null)
		{
			SelectGuideHeroDelegatessss();
		}
	}

	/// <summary>
	/// Works directly on goHeroShow, which must carry SCR_ShowHero. Its local scale is reset to one
	/// before the display is filled, whatever scale the object had when created.
	/// </summary>
	public void SetShowHero(GameObject goHeroShow, string sHeroRealName, string sType, int uCount, int uStarLevel, bool IsSalvage = false)
	{
		SCR_ShowHero script = goHeroShow.GetComponent<SCR_ShowHero>();
		goHeroShow.transform.localScale = Vector3.one;
		script.SetShowHero(sHeroRealName, sType, uCount, uStarLevel, IsSalvage);
		
	}

	public void CreateEquipeWireFrame()
	{
		if (CreateEquipeWireFrameDelegatessss != null)
		{
			CreateEquipeWireFrameDelegatessss();
		}
	}

	/// <summary>
	/// Toggles the shared flag on SCR_GuideMgr. Turning it on only sends a message. Turning it off
	/// also destroys the current guide mark and resets m_sCurGuide to "", so no guide stays
	/// selected.
	/// </summary>
	public void SetGuideState()
	{
		SCR_GuideMgr.m_bGuideState = !SCR_GuideMgr.m_bGuideState;
		if (SCR_GuideMgr.m_bGuideState)
		{
			I_Unity2Dll.SetGMRetMsg("开启指引");
		}
		else
		{
			I_Unity2Dll.SetGMRetMsg("关闭指引");
			SCR_GuideMgr.DestroyGuideMark();
			SCR_GuideMgr.m_sCurGuide = "";
		}
	}

	public void LoadingSelectLevelScene()
	{
		if (LoadingSelectLevelSceneDelegatessss != null)
		{
			LoadingSelectLevelSceneDelegatessss();
		}
	}

	public void CreateCloseHeroMainWireFrame()
	{
		if (CreateCloseHeroMainWireFrameDelegatessss != null)
		{
			CreateCloseHeroMainWireFrameDelegatessss();
		}
	}

	public void CreateAdvanceWireFrame()
	{
		if (CreateAdvanceWireFrameDelegatessss != null)
		{
			CreateAdvanceWireFrameDelegatessss();
		}
	}

	/// <summary>
	/// Nine values are forwarded by position, mixing numbers and preformatted strings; changing the
	/// order here or in the delegate type swaps them silently.
	/// </summary>
	public void CanEnterPVP(int uPVPGuideNum, int uPVPScore, int uPVPLevel, int uPVPPos, string sLevel, string sName, string sScore, int uPVPCount, int uPVPDiffTime)
	{
		if (CanEnterPVPDelegatessss != null)
		{
			CanEnterPVPDelegatessss(uPVPGuideNum, uPVPScore, uPVPLevel, uPVPPos, sLevel, sName, sScore, uPVPCount, uPVPDiffTime);
		}
	}

	/// <summary>
	/// Overwrites a static field on SCR_PVPMgr; only the last name set is kept.
	/// </summary>
	public void SetPVPEnemyHero(string sPVPEnemyName)
	{
		SCR_PVPMgr._sPVPEnemyHeroName = sPVPEnemyName;
	}

	/// <summary>
	/// Forwards the enemy position as given.
	/// </summary>
	public void SetPVPCheckPanel(int uEnemyPVPPos)
	{
		if (SetPVPCheckPanelDelegatessss != null)
		{
			SetPVPCheckPanelDelegatessss(uEnemyPVPPos);
		}
	}

	/// <summary>
	/// The first UIGrid found in goParent or its descendants becomes the new parent; without one,
	/// the next line throws. Assigning transform.parent keeps the world position, so the local
	/// position and scale are then reset explicitly. Reposition runs before InitShow, so the grid
	/// lays out the item before its text is set.
	/// </summary>
	public void ShowYokeWnd(GameObject goParent, GameObject goItem, string sTitle, string sDes)
	{
		UIGrid script = goParent.GetComponentInChildren<UIGrid>();

		goItem.transform.parent = script.GetComponent<Transform>();
		goItem.transform.localPosition = Vector3.zero;
		goItem.transform.localScale = Vector3.one;
		script.Reposition();
		SCR_YokeItem yokeScript = goItem.GetComponent<SCR_YokeItem>();
		yokeScript.InitShow(sTitle, sDes);
	}

	/// <summary>
	/// Shows the label at the origin with fixed settings, then the returned object must carry
	/// SCR_WaveLabel for InitPosition to run.
	/// </summary>
	public void ShowWaveLabel(string sDes)
	{
		GameObject goTmp = CSShowWaveLabel.ShowWaveLabel(sDes, Vector3.zero, false, 1f, true);
		SCR_WaveLabel script = goTmp.GetComponent<SCR_WaveLabel>();
		script.InitPosition();
	}

	/// <summary>
	/// The flag is forwarded as given.
	/// </summary>
	public void SetBlackShow(bool bShowBlack)
	{
		if (SetBlackShowDelegatessss != null)
		{
			SetBlackShowDelegatessss(bShowBlack);
		}
	}

	/// <summary>
	/// Always reports the result to the UI panel first; sEnemyID is not passed there. It then
	/// records the fight in four parallel static lists on SCR_PVPMgr, newest first, which must stay
	/// the same length because entries are matched by index.
	/// </summary>
	public void SetPVPEvent(bool bIsWin, int uPVPScoreChange, string sEnemyID, int uPVPLevel, int uPVPPos, int uPVPScoreBefore)
	{
		SCR_UIPanelMgr.SetPVPBattleOver(bIsWin,uPVPScoreChange,uPVPLevel,uPVPPos,uPVPScoreBefore);
		
		// An enemy id of "0" still updates the panel but adds no history entry.
		if (sEnemyID == "0")
		{
			return;
		}

		// Only the score list's count is checked. At exactly five entries, index 4 (the oldest) is
		// dropped from all four lists, so after the insert below each list holds five again.
		if (SCR_PVPMgr._lstPVPEventScore.Count == 5)
		{
			SCR_PVPMgr._lstPVPEventScore.RemoveAt(4);
			SCR_PVPMgr._lstPVPEventEnemy.RemoveAt(4);
			SCR_PVPMgr._lstPVPEventTime.RemoveAt(4);
			SCR_PVPMgr._lstPVPEventbIsWin.RemoveAt(4);
		}

		// The score is stored signed: a win with uPVPScoreChange 12 records 12, a loss with 12
		// records -12.
		if (bIsWin)
		{
			SCR_PVPMgr._lstPVPEventScore.Insert(0, uPVPScoreChange);
		}
		else
		{
			SCR_PVPMgr._lstPVPEventScore.Insert(0, -(uPVPScoreChange));
		}	

		SCR_PVPMgr._lstPVPEventEnemy.Insert(0, sEnemyID);
		// The "t" format is the current culture's short time pattern applied to local time, such
		// as 14:05 or 2:05 PM, so the stored text varies with the device's culture.
		SCR_PVPMgr._lstPVPEventTime.Insert(0, System.DateTime.Now.ToString("t"));
		SCR_PVPMgr._lstPVPEventbIsWin.Insert(0, bIsWin);
	}

	public void UpdateCountDownIconPos(int uEntityId, Vector3 pos)
	{
		if (UpdateCountDownIconPosDelegatessss != null)
		{
			UpdateCountDownIconPosDelegatessss(uEntityId, pos);
		}
	}

	/// <summary>
	/// Apart from the standard null check, this is the one forwarding method that logs when no
	/// handler is attached.
	/// </summary>
	public void CreateCountDownIcon(int uEntityId, Vector3 pos)
	{
		if (CreateCountDownIconDelegatessss != null)
		{
			CreateCountDownIconDelegatessss(uEntityId, pos);
		}
		else
		{
			Debug.Log("CreateCountDownIconEvent null");
		}
	}

	/// <summary>
	/// Forwards only the id; whether an icon exists for it is the handler's concern.
	/// </summary>
	public void DestroyCountdownIcon(int uEntityId)
	{
		if (DestroyCountdownIconDelegatessss != null)
		{
			DestroyCountdownIconDelegatessss(uEntityId);
		}
	}

	public void SetHeroSummonItemActive(bool bActive)
	{
		if (SetHeroSummonItemActivessss != null)
		{
			SetHeroSummonItemActivessss(bActive);
		}
	}

	/// <summary>
	/// The delegate types are nested in this class, so other scripts refer to them as
	/// SCR_Dll2Unity.OnDieDelegate and so on. Defaults written on these types apply only when a
	/// caller invokes a delegate and omits arguments; the forwarding methods above always pass
	/// every value.
	/// </summary>
	public delegate void OnDieDelegate();
	public delegate void SetPopulationDelegate(bool bIsPlayer, 
											int uPopulation,
											bool bIsMaxGatherNum,
											int uMaxPopulation);
	public delegate void SetPlayerFortHPDelegate(float fCurHP, float fMaxHP);
	public delegate void SetPlayerFortMPDelegate(int uCurMP, int uMaxMP, int uUpgradeConMP);
	public delegate void SetEnemyFortHPDelegate(float fCurHP, float fMaxHP);
	public delegate void SetCurMaigcValueDelegate(bool bPlayer, int uCurMP, int uMaxMP);
	public delegate void SetObjCountDelegate(int uCount);
	public delegate void RefreshFortLevelDelegate(int uCurLevel, int uMaxLevel);
	public delegate void SetUpConsumeValueDelegate(int uConsumeMP);
	public delegate void OnPreLoadLevelDelegate();
	public delegate void OnBattleStartDelegate();
	/// <summary>
	/// The seventh parameter is named bIsShowIcon here but receives bIsSoldier from CreateHpBar;
	/// binding is by position.
	/// </summary>
	public delegate void CreateHpBarDelegate(int uEntityId, Vector3 titlePos, bool bIsPlayerFort, bool bIsBerserkBuff, string sHeroName, bool bIsPlayer = false, bool bIsShowIcon = false, string sType = "", float fBarScale = 1f);
	public delegate void SufferShowHpBarDelegate(int uEntityId);
	public delegate void CreateMonsterHpBarDelegate(int uEntityId, Vector3 Pos , int uHPLevel, bool bIsMonsterLevel = true);
	public delegate void SetHpValueDelegate(int uEntityId, float fCurHP, float fMaxHP, bool bIsPlayerFort, bool bIsEnemyFort = false);
	public delegate void SetMonsterHpValueDelegate(int uEntityId, float fCurLevelHP, float fCurLevelMaxHP, int uCurLevel);
	public delegate void BattleOverDelegate(bool bIsWin);
	public delegate void DestroyHpBarDelegate(int uEntityId);
	public delegate void SetRecoverMPDelegate(int uEntityId, int uRecoverMP, bool bIsPlayer, int uPreSecondRecover, bool bIsGuide = false);
	public delegate void SetCollectCountDelegate(int uEntityId, int uCollectCount);
	public delegate void SetMapDescDelegate(string sDesc, int uCurLevel, int uAllLevel);
	public delegate void UpdateSliderPosDelegate(int uEntityId, Vector3 pos);
	public delegate void ShowAutoFightBtnDelegate();
	public delegate void EnemyAutoRefreshSolidersDelegate();
	public delegate void AutoCheckPlayerProgressDelegate(float fRate, int uIndex, bool bCanAddSoldier);
	public delegate void AutoCheckEnemyProgressDelegate(float fRate, int uIndex, bool bCanAddSoldier);
	public delegate void ClickPlayerArmsBtnDelegate(bool bIsPlayer, string sSoliderName);
	public delegate void ClickEnemyArmsBtnDelegate(bool bIsPlayer, int index);
	/// <summary>
	/// The m_-prefixed names are just parameter names; values bind by position, as SetCommunication
	/// passes them.
	/// </summary>
	public delegate void SetCommunicationDelegate(string sTalkIndex, string sPeopleImgStyle, string sPeopleImg, string sDialogStyle, string sTalkDes, string m_sPeopleName, float m_fShowTime, int m_uPicPos, bool m_bShowSkipBtn, bool bShowCard, bool bBirthSerial, bool bDieSerial, bool bShowWireFrame, bool bPlayDieAni);
	public delegate void DoMagicZoomDelegate();
	public delegate void ShowTaskGoalDelegate();
	public delegate void ReturnFinishLevelDelegate(string sFinishCustomsPass, int uCurChapter, int uLevelCount);
	public delegate void ReturnFinishAntiLevelDelegate(string sFinishCustomsPass, int uCurChapter, int uLevelCount);	
	public delegate void RefreshBatteryPowerDelegate(int curPower, int maxPower);
	public delegate void SetBatteryActiveDelegate(bool IsActive);
	public delegate void SetConnectingPanelDelegate(bool bIsClose, string sMessage);
	public delegate void SetMessageBoxDelegate(string sMessage);
	public delegate void ShowForceLoginPanelDelegate();
	public delegate void TipAddDelegate();
	public delegate void SetHeroSkillDataDelegate(string sHeroName, string[] arrSkillName, string[] arrSkillImg, string[] arrSkillDescription, bool[] arrSkillState);
	public delegate void SetHeroMainDataDelegate(string sHeroRealName, Dictionary<int,string> dicEguipImgId, Dictionary<int,string> dicEquipLabel, Dictionary<int,string> dicEquipStage, int uStoneNum, int uMaxStoneNum, List<string> sunmmonHeroList);
	public delegate void SetHeroMainRuneDataDelegate(Dictionary<int, int> dictRuneState, string sHeroRealName);
	public delegate void ResetPinchCameraDelegate();
	public delegate void SetRandomCardDelegate(string sNeedLoadItem, int uCount, int uGive);
	public delegate void SetWinnerDelegate(int uWinnerIndex, bool bIsHeroStone);
	public delegate void SetWinHeroBgDelegate(string sHeroName, string sHeroCard, GameObject winHeroBg);
	public delegate void RetComplexChipInfoBeginDelegate();
	public delegate void RetComplexChipInfoDelegate(string sItemName, int uNeedCount, int uOwnCount);
	public delegate void RetComplexChipInfoEndDelegate();
	public delegate void RetFbAwardItemBeginDelegate();
	public delegate void RetFbAwardItemDelegate(string sColorIconId, string sStageImgId, int uItemCount);
	public delegate void RetEquipInlayResDelegate(bool bIsSuc);
	public delegate void RetEquipComplexResDelegate(bool bIsSuc);
	public delegate void SetEnchactHeroListDelegate(List<string> lstHeroName, List<string> lstImgID, List<int> lstStarLevel, List<int> lstLevel);
	public delegate void SetEnchactHeroEquipDelegate(List<string> lstItemName, List<string> lstItemImg, List<string> lstQuality, List<int> lstEnchantLevel, List<bool> lstHaveEquip);
	public delegate void BerserkBuffBeginDelegate();
	public delegate void BerserkBuffEndDelegate();	
	public delegate void SetMoraleValueDelegate(float m_fMoraleNum);
	public delegate void SetMoraleActiveDelegate(bool bIsActive);	
	public delegate void ShowAdvancePropertyDelegate(Dictionary<string,string> dicChangePro);
	public delegate void ShowAddExpHeroListDelegate(List<string> lstHeroName, List<string> lstHeroImg, List<string> lstHeroQuality, List<int> lstHeroLevel, List<int> lstHeroStarLevel, List<float> lstHeroCurExp, List<float> lstHeroMaxExp, List<int> lstHeroStage);
	public delegate void CollectGuideDelegate();
	public delegate void InitArmsBtnPanelDelegate();	
	public delegate void UpDateHeroExpDelegate(string sHeroName, int uHeroPreLevel, int uHeroPreLevelExp, int uHeroCurLevel, int uHeroCurLevelExp, int uHeroAddExp, int uHeroMaxExp, bool bflag);
	public delegate void SetToolsCameraAliveDelegate(bool bIsOpenTestMode);
	public delegate void CanUpdateHeroMainDataDelegate();
	public delegate void UpdateHeroDataDelegate(string sHeroName);
	public delegate void SetShowSceneDelegate(int uIndex);	
	public delegate void CreateFightPromptDelegate(bool bIsPlayer, string sType, string sContent = "");	
	public delegate void DrawCardDisconnectionDelegate();
	public delegate void RaceDisconnectionDelegate();	
	public delegate void CreateNextWaveSoldiersDelegate(int uWaveIndex, float fShowBtnTime, Dictionary<string,int> dictSoliders);
	public delegate void CreateHideNextWaveBtnDelegate(int uWaveIndex);	
	/// <summary>
	/// The default of true applies only to a direct invocation of the delegate that omits the
	/// argument.
	/// </summary>
	public delegate void SetBombActiveDelegate(bool bActive = true);
	public delegate void SetLightMoveDelegate(Vector3 vecPos, int uCount);
	public delegate void CreateProtectGuardDelegate(Vector3 vecPos);	
	public delegate void MainlineLoadedDelegate();
	public delegate void ShakeCameraDelegate(Vector3 vecBombPos, float fForce = 1.0f);
	/// <summary>
	/// The parameter is named OldMaxGears here and uOldMaxGear in the method; only the position
	/// counts.
	/// </summary>
	public delegate void SetCameraOldMaxGearDelegate(int OldMaxGears, string sFlag = "Birth");
	public delegate void SetCameraCurGearDelegate(int uCurGears);
	public delegate void ClearAllCDDelegate();
	public delegate void ClearSoldierCDDelegate();	
	public delegate void CreateMainLineWireFrameDelegate();
	public delegate void CreateSelectLevelWireFrameDelegate();
	public delegate void GotoSalvagelWireFrameDelegate();
	public delegate void CaptainWireFrameDelegate();
	public delegate void CreateFirstLevelWireFrameDelegate();
	public delegate void CameraAutoMoveDelegate(float fPositonY, float fPositionZ, float fRotationX, float fSpeedScale, bool m_bIsAuto = true);
	public delegate void SelectGuideHeroDelegate();
	public delegate void CreateEquipeWireFrameDelegate();	
	public delegate void LoadingSelectLevelSceneDelegate();
	public delegate void CreateCloseHeroMainWireFrameDelegate();
	public delegate void CreateAdvanceWireFrameDelegate();
	public delegate void CanEnterPVPDelegate(int uPVPGuideNum, int uPVPScore, int uPVPLevel, int uPVPPos, string sLevel, string sName, string sScore, int uPVPCount, int uPVPDiffTime);
	public delegate void InitLoadingMsgDelegate(string sBgName, string sTitle, string sDes);
	public delegate void SetPVPCheckPanelDelegate(int uEnemyPVPPos);
	public delegate void InitAccountCanbuyItemDelegate(int itemPlaceCol, int itemRecord);
	public delegate void CheckFinishBuyDelegate(bool bIsbuy);
	public delegate void SetBlackShowDelegate(bool bShowBlack);	
	public delegate void UpdateCountDownIconPosDelegate(int uEntityId, Vector3 pos);
	public delegate void CreateCountDownIconDelegate(int uEntityId, Vector3 pos);
	public delegate void DestroyCountdownIconDelegate(int uEntityId);
	public delegate void SetHeroSummonItemActiveDelegate(bool bActive);
}
