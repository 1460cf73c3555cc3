/*
 * A "next wave" button with a draining time bar, driven by static events on SCR_Dll2Unity. Start
 * subscribes and hides the object. NextWaveSoldiers shows it, refills the bar and starts the
 * countdown. HideNextWaveBtn hides it only for the current wave. A click plays a sound, asks for
 * the current wave to refresh and hides the panel. OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Rpc;

public class SCR_SoldierWave : MonoBehaviour 
{
    public GameObject _ClockBtn;
    public UISprite _TimeBar;
    public GameObject _Clock;
    public GameObject _NextWaveBtn;

    float m_fPassTime = 0;
    float m_fShowBtnTime = 0;
    int m_uCurWaveIndex = 0;
    bool m_bCountDown = false;
    // Use this for initialization
    void Start ()
    {
        m_bCountDown = false;
        _ClockBtn.SetActive(false);
        // Hiding the object does not remove the event subscriptions, so NextWaveSoldiers can still
        // reactivate it.
        gameObject.SetActive(false);
        UIEventListener.Get(_NextWaveBtn).onClick = OnClickNextBtn;

        SCR_Dll2Unity.CreateNextWaveSoldiersEvent += NextWaveSoldiers;
        SCR_Dll2Unity.CreateHideNextWaveBtnEvent += HideNextWaveBtn;
    }

    void NextWaveSoldiers(int uWaveIndex, float fShowBtnTime, Dictionary<string, int> dictSolider)
    {
        m_uCurWaveIndex = uWaveIndex;
        m_fShowBtnTime = fShowBtnTime;
        _TimeBar.fillAmount = 1;
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }
        _NextWaveBtn.SetActive(true);
        m_bCountDown = true;
        m_fPassTime = 0;
    }

    void HideNextWaveBtn(int uWaveIndex)
    {
        // Hide requests for a wave other than the current one are ignored.
        if (uWaveIndex != m_uCurWaveIndex)
        {
            return;
        }
        gameObject.SetActive(false);
        _ClockBtn.SetActive(false);
    }

    void OnClickNextBtn(GameObject go)
    {
        GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面正确响应");
        GameLogic.Framework.I_Unity2Dll.RefreshNextWave(m_uCurWaveIndex);
        gameObject.SetActive(false);
        _ClockBtn.SetActive(false);
    }

    // Update is called once per frame
    void Update ()
    {
        if (m_bCountDown == false)
        {
            return;
        }

	    m_fPassTime += Time.deltaTime;
        // The bar drains by deltaTime divided by m_fShowBtnTime per frame, e.g. with 5 s it loses
        // 0.2 per second and empties after 5 s. With 0 it drops past zero on the first frame.
        _TimeBar.fillAmount -= 1 / m_fShowBtnTime * Time.deltaTime;
        _NextWaveBtn.SetActive(true);
        // The bar is clamped at 0 and the countdown stops, but the button remains visible.
        if (_TimeBar.fillAmount <= 0)
        {
            _TimeBar.fillAmount = 0;
            m_bCountDown = false;
        }
    }

    /// <summary>
    /// Removes the handlers so the static events stop calling into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        SCR_Dll2Unity.CreateNextWaveSoldiersEvent -= NextWaveSoldiers;
        SCR_Dll2Unity.CreateHideNextWaveBtnEvent -= HideNextWaveBtn;
    }
}
