/*
 * One row in the list of stages that drop an item. SetWayInfo stores the stage, hero and equipment
 * context, fills the chapter labels and asks the logic layer for the chapter's unlock state.
 * RetChapIsUnlocked applies that state to the sprite, the lock label and the click behaviour.
 * Clicking an unlocked row guides the player to the stage and closes or hides the related hero and
 * equipment windows, and pressing swaps the sprite to a pressed look.
 */
using UnityEngine;

public class SCR_ComplexWayItem : MonoBehaviour 
{
    public UILabel _labelFbName;
    public UILabel _labelChapter;
    public UILabel _labelChapControl;
    public GameObject _goItem;

    UISprite m_spriteItem;

    string m_sEquipName;
    string m_sHeroName;
    string m_sFbName;
    string m_sItemName;
    int m_uChapter;
    int m_uNeedItemCount;
    bool m_bFromHeroMain;

    /// <summary>
    /// Stays false until RetChapIsUnlocked runs, so a click before that shows the locked hint.
    /// </summary>
    bool m_bChapIsUnLocked;

    void Start()
    {
        m_spriteItem = _goItem.GetComponent<UISprite>();
        UIEventListener.Get(gameObject).onClick = ClickFunc;
        UIEventListener.Get(gameObject).onPress = PressReally;
    }

    public void RetChapIsUnlocked(bool bIsUnlocked)
    {
        m_bChapIsUnLocked = bIsUnlocked;

        // The sprite is fetched here as well, since Start may not have run yet when this is
        // called.
        m_spriteItem = _goItem.GetComponent<UISprite>();
        if (m_bChapIsUnLocked)
        {
            m_spriteItem.spriteName = "装备合成普通_正常";
            // PressReally later reads this empty label text to pick the normal sprite.
            _labelChapControl.text = "";
            _labelChapControl.color = Color.green;
        }
        else
        {
            m_spriteItem.spriteName = "装备合成普通_不可用";
            _labelChapControl.text = "未解锁";
            _labelChapControl.color = Color.red;
        }
    }

    void ClickFunc(GameObject go)
    {
        if (m_bChapIsUnLocked)
        {
            GameLogic.Framework.I_Unity2Dll.GuideToLevel(m_uChapter, m_sFbName, m_bFromHeroMain, m_sHeroName, m_sEquipName, m_uNeedItemCount);
            // Each window is closed or hidden only if its static instance currently exists.
            if (SCR_ComplexDescWnd.f_instance != null)
            {
                SCR_ComplexDescWnd.f_instance.DestroyEquipWnd();
            }
            if (SCR_HeroStoneWay.f_instance != null)
            {
                SCR_HeroStoneWay.f_instance.DestroyStoneWnd();
            }
            if (SCR_HeroMainMgr.f_instance != null)
            {
                SCR_HeroMainMgr.f_instance.gameObject.SetActive(false);
            }
            if (SCR_HeroListWnd.f_instance != null)
            {
                SCR_HeroListWnd.f_instance.gameObject.SetActive(false);
            }
        }
        else
        {
            //未解锁的提示
            GameLogic.InitData.CSShowWaveLabel.ShowWaveLabel("该关卡尚未解锁", Vector3.zero, false, 1f, true);
        }
    }

    void PressReally(GameObject go, bool IsPress)
    {
        // Takes the sprite from the pressed object's third child rather than from _goItem, so the
        // prefab must keep a UISprite at child index 2.
        m_spriteItem = go.transform.GetChild(2).GetComponent<UISprite>();

        // The idle sprite is chosen from the lock label text written by RetChapIsUnlocked. Here
        // m_sItemName holds that sprite name.
        if (_labelChapControl.text == "未解锁")
        {
            m_sItemName = "装备合成普通_不可用";
        }
        else
        {
            m_sItemName = "装备合成普通_正常";
        }

        // A press shows the pressed sprite, and a release restores the normal or unavailable
        // sprite.
        m_spriteItem.spriteName = (IsPress == true) ? "装备合成普通_按下" : m_sItemName;
    }

    /// <summary>
    /// 设置获得途径内容
    /// </summary>
    /// <param name="sFbName">副本名称</param>
    /// <param name="bFromHeroMain">是否是从英雄主界面点进去的</param>
    /// <param name="sHeroName">英雄名称</param>
    /// <param name="sEquipName">装备名称</param>
    /// <param name="uNeedItemCount">所需材料</param>
    public void SetWayInfo(string sFbName, bool bFromHeroMain, string sHeroName, string sEquipName, int uNeedItemCount)
    {
        m_sFbName = sFbName;
        m_bFromHeroMain = bFromHeroMain;
        m_sHeroName = sHeroName;
        m_sEquipName = sEquipName;
        m_uNeedItemCount = uNeedItemCount;

        // The chapter number both labels the row (3 gives "第 3 章") and is passed to GuideToLevel
        // on click.
        m_uChapter = GameLogic.Framework.I_Unity2Dll.RetChapter(sFbName);
        _labelFbName.text = GameLogic.Framework.I_Unity2Dll.RetChapterField(sFbName);
        _labelChapter.text = "第 " + m_uChapter + " 章";

        GameLogic.Framework.I_Unity2Dll.RetChapUnlockedState(this.gameObject, m_uChapter, m_sFbName);
    }


}
