/*
 * Types out one line of comic text a character at a time and then hands control back. The line is
 * either a narration line or a picture bubble. SetCartoonItem picks which of the two labels is
 * used, and SetCartoonPicDesc loads bubble text. Update reveals one more character each time the
 * per-character interval passes, then waits a configured delay before calling DelayEnd.
 * DoClickEvent lets a tap skip ahead, first to the full text and then past the delay. m_bShowWord
 * and m_bDelay form a small state machine, and the typing and waiting phases share m_fTimeCount.
 */
using UnityEngine;

// ---------逻----辑----引----用---------
using GameLogic.Framework;

/// <summary>
/// 漫画动态单行台词脚本
/// </summary>
public class SCR_CartoonItem : MonoBehaviour
{
    /// <summary>
    /// _goWorldDesc holds the narration label and _goPicDesc the bubble label. Awake reads a
    /// UILabel from each, and SetCartoonItem activates exactly one of them.
    /// </summary>
    public GameObject _goWorldDesc;
    public GameObject _goPicDesc;

    //---------界----面----组----件---------
    private UISprite m_spriteCartoonItem;
    private UILabel m_labelWorldDesc;
    private UILabel m_labelPicDesc;
	/// <summary>
	/// Whichever of the two labels is being typed into. ShowCompleteText and Update write through
	/// it, so SetCartoonItem (narration) or SetCartoonPicDesc (bubble) must set it first.
	/// </summary>
	private UILabel m_labelDesc;


    //---------逻----辑----参----考---------
    private string m_sWorldDesc;
    private float m_fTimeCount;
    private float m_fShowTime;
    private float m_fOneWordTime;
    private float m_fBubbleWordTime;
    private float m_fDelayTime;
    private bool m_bShowWorldDesc;
    private bool m_bShowWord;
    private bool m_bDelay;
    /// <summary>
    /// m_uLength counts the characters already shown and m_uTextLength is the full length; typing
    /// stops when the two are equal.
    /// </summary>
    private int m_uLength;
    private int m_uTextLength;
    private SCR_Cartoon m_scrCartoon;

    // Use this for initialization


    void Awake()
    {

        m_uLength = 0;
        m_bDelay = false;
        m_bShowWord = false;

        //文字每单位显示的delay
        m_fOneWordTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("串场漫画单个文字显示时长");
        // Seconds per bubble character and the pause after the text finishes, both read from
        // main-line config; narration uses m_fOneWordTime instead.
        m_fBubbleWordTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("串场漫画单个气泡文字显示时长");
        m_fDelayTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("串场漫画延时");

        m_spriteCartoonItem = GetComponent<UISprite>();
        m_labelWorldDesc = _goWorldDesc.GetComponent<UILabel>();
        m_labelPicDesc = _goPicDesc.GetComponent<UILabel>();
    }

    /// <summary>
    /// 设置cartoonItem
    /// </summary>
    /// <param name="scrCartoon">所属漫画脚本</param>
    /// <param name="sWorldDesc">旁白描述</param>
    /// <param name="bShowWorldDesc">是否显示旁白</param>
    public void SetCartoonItem(SCR_Cartoon scrCartoon, string sWorldDesc, bool bShowWorldDesc)
    {
        m_scrCartoon = scrCartoon;
        m_bShowWorldDesc = bShowWorldDesc;
		if (bShowWorldDesc)
        {
			_goWorldDesc.SetActive(true);
            _goPicDesc.SetActive(false);

            // "#n" in the configured text becomes a real line break. The length is taken after the
            // replacement, so the newline counts as one character.
            m_sWorldDesc = sWorldDesc.Replace("#n","\n");
            m_uTextLength = m_sWorldDesc.Length;
            m_labelWorldDesc.text = "";
            m_labelDesc = m_labelWorldDesc;
            // Empty narration skips typing: the empty text is shown and DelayEnd runs at once, so
            // the continue button appears immediately.
            if (m_uTextLength <= 0)
            {
                ShowCompleteText();
                DelayEnd();
                return;
            }

            m_fShowTime = m_fOneWordTime;
            // Typing starts on its own only when SCR_Cartoon.ms_bFirstCartoon is set; otherwise it
            // waits until f_bShowWord is set to true.
            m_bShowWord = SCR_Cartoon.ms_bFirstCartoon ? true : false;
        }
        else
        {
			_goWorldDesc.SetActive(false);
            _goPicDesc.SetActive(true);

            // The bubble label is only cleared here; its text is supplied later through
            // SetCartoonPicDesc.
            m_labelPicDesc.text = "";
        }
    }

    void Update()
    {
        if (m_bShowWord)
        {
            m_fTimeCount += Time.deltaTime;
            // One character per m_fShowTime seconds; with an interval of 0.05 s, a 20-character
            // line takes about one second.
            if (m_fTimeCount >= m_fShowTime && m_uLength < m_uTextLength)
            {
                m_fTimeCount = 0;
                // A '[' starts a markup tag, which is revealed in one step: the index advances to
                // the closing ']' so the tag never appears half-typed. For "[b]Hi", the first step
                // jumps from index 0 to 2 and shows "[b]", and the next step shows "[b]H". Text
                // containing '[' must have a later ']'.
                if (m_sWorldDesc[m_uLength] == '[')
                {
                    ++m_uLength;
                    while (m_sWorldDesc[m_uLength] != ']')
                    {
                        ++m_uLength;
                    }
                }

				// The pre-increment turns the index into a count, so the character at the index is
				// included.
				m_labelDesc.text = m_sWorldDesc.Substring(0, ++m_uLength);

                // After the last character, typing switches to the delay phase; m_fTimeCount was
                // just reset, so the delay is timed from this point.
                if (m_uLength == m_uTextLength)
                {
                    m_bDelay = true;
                    m_bShowWord = false;
                    ShowCompleteText();
                }
            }
        }
        else if (m_bDelay)
        {
            m_fTimeCount += Time.deltaTime;
            if (m_fTimeCount >= m_fDelayTime)
            {
                m_bDelay = false;
                DelayEnd();
            }
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    public void DoClickEvent()
    {
        // A tap while typing jumps to the full text and enters the delay phase. A tap during the
        // delay ends it early through DelayEnd. Taps in any other state do nothing.
        if (m_bShowWord)
        {
            m_bDelay = true;
            m_bShowWord = false;
            ShowCompleteText();
        }
        else if (m_bDelay)
        {
            m_bDelay = false;
            DelayEnd();
        }
    }

    public void ShowCompleteText()
    {
		m_labelDesc.text = m_sWorldDesc;
    }

    /// <summary>
    /// 延时结束
    /// </summary>
    public void DelayEnd()
    {
        if (m_bShowWorldDesc)    //如果是旁白显示，则显示继续按钮
        {
            m_scrCartoon._goContinueBtn.SetActive(true);
        }
		//show小图气泡对话
		else
		{
			I_Unity2Dll.ShowNextCartoonBubble();
		}
    }

    /// <summary>
    /// 改变图片描述
    /// </summary>
	/// <param name="sDesc">气泡描述</param>
    public void SetCartoonPicDesc(string sDesc)
    {
		// Loads bubble text and restarts typing from the first character at the bubble interval.
		// Unlike narration, typing starts regardless of SCR_Cartoon.ms_bFirstCartoon, and no "#n"
		// replacement is done. Empty text goes straight to DelayEnd.
		m_sWorldDesc = sDesc;
		m_labelDesc = m_labelPicDesc;
        m_uTextLength = m_sWorldDesc.Length;
        m_uLength = 0;
        if (m_uTextLength <= 0)
        {
			ShowCompleteText();
            DelayEnd();
            return;
        }
        m_fShowTime = m_fBubbleWordTime;
        m_bShowWord = true;
    }

    /// <summary>
    /// Write-only switch that starts or stops typing from outside, for example for a narration line
    /// that did not start on its own in SetCartoonItem.
    /// </summary>
    public bool f_bShowWord
    {
        set { m_bShowWord = value; }
    }
}
