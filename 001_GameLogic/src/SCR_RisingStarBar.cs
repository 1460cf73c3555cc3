/*
 * Shows a small stone-progress popup above the star while it is pressed, then fades it out. On
 * press, the popup is created once and reused, and it is filled with the hero panel's current and
 * maximum stone counts. One second later a fade starts, which Update runs until the alpha reaches
 * zero; the popup is then destroyed.
 */
using UnityEngine;
using GameLogic.Common;

public class SCR_RisingStarBar : MonoBehaviour
{
    /// <summary>
    /// 是否开始渐隐
    /// </summary>
    private bool bIsStartHide;

    /// <summary>
    /// 弹出箱的淡出速度
    /// </summary>
    private float m_fSpeed = 2f;

    /// <summary>
    /// 弹出箱的预制体
    /// </summary>
    private GameObject m_barObj;

    /// <summary>
    /// 弹出箱图片组件
    /// </summary>
    private UISprite m_barSprite;

    void Start()
    {
        UIEventListener.Get(this.gameObject).onPress = OnPressStar;
    }

    void Update()
    {
        if(bIsStartHide)
        {
            float fAlpha = m_barSprite.alpha;
            // Fading at 2 alpha per second takes about half a second from full opacity.
            fAlpha -= m_fSpeed*Time.deltaTime;
            m_barSprite.alpha = fAlpha;
            if (fAlpha <= 0)
            {
                bIsStartHide = false;
                GameObject.Destroy(m_barObj);
                m_barObj = null;
            }
        }
    }

    /// <summary>
    /// 按下星星的方法
    /// </summary>
    /// <param name="_go"></param>
    private void OnPressStar(GameObject _go,bool bIsPress)
    {
        if (bIsPress)
        {
            if (m_barObj == null)
            {
                m_barObj = CSPrefabMgr.CreateGameObject("RisingStarBar");
            }
            m_barObj.transform.parent = this.transform;
            m_barObj.transform.localPosition = Vector3.up * 40;
            m_barObj.transform.localScale = Vector3.one;
            m_barSprite = m_barObj.GetComponent<UISprite>();
            if (SCR_HeroMainMgr.f_instance != null)
            {
                int current = SCR_HeroMainMgr.f_instance.f_uStoneNum;
                int max = SCR_HeroMainMgr.f_instance.f_uMaxStoneNum;

                m_barObj.transform.FindChild("StoneLabel").GetComponent<UILabel>().text = current + "/" + max;
                // Fill is the current share of the maximum; for example, 3 of 10 shows "3/10" with
                // a fill of 0.3.
                m_barObj.transform.FindChild("StoneSprite").GetComponent<UISprite>().fillAmount = (float)current / (float)max;
            }
            // Each press schedules its own fade one second later.
            Invoke("HideBar", 1);
        }
    }

    /// <summary>
    /// 弹出箱渐隐
    /// </summary>
    private void HideBar()
    {
        bIsStartHide = true;
    }
}
