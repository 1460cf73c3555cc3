/*
 * Shows a level-up panel that compares old and new values for level, physical, physical limit and
 * base HP, plus a newly opened action when the new level unlocks one. PlayerUpLevelShow hides
 * every row, fills the labels from CSUserData, CSInitIntegral and the config tables, and schedules
 * the rows to appear one after another with Invoke. Clicks on _goClickBg do nothing until the
 * labels are filled. The first click reveals everything at once. A click after everything is shown
 * runs the static callback, clears the level-up flag and destroys the panel.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.InitData;

namespace GameLogic.UI.Common
{
    public class SCR_PlayerUpLevelShow : MonoBehaviour 
    {
        /// <summary>
        /// Signature of the one-shot callback that runs when the player closes the panel.
        /// </summary>
        public delegate void PlayerUpLevelCallBackFun();

        /// <summary>
        /// Root objects of the rows, revealed in this order: level, physical, physical limit, base
        /// HP, then the action row.
        /// </summary>
        public GameObject _goLevel;
        public GameObject _goPhysical;
        public GameObject _goPhysicalLimit;
        public GameObject _goBaseHp;
        public GameObject _goActionOpen;
        public GameObject _goClickBg;

        public UILabel _OldLevelLabel;
        public UILabel _NewLevelLabel;
        public UILabel _OldPhysicalLabel;
        public UILabel _NewPhysicalLabel;
        public UILabel _OldPhysicalLimitLabel;
        public UILabel _NewPhysicalLimitLabel;
        public UILabel _OldBaseHP;
        public UILabel _NewBaseHP;
        public UILabel _ActionName;
        public UILabel _ActionDesc;
        public UILabel _ConditionDesc;

        public UISprite _ActionIcon;
        public UISprite _Seal;

        /// <summary>
        /// Static, so it can be registered before any panel exists. It is set to null right after
        /// it runs, so one registration fires at most once.
        /// </summary>
        private static PlayerUpLevelCallBackFun ms_PlayerUpLevelCallBack = null;

        private string m_sActionName = null;

        /// <summary>
        /// True when the new level opens an action; it decides whether the action row belongs to
        /// the full reveal.
        /// </summary>
        private bool m_bActionOpen = false;
        /// <summary>
        /// Becomes true once every row due to be shown is visible; it switches DoClick from "reveal
        /// everything" to "close".
        /// </summary>
        private bool m_bHasShowAll = false;

        /// <summary>
        /// Stays false until PlayerUpLevelShow has filled the labels, so early clicks cannot close
        /// an empty panel.
        /// </summary>
        private bool m_bIsEnable = false;

        void Awake()
        {
            m_bActionOpen = false;
            m_bHasShowAll = false;
            m_bIsEnable = false;
            m_sActionName = null;
            UIEventListener.Get(_goClickBg).onClick = DoClick;
        }

        private void DoClick(GameObject go)
        {
            // Ignores clicks that arrive before PlayerUpLevelShow has run.
            if (false == m_bIsEnable)
            {
                return;
            }

            if (false == m_bHasShowAll)
            {
                _goLevel.SetActive(true);
                _goPhysical.SetActive(true);
                _goPhysicalLimit.SetActive(true);
                _goBaseHp.SetActive(true);
                _goActionOpen.SetActive(m_bActionOpen);
                // Cancels the reveals that are still scheduled, so they do not fire again after
                // every row is already visible.
                CancelInvoke();
                m_bHasShowAll = true;
            }
            else
            {
                // The callback is cleared after it runs, so a later panel cannot trigger it a
                // second time.
                if (null != ms_PlayerUpLevelCallBack)
                {
                    ms_PlayerUpLevelCallBack();
                    ms_PlayerUpLevelCallBack = null;
                }
                CSUserData.f_bPlayerUpLevel = false;
                Destroy(gameObject);
            }
        }

        private void LevelShow()
        {
            _goLevel.SetActive(true);
        }

        private void PhysicalShow()
        {
            _goPhysical.SetActive(true);
        }

        private void PhysicalLimitShow()
        {
            _goPhysicalLimit.SetActive(true);
        }

        private void BaseHPShow()
        {
            _goBaseHp.SetActive(true);
            // When an action opened, its row is still due at 2.5 s, so the reveal is not complete
            // yet. Otherwise base HP is the last row.
            m_bHasShowAll = m_bActionOpen ? false : true;
        }

        private void ActionShow()
        {
            _goActionOpen.SetActive(true);
            m_bHasShowAll = true;
        }

        public void PlayerUpLevelShow()
        {
            _goLevel.SetActive(false);
            _goPhysical.SetActive(false);
            _goPhysicalLimit.SetActive(false);
            _goBaseHp.SetActive(false);
            _goActionOpen.SetActive(false);

            // Reveal times are 0.5, 1.0, 1.5 and 2.0 s, with 2.5 s for the action row. The methods
            // are looked up by name string, so renaming them breaks the schedule silently.
            Invoke("LevelShow", 0.5f);
            Invoke("PhysicalShow", 1.0f);
            Invoke("PhysicalLimitShow", 1.5f);
            Invoke("BaseHPShow", 2.0f);

            // 初始化界面信息

            #region check data correct
            int nOldPhysical = CSInitIntegral.f_uPhysical;
            // Rebuilds the physical value from before the level-up by subtracting each gained
            // level's f_uUpLevelAddHP. For example, last level 5, level 7, physical 100, with
            // gains of 10 at level 6 and 12 at level 7, gives 78. If the level did not rise, the
            // loop is skipped and the old value equals the new one.
            for (int uLastLevel = CSUserData.f_uLastLevel + 1; uLastLevel <= CSUserData.f_uLevel; ++uLastLevel)
            {
                nOldPhysical -= CSPlayerLevelHPLimitCfg.GetData(uLastLevel).f_uUpLevelAddHP;
            }
            _OldLevelLabel.text = CSUserData.f_uLastLevel.ToString();
            _NewLevelLabel.text = CSUserData.f_uLevel.ToString();

            _OldPhysicalLabel.text = nOldPhysical.ToString();
            _NewPhysicalLabel.text = CSInitIntegral.f_uPhysical.ToString();

            _OldPhysicalLimitLabel.text = CSPlayerLevelHPLimitCfg.GetData(CSUserData.f_uLastLevel).f_uPlayerHPLimit.ToString();
            _NewPhysicalLimitLabel.text = CSPlayerLevelHPLimitCfg.GetData(CSUserData.f_uLevel).f_uPlayerHPLimit.ToString();

            _OldBaseHP.text = CSBuildingLevelPropertyCfg.GetData(CSUserData.f_uLastLevel).f_fHp.ToString();
            _NewBaseHP.text = CSBuildingLevelPropertyCfg.GetData(CSUserData.f_uLevel).f_fHp.ToString();
            #endregion

            // A null name means no action opens at this level, so the action row stays hidden.
            m_sActionName = CSActionOpenCfg.GetLevelOpenName(CSUserData.f_uLevel);
            if(null != m_sActionName)
            {
                m_bActionOpen = true;
                _ActionName.text = m_sActionName;
                _ActionIcon.spriteName = CSActionOpenCfg.GetData(m_sActionName).f_sShowIcon;
                _ConditionDesc.text = CSActionOpenCfg.GetData(m_sActionName).f_sConditionDesc;
                _ActionDesc.text = CSActionOpenCfg.GetData(m_sActionName).f_sActionDesc;

                // Scheduled last, so the action row appears after the base HP row.
                Invoke("ActionShow", 2.5f);
            }

            // Labels are filled by this point, so clicks may now take effect.
            m_bIsEnable = true;

            SCR_PlayerInfo.f_instance.SetPalyerHP(CSInitIntegral.f_uPhysical);
        }

        /// <summary>
        /// Replaces any callback registered earlier; only the most recent one runs.
        /// </summary>
        public static void SetPlayerUpLevelCallBackFun(PlayerUpLevelCallBackFun PlayerUpLevelCallBack)
        {
            ms_PlayerUpLevelCallBack = PlayerUpLevelCallBack;
        }
    }
}
