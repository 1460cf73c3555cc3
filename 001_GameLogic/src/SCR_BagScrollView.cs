/*
 * Connects IScrollView to the bag list. Pooled SCR_BagListItem objects are registered through
 * AddBagItem, AddBagItemEnd shows the list, and each recycled item is filled from CSBagListItem
 * data by its index.
 */
using UnityEngine;
using GameLogic.InitData;
using GameLogic.Item;

public class SCR_BagScrollView : IScrollView
{
    public override void BeginShowList()
    {
        base.BeginShowList();
    }

    /// <summary>
    /// uIndex is not used; rows follow the order in which items are added.
    /// </summary>
    public void AddBagItem(int uIndex, SCR_BagListItem item)
    {
        AddItem(item.transform);
    }

    public void AddBagItemEnd(int uMinShowIndex,int uMaxShowIndex)
    {
        ShowList(uMinShowIndex, uMaxShowIndex);
    }

    public override void SetItemInfo(int uItemIndex, GameObject go)
    {
        CSBagItemData data = CSBagListItem.GetItemData(uItemIndex);
        SCR_BagListItem item = go.GetComponent<SCR_BagListItem>();
        // Indexes past the available data hide the item instead of filling it.
        if (data != null)
        {
            item.gameObject.SetActive(true);
            item.ShowBagItem(null, data.f_sItemName, data.f_uItemCount, data.f_uItemType);
        }
        else
        {
            item.gameObject.SetActive(false);
        }
    }
}
