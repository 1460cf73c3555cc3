/*
 * Each frame, reads the name on the card at SCR_3DChange's center. When the name changes, it
 * writes that counsellor's configured bonuses into the addInfoTitles labels, one line per entry.
 */
using UnityEngine;
using GameLogic.Config;

/// <summary>
/// 突破界面上，控制 添加信息的显示
/// </summary>
namespace GameLogic.UI.Counsellor
{
    class SCR_ShowCurrentCounsellerAddInfo:MonoBehaviour
    {
        public SCR_3DChange scr_3dchange;
        string currentNikeName = "";
        public GameObject[] addInfoTitles;
        void Update()
        {
            //更新现在用于切磋的符师 !!更新一次的条件是 牌切换了
            string strNikeNameCounselorCenterInBooth = scr_3dchange._lstObj[scr_3dchange.UCenterIndex].GetComponent<SCR_CounsellorProperty>().SNikeName;
            // Labels are rebuilt only when the centered card changes, not every frame.
            if (currentNikeName != strNikeNameCounselorCenterInBooth)
            { 
                ShowAddInfo(strNikeNameCounselorCenterInBooth);
                currentNikeName = strNikeNameCounselorCenterInBooth;
            }
        }
        //根据配置 将 传进的 符师名的 相关信息进行读取 并显示到界面上
        void ShowAddInfo(string currentCounsellerNikeName)
        {
            CSCounsellorCfg cfg=CSCounsellorCfg.GetData(currentCounsellerNikeName);
            string showContent = "";
            
            // Writes one label per entry, so addInfoTitles must hold at least addInfoNum elements.
            for (int i = 0; i < cfg.addInfoNum; ++i)
            {
                string addTarget, addProperty;
                float addValue;
                cfg.GetASkillAddInfo(i, out addTarget, out addProperty, out addValue);
                // Reset for each entry, so every label holds only its own line.
                showContent = addTarget + addProperty;
                // The sign comes from the branch and the magnitude is multiplied by 100, e.g. 0.25
                // gives "+25%" and -0.5 gives "-50%".
                if (addValue > 0)
                {
                    showContent += "+" + Mathf.Abs(addValue) * 100 + "%";
                }
                else
                {
                   showContent += "-" + Mathf.Abs(addValue) * 100 + "%";
                }
                addInfoTitles[i].GetComponent<UILabel>().text = showContent;
            }
            
        }        
            
        
    }
}
