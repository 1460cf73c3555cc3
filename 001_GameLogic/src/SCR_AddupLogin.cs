/*
 * Controls the cumulative-login icon on the main line screen. It registers itself as the shared
 * instance and starts hidden, and Init shows it only once the matching feature is open. A click
 * hides the main menu and opens the login-reward window under the main line root. The window is
 * created on the first click and reused afterwards, and the click flag blocks repeated opening
 * until it is cleared through f_bIsClick.
 */
using GameLogic.Common;
using GameLogic.Framework;
using UnityEngine;
using GameLogic.Guide;
using GameLogic.InitData;
using GameLogic.Rpc;

/// <summary>
/// 累计登陆图标
/// </summary>
public class SCR_AddupLogin : MonoBehaviour
{
    /// <summary>
    /// 静态实例
    /// </summary>
    private static SCR_AddupLogin ms_instance;

    /// <summary>
    /// 加载出来的累计登陆界面游戏对象
    /// </summary>
    private GameObject m_addupLoginWnd = null;

    /// <summary>
    /// 是否点击图标
    /// </summary>
    private bool m_bIsClick;

    /// <summary>
    /// 是否点击图标属性接口
    /// </summary>
    public bool f_bIsClick
    {
        get { return m_bIsClick; }
        set { m_bIsClick = value; }
    }


    void Start()
    {
        ms_instance = this;
        gameObject.SetActive(false);
        GameLogic.Framework.I_Unity2Dll.GetFinishLevel("AddupLogin");
    }

    /// <summary>
    /// 初始
    /// </summary>
    public void Init()
    {
        if (!GameLogic.Guide.CSActionOpen.IsOpenAction("累计登录", null, true))
        {
            return;
        }
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 点击图标方法 
    /// </summary>
    private void OnClick()
    {
        // Further clicks are ignored while the flag is set; only the f_bIsClick property resets
        // it.
        if (m_bIsClick)
        {
            return;
        }
        m_bIsClick = true;
        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(false);
        if (m_addupLoginWnd == null)
        {
            m_addupLoginWnd = CSPrefabMgr.CreateGameObject("AddupLoginWnd");
        }
        m_addupLoginWnd.transform.parent = SCR_MainLineRoot.f_instance.f_transfrom;

        m_addupLoginWnd.transform.localPosition = Vector3.zero;
        m_addupLoginWnd.transform.localScale = Vector3.one;
        m_addupLoginWnd.GetComponent<SCR_AddupLoginMgr>().Init();
    }

    /// <summary>
    /// 静态实例化
    /// </summary>
    public static SCR_AddupLogin f_instance
    {
        get { return ms_instance; }
    }
}
