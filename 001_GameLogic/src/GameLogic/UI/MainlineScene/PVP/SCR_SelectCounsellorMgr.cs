/*
 * Builds and runs the PVP counsellor picker. It fills the panel with three counsellor cards, keeps
 * the OK button sprite in step with whether a card is selected, and on OK records the chosen name
 * and hands control to PVP hero selection. The three names are drawn at random from the owned
 * counsellors, stored in CSCounsellor._RandomCounsellorNames and sent to the server, so later
 * openings rebuild the same three in the same order. The selected card is held in
 * CSCounsellor._OnBattleCounsellor, which is set outside this class and read by Update, both
 * button handlers and the OK action.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Item;
using GameLogic.Item.Counsellor;
using GameLogic.Rpc;
using GameLogic.Scene;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.UI.MainlineScene.PVP
{
    public class SCR_SelectCounsellorMgr : MonoBehaviour
    {
        /// <summary>
        /// Parent for the generated cards; ShowSelectCounsellor moves each card under it.
        /// </summary>
        public Transform _SelectCounsellorBg;
        public SCR_PVPBtn _scrPVPBtn = null;

        private GameObject m_OKBtn = null;
        /// <summary>
        /// Static flag: when true, CreateSelectCounsellor only shows the panel again instead of
        /// building cards. It is not set in this class.
        /// </summary>
        public static bool isCreateCounsellor = false;
        private UISprite m_SpriteOKBtn;
        /// <summary>
        /// True only while the OK button is held with a counsellor selected; Update uses it to
        /// choose the pressed sprite.
        /// </summary>
        private bool m_isPressOKBtn = false;

        void Start()
        {
            // The OK button is the panel's second child, so the prefab's child order must not
            // change.
            m_OKBtn = gameObject.transform.GetChild(1).gameObject;
            m_SpriteOKBtn = m_OKBtn.GetComponent<UISprite>();
            m_SpriteOKBtn.spriteName = "蓝按钮_不可用";
            UIEventListener.Get(m_OKBtn).onClick += OnClickOKBtn;
            UIEventListener.Get(m_OKBtn).onPress += OnPressOKBtn;
            m_isPressOKBtn = false;
        }

        void Update()
        {
            // Runs every frame so the button follows selection changes made elsewhere: no
            // selection shows the first sprite, and a selection shows the second, or the third
            // while the button is held.
            if (CSCounsellor._OnBattleCounsellor == null)
            {
                m_SpriteOKBtn.spriteName = "蓝按钮_不可用";
            }
            else if (m_isPressOKBtn == false)
            {
                m_SpriteOKBtn.spriteName = "蓝按钮_正常";
            }
            else
            {
                m_SpriteOKBtn.spriteName = "蓝按钮_按下";
            }
        }

        public void ShowSelectCounsellor(List<GameObject> lstCounsellor)
        {
            for (int i = 0; i < lstCounsellor.Count; i++)
            {
                // Reparenting and then resetting scale and position puts every card at the centre
                // of the background; the tweens set in CreateSelectCounsellor move the outer cards
                // away from there.
                lstCounsellor[i].transform.parent = _SelectCounsellorBg;
                lstCounsellor[i].transform.localScale = Vector3.one;
                lstCounsellor[i].transform.localPosition = Vector3.zero;
            }
            this.gameObject.SetActive(true);
        }

        //生成随机Counsellor
        public void CreateSelectCounsellor()
        {
            if (isCreateCounsellor)
            {
                this.gameObject.SetActive(true);
                return;
            }

            List<string> lstAllCounsellorName = new List<string>();

            //生成一次后续不改变
            if (CSCounsellor._RandomCounsellorNames == "not exist")
            {
                foreach (var item in CSCounsellor.OwneredCounsellorList.Keys)
                {
                    lstAllCounsellorName.Add(item);
                }
            }
            else
            {
                // A stored draw is rebuilt from its slash-separated form, so "A/B/C" gives A, B
                // and C; only the first three parts are used.
                string[] show = CSCounsellor._RandomCounsellorNames.Split(new char[] { '/' });
                lstAllCounsellorName.Add(show[0]);
                lstAllCounsellorName.Add(show[1]);
                lstAllCounsellorName.Add(show[2]);
            }

            string[] CounsellorData = lstAllCounsellorName.ToArray();

            List<int> CounsellorNum = new List<int>();
            List<GameObject> CounsellorList = new List<GameObject>();

            if (CSCounsellor._RandomCounsellorNames == "not exist")
            {
                // Draws indices until three distinct ones are held, and the Contains check skips
                // repeats. The loop can only end if the owned list has at least three entries.
                while (CounsellorNum.Count < 3)
                {
                    int ra = Random.Range(0, CounsellorData.Length);
                    if (!CounsellorNum.Contains(ra))
                    {
                        CounsellorNum.Add(ra);
                    }
                }
            }
            else
            {
                // With a stored draw, the candidate list already holds exactly the three names, so
                // they are taken in stored order.
                CounsellorNum.Add(0);
                CounsellorNum.Add(1);
                CounsellorNum.Add(2);
            }

            // Cleared before the loop so the names can be appended again below, in display order.
            CSCounsellor._RandomCounsellorNames = "";

            SCR_SelectCounsellor scrSelectCounsellor = null;

            for (int i = 0; i < CounsellorNum.Count; i++)
            {
                //生成物体
                scrSelectCounsellor = CSPrefabMgr.CreateGameObject("Counsellor").GetComponent<SCR_SelectCounsellor>();
                scrSelectCounsellor.currentCounsellorName = CounsellorData[CounsellorNum[i]];
                CSCounsellorCfg cfg = CSCounsellorCfg.GetData(CounsellorData[CounsellorNum[i]]);
                // Card children 0 to 3 hold the image, the display name and two intro lines. The
                // intro text from config is split on '/', and its first two parts are shown.
                scrSelectCounsellor.transform.GetChild(0).GetComponent<UISprite>().spriteName = cfg.SImgName;
                scrSelectCounsellor.transform.GetChild(1).GetComponent<UILabel>().text = cfg.SDisplayName;
                string[] show = cfg.SIntro.Split(new char[] { '/' });
                scrSelectCounsellor.transform.GetChild(2).GetComponent<UILabel>().text = show[0];
                scrSelectCounsellor.transform.GetChild(3).GetComponent<UILabel>().text = show[1];

                TweenPosition tweenPosition = scrSelectCounsellor.GetComponent<TweenPosition>();
                // Only the first and third cards get tween targets, 361 units left and 361 units
                // right; the middle card keeps the prefab's tween. On each outer card, child 6 is
                // shifted by the same 361 in the opposite direction.
                switch (i)
                {
                    case 0:
                        {
                            tweenPosition.to = Vector3.left * 361;

                            scrSelectCounsellor.gameObject.transform.GetChild(6).gameObject.transform.position += Vector3.right * 361;
                        }
                        break;
                    case 2:
                        {
                            tweenPosition.to = Vector3.right * 361;

                            scrSelectCounsellor.gameObject.transform.GetChild(6).gameObject.transform.position += Vector3.left * 361;
                        }
                        break;
                }

                //副官等级
                int Level = CSCounsellor.OwneredCounsellorList[CounsellorData[CounsellorNum[i]]].UFriendlyIndex;

                // Appends each name with a trailing slash, so A, B and C give "A/B/C/".
                CSCounsellor._RandomCounsellorNames = CSCounsellor._RandomCounsellorNames + CounsellorData[CounsellorNum[i]] + "/";

                CounsellorList.Add(scrSelectCounsellor.gameObject);
            }

            // Drops the final slash so that "A/B/C/" becomes "A/B/C" before it is sent to the
            // server. The static field itself keeps the trailing slash.
            string sRandomCounsellor = CSCounsellor._RandomCounsellorNames.Remove(CSCounsellor._RandomCounsellorNames.LastIndexOf('/'), 1);

            CSGac2GasShellCall.InsertRandomCounsellorNames(sRandomCounsellor);

            ShowSelectCounsellor(CounsellorList);
        }

        public void OnPressOKBtn(GameObject go, bool isPress)
        {
            // On press, the pressed sprite and flag are set only when a counsellor is selected. On
            // release, the flag clears and the sprite falls back according to the selection state.
            if (isPress)
            {
                if (CSCounsellor._OnBattleCounsellor != null)
                {
                    m_SpriteOKBtn.spriteName = "蓝按钮_按下";
                    m_isPressOKBtn = true;
                }
            }
            else
            {
                m_isPressOKBtn = false;
                if (CSCounsellor._OnBattleCounsellor == null)
                {
                    m_SpriteOKBtn.spriteName = "蓝按钮_不可用";
                }
                else
                {
                    m_SpriteOKBtn.spriteName = "蓝按钮_正常";
                }
            }

        }

        public void OnClickOKBtn(GameObject go)
        {
            // Clicks with no selected counsellor do nothing. Otherwise the chosen name is stored,
            // the card's child 5 is hidden, the main city is shown and PVP hero selection starts,
            // and then this panel destroys itself.
            if (CSCounsellor._OnBattleCounsellor != null)
            {
                CSCounsellor._sOnBattleCounsellorName = CSCounsellor._OnBattleCounsellor.GetComponent<SCR_SelectCounsellor>().currentCounsellorName;
                CSCounsellor._OnBattleCounsellor.transform.GetChild(5).gameObject.SetActive(false);

                m_SpriteOKBtn.spriteName = "副官_ 按钮不可用";
                CSSceneMgr.ShowMainCity(true);
                _scrPVPBtn.CreatePVPSelectHero();
                _scrPVPBtn._PVPPanelBg.SetActive(false);
                Destroy(gameObject);
            }
        }

    }
}
