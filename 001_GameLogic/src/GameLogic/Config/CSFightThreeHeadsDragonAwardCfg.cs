/*
 * Collapses consecutive rows that share a WaveType into one award record per wave. Money and EXP
 * are taken from the first row of each run. ItemType, MaxNum and Probability from every row in the
 * run are joined with "/", so position k in each joined string comes from the same row. Records
 * are stored by wave type in a dictionary that DictTextData hands out directly. All values stay as
 * strings for callers to split and parse.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
	/// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
	/// </summary>
	class CSFightThreeHeadsDragonAwardCfg
    {
        string m_sWaveType;
        string m_sItemType;
        string m_sMaxNum;
        string m_sProbability;
        string m_sMoney;
        string m_sEXP;

		public static string[] itemTypes=null;
		public static string[] itemNums=null;
        public string SWaveType
        {
            get
            {
                return m_sWaveType;
            }
        }
        public string SItemType
        {
            get { return m_sItemType; }
        }
        public string SMaxNum
        {
            get { return m_sMaxNum; }
        }
        public string SProbability
        {
            get { return m_sProbability; }
        }
        public string SMoney
        {
            get { return m_sMoney; }
        }
        public string SEXP
        {
            get { return m_sEXP; }
        }
        /// <summary>
        /// DictTextData returns this live dictionary rather than a copy, so callers can read or
        /// change it.
        /// </summary>
        static Dictionary<string, CSFightThreeHeadsDragonAwardCfg> m_dictTextData = new Dictionary<string, CSFightThreeHeadsDragonAwardCfg>();
		public static Dictionary<string, CSFightThreeHeadsDragonAwardCfg> DictTextData 
		{
			get
			{
				return m_dictTextData;
			}
		}
		static CSFightThreeHeadsDragonAwardCfg()
        {
			// Replaces the dictionary from the field initializer before Load fills it.
			m_dictTextData = new Dictionary<string, CSFightThreeHeadsDragonAwardCfg>();
			Load ("Scene/Award/FightThreeHeadsDragonAwardCfg");
		}
        //读取指定text文件中的数据
        public static void Load(string fileName)
		{
			List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
			string waveTypeTmp = "", moneyTmp = "",expTmp = "",itemTypeTmp = "",itemNumTmp = "",probaTmp = "";

			// Holds the record for the run that is currently open. It is stored and swapped for a
			// fresh instance each time a run closes.
			CSFightThreeHeadsDragonAwardCfg awardCfgTmp = new CSFightThreeHeadsDragonAwardCfg();
			for (int i = 1; i < out_dictTextData.Count;++i)
			{
				// An empty waveTypeTmp means no run is open, which holds on the first data row.
				if (waveTypeTmp =="")
				{
					waveTypeTmp = out_dictTextData[i]["WaveType"];
					moneyTmp = out_dictTextData[i]["Money"];
					expTmp = out_dictTextData[i]["EXP"];
					itemTypeTmp = out_dictTextData[i]["ItemType"] + "/";
					itemNumTmp = out_dictTextData[i]["MaxNum"] + "/";
					probaTmp = out_dictTextData[i]["Probability"] + "/";
				}
				else if (waveTypeTmp!=out_dictTextData[i]["WaveType"])
				{
					awardCfgTmp.m_sWaveType = waveTypeTmp;
					awardCfgTmp.m_sMoney = moneyTmp;
					awardCfgTmp.m_sEXP = expTmp;
					// Remove drops the trailing "/" added after each row. For example, rows
					// (Sword,2,30) and (Shield,1,70) give "Sword/Shield", "2/1" and "30/70".
					awardCfgTmp.m_sItemType = itemTypeTmp.Remove(itemTypeTmp.Length - 1,1);
					awardCfgTmp.m_sMaxNum = itemNumTmp.Remove(itemNumTmp.Length - 1,1);
					awardCfgTmp.m_sProbability = probaTmp.Remove(probaTmp.Length - 1,1);
					m_dictTextData[waveTypeTmp] = awardCfgTmp;

					// A new instance is needed so the record just stored is not changed by the
					// next run.
					awardCfgTmp = new CSFightThreeHeadsDragonAwardCfg();
					waveTypeTmp = "";
					moneyTmp = "";
					expTmp = "";
					itemTypeTmp = "";
					itemNumTmp = "";
					probaTmp = "";
					waveTypeTmp = out_dictTextData[i]["WaveType"];
					moneyTmp = out_dictTextData[i]["Money"];
					expTmp = out_dictTextData[i]["EXP"];
					itemTypeTmp = itemTypeTmp + out_dictTextData[i]["ItemType"]+"/";
					itemNumTmp = itemNumTmp + out_dictTextData[i]["MaxNum"] + "/";
					probaTmp = probaTmp + out_dictTextData[i]["Probability"] + "/";
				}
				else if (i == out_dictTextData.Count - 1){
					itemTypeTmp = itemTypeTmp + out_dictTextData[i]["ItemType"] + "/";
					itemNumTmp = itemNumTmp + out_dictTextData[i]["MaxNum"] + "/";
					probaTmp = probaTmp + out_dictTextData[i]["Probability"] + "/";
					awardCfgTmp.m_sWaveType = waveTypeTmp;
					awardCfgTmp.m_sMoney = moneyTmp;
					awardCfgTmp.m_sEXP = expTmp;
					awardCfgTmp.m_sItemType = itemTypeTmp.Remove(itemTypeTmp.Length - 1,1);
					awardCfgTmp.m_sMaxNum = itemNumTmp.Remove(itemNumTmp.Length - 1,1);
					awardCfgTmp.m_sProbability = probaTmp.Remove(probaTmp.Length - 1,1);
					m_dictTextData[waveTypeTmp] = awardCfgTmp;
				}
				else{
					itemTypeTmp = itemTypeTmp + out_dictTextData[i]["ItemType"] + "/";
					itemNumTmp = itemNumTmp + out_dictTextData[i]["MaxNum"] + "/";
					probaTmp = probaTmp + out_dictTextData[i]["Probability"] + "/";
				}
			}
			// Stores the run still open after the loop. This covers a final row that starts a new
			// wave, which the branch above never reaches. When that branch already stored the run,
			// this writes the same object under the same key again.
			if (waveTypeTmp != "")
			{
				awardCfgTmp.m_sWaveType = waveTypeTmp;
				awardCfgTmp.m_sMoney = moneyTmp;
				awardCfgTmp.m_sEXP = expTmp;
				awardCfgTmp.m_sItemType = itemTypeTmp.Remove(itemTypeTmp.Length - 1,1);
				awardCfgTmp.m_sMaxNum = itemNumTmp.Remove(itemNumTmp.Length - 1,1);
				awardCfgTmp.m_sProbability = probaTmp.Remove(probaTmp.Length - 1,1);
				m_dictTextData[waveTypeTmp] = awardCfgTmp;
			}
		}
    }
}
