/*
 * Hides the drawn-card view a set time after a click. OnClick starts a timer that Update advances.
 * When the timer reaches m_aniTime, CallBack deactivates the object, destroys m_card, and resets
 * the flag and timer so the next click starts over.
 */
using UnityEngine;
using GameLogic.Scene;
using GameLogic.Framework;
using GameLogic.Config;
using GameEngine.Manager;

/// <summary>
/// 显示抽到的那张卡牌
/// </summary>
public class SCR_CardShow : MonoBehaviour 
{
    public SCR_CardWndMgr _csCardMgr;
    public GameObject _cardmodelShow;
    public UILabel _name;
    public GameObject _cardShowWnd;
    private GameObject m_card;
    private bool m_bIsOnclick;
    private float m_timeCount;
    private float m_aniTime;

    public void Show()
    {
        
    }

    void OnClick()
    {
        m_bIsOnclick = true;
    }

    void Update()
    {
        if (m_bIsOnclick)
        {
            m_timeCount += Time.deltaTime;
            if (m_timeCount >= m_aniTime)
            {
                CallBack();
            }
        }
    }

    private void CallBack()
    {
        // Deactivating the object stops Update, and the flag reset below ensures CallBack runs
        // only once per click.
        gameObject.SetActive(false);
        Clear();
        m_bIsOnclick = false;
        m_timeCount = 0f;
    }

    private void Clear()
    {
        Destroy(m_card);
    }
}
