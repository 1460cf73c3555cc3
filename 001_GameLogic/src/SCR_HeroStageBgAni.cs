/*
 * Drives the stage background's enter and return animations and the equipment clones shown during
 * them. PlayEnterAni must run first, because it looks up the tagged SCR_HeroMainMgr and
 * SCR_HeroMainSkill objects and the Animation that PlayReturnAni and the timed callbacks reuse.
 * Entering clones the Equip1 to Equip4 children when the enter clip ends and tweens every object
 * in the manager's f_lstEquip. One second later it moves those objects under this object and
 * enables the return button. Returning waits for the return clip, enables the next-stage button,
 * calls the manager's DestoryEquip and destroys this object.
 */
using UnityEngine;

public class SCR_HeroStageBgAni : MonoBehaviour {
    private GameObject m_equip = null;
    private GameObject m_returnStageBtn = null;
    private GameObject m_nextStageBtn = null;

    //  救世军手册Mgr
    private SCR_HeroMainMgr m_scrHeroMainMgr = null;

    //  进出动画类似
    private Animation m_ani = null;

    // 技能脚本
    private SCR_HeroMainSkill m_scrHeroMainSkill = null;

    // 当前章节
    private int m_uCurStage = 0;

    public void PlayEnterAni()
    {
        m_scrHeroMainMgr = GameObject.FindGameObjectWithTag("HeroMain").GetComponent<SCR_HeroMainMgr>();
        m_scrHeroMainSkill = GameObject.FindGameObjectWithTag("HeroMainSkill").GetComponent<SCR_HeroMainSkill>();


        // Passes on the chapter stored through f_uCurStage, so that property must be assigned
        // before this call.
        m_scrHeroMainSkill.f_uCurStage = m_uCurStage;

        m_ani = transform.GetComponent<Animation>();
        if (m_ani != null)
        {
            m_ani.Play("HeroStageBG_Enter");
        }
        //  以防没有获得配置文件
        float fTime = m_ani == null ? 1f : m_ani["HeroStageBG_Enter"].length;
        Invoke("CreateEquipCopy", fTime);

        m_scrHeroMainSkill.PlayAni(true);

    }

    private void CreateEquipCopy()
    {
        GameObject go;
        foreach (Transform t in m_equip.transform)
        {

            // Only these four named children are cloned, and each clone copies the original's
            // parent, local position and scale.
            if (t.name == "Equip1" || t.name == "Equip2" || t.name == "Equip3" || t.name == "Equip4")
            {
                go = Instantiate(t.gameObject) as GameObject;
                go.transform.parent = t.parent;
                go.transform.localPosition = t.localPosition;
                go.transform.localScale = t.localScale;
                m_scrHeroMainMgr.f_lstEquip.Add(go);
            }
        }
        // Tweens every entry in the shared list, including any the manager already held,
        // restarting each TweenPosition from its beginning.
        for (int i = 0; i < m_scrHeroMainMgr.f_lstEquip.Count; i++)
        {
            TweenPosition tp = m_scrHeroMainMgr.f_lstEquip[i].GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            tp.enabled = true;
        }
        // The one-second delay lets the tweens move first, and reparenting under this object means
        // the Destroy in DestoryEquip also removes the clones as children.
        Invoke("ResetParent", 1f);

    }

    private void ResetParent()
    {
        for (int i = 0; i < m_scrHeroMainMgr.f_lstEquip.Count; i++)
        {
            m_scrHeroMainMgr.f_lstEquip[i].transform.parent = transform;
        }


        m_returnStageBtn.GetComponent<UIButton>().isEnabled = true;


    }

    public void PlayReturnAni()
    {
        if (m_ani != null)
        {
            m_ani.Play("HeroStageBG_Return");
        }
        //  以防没有获得配置文件
        float fTime = m_ani == null ? 1f : m_ani["HeroStageBG_Return"].length;
        Invoke("DestoryEquip", fTime);

        m_scrHeroMainSkill.PlayAni(false);
    }

    private void DestoryEquip()
    {
        m_nextStageBtn.GetComponent<UIButton>().isEnabled = true;

        m_scrHeroMainMgr.DestoryEquip();

        Destroy(gameObject);

    }

    //装备UI
    public GameObject f_equip
    {
        set
        {
            m_equip = value;
        }
        get
        {
            return m_equip;
        }

    }
    public GameObject f_returnStageBtn
    {
        set
        {
            m_returnStageBtn = value;
        }
        get
        {
            return m_returnStageBtn;
        }
    }

    //  下一章按钮
    public GameObject f_nextStageBtn
    {
        set
        {
            m_nextStageBtn = value;
        }
        get
        {
            return m_nextStageBtn;
        }
    }

    //  选择的章节
    public int f_uCurStage
    {
        get
        {
            return m_uCurStage;
        }
        set
        {
            m_uCurStage = value;
        }
    }
}
