/*
 * Closes the hero selection window and returns to whichever screen opened it. It first clears any
 * guide frame and any counsellor picked for battle, then reopens the level window, resets the PVP
 * panel or closes the activity selection.
 */
using UnityEngine;
using GameLogic.Scene.Mainline;
using GameLogic.Item.Hero;
using GameLogic.Item.Counsellor;

public class SCR_ReturnSelectLevelBtn : MonoBehaviour
{
    public GameObject _SelectHeroWnd;
    public GameObject _SelectLevelWnd;
    public SCR_PVPBtn _scrPVPBtn;

    void OnClick()
    {
        // A live guide frame means a guide is showing, so its mark and the selected hero are reset
        // before the window goes away.
        if (CSWireFrame.ms_goWireFrame != null)
        {
            SCR_GuideMgr.DestroyGuideMark();
            CSShowHero.ResetSelectHero();
        }

        if (CSCounsellor._sOnBattleCounsellorName != null)
        {
            CSCounsellor._sOnBattleCounsellorName = null;
            CSCounsellor._OnBattleCounsellor = null;
        }

        CSMainlineMgr.f_instance.DestroyBubble();
        GameLogic.Framework.I_Unity2Dll.PlaySound("返回关闭按钮");
        GameObject.Destroy(_SelectHeroWnd);

        // The reference that is set tells which screen to return to: the level window first, then
        // PVP, and otherwise the bonus level.
        if (_SelectLevelWnd != null)
        {
            _SelectLevelWnd.SetActive(true);

            // Both chapter managers are optional, and each one that exists refreshes its fight
            // button animation.
            if (SCR_TournamentChapMgr.f_instance != null)
            {
                SCR_TournamentChapMgr.f_instance.SetFightBtnAni();
            }

            if (SCR_TournamentEliteChapMgr.f_instance != null)
            {
                SCR_TournamentEliteChapMgr.f_instance.SetFightBtnAni();
            }
        }
        else if(_scrPVPBtn != null)
        {
            _scrPVPBtn.ResetMainPanel();
            // Cleared after the reset so that this button no longer keeps the PVP panel.
            _scrPVPBtn = null;
        }
            
        else  //奖励关
        {
            SCR_MainLineWndMgr.f_instance.CloseActivitiesSelectHero();
        }
    }
}
