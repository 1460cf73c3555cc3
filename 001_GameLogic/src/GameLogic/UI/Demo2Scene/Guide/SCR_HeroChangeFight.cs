/*
 * Runs the hero hand-fight and auto-fight toggle buttons. Start wires both buttons' clicks and
 * hides them, and it also disables their colliders while a guide step is unfinished on the
 * configured field. A click is ignored while the hero is debuffed. Otherwise the shared "Change"
 * animation plays in one direction and the state switch on CSSuperMan runs through Invoke. If the
 * player team has no living hero, the buttons are hidden instead of animated.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Config;
using GameLogic.UI.Demo2Scene.Guide;

namespace GameLogic.UI.Demo2Scene.Guide
{
	public class SCR_HeroChangeFight : MonoBehaviour
    {
        /// <summary>
        /// Holds the first instance that woke; later instances leave it unchanged.
        /// </summary>
        public static SCR_HeroChangeFight ms_instance;

        public GameObject _goHandFight;
        public GameObject _goAutoFight;

        Animation AutoAni;
        private float m_fClipLength;

        private void Awake()
        {
            if (ms_instance == null)
            {
                ms_instance = this;
            }
        }
        void Start()
        {
            AutoAni = GetComponent<Animation>();
            // Caches the clip length so the backward play can start from the last frame.
            m_fClipLength = AutoAni["Change"].clip.length;
            UIEventListener.Get(_goHandFight).onClick = HandFight;
            UIEventListener.Get(_goAutoFight).onClick = AutoFight;
            _goAutoFight.SetActive(false);
            // Both buttons start hidden; other code must call SetHeroChangeBtnActive(true) to show
            // them.
            _goHandFight.SetActive(false);

			string strHeroFightName = GameLogic.Config.CSBattleStrValueCfg.GetData("可添加英雄").Value;
            string strName = GameLogic.Scene.CSSceneMgr.f_sCurFieldId;
            // Button input is locked only on the field named by this config key, and only until
            // the guide step is recorded as finished.
            if (strName == strHeroFightName)
            {
				if (!GameLogic.Framework.I_Unity2Dll.CheckFinished("英雄控制指引"))
                {
                    ControlHeroFightBtn(false);
                }
            }
        }

        public void ControlHeroFightBtn(bool isOpen)
        {
            _goHandFight.GetComponent<BoxCollider>().enabled = isOpen;
            _goAutoFight.GetComponent<BoxCollider>().enabled = isOpen;
        }

        void HandFight(GameObject go)
        {
            if (SuperMan.CSSuperMan.ms_Instance.f_bIsDebuff == true) return;

            // The hand-fight button passes false, so it plays "Change" forward; the auto-fight
            // button passes true and plays it in reverse.
            PlayHeroChangeBtnAni(false);
            // The state change is deferred through Invoke with zero delay rather than called
            // directly.
            Invoke("HandFightClick", 0f);
        }

        void AutoFight(GameObject go)
        {
            if (SuperMan.CSSuperMan.ms_Instance.f_bIsDebuff == true) return;
            PlayHeroChangeBtnAni(true);
            Invoke("AutoFightClick", 0f);
        }

		public void PlayHeroChangeBtnAni(bool bIsHand)
		{
			GameLogic.Framework.I_Unity2Dll.PlaySound("点击界面正确响应");

            Fight.Attacker.CSBaseAttacker superMan = GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.f_playerTeam.f_SuperMan;
			// With no hero or a dead hero, both buttons are hidden and no animation plays.
			if(superMan == null || superMan.f_bIsDie)
			{
				SetHeroChangeBtnActive(false);
				return;
			}
			
			if(bIsHand)
			{
				// Starting at the clip's end with speed -1 plays the same clip backward to frame
				// 0.
				AutoAni["Change"].time = m_fClipLength;
				AutoAni["Change"].speed = -1;
				AutoAni.Play("Change");
			}
			else
			{
				AutoAni["Change"].time = 0;
				AutoAni["Change"].speed = 1;
				AutoAni.Play("Change");
			}
		}

        public void SetHeroChangeBtnActive(bool bIsActive)
        {
            _goAutoFight.SetActive(bIsActive);
            _goHandFight.SetActive(bIsActive);
        }
        void HandFightClick()
        {
            // Taking manual control clears the auto-guide flag and removes any guide marker before
            // the state change.
            GameLogic.Guide.CSCommunication._isAutoGuide = false;
            SCR_GuideMgr.DestroyGuideMark(); 
            if (SuperMan.CSSuperMan.ms_Instance != null) SuperMan.CSSuperMan.ms_Instance.ChangeSuperState(true, true, false);
            if (SuperMan.CSSuperMan.ms_Instance == null)
            {
                _goAutoFight.SetActive(false);
                _goHandFight.SetActive(false);
            }
        }

        void AutoFightClick()
        {
            if (SuperMan.CSSuperMan.ms_Instance != null) SuperMan.CSSuperMan.ms_Instance.ChangeSuperState(false, false, false);
            if (SuperMan.CSSuperMan.ms_Instance == null)
            {
                _goAutoFight.SetActive(false);
                _goHandFight.SetActive(false);
            }
        }

        public void CreateWireFrame()
        {
            // Child index 2 of the hand-fight button is the highlight target; its world position
            // is converted into UIRoot-local space for the wireframe.
            Vector3 v3Pos = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(_goHandFight.transform.GetChild(2).transform.position);
            UISprite uiSprite = _goHandFight.transform.GetChild(2).GetComponent<UISprite>();
            CSWireFrame.CreateWireFrame(v3Pos, uiSprite.width, uiSprite.height, CSWireFrame.TipPos.Left, "开启英雄自动战斗", false, true, true, false);
        }

        void Update()
        {

        }

    }
}
