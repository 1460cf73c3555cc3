using UnityEngine;
using GameLogic.Config;

namespace GameLogic.Fb
{
    /// <summary>
    /// Server reply to ChapterAward, sent by CSFbItemAward.FbWinAward when the last field of a
    /// normal chapter is won: the granted items arrive one per message between Begin and End (the
    /// bag itself is updated by the server's bag messages). A granted award flags the chapter
    /// award panel, which SCR_TournamentChapMgr shows on the way back to the map, so the return
    /// does not start the map guide over it.
    /// </summary>
    public class CSChapterAward
    {
        public static void ReturnChapterAwardBegin()
        {
        }

        public static void ReturnChapterAward(int uItemType, string sItemId, int uItemValue)
        {
        }

        public static void ReturnChapterAwardEnd(bool bIsSucceed)
        {
            CSGuideCfg._bIsShowChapterAwardPanel = bIsSucceed;
            if (!bIsSucceed)
            {
                Debug.Log("章节奖励领取失败");
            }
        }
    }
}
