/*
 * Drives one counsellor entry in the PVP counsellor picker. Start wires the click handlers and
 * fills the detail labels and portrait from the config row named by currentCounsellorName, so that
 * field must be set before Start runs. Clicking the sprite makes this entry the battle counsellor,
 * held in a static on CSCounsellor that all entries share. The detail button opens a popup with a
 * staged animation: the portrait scales first, the two text blocks slide in one second later, and
 * the OK button appears five seconds after that. OK hides the popup again.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Item.Counsellor;

namespace GameLogic.UI.MainlineScene.PVP
{
    public class SCR_SelectCounsellor : MonoBehaviour
    {
        public UILabel _Name;
        public UISprite _Sp;
        public UILabel _Skill;
        public SCR_SelectCounsellorMgr scrSelectCounsellorMgr;
        public GameObject selectedIcon;//谋略书架 被选择的蓝色框
        public string currentCounsellorName;//当前谋略师名字

        public GameObject ShowDetailBtn;//谋略师描述按钮
        public GameObject ShowDetailOfCounsellor;//弹出信息面版
        public GameObject OK_Btn;//弹出信息面版  上的OK按钮

        public UILabel _skill;
        public UILabel _deSkill;
        public UILabel _name;
        public UILabel _desc;
        public UISprite _showHeroPic;

        TweenPosition[] showSkillProperty;//TweenPosition上面有多个
        TweenPosition[] showDescInfo;//TweenPosition上面有多个
        TweenScale expandHeroPic; //放大谋略师图片

        public GameObject _SkillProperty;//谋略信息
        public GameObject _DescInfo;
        public GameObject _ShowHeroPic;//显示谋略师的角色图片

        void Start()
        {
            UIEventListener.Get(_Sp.gameObject).onClick = OnClickSp;

            UIEventListener.Get(ShowDetailBtn).onClick = OnClickTipBtn;
            UIEventListener.Get(OK_Btn).onClick = OnClickCloseInfoPanel;
            UIEventListener.Get(OK_Btn).onPress = OnPressOKBtn;//显示逻辑显示OK按钮

            CSCounsellorCfg currentCC = CSCounsellorCfg.GetData(currentCounsellorName);

            // SIntro must hold at least one '/', since both str[0] and str[1] are read. For
            // example "A/B" puts "A" in the property label and "B" in the skill label.
            string[] str = currentCC.SIntro.Split('/');//获取谋略属性和谋略技能 ==

            _skill.text = str[0];      //获取谋略属性
            _deSkill.text = str[1];    //获取谋略技能
            _name.text = currentCC.SDisplayName;
            _desc.text = currentCC.SIntroduction;

            _showHeroPic.spriteName = currentCC.SImgName;

            // GetComponents returns every TweenPosition on the object, but only the first of each
            // group is played later.
            showSkillProperty = _SkillProperty.GetComponents<TweenPosition>();
            showDescInfo = _DescInfo.GetComponents<TweenPosition>();
            expandHeroPic = _ShowHeroPic.GetComponent<TweenScale>();

        }

        void OnClickSp(GameObject go)
        {
            // The static is shared by every entry, so at most one entry is the chosen counsellor
            // at a time.
            if (CSCounsellor._OnBattleCounsellor == null)
            {
                selectedIcon.SetActive(true);
                CSCounsellor._OnBattleCounsellor = this.gameObject;
            }
            else
            {
                //上一次在bettle state中需要设置为未选择
                CSCounsellor._OnBattleCounsellor.transform.GetChild(5).gameObject.SetActive(false);

                // Before this entry takes over, the previous entry's child at index 5 is hidden
                // just above.
                CSCounsellor._OnBattleCounsellor = this.gameObject;
                selectedIcon.SetActive(true);
            }
            
        }

        void OnPressOKBtn(GameObject go, bool isPress)
        {
            if (isPress)
            {
                go.GetComponent<UISprite>().spriteName = "蓝按钮_按下";
            }
            else
            {
                go.GetComponent<UISprite>().spriteName = "蓝按钮_正常";
            }
        }

        // 显示谋略师详细情况，说明
        void OnClickTipBtn(GameObject go)
        {
            ShowDetailOfCounsellor.SetActive(true);
            // All three tweens are reset before playing, so the popup replays from the start each
            // time it opens, even if an earlier run did not finish.
            expandHeroPic.ResetToBeginning();
            showSkillProperty[0].ResetToBeginning();
            showDescInfo[0].ResetToBeginning();
            expandHeroPic.PlayForward();
            // Invoke looks the method up by name, so renaming ShowTweenPos stops the second stage
            // without any compile error.
            Invoke("ShowTweenPos", 1);
        }

        void ShowTweenPos()
        {
            showSkillProperty[0].PlayForward();
            showDescInfo[0].PlayForward();
            // In total, OK shows 6 seconds after the tip button is clicked (1 + 5).
            Invoke("ShowOKBtn", 5);
        }

        void ShowOKBtn()
        {
            OK_Btn.SetActive(true);
        }

        public void OnClickCloseInfoPanel(GameObject go)
        {
            // OK is hidden here so that the next opening waits the full delay before OK shows
            // again.
            OK_Btn.SetActive(false);
            ShowDetailOfCounsellor.SetActive(false);
        }

    }
}
