/*
 * Shows one comic bubble image and flies it from a start position to its target over a duration
 * read from config, playing a sound as it starts. When the flight ends, the bubble snaps to the
 * target and tells its owning SCR_Cartoon to show the page description.
 */
using UnityEngine;
using GameLogic.Framework;
using System;


public class SCR_CartoonBubble : MonoBehaviour {

    public UILabel m_labelContent;
    private SCR_Cartoon m_scrCartoon = null;

    private UITexture m_bubbleTexture = null;
    private TweenPosition m_tweenBubblePos = null;

    private Vector3 m_vecPrePos;
    private Vector3 m_vecPos;
    private float m_fFlyTime = 0;

    void Awake()
    {
        // The fly duration is read once, so every flight of this bubble uses the same length.
        m_fFlyTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("串场漫画图片飞入时长");
        m_bubbleTexture = GetComponent<UITexture>();
        m_tweenBubblePos = GetComponent<TweenPosition>();
    }

    public void SetBubbleInfo(SCR_Cartoon scrCartoon ,Vector3 vecPrePos ,Vector3 vecPos,Vector2 vecSize ,string sSprite, string sContent)
    {
        m_vecPrePos = vecPrePos;
        m_vecPos = vecPos;
        m_scrCartoon = scrCartoon;
        
        // The sprite name is used as a path under the Resources folder at Textures/CartoonTex.
        String sBubbleTexturePath = "Textures/CartoonTex/" + sSprite;
        Texture _texure2d = Resources.Load(sBubbleTexturePath, typeof(Texture)) as Texture;

        m_bubbleTexture.mainTexture = _texure2d;
        // The float size is rounded to whole pixels for the widget, so 120.6 becomes 121.
        m_bubbleTexture.width = Mathf.RoundToInt(vecSize.x);  
        m_bubbleTexture.height =Mathf.RoundToInt(vecSize.y);

        FlyIn();
        
    }
    //图片飞入
    private void FlyIn()
    {
        I_Unity2Dll.PlaySound("串场漫画飞入音效");
        m_tweenBubblePos.from = m_vecPrePos;
        m_tweenBubblePos.to = m_vecPos;
        m_tweenBubblePos.duration = m_fFlyTime;
        m_tweenBubblePos.ResetToBeginning();
        m_tweenBubblePos.PlayForward();
        // FlyEnd is scheduled for the same length as the tween, so it fires as the motion
        // completes.
        Invoke("FlyEnd",m_fFlyTime);
    }
    //图片飞入结束
    private void FlyEnd()
    {
        // Sets the exact target position in case the tween stopped a little short.
        transform.localPosition = m_vecPos;
        m_scrCartoon.SetCartoonPicDesc();
    }

}
