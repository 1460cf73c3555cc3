/*
 * Maps a loading-tip type string to the CSBaseLoadingType subclass that writes its message;
 * callers then call GetMsg on the result.
 */
namespace GameLogic.Scene
{
    class CSLoadingTypeFactory
    {
        public static CSBaseLoadingType CreateLoadingType(string sType)
        {
            CSBaseLoadingType loadingType = null;

            // One key returns the base class itself, and any string not listed returns null, which
            // callers must handle.
            switch (sType)
            {
                case "主角经验":
                    loadingType = new CSBaseLoadingType();
                    break;
                case "英雄升星":
                    loadingType = new CSHeroStarLoadingType();
                    break;
                case "英雄进阶":
                    loadingType = new CSHeroStageLoadingType();
                    break;
                case "兵种升级":
                    loadingType = new CSHeroExpLoadingType();
                    break;
                case "技能点数":
                    loadingType = new CSSkillPointsLoadingType();
                    break;
                case "召唤英雄":
                    loadingType = new CSSummonHeroLoadingType();
                    break;
            }
            return loadingType;
        }
    }
}
