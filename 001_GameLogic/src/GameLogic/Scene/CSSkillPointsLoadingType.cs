/*
 * Loading-tip type whose message is a fixed skill-point title with an empty description,
 * independent of game data.
 */
using GameLogic.InitData;

namespace GameLogic.Scene
{
    class CSSkillPointsLoadingType : CSBaseLoadingType
    {
        public CSSkillPointsLoadingType ()
        {}
        public override void GetMsg(string strTitle, string strDes, out string sTitle, out string sDes)
        {
            sTitle = "当前拥有100技能点";
            sDes = "";
        }
    }
}
