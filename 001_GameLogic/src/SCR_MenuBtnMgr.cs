/*
 * Drives the bag's category tab buttons. Each click plays a sound, hides the item detail view,
 * tells SCR_BagContentMgr to show that tab's list and highlights the tab. Tab 0 is highlighted at
 * start and again through ShowAllItem.
 */
using GameLogic.Framework;
using UnityEngine;


public class SCR_MenuBtnMgr : MonoBehaviour {
	//背包管理类
	public GameObject m_goContentMgr = null;
    /// <summary>
    /// Awake subscribes only the first 5 entries, so m_arrGoBtn needs at least 5 buttons.
    /// </summary>
    private int m_uBtnNum = 5;
	//包含工具，食物，装备，材料按钮
	public GameObject[] m_arrGoBtn;
    public UISprite[] _spriteNormal;
    public UISprite[] _spriteCheck;

    //显示详细信息
    public GameObject _ItemShow = null;

	void Awake () {
        for (int i = 0; i < this.m_uBtnNum; i++)
        {
			GameObject goBtn =  m_arrGoBtn[i];
			UILabel btnLabel = goBtn.GetComponentInChildren<UILabel>();
			UISprite btnSprite = goBtn.GetComponentInChildren<UISprite>();
			UIEventListener.Get(goBtn).onClick += OnBtnClick;
		}
        // Tab 0 starts highlighted without asking the bag for a list.
        ChangeBtnSprite(0);
	}
	
	void OnBtnClick(GameObject go){

        I_Unity2Dll.PlaySound("切换界面");

        _ItemShow.SetActive(false);
        for (int i = 0; i < m_arrGoBtn.Length;i++)
        {
			if(go==m_arrGoBtn[i])
			{
                // The button's array index is used as the bag category index.
                SCR_BagContentMgr.f_instance.ShowBagItemList(i);
                ChangeBtnSprite(i);
			}
		}
	}

    /// <summary>
    /// The selected tab shows its checked sprite over a transparent normal one, and every other tab
    /// does the reverse; both sprite arrays must be as long as m_arrGoBtn.
    /// </summary>
    private void ChangeBtnSprite(int uIndex)
    {
        for (int i = 0; i < m_arrGoBtn.Length; i++)
        {
            if (uIndex == i)
            {
                _spriteNormal[i].spriteName = "透明贴图";
                _spriteCheck[i].spriteName = "选兵_按钮选中";
            }
            else 
            {
                _spriteNormal[i].spriteName = "选兵_按钮正常";
                _spriteCheck[i].spriteName = "透明贴图";
            }
        }
    }

    /// <summary>
    /// Only resets the highlight to tab 0; the bag list itself is not changed here.
    /// </summary>
    public void ShowAllItem()
    {
        ChangeBtnSprite(0);
    }
}
