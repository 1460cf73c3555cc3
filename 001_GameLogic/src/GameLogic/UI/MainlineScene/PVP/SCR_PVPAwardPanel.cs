/*
 * Fills the PVP ranking-reward panel for one group. It shows the player's current and best
 * historical rank, then creates one reward row under the grid for each rank threshold that the
 * daily-award config lists for that group. Each row is labelled with a single rank, or with a rank
 * span that starts right after the previous threshold. The close button only deactivates the panel
 * rather than destroying it.
 */
using GameLogic.Common;
using GameLogic.Config;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.UI.MainlineScene.PVP
{
    /// <summary>
    /// PVP排名界面
    /// </summary>
    public class SCR_PVPAwardPanel : MonoBehaviour
    {
        public UILabel _HistoryTop;                 // 历史排名
        public UILabel _CurrentPos;                 // 当前排名
        public GameObject _btnClose;                // 关闭
        public GameObject _grid;

        void Start()
        {
            UIEventListener.Get(_btnClose).onClick = ClosePanel;
        }

        /// <summary>
        /// 面板初始化
        /// </summary>
        public void InitPVPAwardPanel(string sGroup, int uCurPos = 1000, int uHistroyTop = 1000)
        {
            _HistoryTop.text = uHistroyTop.ToString();
            _CurrentPos.text = uCurPos.ToString();

            
            List<int> PosList = CSPVPDayAwardCfg.GetAllPos(sGroup);
            List<CSPVPDayAwardCfg> AwardList = null;
            int uPrePos = 0;
            for (int i = 0; i < PosList.Count; ++i)
            {
                // Item 生成
                GameObject item = CSPrefabMgr.CreateGameObject("PVPAwardItem");
                item.transform.parent = _grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;

                AwardList = CSPVPDayAwardCfg.GetLstData(sGroup, PosList[i]);
                string sPosLabel = "排名第" + PosList[i];

                // A threshold that does not directly follow the previous one covers a span; with
                // thresholds 1, 2, 3, 10 the rows read rank 1, rank 2, rank 3 and then 4-10.
                if (PosList[i] != uPrePos + 1)
                {
                    sPosLabel = "排名第" + (uPrePos + 1) + "-" + PosList[i];
                }
                // Only the first config entry for the threshold is shown, as name*count; a null
                // list gives an empty award label.
                string sAwardLabel = AwardList != null ? AwardList[0].f_sAwardName + "*" + AwardList[0].f_uAwardNum : "";

                // The item prefab's first three children are read as the group, rank and award
                // labels, in that order.
                item.transform.GetChild(0).GetComponent<UILabel>().text = sGroup;
                item.transform.GetChild(1).GetComponent<UILabel>().text = sPosLabel;
                item.transform.GetChild(2).GetComponent<UILabel>().text = sAwardLabel;

                uPrePos = PosList[i];
            }
        }

        private void ClosePanel(GameObject go)
        {
            gameObject.SetActive(false);
        }
    }
}
