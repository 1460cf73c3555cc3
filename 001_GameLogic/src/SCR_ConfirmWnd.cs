/*
 * Shows one modal OK/Cancel window at a time. CreateConfirmWnd builds it from the ConfirmWnd
 * prefab under the main UI root and stores the two callbacks. Either button plays the Die
 * animation and waits for its clip length, then runs the matching callback and destroys the
 * window. A static reference blocks a second window while one exists.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameEngine.Pool;

public class SCR_ConfirmWnd : MonoBehaviour
{
    public delegate void ConfirmWndCallBackDelegate();

    private ConfirmWndCallBackDelegate m_OKFunc;
    private ConfirmWndCallBackDelegate m_CanaleFunc;

    public GameObject _goWarnOK;
    public GameObject _goNormalOK;
    public GameObject _goCancel;
    public UILabel _TipLabel;

    public Animation _animation;

    /// <summary>
    /// Holds the live window; Unity's overloaded null check reads false once the window is
    /// destroyed, which lets the next CreateConfirmWnd through.
    /// </summary>
    private static GameObject ms_goConfirm;

    void Start()
    {
        UIEventListener.Get(_goWarnOK).onClick = DoOK;
        UIEventListener.Get(_goNormalOK).onClick = DoOK;
        UIEventListener.Get(_goCancel).onClick = DoCancel;
    }

    // 初始化窗口
    private void Init(string sContent, bool bIsWarm, ConfirmWndCallBackDelegate OKFunc = null, ConfirmWndCallBackDelegate CanaleFunc = null)
    {
        _TipLabel.text = sContent;

        m_OKFunc = OKFunc;
        m_CanaleFunc = CanaleFunc;

        // bIsWarm picks which of the two OK buttons is visible; both are wired to DoOK.
        if (bIsWarm)
        {
            _goWarnOK.SetActive(true);
            _goNormalOK.SetActive(false);
        }
        else
        {
            _goWarnOK.SetActive(false);
            _goNormalOK.SetActive(true);
        }
    }

    // 点击ok处理
    private void DoOK(GameObject go)
    {
        // With no callback for a button, clicking it just closes the window.
        _animation.Play("Die");

        CSAudioMgr.PlaySound("点击界面正确响应");

        // Invoke finds the method by its name string, so renaming InvokeDoOK or InvokeDoCancle
        // quietly stops both the callback and the destroy.
        Invoke("InvokeDoOK", _animation["Die"].clip.length);
    }

    private void InvokeDoOK()
    {
        if (m_OKFunc != null)
            m_OKFunc.Invoke();
        Destroy(gameObject);
    }

    // 点击cancel处理
    private void DoCancel(GameObject go)
    {
        _animation.Play("Die");

        CSAudioMgr.PlaySound("返回关闭按钮");

        Invoke("InvokeDoCancle", _animation["Die"].clip.length);
    }

    private void InvokeDoCancle()
    {
        if (m_CanaleFunc != null)
            m_CanaleFunc.Invoke();
        Destroy(gameObject);
    }

    // 页面销毁
    private void OnDestroyWnd()
    {
        CSPoolManager.Despawn(gameObject);
    }

    /// <summary>
    /// OK/Cancel二选一确认窗口
    /// </summary>
    /// <param name="sContent">内容</param>
    /// <param name="OKFunc">“OK”的回调函数</param>
    /// <param name="CanaleFunc">“Cancel”的回调函数</param>
    public static void CreateConfirmWnd(string sContent, ConfirmWndCallBackDelegate OKFunc = null, ConfirmWndCallBackDelegate CanaleFunc = null, bool bIsWarm = true)
    {
        // A request made while a window is open is dropped, callbacks included.
        if (ms_goConfirm)
        {
            return;
        }

        // 复制页面， 设置父物体， 设置坐标
        ms_goConfirm = CSPrefabMgr.CreateGameObject("ConfirmWnd");
        ms_goConfirm.transform.parent = SCR_MainLineRoot.f_instance.GetTransformParent();
        ms_goConfirm.transform.localPosition = Vector3.zero;
        ms_goConfirm.transform.localScale = Vector3.one;

        SCR_ConfirmWnd wndConfirm = ms_goConfirm.GetComponent<SCR_ConfirmWnd>();
        // Init runs straight after instantiation, before Start attaches the button listeners.
        wndConfirm.Init(sContent, bIsWarm, OKFunc, CanaleFunc);
    }
}
