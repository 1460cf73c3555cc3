/*
 * Shows one rune slot of a hero panel from a state code: 0 hides the slot, 1 shows it empty with
 * the add marker, and 2 shows the equipped rune, looked up by hero name and this slot's _uPartID.
 */
using UnityEngine;
using GameLogic.Common.Icon;
using GameLogic.Framework;
using GameLogic.Config;

public class SCR_ComplexRune : MonoBehaviour 
{
    public GameObject _add;
    public int _uPartID;
    public GameObject _goCommonBaseItemParent;

    private GameObject m_commonBaseItemObj;

    public void InitState(int uPartState, string sHeroRealName)
    {
        switch (uPartState)
        {
            case 0:
                gameObject.SetActive(false);
                break;
            case 1:
                gameObject.SetActive(true);
                _add.SetActive(true);
                break;
            case 2:
                gameObject.SetActive(true);
                _add.SetActive(false);
                string sRuneItem = I_Unity2Dll.RetRuneItem(sHeroRealName, _uPartID);
                // The lookup returns "none" when the slot holds no rune, and then no icon is built
                // or refreshed.
                if(sRuneItem != "none")
                {
                    float fItemScale = CSBaseScaleValueCfg.GetData("英雄主界面符文装备").f_fItemScale;
                    Transform parent = _goCommonBaseItemParent.transform;
                    // Each slot creates its icon object once and reuses it, so later calls only
                    // reactivate it and initialise it again with the current rune.
                    if (m_commonBaseItemObj == null)
                    {
                        m_commonBaseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(parent, fItemScale);
                    }
                    m_commonBaseItemObj.SetActive(true);
                    CSCommonBaseItem.f_instance.InitCommonBaseItem(m_commonBaseItemObj, sRuneItem, false, true, 1.0f, 1.0f, 2);
                }
                break;
            default:
                break;
        }
    }

    void OnDestroy()
    {
        // 小心野指针
        m_commonBaseItemObj = null;
    }

    public GameObject f_commonBaseItemObj
    {
        get
        {
            return m_commonBaseItemObj;
        }
    }
}
