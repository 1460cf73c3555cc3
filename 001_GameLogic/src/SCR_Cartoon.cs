/*
 * Runs the comic-strip transition screen under the UI root, one page at a time. RetCartoonInfo
 * builds a page: the first page sits at the origin, and each later page waits at x=1280 while the
 * current page becomes the outgoing one. RetChangeCartoon then slides both pages left by 1280 and
 * removes the outgoing page once the slide ends. Speech bubbles are built on the newest page by
 * RetCartoonBubbleInfo, and each bubble calls SetCartoonPicDesc when its fly-in ends. The continue
 * button stays hidden from page creation until RetShowCartoonBubbleEnd is called.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Scene;

public class SCR_Cartoon : MonoBehaviour {

    //存放串场漫画实例
    private static SCR_Cartoon ms_instance = null;

    public GameObject _goContinueBtn = null;
    public GameObject _goClickBg = null;

    private GameObject m_goLeft = null;
    private GameObject m_goRight = null;
    private GameObject m_goCartoonItem = null;

    public static bool ms_bFirstCartoon = false;

    //其实图片位置
    private TweenPosition m_tweenPosLeft = null;
    private TweenPosition m_tweenPosRight = null;
    //漫画item管理类
    private SCR_CartoonItem m_scrCartoonItem = null;

    //串场漫画的Transform
    private Transform m_transform;
    //向下一张图片转换的时间
    private float m_fMoveTime;
    //漫画图片的描述
    private string m_sPicDesc;

    private bool m_bIsNext;
    
    private bool m_bShowWorldDesc;

    void Awake()
    {
        // The static instance points to whichever SCR_Cartoon ran Awake last.
        ms_instance = this;
        m_fMoveTime = 0.4f;
        m_transform = transform;

        // Runs after m_transform is cached on the line above, because SetCartoon reparents through
        // it.
        SetCartoon();
    }

    void Start () {
        UIEventListener.Get(_goContinueBtn).onClick = DoContinue;
        UIEventListener.Get(_goClickBg).onClick = OnClickEvent;
	}

    //设置串场漫画的中链接以及位置
    private void SetCartoon()
    {
        // Needs an object tagged "UIRoot" in the scene, or the lookup returns null and reading
        // transform throws.
        Transform _ptUIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
        m_transform.parent = _ptUIRoot;
        m_transform.localPosition = Vector3.zero;
        m_transform.localScale = Vector3.one;
    }

    //按钮调用事件，显示下一张图片
    private void DoContinue(GameObject go)
    {
        I_Unity2Dll.ShowNextCartoon();
    }
    //图片点击时间，调用函数显示下一张
    private void OnClickEvent(GameObject go)
    {
        // While the continue button is hidden, a click on the background goes to the current page
        // item; once it is shown, the click works like the continue button.
        if (!_goContinueBtn.activeSelf)
        {
            m_scrCartoonItem.DoClickEvent();
        }
        else
        {
            I_Unity2Dll.ShowNextCartoon();
        }
    }

    //地跟管理类通信，更换另一张图片
    public void RetChangeCartoon()
    {
        // Needs a prior RetCartoonInfo call with bIsNext true, so that m_goLeft is the new page at
        // x=1280 and m_goRight is the old page at 0.
        m_tweenPosLeft = m_goLeft.GetComponent<TweenPosition>();
        m_tweenPosRight = m_goRight.GetComponent<TweenPosition>();

        m_tweenPosLeft.from = new Vector3(1280, 0, 0);
        m_tweenPosLeft.to = Vector3.zero;
        m_tweenPosLeft.duration = m_fMoveTime;
        m_tweenPosLeft.ResetToBeginning();

        m_tweenPosRight.from = Vector3.zero;
        m_tweenPosRight.to = new Vector3(-1280,0,0);
        m_tweenPosRight.duration = m_fMoveTime;
        m_tweenPosRight.ResetToBeginning();

        m_tweenPosLeft.PlayForward();
        m_tweenPosRight.PlayForward();

        // The delay equals the tween duration, so the old page is destroyed just as both slides
        // finish.
        Invoke("DestroyRight",m_fMoveTime);
    }
    //当图片动画运行完成之后销毁右边的图片
    private void DestroyRight()
    {
        Destroy(m_goRight);
        // Only pages that slid in reach this branch; the first page requests its bubbles through
        // the delayed CreateCartoonBubble instead.
        if (m_bIsNext)
        {
            if (m_bShowWorldDesc)
            {
                m_scrCartoonItem.f_bShowWord = true;
            }
            else {
                I_Unity2Dll.CreateCartoonBubble();
            }
        }
    }

    //创建被切换的图片
    public void RetCartoonInfo(string sCartoonID ,string sWorldDesc,bool bShowWorldDesc, bool bIsNext)
    {
        m_bIsNext = bIsNext;
        // True only for a page shown without a slide.
        ms_bFirstCartoon = !m_bIsNext;
        m_bShowWorldDesc = bShowWorldDesc;
        _goContinueBtn.SetActive(false);
        m_goCartoonItem = I_Unity2Dll.CreateGameObject("CartoonItem");
        m_goCartoonItem.transform.parent = m_transform;
        m_goCartoonItem.transform.localScale = Vector3.one;
        // Later pages start one screen width (1280) to the right and are moved in by
        // RetChangeCartoon.
        m_goCartoonItem.transform.localPosition = bIsNext ? new Vector3(1280, 0, 0) : Vector3.zero;

        if (bIsNext)
        {
            // Must run before m_goLeft is replaced below, so the previous page is kept as the one
            // to slide out.
            m_goRight = m_goLeft;
        }
        else
        {
            // The first page asks for its bubbles after 0.1 s, unless word descriptions are being
            // shown instead.
            Invoke("CreateCartoonBubble", 0.1f);
        }
        m_goLeft = m_goCartoonItem;
        m_scrCartoonItem = m_goCartoonItem.GetComponent<SCR_CartoonItem>();
        m_scrCartoonItem.SetCartoonItem(this,sWorldDesc, bShowWorldDesc);
    }

    private void CreateCartoonBubble()
    {
        if (!m_bShowWorldDesc)
        {
            I_Unity2Dll.CreateCartoonBubble();
        }
    }

    public void RetCartoonBubbleInfo(Vector2 vecSize,Vector3 vecPrePos,Vector3 vecPos, string sSprite,string sContent)
    {
        // "#n" markers become real line breaks, and the text is kept so that SetCartoonPicDesc can
        // pass it on later.
        m_sPicDesc = sContent.Replace("#n", "\n");
        GameObject goCartoonBubble = I_Unity2Dll.CreateGameObject("CartoonBubble");
        // Bubbles are attached to the most recently created page, not to the one sliding out.
        goCartoonBubble.transform.parent = m_goCartoonItem.transform;
        goCartoonBubble.transform.localScale = Vector3.one;
        goCartoonBubble.transform.localPosition = vecPos;

        SCR_CartoonBubble scrCartoonBubble = goCartoonBubble.GetComponent<SCR_CartoonBubble>();
        scrCartoonBubble.SetBubbleInfo(this,vecPrePos,vecPos,vecSize, sSprite,m_sPicDesc);
    }

    public void SetCartoonPicDesc()
    {
        m_scrCartoonItem.SetCartoonPicDesc(m_sPicDesc);
    }

    public void RetShowCartoonBubbleEnd()
    {
        // Re-enabling the button also switches background clicks from the page item to
        // ShowNextCartoon.
        _goContinueBtn.SetActive(true);
    }

    public static SCR_Cartoon f_instance
    {
        get 
        {
            return ms_instance;
        }
    }
}
