/*
 * Moves a character in a straight line at 50 units per second of real time, toward a final point.
 * When bIncome is false, the character first starts above the fort's top position, and the target
 * is replaced by the fort position plus a configured offset and a random z. On arrival it snaps to
 * the target, plays a landing effect and stands. When bIncome is true, on arrival the character is
 * moved to (0, -10, 0). The constructor returns without registering for updates when the battler's
 * team has no fort.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Character;
using GameLogic.Map;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;
using GameEngine.TimeMgr;
using GameLogic.Config.MultiLevelMatEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Guide;
using GameLogic.ConcretEntity.Building.Fort;

namespace GameLogic.Fight.MagicOp.MOP
{
    class CSGankStopAIMOP : IUpdateObserver
    {
        /// <summary>
        /// Units per second; it sets both the per-frame step and the expected move time.
        /// </summary>
        private float m_fSpeed = 50;

        private CSCharacter m_character = null;
        private CSBaseSufferer m_battler = null;
        private Vector3 m_vecFinalPos;
        private Vector3 m_vecDir;

        private float m_fMoveTime;   //移动时间
        /// <summary>
        /// Real-time stamps, so the movement ignores the game's time scale.
        /// </summary>
        private float m_fStartTime;
        private float m_fCurTime;

        private bool m_bIncome;  //征兵入（true），出（false）

        public CSGankStopAIMOP(CSCharacter character, CSBaseSufferer battler, Vector3 vecFinalPos, bool bIncome)
        {
            // This early return leaves every field unset, and OnUpdate is never registered.
            if (battler.f_ownTeam.f_fort == null)
            {
                return;
            }
            m_vecFinalPos = vecFinalPos;
            if (!bIncome)
            {
                //坐标设置
                Vector3 vec = battler.f_ownTeam.f_vec3FortTopPos;
                // Start point: the fort's top position, with y 3.5, z 3 and x taken from the
                // passed final point.
                vec.y = 3.5f;
                vec.z = 3;
                vec.x = m_vecFinalPos.x;
                character.f_position = vec;
              
                CSPlayerAddSoldierCfg cfg = CSPlayerAddSoldierCfg.GetDataByIndex(1);
                // The int overload of Random.Range gives whole numbers from -4 to 3.
                float n=Random.Range(-4,4);
                m_vecFinalPos = battler.f_ownTeam.f_fort.f_position + cfg.armsPos + new Vector3(0, 0, n);
            }
            m_bIncome = bIncome;

            CSSoldierCfg cfgSoldier = CSSoldierCfg.GetData(character.f_sModelName);
            m_character = character;
            m_battler = battler;
            m_fStartTime = Time.realtimeSinceStartup;
            m_fCurTime = m_fStartTime;

            Vector3 vecDis = m_vecFinalPos - character.f_position;
            m_vecDir = vecDis.normalized;
            // Expected duration; for example, a 20-unit distance takes 20 / 50 = 0.4 s.
            m_fMoveTime = vecDis.magnitude / m_fSpeed;
            CSUpdateMgr.RegisterUpdate(this);
        }

        public void OnUpdate()
        {
            float fTime = Time.realtimeSinceStartup;
            // The step uses real elapsed time since the previous update, so long frames give long
            // steps.
            m_character.f_position += m_vecDir * m_fSpeed * (fTime - m_fCurTime);
            m_fCurTime = fTime;
            // Movement stops within 0.5 units of the target or once the expected time has passed;
            // the time check covers a frame that overshoots the target.
            if ((m_vecFinalPos - m_character.f_position).magnitude < 0.5f || (fTime - m_fStartTime) >= m_fMoveTime)
            {
                if (m_bIncome)
                {
                    m_character.f_position = new Vector3(0, -10, 0);
                }
                else
                {
                    m_character.f_position = m_vecFinalPos;
                    //落地特效
                    CSEffectControler.CreateParticleEffect("HuiChengDown", m_character.f_position, 5f, CSResSoldierScaleCfg.GetData(m_character.f_sModelName).modelScale);
                    m_character.DoActionState(EActionState.eAS_Stand01, false);
                }
                CSUpdateMgr.UnRegisterUpdate(this);
            }
        }
    }
}
