/*
 * Moves a running actor from five units behind its side's fort along m_vecDir toward the fort,
 * then plays an attack animation once it is close enough. Start chooses the fort from m_bIsPlayer
 * and the clip set from m_sSoldierType. Update moves by the CSTimeCheckPoint elapsed value and
 * resets the checkpoint at the end of every frame. When m_bReadyRemove becomes true, the actor
 * walks backward and destroys itself once it is more than 5.5 units from the fort. For the "加油"
 * type, a battle tick switches from the open clip to the attack loop.
 */
using UnityEngine;
using GameEngine.Tick;
using GameLogic.ConcretEntity.Building.Fort;
using GameEngine.TimeMgr;

namespace GameLogic.Scene.BattleScene.Activities
{
    public class SCR_RestTimeSoldier : MonoBehaviour
    {
        /// <summary>
        /// Both the walking direction and the speed scale: each step adds m_vecDir times the
        /// elapsed value, so its length sets how fast the actor moves.
        /// </summary>
        public Vector3 m_vecDir;
        public bool m_bIsPlayer;
        public bool m_bReadyRemove;
        public string m_sSoldierType;

        /// <summary>
        /// Reset at the end of every Update, so each GetElapse reading covers the time since the
        /// previous Update.
        /// </summary>
        CSTimeCheckPoint m_timeCheckPoint;


        CSTick m_tick;
        CSFort m_fort;
        Animation m_animation;
        /// <summary>
        /// Stop distance from the fort's position: fort radius plus 1.3 for the "加油" type and plus
        /// 0.3 for every other type.
        /// </summary>
        float m_fDistance;
        bool m_bCanAttack;
        /// <summary>
        /// One-shot latch that stops ReadyAttack from running again while the actor stands at the
        /// fort.
        /// </summary>
        bool m_bReadyAttack;
        // Use this for initialization
        void Start()
        {
            m_bCanAttack = false;
            m_bReadyAttack = true;
            m_animation = GetComponent<Animation>();
            m_timeCheckPoint = new CSTimeCheckPoint();
            m_fort = m_bIsPlayer ? CSBattleMgr.f_instance.f_playerTeam.f_fort : CSBattleMgr.f_instance.f_enemyTeam.f_fort;
            // The start point is five units opposite m_vecDir, so walking along m_vecDir leads to
            // the fort; for example, a fort at (0,0,0) with direction (1,0,0) starts the actor at
            // (-5,0,0).
            transform.position = m_fort.f_position - m_vecDir * 5;
            transform.rotation = Quaternion.LookRotation(m_vecDir);
            if (m_sSoldierType == "加油")
            {
                m_fDistance = m_fort.f_fRadius + 1.3f;
                m_animation["Hero21@run01"].wrapMode = WrapMode.Loop;
                m_animation.Play("Hero21@run01");
            }
            else
            {
                m_fDistance = m_fort.f_fRadius + 0.3f;
                m_animation["Hero21A@run01"].wrapMode = WrapMode.Loop;
                m_animation.Play("Hero21A@run01");
            }



        }

        // Update is called once per frame
        void Update()
        {
            if (m_fort == null)
            {
                return;
            }

            if (!m_bReadyRemove)
            {
                if (Vector3.Distance(transform.position, m_fort.f_position) > m_fDistance)
                {
                    transform.position += m_vecDir * m_timeCheckPoint.GetElapse();
                }
                else
                {
                    m_bCanAttack = true;
                }
            }
            else
            {
                // The retreat runs until the actor is just past the 5-unit start point, then the
                // GameObject is destroyed.
                if (Vector3.Distance(transform.position, m_fort.f_position) > 5.5f)
                {
                    Destroy(gameObject);
                }
                else
                {
                    transform.position -= m_vecDir * m_timeCheckPoint.GetElapse();
                    transform.rotation = Quaternion.LookRotation(-m_vecDir);
                }

                if (m_sSoldierType == "加油")
                {
                    m_animation["Hero21@run01"].wrapMode = WrapMode.Loop;
                    m_animation.Play("Hero21@run01");
                }
                else
                {
                    m_animation["Hero21A@run01"].wrapMode = WrapMode.Loop;
                    m_animation.Play("Hero21A@run01");
                }


            }

            // m_bCanAttack stays true every frame the actor is at the fort, so m_bReadyAttack is
            // cleared here to keep the attack from restarting each frame.
            if (m_bCanAttack && m_bReadyAttack)
            {

                ReadyAttack();
                m_bReadyAttack = false;
            }
            m_timeCheckPoint.SetCheckPoint();
        }

        void ReadyAttack()
        {
            if (m_sSoldierType == "加油")
            {
                // The tick delay is the open clip length in milliseconds minus 100, so the attack
                // loop takes over just before the open clip ends; for example, a 1.5 s clip gives
                // 1400.
                m_tick = CSBattleMgr.f_instance.RegisterTick(this.OnTickAttack, (int)(m_animation["Hero21@open"].length * 1000.0f - 100));
                m_animation["Hero21@open"].wrapMode = WrapMode.Once;
                m_animation.Play("Hero21@open");
            }
            else
            {
                m_animation["Hero21A@attack01"].wrapMode = WrapMode.Loop;
                m_animation.Play("Hero21A@attack01");
            }

        }
        void OnTickAttack()
        {
            // Unregistered at once, so the attack loop is started only once.
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
            m_animation["Hero21@attack01"].wrapMode = WrapMode.Loop;
            m_animation.Play("Hero21@attack01");
        }
    }
}
