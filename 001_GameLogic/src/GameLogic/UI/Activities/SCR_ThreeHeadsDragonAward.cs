/*
 * Builds and animates the reward panel shown after a three-headed dragon fight. InitAwardItem
 * reads the reward row by id and the static itemTypes and itemNums arrays on
 * CSFightThreeHeadsDragonAwardCfg. It creates one award entry per positive amount, in the order
 * money, experience, then items. It then starts PlayAnimation, which reveals the entries one by
 * one every 0.3 seconds. Clicking OK either closes the panel and resumes the next wave or returns
 * to the main line scene, depending on the wave count.
 */
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.Activities;
using UnityEngine;

namespace GameLogic.UI.Activities
{
    //金钥匙+3头龙获奖
    class SCR_ThreeHeadsDragonAward : MonoBehaviour
    {
        public static SCR_ThreeHeadsDragonAward _instance;
        
        public GameObject btn_OK;
        public UIGrid _grid;
        /// <summary>
        /// Award entries in reveal order; only entries with positive amounts are added.
        /// </summary>
        private List<GameObject> m_lstRewardItem;
        /// <summary>
        /// Index of the last revealed entry in m_lstRewardItem.
        /// </summary>
        private int m_uAwardIndex;

        void Awake()
        {
            _instance = this;
        }

        void Start()
        {
            UIEventListener.Get(btn_OK).onClick = OnClickBg;
        }

        public void InitAwardItem(string fbItemAwardId)
        {
            m_uAwardIndex = 0;
            m_lstRewardItem = new List<GameObject>();
            CSFightThreeHeadsDragonAwardCfg awardCfg = CSFightThreeHeadsDragonAwardCfg.DictTextData[fbItemAwardId];
            // Shifts the grid left by half the spread of all slots so they are centred. For
            // example, 3 item types give 5 slots and an offset of 2 cell widths.
            _grid.transform.localPosition = Vector3.left * (CSFightThreeHeadsDragonAwardCfg.itemTypes.Length + 2 - 1) * (_grid.cellWidth / 2);
            // Slot 0 is money, slot 1 is experience, and each slot i from 2 on is item i - 2.
            for (int i = 0; i < CSFightThreeHeadsDragonAwardCfg.itemTypes.Length + 2; i++)
            {
                if (i == 0)
                {
                    //金钱
                    int uMoneyNum = int.Parse(awardCfg.SMoney);

                    if (uMoneyNum > 0)
                    {
                        GameObject AwardItem = CSPrefabMgr.CreateGameObject("AwardItem");
                        AwardItem.transform.parent = _grid.transform;
                        AwardItem.transform.localPosition = Vector3.zero;
                        AwardItem.transform.localScale = Vector3.one;
                        m_lstRewardItem.Add(AwardItem);
                        SCR_AwardItem t = AwardItem.GetComponent<SCR_AwardItem>();
                        t.Init("金钱", uMoneyNum);
                    }
                }
                else if (i == 1)
                {
                    //经验
                    int uExpNum = int.Parse(awardCfg.SEXP);

                    if (uExpNum > 0)
                    {
                        GameObject AwardItem = CSPrefabMgr.CreateGameObject("AwardItem");
                        AwardItem.transform.parent = _grid.transform;
                        AwardItem.transform.localPosition = Vector3.zero;
                        AwardItem.transform.localScale = Vector3.one;
                        m_lstRewardItem.Add(AwardItem);
                        SCR_AwardItem t = AwardItem.GetComponent<SCR_AwardItem>();
                        t.Init("经验", uExpNum);
                    }
                }
                else
                {
                    string sAwardType = CSFightThreeHeadsDragonAwardCfg.itemTypes[i - 2];
                    int uAwardNum = int.Parse(CSFightThreeHeadsDragonAwardCfg.itemNums[i - 2]);

                    if (uAwardNum > 0)
                    {
                        GameObject AwardItem = CSPrefabMgr.CreateGameObject("AwardItem");
                        AwardItem.transform.parent = _grid.transform;
                        AwardItem.transform.localPosition = Vector3.zero;
                        AwardItem.transform.localScale = Vector3.one;
                        m_lstRewardItem.Add(AwardItem);
                        SCR_AwardItem t = AwardItem.GetComponent<SCR_AwardItem>();
                        t.Init(sAwardType, uAwardNum);
                    }
                }
            }
            // The static arrays are used up here, so they must be filled again before the next
            // InitAwardItem.
            CSFightThreeHeadsDragonAwardCfg.itemTypes = null;
            CSFightThreeHeadsDragonAwardCfg.itemNums = null;
            // Asks the grid to lay out the new children.
            _grid.GetComponent<UIGrid>().repositionNow = true;
            PlayAnimation();
        }

        public void OnClickBg(GameObject go)
        {
            // Up to wave 4, the panel closes and the countdown to the next wave starts. After
            // that, the player leaves for the main line scene.
            if (CSFightThreeDragon._instace.waveCount <= 4)
            {
                Destroy(gameObject);
                SCR_BattleDuration.f_instance.StartShowSecondForNextWave();
                return;
            }
            Framework.I_Unity2Dll.RetMainLineScene();
        }

        private void PlayAnimation()
        {
            // Shows the first entry at once. This needs at least one positive reward, or index 0
            // is out of range.
            m_lstRewardItem[m_uAwardIndex].GetComponent<SCR_AwardItem>()._goItem.SetActive(true);
            this.InvokeRepeating("PlayNextAnimation", 0.3f, 0.3f);
        }

        private void PlayNextAnimation()
        {
            m_uAwardIndex++;
            // Stops repeating once every entry has been shown.
            if (m_uAwardIndex == m_lstRewardItem.Count)
            {
                CancelInvoke("PlayNextAnimation");
                return;
            }
            m_lstRewardItem[m_uAwardIndex].GetComponent<SCR_AwardItem>()._goItem.SetActive(true);
        }
    }
}
