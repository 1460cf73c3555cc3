/*
 * Clicking a bag item reads the number from its fourth child's label and passes it to
 * SCR_HeroAddExpMgr.HeroAddExpItemNow.
 */
using UnityEngine;

public class SCR_HeroAddExpItem : MonoBehaviour
{
	/// <summary>
	/// 背包物品图标
	/// </summary>
    public UISprite _spriteItem = null;
	
	/// <summary>
	/// 背包物品数量
	/// </summary>
    public UILabel _labelItemNum = null;

	void Start()
    {
        UIEventListener.Get(gameObject).onClick = ItemClick;
    }

	/// <summary>
	/// 背包物品点击，使用点击选中的道具数量
	/// </summary>
    public void ItemClick(GameObject go)
    {
        // Relies on child order: child 3 must carry a UILabel whose text parses as an integer.
        GameObject labelObj = go.transform.GetChild(3).gameObject;
        UILabel label = labelObj.GetComponent<UILabel>();
        int uNum = int.Parse(label.text);

        SCR_HeroAddExpMgr.f_instance.HeroAddExpItemNow(uNum);
    }
}
