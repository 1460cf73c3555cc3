/*
 * Controls a hero model preview: dragging spins the model about its vertical axis, and clicking
 * plays a chain of up to three click animations from config. Update falls back to a looping
 * standby animation whenever nothing is playing. f_modelObj must be assigned before use, because
 * its setter caches the Animation and turns off magic and SQL effects while keeping audio.
 * f_sModelName selects the config entries; while it is empty, clicks and InlaySucModelAni do
 * nothing.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Config;

public class SCR_ShowModelHeroDetialWnd : MonoBehaviour {

    //  动作
    private Animation m_animation;
    //  模型启动名字
    private string m_sModelName = "";
    //  模型
    private GameObject m_modelObj;
    //  模型Value 
    private string[] m_sAniNameArr;
    //  顺序
    private int m_uOrder;
    //  旋转
    private float m_fRotateSpeed = 300;

    void Start()
    {
        // The config value replaces the default of 300 degrees per second used by ModelRotate.
        m_fRotateSpeed = I_Unity2Dll.RetMainLineValueCfgFloatNum("模型移动速度");
        UIEventListener.Get(gameObject).onDrag += this.ModelRotate;
        UIEventListener.Get(gameObject).onClick += ClickModel;
    }

    #region -----公开字段-----
    //  模型脚本
    public GameObject f_modelObj
    {
        set
        {
            m_modelObj = value;
            m_animation = m_modelObj.GetComponent<Animation>();
            InitMagicParameter();
        }

        get { return m_modelObj; }
    }
    //  动作名
    public string f_sModelName
    {
        set
        {
            m_sModelName = value;
        }
    }
    #endregion

    void Update()
    {
        if (m_modelObj != null)
        {
            // Culling is set to AlwaysAnimate every frame, so the model keeps animating even when
            // it is off screen.
            m_animation.cullingType = AnimationCullingType.AlwaysAnimate;

            // Once-mode clips end and leave isPlaying false, so after a click or inlay animation
            // the standby clip takes over and loops.
            if (!m_animation.isPlaying)
            {
                string sStandbyAniName = I_Unity2Dll.GetStandbyAni(m_sModelName);

                m_animation.Play(sStandbyAniName);
                m_animation.wrapMode = WrapMode.Loop;

            }
        }
    }

    public void InlaySucModelAni()
    {
        if (m_sModelName != "")
        {
            string sAniName = CSModelShowCfg.GetData(m_sModelName).f_sInlaySucAni;
            // Rewinds the clip so a repeated trigger restarts it from the beginning.
            m_animation[sAniName].time = 0;
            m_animation.Play(sAniName);
            m_animation.wrapMode = WrapMode.Once;
        }
    }
    //  点击模型
    void ClickModel(GameObject go)
    {
        if (m_sModelName != "")
        {
            string sAniName = I_Unity2Dll.GetOnclickAni(m_sModelName);

            // The first and last characters of the config string are dropped before splitting, so
            // "(A,B,C)" gives the names A, B and C.
            sAniName = sAniName.Substring(1, sAniName.Length - 2);

            m_sAniNameArr = sAniName.Split(',');

            m_uOrder = 0;
            // Cancels pending steps from an earlier click, so two chains never overlap.
            CancelInvoke();
            string sOnClickName;
            sOnClickName = m_sAniNameArr[m_uOrder];

            m_animation[sOnClickName].time = 0;
            m_animation.Play(sOnClickName);
            m_animation.wrapMode = WrapMode.Once;


            // The second step is timed to start when the first clip ends.
            Invoke("InvokeSecondTime", m_animation[sOnClickName].length);

        }


    }
    //  点击在一次
    void InvokeSecondTime()
    {
        m_uOrder++;
        if (m_uOrder >= m_sAniNameArr.Length) return;
        string sOnClickName = m_sAniNameArr[m_uOrder];
        // Plays only if the model has a clip of that name; the order check limits this step to the
        // second name.
        if (m_animation[sOnClickName] && m_uOrder == 1)
        {

            m_animation.Play(sOnClickName, PlayMode.StopAll);
            m_animation.wrapMode = WrapMode.Once;


            Invoke("InvokeThirdtime", m_animation[sOnClickName].length);
        }
    }

    void InvokeThirdtime()
    {
        m_uOrder++;
        if (m_uOrder >= m_sAniNameArr.Length) return;
        string sOnClickName = m_sAniNameArr[m_uOrder];
        // Third and last step, so any names after the third are never played.
        if (m_animation[sOnClickName] && m_uOrder == 2)
        {


            m_animation.Play(sOnClickName, PlayMode.StopAll);
            m_animation.wrapMode = WrapMode.Once;
        }
    }

    void ModelRotate(GameObject obj, Vector2 delta)
    {
        Vector3 vTemp = m_modelObj.transform.localEulerAngles;
        // Only the drag direction matters: dragging right lowers the y angle, and any other drag
        // raises it, by speed times frame time regardless of drag distance.
        if (delta.x > 0)
            vTemp.y = vTemp.y - m_fRotateSpeed * Time.deltaTime;

        else
            vTemp.y = vTemp.y + m_fRotateSpeed * Time.deltaTime;

        m_modelObj.transform.localEulerAngles = vTemp;
    }

    private void InitMagicParameter()
    {
        SCR_MagicEffect magicEffect = m_modelObj.GetComponent<SCR_MagicEffect>();
        if (magicEffect != null)
        {
            magicEffect.f_bIsOpenMagicEffect = false;
            magicEffect.f_bIsOpenSqlEffect = false;

            magicEffect.f_bIsOpenAudio = true;

        }
    }

    void OnDestroy()
    {
        UIEventListener.Get(gameObject).onDrag -= this.ModelRotate;
    }
}
