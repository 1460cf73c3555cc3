/*
 * Handles the button on the game-over window. On a loss it returns to a level-select or main-line
 * scene right away. On a win in a "threeMinutes" field, the first click closes the death panel and
 * the second returns. On other wins, each earned star flies toward a fixed point, driven frame by
 * frame in Update, and the scene returns once all three stars are marked finished.
 */
using UnityEngine;
using GameLogic.Scene;
using GameLogic.Framework;

public class SCR_GameOverBtn : MonoBehaviour
{
    public GameObject _goGameOverWnd;

    SCR_GameWinWnd  m_scrGameWin;

    Transform m_transStarWin;
    Transform m_transStarTime;
    Transform m_transStarHp;
    Transform m_transStartPos;

    Vector3 m_vecWinDeltaPos;
    Vector3 m_vecTimeDeltaPos;
    Vector3 m_vecHpDeltaPos;

    Vector3 m_vecStarShopPos;

    /// <summary>
    /// A win is decided only by the window object being named "GameOverWin".
    /// </summary>
    bool    m_bIsWin;

    /// <summary>
    /// The *Fly flags mark a star that is moving. The *FlyEnd flags mark a star that has finished
    /// or was skipped, and all three must be set before returning.
    /// </summary>
    bool    m_bWinStarFly;
    bool    m_bTimeStarFly;
    bool    m_bHpStarFly;

    bool    m_bWinFlyEnd;
    bool    m_bTimeFlyEnd;
    bool    m_bHpFlyEnd;

    int     m_uStarCount;

    /// <summary>
    /// Each star's flight lasts about 0.3 seconds.
    /// </summary>
    float   m_fMoveTime;        //移动消耗时间
    float   m_fWinCount;
    float   m_fTimeCount;
    float   m_fHpCount;

    float   m_fWinStartTime;
    float   m_fTimeStartTime;
    float   m_fHpStartTime;

	void Start () 
    {
        m_bIsWin        = false;
        m_bWinStarFly   = false;
        m_bTimeStarFly  = false;
        m_bHpStarFly    = false;

        m_bWinFlyEnd    = false;
        m_bTimeFlyEnd   = false;
        m_bHpFlyEnd     = false;

        m_fMoveTime     = 0.3f;

        if (_goGameOverWnd.name == "GameOverWin")
        {
            m_bIsWin = true;
        }
	}

    void Update ()
    {
        if (!m_bIsWin)
        {
            return;
        }

        // The star count is set only in OnClick, so Update does nothing until the player has
        // clicked on a win.
        if (m_uStarCount <= 0)
        {
            return;
        }

        if (m_bWinStarFly)
        {
            // Elapsed time uses real time, while motion integrates velocity times the frame delta.
            // Velocity is distance / 0.3. For example, a start x of 200 and a target x of 500 give
            // 1000 units per second, about 16.7 per frame at 60 fps.
            m_fWinCount = Time.realtimeSinceStartup - m_fWinStartTime;
            m_transStarWin.localPosition += m_vecWinDeltaPos * Time.deltaTime;

            if (m_fWinCount >= m_fMoveTime)
            {
                m_bWinStarFly = false;
                m_bWinFlyEnd  = true;
                m_scrGameWin._goStarWinAni.SetActive(false);
            }
        }

        if (m_bTimeStarFly)
        {
            m_fTimeCount = Time.realtimeSinceStartup - m_fTimeStartTime;
            m_transStarTime.localPosition += m_vecTimeDeltaPos * Time.deltaTime;

            if (m_fTimeCount >= m_fMoveTime)
            {
                m_bTimeStarFly = false;
                m_bTimeFlyEnd = true;
                m_scrGameWin._goStarTimeAni.SetActive(false);
            }
        }

        if (m_bHpStarFly)
        {
            m_fHpCount = Time.realtimeSinceStartup - m_fHpStartTime;
            m_transStarHp.localPosition += m_vecHpDeltaPos * Time.deltaTime;

            if (m_fHpCount >= m_fMoveTime)
            {
                m_bHpStarFly = false;
                m_bHpFlyEnd = true;
                m_scrGameWin._goStarHpAni.SetActive(false);
            }
        }

        //策划需求，星星奖励
        if (m_bWinFlyEnd && m_bTimeFlyEnd && m_bHpFlyEnd)
        {
            RetScene();
        }
    }

    void OnClick()
    {
        if (m_bIsWin)
        {
            m_scrGameWin = _goGameOverWnd.GetComponent<SCR_GameWinWnd>();

            // In these fields the first click on a win marks the window as accounted and hides the
            // death panel. Only a click after bShowDeath is set leaves the scene.
            if (CSSceneMgr.f_sCurFieldId.Contains("threeMinutes"))
            {
                if (!m_scrGameWin.bShowDeath)
                {
                    m_scrGameWin.f_bIsAccount = true;
                    m_scrGameWin.bShowDeath = true;
                    m_scrGameWin._goDeathPanel.SetActive(false);

                }
                else
                {
                    RetScene();
                }
            }
            else
            {
                m_uStarCount = m_scrGameWin.f_uOwnStarCount;

                if (m_uStarCount > 0 )
                {
                    DoStarFlyToShop();
                }
                else
                {
                    RetScene();
                }
            }
        }
        else
        {
            RetScene();
        }
    }

    /// <summary>
    /// Destroys the game-over window, saves the auto-fight data, then picks the destination by
    /// matching substrings of the field id. "竞技精英" is tested before "精英" because it contains it,
    /// and swapping them would send those fields to the wrong scene. Field ids containing "0_0"
    /// also finish the guide.
    /// </summary>
    void RetScene()
    {
        Destroy(_goGameOverWnd);

        SCR_AutoFightFishResetSolider.SaveAutoFightData();

        string scurField = CSSceneMgr.f_sCurFieldId;
        
        if (scurField.Contains("普通"))
        {
            I_Unity2Dll.RetSelectLevelScene("主线普通");
        }
        else if (scurField.Contains("竞技精英"))
        {
            I_Unity2Dll.RetSelectLevelScene("主线精英");
        }
        else if (scurField.Contains("精英"))
        {
            I_Unity2Dll.RetSelectLevelScene("精英");
        }
        else if (scurField.Contains("0_0"))
        {
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide();
            I_Unity2Dll.RetMainLineScene();
        }
        else
        {
            I_Unity2Dll.RetMainLineScene();
        }

        // HP bars are reset only when an object named "Main" exists.
        GameObject goMain = GameObject.Find("Main");

        if (goMain != null)
        {
            goMain.GetComponent<SCR_HpBarMgr>().Reset();
        }
    }

    //策划需求，星星奖励
    void DoStarFlyToShop()
    {
        // Target point in local coordinates, shared by all three stars.
        m_vecStarShopPos = new Vector3(500f, 260f, 0f);

        // Only stars whose animation object is active fly. Each velocity comes from the static
        // star's position but moves the animated star's transform. Inactive stars are hidden and
        // marked ended at once. If none are active, the next Update returns straight away.
        if (m_scrGameWin._goStarWinAni.activeSelf)
        {
            m_transStarWin  = m_scrGameWin._goStarWinAni.transform;
            m_transStartPos = m_scrGameWin._goStarWin.transform;

            m_vecWinDeltaPos = (m_vecStarShopPos - m_transStartPos.localPosition) / m_fMoveTime;
            // Clears the static star's rotation. m_transStartPos is reused for each star and ends
            // up holding the last one handled.
            m_transStartPos.eulerAngles = Vector3.zero;

            m_bWinStarFly = true;
            m_fWinStartTime = Time.realtimeSinceStartup;
        }
        else
        {
            m_scrGameWin._goStarWin.SetActive(false);
            m_bWinFlyEnd = true;
        }

        if (m_scrGameWin._goStarTimeAni.activeSelf)
        {
            m_transStarTime  = m_scrGameWin._goStarTimeAni.transform;
            m_transStartPos  = m_scrGameWin._goStarTime.transform;
            m_vecTimeDeltaPos = (m_vecStarShopPos - m_transStartPos.localPosition) / m_fMoveTime;
            m_transStartPos.eulerAngles = Vector3.zero;

            m_bTimeStarFly   = true;
            m_fTimeStartTime = Time.realtimeSinceStartup;
        }
        else
        {
            m_scrGameWin._goStarTime.SetActive(false);
            m_bTimeFlyEnd = true;
        }

        if (m_scrGameWin._goStarHpAni.activeSelf)
        {
            m_transStarHp    = m_scrGameWin._goStarHpAni.transform;
            m_transStartPos  = m_scrGameWin._goStarHp.transform;
            
            m_vecHpDeltaPos  = (m_vecStarShopPos - m_transStartPos.localPosition) / m_fMoveTime;
            m_transStartPos.eulerAngles = Vector3.zero;

            m_bHpStarFly      = true;
            m_fHpStartTime    = Time.realtimeSinceStartup;
        }
        else
        {
            m_scrGameWin._goStarHp.SetActive(false);
            m_bHpFlyEnd = true;
        }
    }
}
