/*
 * Handles one counsellor entry on the level-select screen. A click makes it the single counsellor
 * chosen for battle, and holding it down shows an info board of its bonuses. The nickname read in
 * Start from SCR_CounsellorProperty keys both config lookups. The choice is kept in static
 * CSCounsellor fields that all entries share, and child 1 of each entry is its selected marker.
 */
using UnityEngine;
using GameLogic.UI.Counsellor;
using GameLogic.Item.Counsellor;
using GameLogic.Config;
using GameLogic.Common;

namespace GameLogic.UI.SelectLevelScene
{
    class SCR_ButtonCounsellor:MonoBehaviour
    {
        private string m_sName = "";

        private void Start()
        {
            m_sName = gameObject.GetComponent<SCR_CounsellorProperty>().SNikeName;

            UIEventListener.Get(gameObject).onClick = OnClickCounsellor;
            UIEventListener.Get(gameObject).onPress = OnPressCounsellor;
        }

        private void OnClickCounsellor(GameObject go)
        {
            // A null name means nothing has been chosen yet, so there is no previous marker to
            // hide.
            if(CSCounsellor._sOnBattleCounsellorName == null)
            {
                go.transform.GetChild(1).gameObject.SetActive(true);
                CSCounsellor._OnBattleCounsellor = go;
                CSCounsellor._sOnBattleCounsellorName = m_sName;
                return;
            }

            // Clicking the entry that is already chosen does nothing, so the choice can move
            // between entries but cannot be cleared here.
            if(!go.transform.GetChild(1).gameObject.activeSelf)
            {
                CSCounsellor._OnBattleCounsellor.transform.GetChild(1).gameObject.SetActive(false);
                go.transform.GetChild(1).gameObject.SetActive(true);
                CSCounsellor._OnBattleCounsellor = go;
                CSCounsellor._sOnBattleCounsellorName = m_sName;
            }
        }

        private void OnPressCounsellor(GameObject go, bool isPress)
        {
            if(isPress)
            {
                GameObject infoBoard = go.transform.GetChild(0).gameObject;
                infoBoard.SetActive(true);
                CSCardSpriteCfg cardCfg = CSCardSpriteCfg.GetData(m_sName);
                infoBoard.transform.GetChild(0).GetComponent<UISprite>().spriteName = cardCfg.f_sSelectSprite;

                CSCounsellorCfg cfg = CSCounsellorCfg.GetData(m_sName);
                infoBoard.transform.GetChild(1).GetComponent<UILabel>().text = cfg.SDisplayName;

                string addTarget, addProperty;
                float addValue;
                // The board must have the sprite at child 0, the name label at child 1 and one
                // label per bonus from child 2 on.
                for(int i=0; i<=cfg.addInfoNum-1; ++i)
                {
                    string info = "";
                    cfg.GetASkillAddInfo(i, out addTarget, out addProperty, out addValue);
                    // Values are fractions shown times 100: 0.15 gives "+15" and -0.2 gives "-20".
                    // A value of exactly 0 takes the second branch.
                    if(addValue > 0)
                    {
                        info = addTarget + addProperty + "+" + addValue * 100;
                    }
                    else
                    {
                        info = addTarget + addProperty + "-" + Mathf.Abs(addValue) * 100;
                    }
                    infoBoard.transform.GetChild(i+2).GetComponent<UILabel>().text = info;
                }
            }
            else
            {
                go.transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }
}
