/*
 * Applies a timed movement-speed scale to a hit target. The constructor reads an optional duration
 * and factor from a '|'-separated parameter string. DoImpact scales the target character's move
 * speed and registers a battle-manager tick, and OnTick undoes the scale. While m_tick is set the
 * slow is active, so a repeat hit only restarts the timer.
 */
using System;

namespace GameLogic.ConcretEntity.Character.AttackImpact
{
    class CSBaseAttackImpact
    {
        protected Fight.Sufferer.CSBaseSufferer m_target;
        GameEngine.Tick.CSTick m_tick;

        /// <summary>
        /// Defaults, in seconds and as a speed multiplier, used when the parameter string leaves
        /// them out.
        /// </summary>
        protected float m_fTime = 2.0f;
        protected float m_fNum = 0.7f;

		public CSBaseAttackImpact(string sParameters) 
        {
            if (sParameters.Contains("|"))
            {
                var parameters = sParameters.Split('|');
                // Segment 0 is skipped; each later key=value segment may set the duration or the
                // factor, and float.Parse throws on a malformed value.
                for (int i = 1; i < parameters.Length; ++i)
                {
                    if (parameters[i].Length == 0)
                        continue;
                    if (parameters[i].Contains("=") == false)
                        continue;
                    var kkk = parameters[i].Split('=');
                    if (kkk[0] == "时间")
                        m_fTime = float.Parse(kkk[1]);
                    else if(kkk[0] == "量")
                        m_fNum = float.Parse(kkk[1]);
                }
            }
		}

        public virtual void DoImpact(Fight.Sufferer.CSBaseSufferer target)
        {
            m_target = target;
            // Scale only when no timer is pending, so a repeat hit restarts the timer instead of
            // compounding the slow.
            if (m_tick == null)
            {
                var character = m_target as Character.CSCharacter;
                if (character != null)
                    character.SetMoveSpeedScale(m_fNum);
            }

            UnRegistTick();
            // Seconds become milliseconds, e.g. 2.0 gives 2000.
            m_tick = Scene.BattleScene.CSBattleMgr.f_instance.RegisterTick(
                 OnTick, (int)(m_fTime * 1000));
        }

        void OnTick()
        {
            UnRegistTick();
            var character = m_target as Character.CSCharacter;
            // The reciprocal undoes the earlier scale, e.g. 0.7 then 1/0.7 gives 1.
            if (character != null)
                character.SetMoveSpeedScale(1 / m_fNum);
        }

        void UnRegistTick()
        {
            if (m_tick != null)
            {
                Scene.BattleScene.CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }
        }
    }
}
