/*
 * Base AI for monsters, holding the monster it controls and an optional parent object. Each update
 * plays the standing animation, calls DoAttack and marks the monster's checkpoint. CSMonsterPlamAI
 * overrides both OnUpdate and OnDie to change this.
 */
using GameLogic.ConcretEntity.Monster;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using UnityEngine;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene;
using GameLogic.ConcretEntity.Building.Fort;
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.Common;

using GameEngine.Pool;
namespace GameLogic
{
    namespace AI
    {
        namespace MonsterAI
        {
            class CSBaseMonsterAI : CSBaseAI          //怪物AI的基类
            {
                protected CSMonster m_Monster = null;             //怪物
                protected GameObject m_Parent = null;

                public CSBaseMonsterAI(CSMonster monster)
                {
                    m_Monster = monster;
                }

                public override void OnUpdate()
                {
                    m_Monster.PlayAni(EActionState.eAS_Stand01, false);
                    m_Monster.DoAttack();
                    m_Monster.SetCheckPoint();
                }

                public void SetParent(GameObject parent)
                {
                    m_Parent = parent;
                }

                /// <summary>
                /// Does nothing by default, so a monster with no override shows no death behaviour
                /// from its AI.
                /// </summary>
                public virtual void OnDie()
                {
                }
            }
        }
    }
}
