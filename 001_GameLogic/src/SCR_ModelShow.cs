/*
 * Shows a hero model that turns when dragged and plays a short chain of animations when clicked.
 * The owner must set f_modelObj, which also caches its Animation, and f_sModelName before the
 * model is used. A click plays the first clip, and timed Invoke callbacks play the second and
 * third clips, each after the previous one ends.
 */
using UnityEngine;

public class SCR_ModelShow : MonoBehaviour
{
    public SCR_SelectHeroMgr _selectHeroMgr;

    /// <summary>
    /// The configured model turn speed replaces this value in Start.
    /// </summary>
    private float m_fRotateSpeed = 300.0f;

    private Animation m_animation;
    private GameObject m_modelObj;

    private string[] m_sAniNameArr;
    private string m_sModelName = "";

    private int m_uOrder;


    void Start()
    {
		m_fRotateSpeed = GameLogic.Framework.I_Unity2Dll.RetMainLineValueCfgFloatNum("模型移动速度");
        UIEventListener.Get(this.gameObject).onDrag += ModelRotate;
    }

    void OnClick()
    {
        // With no model name set, a click does nothing.
        if (m_sModelName != "")
        {
            string strName = GameLogic.Framework.I_Unity2Dll.GetOnclickAni(m_sModelName);

			// Drops the first and last characters that wrap the list, so a string such as
			// "(a,b,c)" splits into three clip names.
			strName = strName.Substring(1, strName.Length-2);
		
			m_sAniNameArr = strName.Split(',');
            m_uOrder =0;

            // Cancels a chain still pending from an earlier click, so clicking again restarts from
            // the first clip.
            CancelInvoke();

            string AniName = m_sAniNameArr[m_uOrder];


            m_animation[AniName].time = 0.0f;
            m_animation.Play(AniName);


            m_animation.wrapMode = WrapMode.Once;
            // The next clip is scheduled for the moment the current clip ends.
            Invoke("InvokeSecondTime", m_animation[AniName].length);

        }
    }
    
    void InvokeSecondTime()
    {
        m_uOrder++;
     
        if (m_uOrder >= m_sAniNameArr.Length) return;
        string AniName = m_sAniNameArr[m_uOrder];
        // The order check keeps this step from running twice in one chain, and names beyond the
        // third clip are never played.
        if (m_animation[AniName] && m_uOrder == 1)
        {
            m_animation.Play(AniName, PlayMode.StopAll);
            m_animation.wrapMode = WrapMode.Once;
            Invoke("InvokeThirdtime", m_animation[AniName].length);
        }
    }

    void InvokeThirdtime()
    {
        m_uOrder++;

        if (m_uOrder >= m_sAniNameArr.Length) return;
        string AniName = m_sAniNameArr[m_uOrder];
        if (m_animation[AniName] && m_uOrder == 2)
        {
            m_animation.Play(AniName, PlayMode.StopAll);

            m_animation.wrapMode = WrapMode.Once;
        }
    }

    public  GameObject f_modelObj
    {
        set
        {
            m_modelObj = value;
            // Caches the Animation here, so OnClick and the invoke chain work only after a model
            // has been assigned.
            m_animation = m_modelObj.GetComponent<Animation>();
        }
    }

    public string f_sModelName
    {
        set
        {
            m_sModelName = value;
        }
    }

    void ModelRotate(GameObject obj,Vector2 delta)
    {
        Vector3 rotateEle = m_modelObj.transform.localEulerAngles;


        // Only the sign of the drag matters: each drag event turns the model by speed times frame
        // time, for example 300 × 0.02 = 6 degrees, with dragging right lowering the Y angle.
        if (delta.x > 0)
        {
            rotateEle.y -= m_fRotateSpeed * Time.deltaTime;

        }

        else
        {
            rotateEle.y += m_fRotateSpeed * Time.deltaTime;
        }

        m_modelObj.transform.localEulerAngles   = rotateEle;
    }

    void OnDestroy()
    {
        // Removes the handler that Start added.
        UIEventListener.Get(this.gameObject).onDrag -= ModelRotate;
    }
}
