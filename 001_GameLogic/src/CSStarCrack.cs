/*
 * Shows the star-crack effect with a text line. StarCrack removes the previous effect, creates the
 * "StarCrack" prefab, and attaches a "Tips" prefab 170 units above it. The static field lets the
 * next call or DestroyStarTips remove the effect.
 */
using UnityEngine;
using System;
using GameLogic.Common;


/// <summary>
/// Desc:星级破裂预设
/// </summary>
class CSStarCrack  
{ 
    static private GameObject m_goStar; //单体物品信息预设

    /// <summary>
    /// 创建物品信息预设
    /// </summary>
    static public void StarCrack(string sTips = ""  )
    {
        DestroyStarTips();

		m_goStar = CSPrefabMgr.CreateGameObject("StarCrack");
		m_goStar.transform.localPosition = Vector3.zero ; 
		m_goStar.transform.localScale = Vector3.one;

		// Because the tips object is a child of the effect, destroying m_goStar also destroys the
		// label.
		GameObject goTips = CSPrefabMgr.CreateGameObject("Tips");
		goTips.transform.parent = m_goStar.transform ;

		goTips.transform.localPosition = new Vector3(0f, 170f, 0f);
		goTips.transform.localScale = Vector3.one;

		// The label is the first UILabel found on the tips object or its children; the default
		// empty sTips leaves it blank.
		goTips.GetComponentInChildren<UILabel>().text = sTips;
    }

    /// <summary>
    /// 销毁物品信息预设
    /// </summary>
    static public void DestroyStarTips()
    {
        if (m_goStar)
        {
			UnityEngine.Object.Destroy(m_goStar); 
        }
    }
}
