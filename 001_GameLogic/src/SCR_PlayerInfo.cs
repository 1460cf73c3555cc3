/*
 * Runs the player header: it shows name, level, experience, power, gold and diamonds, and wires up
 * the buy and info buttons. Awake publishes the instance as f_instance and caches values, and
 * Start draws the level display and hooks the handlers. Buying gold or power takes two steps: a
 * click asks the server to prepare, then the public ShowBuyGoldWnd or ShowBuyPowerWnd opens a
 * window whose OK sends the purchase. The Set and Show methods are called from outside to refresh
 * the labels.
 */
using UnityEngine;
using GameLogic.InitData;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Config;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Rpc;
using GameLogic.Framework;

public class SCR_PlayerInfo : MonoBehaviour {
	public GameObject _goPlayerBtn;
	public GameObject _goBuyGoldBtn;
	public GameObject _goBuyTicketBtn;
	public GameObject _goBuyPowerBtn;
	public GameObject _goPowerBg;
	public GameObject _goPowerIcon;
	public GameObject _goRecoverDesc;
	public UISprite _ExpSlider;
	public UILabel	_ExpLabel;
	public UILabel 	_LevelLabel;
	public UILabel 	_NameLabel;
	public UILabel 	_PowerLabel;
	public UILabel 	_goldLabel;
	public UILabel 	_diamondLabel;
	
	private static SCR_PlayerInfo ms_instance;

	/// <summary>
	/// Holds the open player info panel, if there is one. ShowPlayerInfo refuses to open a second
	/// panel while this is set, and f_goPlayerInfo clears it.
	/// </summary>
	private GameObject m_goPlayerInfo = null;
	private UILabel m_RecoverDescLabel;
	private string m_sPlayerName;
	private int m_uPlayerLevel;
	private int m_uPlayerPower;
	private int m_uPlayerPowerLimit;
	private int m_uPlayerExp;
	private int m_uPlayerNeedExp;
	private int m_uPreRecoverPower;
	/// <summary>
	/// Seconds left until the next power recovery, taken from SCR_PlayerHPReply.
	/// </summary>
	private int m_uSurplusTime;
	
	void Awake() {
		ms_instance = this;
		m_sPlayerName = CSUserData.f_sPlayerName;
		_NameLabel.text = m_sPlayerName;
		m_uPreRecoverPower = CSUserValueCfg.GetData("每次恢复体力数值").f_uNum;
		m_RecoverDescLabel = _goRecoverDesc.GetComponent<UILabel> ();
	}

	void Start() {
		I_Unity2Dll.InitUserIntegral ();
		SetPlayerLevelInfo(CSUserData.f_uLevel, CSUserData.f_uLevelExp);
		UIEventListener.Get(_goPlayerBtn).onClick = ShowPlayerInfo;
		UIEventListener.Get(_goBuyGoldBtn).onClick = ClickBuyGoldBtn;
		UIEventListener.Get(_goBuyTicketBtn).onClick = ClickBuyTicketBtn;
		UIEventListener.Get(_goBuyPowerBtn).onClick = ClickBuyPower;
		UIEventListener.Get(_goPowerBg).onPress = ShowPowerRecover;
		UIEventListener.Get(_goPowerIcon).onPress = ShowPowerRecover;

	}

	#region 购买金币+++++++++
	private void ClickBuyGoldBtn(GameObject go) {
		CSAudioMgr.PlaySound("点击界面正确响应");
		CSGac2GasShellCall.PrepareBuyGold();
	}

	public void ShowBuyGoldWnd(int uTicket, int uGold) {
		SCR_BuyToken.BuyTokenWnd (new SCR_BuyToken.BuyTokenCallBackDelegate (DoGoldOK), new SCR_BuyToken.BuyTokenCallBackDelegate (DoGoldCancel), uTicket, uGold, "金币");
	}

	private void DoGoldOK() {
		CSGac2GasShellCall.BuyGold ();
	}

	private void DoGoldCancel() {

	}
	#endregion

	#region 购买体力+++++++++
	private void ClickBuyPower(GameObject go) {
		CSAudioMgr.PlaySound("点击界面正确响应");
		CSGac2GasShellCall.PrepareBuyPower ();
	}

	public void ShowBuyPowerWnd(int uTicket, int uGold) {
		SCR_BuyToken.BuyTokenWnd (new SCR_BuyToken.BuyTokenCallBackDelegate (DoPowerOK), new SCR_BuyToken.BuyTokenCallBackDelegate (DoPowerCancel), uTicket, uGold, "体力");
	}

	private void DoPowerOK() {
		CSGac2GasShellCall.BuyPower ();
	}
	
	private void DoPowerCancel() {
		
	}

	/// <summary>
	/// Pressing shows the recovery text and starts its per-second refresh. Releasing cancels the
	/// pending Invoke; without that, the refresh would keep rescheduling itself while the text is
	/// hidden.
	/// </summary>
	private void ShowPowerRecover(GameObject go, bool isPressed) {
		if (isPressed) {
			SetRecoverDesc ();
			_goRecoverDesc.SetActive (true);
		} else {
			CancelInvoke ("SetRecoverDesc");
			_goRecoverDesc.SetActive(false);
		}
	}

	private void SetRecoverDesc() {
		// At or above the power cap, only the configured recovery rate is shown and no refresh is
		// scheduled. Below the cap a countdown is shown and redrawn every second; for example, 125
		// seconds gives "02:05".
		if (m_uPlayerPower >= m_uPlayerPowerLimit) {
			int recoverTime = CSUserValueCfg.GetData("每次恢复体力时间").f_uNum;
			int recoverPower = CSUserValueCfg.GetData("每次恢复体力数值").f_uNum;
			m_RecoverDescLabel.text = "体力" + recoverTime + "分钟恢复" + recoverPower + "点";
		} else {
			m_uSurplusTime = (int)SCR_PlayerHPReply.f_fSurplusTime;
			int minuteUnit = m_uSurplusTime / 60;
			int secondUnit = m_uSurplusTime - minuteUnit * 60;
			m_RecoverDescLabel.text = minuteUnit.ToString("00") + ":" + secondUnit.ToString("00") + "后恢复" + m_uPreRecoverPower + "点";
			Invoke ("SetRecoverDesc", 1f);
		}
	}
	#endregion

	#region 购买点券+++++++++
	private void ClickBuyTicketBtn(GameObject go) {
		CSAudioMgr.PlaySound("点击界面正确响应");
		// Confirming only shows a floating notice; no purchase request is sent.
		SCR_ConfirmWnd.CreateConfirmWnd (I_StaticTextCfg.GetStaticText (10013), DoTicketOK, DoTicketCancel, false);
	}

	private void DoTicketOK() {
		CSShowWaveLabel.ShowWaveLabel ("现为内测阶段暂不提供充值功能", Vector3.zero);
	}

	private void DoTicketCancel() {

	}
	#endregion

	#region 玩家信息
	private void ShowPlayerInfo(GameObject go) {
		if(m_goPlayerInfo) {
			return;
		}
		CSAudioMgr.PlaySound("点击界面正确响应");
		m_goPlayerInfo = CSPrefabMgr.CreateGameObject("PlayerInfo");
		m_goPlayerInfo.transform.parent = SCR_MainLineRoot.f_instance.GetTransformParent();
		m_goPlayerInfo.transform.localPosition = Vector3.zero;
		m_goPlayerInfo.transform.localScale = Vector3.one;
		SCR_PlayerDisplayInfo goComponent = m_goPlayerInfo.GetComponent<SCR_PlayerDisplayInfo>();
		goComponent.InitPlayerInfo(m_sPlayerName, m_uPlayerLevel, m_uPlayerExp, m_uPlayerNeedExp);
	}

	public static SCR_PlayerInfo f_instance {
		get {
			return ms_instance;
		}
	}
	
	public GameObject f_goPlayerInfo {
		set {
			m_goPlayerInfo = value;
		}
	}
	#endregion

	#region 界面信息显示
	public void ShowGold(int uGoldCount) {
		// The "###,###,###" pattern renders 0 as an empty string, hence the explicit "0". Under a
		// culture that groups with commas, 1234567 shows as 1,234,567.
		_goldLabel.text = uGoldCount == 0 ? "0" : uGoldCount.ToString ("###,###,###");
	}
	
	public void ShowDiamond(int uDiamondCount) {
		_diamondLabel.text = uDiamondCount.ToString();
	}

	public void SetPalyerHP(int uPlayerPower) {
		m_uPlayerLevel = CSUserData.f_uLevel;
		m_uPlayerPower = uPlayerPower;
		// Also refreshes the cached level and power cap from CSUserData, so the recovery text
		// compares against the current level's limit.
		m_uPlayerPowerLimit = CSPlayerLevelHPLimitCfg.GetData (CSUserData.f_uLevel).f_uPlayerHPLimit;
		if (_PowerLabel != null) {
			_PowerLabel.text = uPlayerPower + "/" + m_uPlayerPowerLimit;
		}
	}

	public void SetPlayerLevelInfo(int uLevel, int uExp) {
		m_uPlayerLevel = uLevel;
		m_uPlayerExp = uExp;
		m_uPlayerNeedExp = CSUserLevelExpCfg.GetData (uLevel).f_uNeedExp;
		// Fraction of the level's experience reached: 30 of 120 gives 0.25, shown as "25.0%" with
		// a quarter-filled slider.
		float fRate = (float)uExp / (float)m_uPlayerNeedExp;
		_LevelLabel.text = uLevel.ToString ();
		_ExpLabel.text = (fRate * 100f).ToString("#0.0") + "%";
		_ExpSlider.fillAmount = fRate;
	}
	#endregion
	
}
