/*
 * Turns the user's level and experience into a title and description. The maximum-level title with
 * an empty description appears only when the next level exceeds 100 and experience has reached the
 * current level's need. Otherwise, at level 5 with 30 of 100 exp, the title shows 5 and the
 * description asks for 70 more.
 */
using GameLogic.Config;
using GameLogic.InitData;

namespace GameLogic.Scene
{
    class CSBaseLoadingType
    {
        public CSBaseLoadingType()
        {

        }

        public virtual void GetMsg(string strTitle, string strDes, out string sTitle, out string sDes)
        {
            int uLevel = CSUserData.f_uLevel;
            int uLevelExp = CSUserData.f_uLevelExp;
            int uNextLevel = uLevel + 1;
            int uMaxExp = CSUserLevelExpCfg.GetData(uLevel).f_uNeedExp;
            if (uNextLevel > 100 && uMaxExp <= uLevelExp)
            {
                sTitle = "已经满级";
                sDes = "";
            }
            else
            {
                sTitle = "当前等级" + uLevel;
                sDes = "玩家升级还需要" + (uMaxExp - uLevelExp) + "经验";
            }
        }
    }
}
