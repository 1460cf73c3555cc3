/*
 * Exposes a static lookup that returns the text stored in CSStaticTextCfg under a numeric id.
 */
using UnityEngine;
using GameLogic.Common;

namespace GameLogic.Config.ExposeToUnity
{
    public class I_StaticTextCfg
    {
        public static string GetStaticText(int uId)
        {
            CSStaticTextCfg oStaticText = CSStaticTextCfg.GetData(uId);

            return oStaticText.f_sStaticText;
        }
    }
}
