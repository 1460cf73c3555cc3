/*
 * Loads ball-game placement rows once, from the static constructor, into a static list in file row
 * order. Each row holds a 2D position, a Z direction value and an X/Y scale. There is no key:
 * callers receive the whole stored list.
 */
namespace GameLogic.Config
{
    using System.Collections.Generic;

    internal class CSBallGamePosCfg
    {
        private float m_fPosX;
        private float m_fPosY;
        private float m_fDirZ;
        private float m_fScaleX;
        private float m_fScaleY;
        private static List<CSBallGamePosCfg> m_lstTextData;

        static CSBallGamePosCfg()
        {
            m_lstTextData = new List<CSBallGamePosCfg>();
            Load("Scene/Award/BallGamePosCfg");
        }

        public static List<CSBallGamePosCfg> GetLstBallGamePos() => 
            m_lstTextData;

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSBallGamePosCfg item = new CSBallGamePosCfg();
                // All five columns must parse as floats, and one bad cell throws out of the static
                // constructor.
                item.m_fPosX = float.Parse(list[i]["PosX"]);
                item.m_fPosY = float.Parse(list[i]["PosY"]);
                item.m_fDirZ = float.Parse(list[i]["DirZ"]);
                item.m_fScaleX = float.Parse(list[i]["ScaleX"]);
                item.m_fScaleY = float.Parse(list[i]["ScaleY"]);
                // Appends, so calling Load again adds every row a second time after the existing
                // ones.
                m_lstTextData.Add(item);
            }
        }

        public float f_fPosX =>
            m_fPosX;

        public float f_fPosY =>
            m_fPosY;

        public float f_fDirZ =>
            m_fDirZ;

        public float f_fScaleX =>
            m_fScaleX;

        public float f_fScaleY =>
            m_fScaleY;
    }
}
