/*
 * Drives the comic sequence shown through SCR_Cartoon, using a lazily created singleton.
 * CreateCartoon spawns the prefab and sends the first page's data. ShowNextCartoon follows each
 * page's next-link until "结束", then destroys the prefab and records the starting ID as finished
 * locally and on the server. Bubbles work the same way inside a page: CreateCartoonBubble starts
 * from the page's bubble ID and ShowNextCartoonBubble walks the chain. The other static methods
 * use ms_instance directly, so CreateCartoon must run first.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.Rpc;

namespace GameLogic.Guide
{
    class CSCartoon
    {
        private static CSCartoon ms_instance;
        private CSCartoon()
        {
        }

        private GameObject m_goCartoon;
        /// <summary>
        /// The ID the sequence started from. It is kept for the finished record while m_sCartoonID
        /// moves from page to page.
        /// </summary>
        private string m_sGuideCartoonID;
        private string m_sCartoonID;
        private string m_sBubbleID;

        private void DoInitCartoon(string sCartoonID, bool bIsNext)
        {
            CSCartoonCfg cartoonInfo = CSCartoonCfg.GetData(sCartoonID);
            if (cartoonInfo == null)
            {
                return;
            }
            string sCartoonType = cartoonInfo.f_sCartoonType;
            string sWorldView = cartoonInfo.f_sCartoonBg;
            // Only the "文" type counts as a world-map page and gets the world description; other
            // types pass null.
            bool bIsWorldMap = sCartoonType == "文";
            string sDesc = bIsWorldMap ? cartoonInfo.f_sWorldDesc : null;
            if (SCR_Cartoon.f_instance != null)
            {
                SCR_Cartoon.f_instance.RetCartoonInfo(sCartoonID, sDesc, bIsWorldMap, bIsNext);
            }
        }

        public static void GameBeginFirst()
        {
            string sGameBegin = "串场漫画世界观";
            // The opening comic is shown only if it is configured and not yet finished. Otherwise,
            // and after its last page, main-line loading continues through MainlineLoaded.
            if (CSCartoonCfg.HasCartoon(sGameBegin) && !CSGuide.CheckFinished(sGameBegin))
            {
                CreateCartoon(sGameBegin);
            }
            else
            {
                CSDll2Unity.MainlineLoaded();
            }
        }

        public static void CreateCartoon(string sCartoonID)
        {
            if(ms_instance == null)
            {
                ms_instance = new CSCartoon();
            }
            // While a comic object exists, a new request is ignored, so only one sequence runs at
            // a time.
            if(ms_instance.m_goCartoon == null)
            {
                ms_instance.m_sGuideCartoonID = sCartoonID;
                ms_instance.m_sCartoonID = sCartoonID;
                ms_instance.m_goCartoon = CSPrefabMgr.CreateGameObject("Cartoon");
                ms_instance.DoInitCartoon(sCartoonID, false);
            }
        }

        public static void ShowNextCartoon()
        {
            ms_instance.m_sCartoonID = CSCartoonCfg.GetData(ms_instance.m_sCartoonID).f_sNextCartoon;
            if (ms_instance.m_sCartoonID != "结束")
            {
                ms_instance.DoInitCartoon(ms_instance.m_sCartoonID, true);
                if (SCR_Cartoon.f_instance != null)
                {
                    SCR_Cartoon.f_instance.RetChangeCartoon();
                }
            }
            else
            {
                // Destroying the object here is what lets CreateCartoon start a later sequence.
                GameObject.DestroyImmediate(ms_instance.m_goCartoon);
                CSGuide.AddFirstFinish(ms_instance.m_sGuideCartoonID);
                CSGac2GasShellCall.SaveFirstFinish(ms_instance.m_sGuideCartoonID);

                if (ms_instance.m_sGuideCartoonID == "串场漫画世界观")
                {
                    CSDll2Unity.MainlineLoaded();
                }
            }
        }

        private void DoInitBubble(string sBubbleID)
        {
            CSCartoonBubbleCfg cartoonBubbleInfo = CSCartoonBubbleCfg.GetData(sBubbleID);
            if (cartoonBubbleInfo == null)
            {
                return;
            }
            Vector2 vec2Size = cartoonBubbleInfo.f_vec2BubbleSize;
            Vector3 vec3Pos = cartoonBubbleInfo.f_vec3BubblePos;
            Vector3 vec3PrePos = cartoonBubbleInfo.f_vec3BubblePrePos;
            string sBubbleSprite = cartoonBubbleInfo.f_sBubbleSprite;
            string sDialog = cartoonBubbleInfo.f_sDialogContent;
            if (SCR_Cartoon.f_instance != null)
            {
                SCR_Cartoon.f_instance.RetCartoonBubbleInfo(vec2Size, vec3PrePos, vec3Pos, sBubbleSprite, sDialog);
            }
        }

        public static void CreateCartoonBubble()
        {
            ms_instance.m_sBubbleID = CSCartoonCfg.GetData(ms_instance.m_sCartoonID).f_sBubblegID;
            ms_instance.DoInitBubble(ms_instance.m_sBubbleID);
        }

        public static void ShowNextCartoonBubble()
        {
            // The bubble chain ends on "结束", which tells SCR_Cartoon the page's bubbles are done
            // instead of sending more data.
            ms_instance.m_sBubbleID = CSCartoonBubbleCfg.GetData(ms_instance.m_sBubbleID).f_sNextBubble;
            if (ms_instance.m_sBubbleID != "结束")
            {
                ms_instance.DoInitBubble(ms_instance.m_sBubbleID);
            }
            else if (SCR_Cartoon.f_instance != null)
            {
                SCR_Cartoon.f_instance.RetShowCartoonBubbleEnd();
            }
        }
    }
}
