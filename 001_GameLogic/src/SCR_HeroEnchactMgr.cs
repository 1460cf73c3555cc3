/*
 * Drives the hero enchant panel in four steps. MainLineEnchactBtn opens the panel with the
 * equipment area hidden. EnchactChooseBtn asks the logic layer for the hero list and shows the
 * list panel. When SCR_Dll2Unity raises its list event, SetEnchactHeroList rebuilds one button per
 * hero from a prefab that loads asynchronously. Clicking a button calls SetEnchactHero, which
 * hides the list and requests that hero's equipment. The equipment event fills every slot through
 * SetEnchactHeroEquip, and clicking a slot masks all the others. Both events are subscribed in
 * Awake and removed in OnDestroy, so the static events do not keep calling a destroyed panel.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Load;

public class SCR_HeroEnchactMgr : MonoBehaviour
{
    public UILabel _tipLabel;
    public UILabel _nameLabel;
    public UISprite _heroSp;
    public UIGrid _heroListGrid;
    public GameObject _Equip;
    public GameObject[] _arrEquip;
    public GameObject _goHeroList;

    /// <summary>
    /// These are the hero buttons built by the last list update. They are destroyed on the next
    /// update and unhooked in OnDestroy.
    /// </summary>
    List<GameObject> m_lstHeroClick;

    void Awake()
    {
        SCR_Dll2Unity.SetEnchactHeroListEvent += SetEnchactHeroList;
        SCR_Dll2Unity.SetEnchactHeroEquipEvent += SetEnchactHeroEquip;
        m_lstHeroClick = new List<GameObject>();
        _tipLabel.text = "请选择英雄";

        for (int i = 0; i < _arrEquip.Length; i++)
        {
            // The click is attached to each slot's first child. EquipOnClick therefore finds the
            // slot's SCR_EnchantEquip on the clicked object's parent.
            UIEventListener.Get(_arrEquip[i].transform.GetChild(0).gameObject).onClick += EquipOnClick;
        }
    }

    void SetEnchactHeroList(List<string> lstHeroName, List<string> lstImgID, List<int> lstStarLevel, List<int> lstLevel)
    {
        // Old buttons are destroyed and the grid is repositioned before the new prefab load
        // begins, so a second list update does not stack onto the first.
        for (int i = 0; i < m_lstHeroClick.Count; i++)
        {
            Destroy(m_lstHeroClick[i]);
        }
        m_lstHeroClick.Clear();
        _heroListGrid.Reposition();
        SCR_ResourcesLoad.ResourcesLoadCallback pCallback = delegate(Object obj)
        {
            for (int i = 0; i < lstImgID.Count; i++)
            {
                // nIndex is the number of buttons already built. Because the list was just
                // cleared, it counts 0, 1, 2 in step with i. All four lists must hold at least
                // lstImgID.Count entries.
                int nIndex = m_lstHeroClick.Count;
                GameObject go = Instantiate(obj) as GameObject;
                // The hero name is kept as the object's name, and OnBtnClick reads it back from
                // there.
                go.name = lstHeroName[nIndex];
                m_lstHeroClick.Add(go);
                go.transform.parent = _heroListGrid.transform;
                go.transform.localScale = Vector3.one;
                go.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = lstLevel[nIndex].ToString();
                go.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName = lstImgID[nIndex];
                GameObject objPic = go.transform.GetChild(0).GetChild(0).gameObject;
                // All star children are hidden, then the first lstStarLevel of them are shown. A
                // star level above the child count makes GetChild throw.
                for (int j = 0; j < objPic.transform.childCount; j++)
                {
                    objPic.transform.GetChild(j).gameObject.SetActive(false);
                }
                for (int j = 0; j < lstStarLevel[nIndex]; j++)
                {
                    objPic.transform.GetChild(j).gameObject.SetActive(true);
                }
                go.AddComponent<UIDragScrollView>();
                UIEventListener.Get(go).onClick += OnBtnClick;
                // repositionNow asks the grid to lay out its children again on its next update,
                // after the new buttons have been parented.
                _heroListGrid.repositionNow = true;
            }
        };
        SCR_ResourcesLoad.ResourcesLoad(pCallback, "Prefabs/Gui/Hero/PRE_HeroClick", typeof(GameObject));
    }

    void SetEnchactHeroEquip(List<string> lstItemName, List<string> lstImg, List<string> lstQuality, List<int> lstEnchantLevel, List<bool> lstHaveEquip)
    {
        _Equip.SetActive(true);
        for (int i = 0; i < _arrEquip.Length; i++)
        {
            SCR_EnchantEquip enchantLevel = _arrEquip[i].GetComponent<SCR_EnchantEquip>();
            // Every list is indexed by slot and needs at least _arrEquip.Length entries. A slot is
            // filled even when it is then hidden because the hero lacks that item.
            enchantLevel.InitEquipInfo(lstImg[i], lstQuality[i], lstEnchantLevel[i]);
            _arrEquip[i].SetActive(lstHaveEquip[i]);
        }
    }

    void EquipOnClick(GameObject go)
    {
        // All slots are masked, then the clicked slot is unmasked, so exactly one slot remains
        // highlighted.
        for (int i = 0; i < _arrEquip.Length; i++)
        {
            SCR_EnchantEquip enchantLevel = _arrEquip[i].GetComponent<SCR_EnchantEquip>();
            enchantLevel._Mask.SetActive(true);
        }

        SCR_EnchantEquip enchantLevel1 = go.transform.parent.GetComponent<SCR_EnchantEquip>();
        enchantLevel1._Mask.SetActive(false);
    }

    public void SetEnchactHero(string sHeroName,string sHeroSprite)
    {
        _goHeroList.SetActive(false);
        GameLogic.Framework.I_Unity2Dll.RetHeroEnchantEquip(sHeroName);
        _nameLabel.text = sHeroName;
        _heroSp.spriteName = sHeroSprite;
        _tipLabel.text = "请选择装备";
    }

    void OnBtnClick(GameObject go)
    {
        if (go != null)
        {
            // The sprite name is read from the first child of the child named "Sprite". FindChild
            // returns null when no such child exists, and the call chain then throws.
            string str = go.transform.FindChild("Sprite").GetChild(0).GetComponent<UISprite>().spriteName;
            SetEnchactHero(go.name, str);
        }
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.SetEnchactHeroListEvent -= SetEnchactHeroList;
        SCR_Dll2Unity.SetEnchactHeroEquipEvent -= SetEnchactHeroEquip;
        for (int i = 0; i < m_lstHeroClick.Count; i++)
        {
            UIEventListener.Get(m_lstHeroClick[i]).onClick -= OnBtnClick;
        }
    }

    public void MainLineEnchactBtn() 
    { 
        GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面正确响应");
        gameObject.SetActive(true);
        _Equip.SetActive(false);
    }

    public void EnchactBackBtn()
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("返回关闭按钮");
        gameObject.SetActive(false);
    }

    public void EnchactChooseBtn()
    {
        // The request goes out first. The list itself arrives later through the list event, which
        // triggers SetEnchactHeroList.
        GameLogic.Framework.I_Unity2Dll.SetEnchactHeroList();
        _goHeroList.SetActive(true);
    }
}
