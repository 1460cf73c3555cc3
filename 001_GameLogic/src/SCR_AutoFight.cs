/*
 * Hides the enemy arms window, the auto-fight button and the PvP start button on Awake and clears
 * the shared auto-fight state. It shows the first two again when the matching events fire, and the
 * handlers are removed in OnDestroy.
 */
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Scene;
using UnityEngine;


public class SCR_AutoFight : MonoBehaviour
{
    //自动战斗按钮
    public GameObject _goAutoFightBtn;
    public GameObject _goEnemyArmsWnd;
    public GameObject _goPVPStartBtn;

    private void Awake()
    {
        _goEnemyArmsWnd.SetActive(false);
        _goAutoFightBtn.SetActive(false);
        _goPVPStartBtn.SetActive(false);
        SCR_AutoFightBtn.f_bAutoFightState = false;
        SCR_Dll2Unity.ShowAutoFightBtnEvent += ShowAutoFightBtn;
        SCR_Dll2Unity.EnemyAutoRefreshSolidersEvent += ShowEnemyAutoRefreshSoliders;
    }
    private void ShowAutoFightBtn()
    {
        // Unity's bool check skips the call once the object has been destroyed.
        if (_goAutoFightBtn)
        {
            _goAutoFightBtn.SetActive(true);
        }
    }

    private void ShowEnemyAutoRefreshSoliders()
    {
        if (_goEnemyArmsWnd)
        {
            _goEnemyArmsWnd.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        SCR_Dll2Unity.ShowAutoFightBtnEvent -= ShowAutoFightBtn;
        SCR_Dll2Unity.EnemyAutoRefreshSolidersEvent -= ShowEnemyAutoRefreshSoliders;
    }
}
