/*
 * Fills one award slot: Init sets the icon sprite and the count label, and sets the quality frame
 * only when a quality sprite id is given; the count is kept for f_uItemCount.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_DescItemAward : MonoBehaviour 
{
    private int m_uItemCount;
    public GameObject _goItemIcon;
    public UISprite _itemQuality;
    
    public UILabel _itemNum;

    public int f_uItemCount { get { return m_uItemCount; } }

	public void Init(string sColorIconId, int uItemCount, string sQualityImgId = null)
    {
        m_uItemCount = uItemCount;
        _goItemIcon.GetComponent<UISprite>().spriteName = sColorIconId;
        _itemNum.text = uItemCount.ToString();
        if (sQualityImgId!=null)
        {
            _itemQuality.spriteName = sQualityImgId;
        }
    }
}
