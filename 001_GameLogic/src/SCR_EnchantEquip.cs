/*
 * Fills one equipment slot: it sets the item and quality sprites, hides the selection mask, and
 * shows the first Level children of the enchant-level container as level marks.
 */
using UnityEngine;

public class SCR_EnchantEquip : MonoBehaviour
{
    public GameObject _goEnchantLevel;
    public UISprite _Img;
    public GameObject _Mask;
    public UISprite _Quality;

    /// <summary>
    /// 初始化装备图片 品质 以及强化等级
    /// </summary>
    /// <param name="sImgID"></param>
    /// <param name="Level"></param>
    public void InitEquipInfo( string sImgID, string sQulity, int Level ) 
    {
        _Img.spriteName = sImgID;
        _Quality.spriteName = sQulity;
        _Mask.SetActive(false);
        // Children with index below Level are shown and the rest hidden. For example, Level 2 with
        // four children shows children 0 and 1. A Level of 0 or less hides them all.
        for (int i = 0; i < _goEnchantLevel.transform.childCount; i++) 
        { 
            bool bHave = false;
            if (i < Level)
            { 
                bHave = true;
            }
            _goEnchantLevel.transform.GetChild(i).gameObject.SetActive(bHave);
        }
    }
}
