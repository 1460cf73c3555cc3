/*
 * Runs the entry button to the star shop. Start shows the player's star count and runs Refresh,
 * which shows an animated hint when the stars cover the summed cost of the next purchase in each
 * of columns 0 to 3. A click plays a sound, swaps the level-select window for the shop and
 * initializes the shop manager. During the first shop guide step it also creates a guide
 * background collider and schedules the item wireframe. Awake stores the instance that other
 * scripts reach through f_instance.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Scene;
using GameLogic.Framework;
using GameLogic.Config;

public class SCR_OpenShopBtn : MonoBehaviour {

	public GameObject _goStarNum;
	public GameObject _shopWnd;
	public GameObject _selectLevelWnd;
	
	private SCR_ShopMgr m_csShopMgr;
    private UILabel m_StarNumLabel;

    public TweenPosition _tweenPosUp;

    //可买提示动画
    public GameObject _starTexture;
    private Animation m_animation;

    private static SCR_OpenShopBtn ms_instance;
    public static SCR_OpenShopBtn f_instance
    {
        get
        {
            return ms_instance;
        }
    }


    void Awake()
    {
        ms_instance = this;
        m_animation = _starTexture.GetComponent<Animation>();
    }

	void Start()
    {
		m_csShopMgr = _shopWnd.GetComponent<SCR_ShopMgr>();
        m_StarNumLabel = _goStarNum.GetComponent<UILabel>();
        ShowStarCount(SCR_AccountDataMgr.f_uAccountStarCount);
        Refresh();
	}


    //显示星星数量
    public void ShowStarCount(int uAccountStarCount)
    {
        // The label is shown only for a positive count, but its text comes from
        // SCR_AccountDataMgr.f_uAccountStarCount, not from the argument.
        if (uAccountStarCount > 0)
        {
            _goStarNum.SetActive(true);
            m_StarNumLabel.text = SCR_AccountDataMgr.f_uAccountStarCount.ToString();
        }
        else
        {
            _goStarNum.SetActive(false);
        }
    }

    //刷新可买提示
    public void Refresh()
    {
        int uConsume = GetConsumeAllStar();
        // A total of 0 hides the hint; e.g. 12 stars against a total of 10 shows it.
        if (SCR_AccountDataMgr.f_uAccountStarCount >= uConsume && uConsume != 0)
        {
            _starTexture.SetActive(true);
            m_animation.Play();
        }
        else
        {
            _starTexture.SetActive(false);
            m_animation.Stop();
        }
    }

    //获取所有升级合计消耗星星
    private int GetConsumeAllStar()
    {
        Dictionary<int,int> m_dicRowitem = SCR_AccountDataMgr.f_dicRowitem;
        int uTotalConsume = 0;
        // Keys 0 to 3 are the part after the underscore and values the part before it. Key 1 with
        // value 2 gives "2_1", and the cost of its next item is added; a missing key adds the cost
        // of that column's "0_" item.
        for (int i = 0; i <= 3; ++i)
        {
            if (m_dicRowitem != null && m_dicRowitem.ContainsKey(i))
            {
                string sitemName = m_dicRowitem[i] + "_" + i;
                string sNextName = GetNextItemName(sitemName);
                if (sNextName != "")
                {
                    uTotalConsume += CSTechnologyCfg.GetData(sNextName).f_uConsume;
                }
            }
            else
            {
                string sitemName = 0 + "_" + i;
                uTotalConsume += CSTechnologyCfg.GetData(sitemName).f_uConsume;
            }
        }

        return uTotalConsume;
    }

    public string GetNextItemName(string sCuritemName)
    {
        string[] sRes = sCuritemName.Split('_');
        string sNextName = "";
        // Scans later first parts up to GetRowCount() - 1 and returns the first name that exists,
        // or "" when none does: "2_1" with 5 rows tries "3_1", then "4_1".
        for (int i = int.Parse(sRes[0]) + 1; i < I_Unity2Dll.GetRowCount(); ++i)
        {
            if (i > I_Unity2Dll.GetRowCount() - 1)
            {
                i = I_Unity2Dll.GetRowCount() - 1;
            }
            string sTempName = i + "_" + sRes[1];
            bool isHave = I_Unity2Dll.IsHaveItem(sTempName);
            if (isHave)
            {
                sNextName = sTempName;
                break;
            }
        }
        return sNextName;
    }


    //创建进入星星商店按钮的线框
    public void CreateShopWireFrame()
    {
        UIRoot tUIRoot = GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRoot>();
        UISprite tSprite = GetComponent<UISprite>();
        
        CSWireFrame.CreateWireFrame(tUIRoot.transform.InverseTransformPoint(tSprite.transform.position), tSprite.width, tSprite.height, CSWireFrame.TipPos.Up, "进入星星商店");
    }

	void OnClick()
	{
        I_Unity2Dll.PlaySound("界面打开");

		_selectLevelWnd.SetActive(false);
		_shopWnd.SetActive(true);

		m_csShopMgr.Init ();
        if (SCR_GuideMgr.m_sCurGuide == "星星商店1")
        {
            SCR_GuideMgr.DestroyGuideMark();
            // The collider gets 0.5, and the item wireframe is created after the same 0.5 seconds.
            SCR_GuideMgr.CreateBgCollider(0.5f);
            Invoke("CreateTechWireFrame", 0.5f);
        }
	}

    //创建科技项线框
    private void CreateTechWireFrame()
    {
        SCR_ShowItem.f_instance.CreateTechWireFrame();
    }

    //展现进入项目按钮
    public void ShowTechEnterBtn()
    {
        _tweenPosUp.PlayForward();
    }

}
