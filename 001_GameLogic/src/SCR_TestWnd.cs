/*
 * A test window with exit, test and auto-test buttons, wired through NGUI's UIEventListener in
 * Start. Both test buttons pass a field id, "test" or "autoTest", to EnterGame. EnterGame closes
 * this window, stores the id on SCR_DescOKBtn, fills the money and experience labels of the level
 * description window, shows it and requests item awards for that field.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Config;

public class SCR_TestWnd : MonoBehaviour 
{
    public GameObject _goExitBtn;
    public GameObject _goTestBtn;
    public GameObject _goAutoTestBtn;

	/// <summary>
	/// 初始化
	/// </summary>
	void Start () 
    {
        // Assigning onClick replaces any handler already set on these buttons.
        UIEventListener.Get(_goExitBtn).onClick = new UIEventListener.VoidDelegate(DoExit);
        UIEventListener.Get(_goTestBtn).onClick = new UIEventListener.VoidDelegate(EnterTest);
        UIEventListener.Get(_goAutoTestBtn).onClick = new UIEventListener.VoidDelegate(EnterAutoTest);
    }

    private void DoExit(GameObject go)
    {
        I_Unity2Dll.PlaySound("返回关闭按钮");
        gameObject.SetActive(false);
    }

    private void EnterTest(GameObject go)
    {
        EnterGame("test");
    }

    private void EnterAutoTest(GameObject go)
    {
        EnterGame("autoTest");
    }

    private void EnterGame(string sFieldID)
    {
        gameObject.SetActive(false);
        I_Unity2Dll.PlaySound("点击界面正确响应");
        SCR_DescOKBtn.f_sFieldId = sFieldID;
        // The money comes from the user's current level config, while the experience below comes
        // from the field id.
        SCR_SelectLevelRoot.f_instance._MoneyLabel.text = CSUserLevelExpCfg.GetData(CSUserData.f_uLevel).f_uAwardMoney.ToString();
        SCR_SelectLevelRoot.f_instance._ExpLabel.text = I_Unity2Dll.GetLevelRewardExp(sFieldID).ToString();
        SCR_SelectLevelRoot.f_instance._LevelDescWnd.SetActive(true);
        I_Unity2Dll.RetFbItemAward(sFieldID);
    }
}
