/*
 * Reacts to a named trigger field by looking up its guide in CSGuideTriggerCfg. For the one guide
 * name handled, it sets ms_bCollectGuide and notifies the Unity side.
 */
using GameLogic.Config;
using GameLogic.Framework;

namespace GameLogic.Guide
{
    internal class CSGuideTrigger
    {
        public static bool ms_bCollectGuide;

        private CSGuideTrigger()
        {
        }

        public static void GuideTrigger(string sFieldName)
        {
            // Cleared on every call, so the flag stays true only after a call that reaches the
            // handled case.
            ms_bCollectGuide = false;
            if (!CSGuideTriggerCfg.f_dictTextData.ContainsKey(sFieldName))
            {
                return;
            }

            switch (CSGuideTriggerCfg.GetData(sFieldName).f_sGuideName)
            {
                case "矿兵指引":
                    ms_bCollectGuide = true;
                    CSDll2Unity.CollectGuide();
                    I_Unity2Dll.ResetClientDataInfo("已完成指引");
                    break;
            }
        }
    }
}
