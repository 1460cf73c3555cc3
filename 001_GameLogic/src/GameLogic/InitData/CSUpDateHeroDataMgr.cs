/*
 * Singleton, created on first access to f_Instacne, that relays hero level and experience updates.
 * UpDateHeroMsgBegin clears the list of updated names. Each UpDateHeroMsg records a name, writes
 * the change into CSHeroData and forwards it to SCR_UpgradeHeroMgr. RetHeroUpgradeInfoEnd then
 * tells that manager the batch is over.
 */
using System.Collections.Generic;

namespace GameLogic.InitData
{
    public class CSUpDateHeroDataMgr
    {
        private static CSUpDateHeroDataMgr ms_instance;
        List<string> m_UpDateHeros;
        private  CSUpDateHeroDataMgr()
        {
            m_UpDateHeros = new List<string>();
        }

        public static CSUpDateHeroDataMgr f_Instacne
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSUpDateHeroDataMgr();
                }
                return ms_instance;
            }
        }

        public void UpDateHeroMsgBegin()
        {
			m_UpDateHeros.Clear();
        }

        public void UpDateHeroMsg(string sHeroName, int uPreLevel, int uPreExp, int uCurLevel, int uCurExp, int uAddExp)
        {
			m_UpDateHeros.Add(sHeroName);
			// Hero data is written even when no SCR_UpgradeHeroMgr instance exists; only the
			// forwarding is skipped.
			CSHeroData.UpDateHeroData(sHeroName, uPreLevel, uPreExp, uCurLevel, uCurExp, uAddExp);
            if (SCR_UpgradeHeroMgr.f_instance != null)
            {
                SCR_UpgradeHeroMgr.f_instance.RetHeroUpgradeInfo(sHeroName, uPreLevel, uPreExp, uCurLevel, uCurExp, uAddExp);
            }
			
        }

        public void RetHeroUpgradeInfoEnd()
        {
            if (SCR_UpgradeHeroMgr.f_instance != null)
            {
                SCR_UpgradeHeroMgr.f_instance.RetHeroUpgradeInfoEnd();
            }
        }
    }
}
