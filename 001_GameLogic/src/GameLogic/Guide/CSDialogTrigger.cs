/*
 * Plays a battlefield's start and end dialogs through a lazily created singleton. A field's start
 * dialog plays only the first time; once it is recorded as finished, the battle-start tips show
 * instead. End dialogs are played and recorded every time they are requested.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.Common;
using GameLogic.Rpc;

namespace GameLogic.Guide
{
    class CSDialogTrigger
    {
        public static CSDialogTrigger ms_instance;

        CSDialogTrigger()
        { 
        }

        string m_sStartName;
        string m_sEndName;

        public static void PlayStartDialog(string sFieldName)
        {
            if (ms_instance == null)
            {
                ms_instance = new CSDialogTrigger();
            }

            ms_instance.m_sStartName = CSDialogTriggerCfg.GetData(sFieldName).f_sStartDialog;
            // An empty configured start dialog means the field has none, so nothing is shown.
            if (ms_instance.m_sStartName != "")
            {
                ms_instance.StartDialog(ms_instance.m_sStartName);
            }
        }

        private void StartDialog(string sTalkIndex)
        {
            if (CSGuide.CheckFinished(sTalkIndex))
            {
                SCR_BattleScene.m_scrBattleStartEffect.f_uiBattleStartTips.Show(1f);
                return;
            }

            CSCommunication.PlayTalk(sTalkIndex);
            // The dialog is marked finished locally and on the server right after playing, so the
            // next time the field is entered it goes straight to the tips.
            CSGuide.AddFirstFinish(sTalkIndex);
            CSGac2GasShellCall.SaveFirstFinish(sTalkIndex);
        }

        public static void PlayEndDialog(string sEndDialog = "")
        {
            if (ms_instance == null)
            {
                ms_instance = new CSDialogTrigger();
            }
            ms_instance.m_sEndName = sEndDialog;
            ms_instance.EndDialog(sEndDialog);
        }

        private void EndDialog(string sTalkIndex)
        {
            CSCommunication.PlayTalk(sTalkIndex);
            CSGuide.AddFirstFinish(sTalkIndex);
            CSGac2GasShellCall.SaveFirstFinish(sTalkIndex);
        }
    }
}
