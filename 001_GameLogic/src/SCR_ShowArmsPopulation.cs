/*
 * Shows and fades out an NGUI widget used for a soldier count. Start makes it transparent.
 * ShowPopulationConsume sets it fully opaque at once and cancels any fade. HidePopulationConsume
 * starts a fade that Update runs at a rate of one over the configured duration until the alpha is
 * no longer above zero.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_ShowArmsPopulation : MonoBehaviour
{

    //========================================
    //消失的亮度亮度变化的平均速度
    private float m_fMoveSpeed = 1f;
    //动画持续时间
    private float m_fMoveTime  = 0.5f;

    //开始隐藏士兵数量标记
    private bool m_bIsStartHide = false;


    // Use this for initialization
    void Start()
    {
        m_fMoveTime = I_Unity2Dll.RetBattleValueCfgFloatNum("点击屏幕出现的渐隐渐现的统一时间"); //读取动画持续时始终
        // Example: a duration of 0.5 seconds gives a speed of 2, so full opacity fades out in half
        // a second. A zero duration gives an infinite rate, which ends the fade in one frame.
        m_fMoveSpeed = 1f / m_fMoveTime;

        Color tColor = transform.GetComponent<UISprite>().color;
        tColor.a = 0.0f;                                                                        //设置透明度开始为0
        gameObject.GetComponent<UISprite>().color = tColor;                                     //设置UISprite的透明度为0
    }

    // Update is called once per frame
    void Update()
    {
        //判断标记
        if (m_bIsStartHide)
        {
            //开始隐藏士兵数量
            GraduallyHide();
        }
    }

    //渐渐隐藏
    void GraduallyHide()
    {
        float tAlpha = gameObject.GetComponent<UIWidget>().alpha;                               //获取UIWidget上边的透明度

        if (tAlpha > 0)
        {
            // The last step can push the alpha below zero. The next frame then sees it is not
            // above zero and clears the flag.
            tAlpha -= m_fMoveSpeed * Time.deltaTime;                                            //逐渐减少透明度
            gameObject.GetComponent<UIWidget>().alpha = tAlpha;
        }
        else
        {
            m_bIsStartHide = false;                                                             //透明度为0的时候关闭标记
        }
    }


    //========================================
    //显示士兵数量
    public void ShowPopulationConsume()
    {
        // Clearing the flag stops any fade in progress, so the widget stays fully visible.
        m_bIsStartHide = false;
        gameObject.GetComponent<UIWidget>().alpha = 1f; //让UIWidget透明度为1
    }

    //隐藏士兵数量
    public void HidePopulationConsume()
    {
        m_bIsStartHide = true;                          //标记为开始动画
    }
}
