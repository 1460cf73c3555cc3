/*
 * When the enemy team has ground members, finds the x where its floor members are most tightly
 * grouped and launches a light-move shock wave there. The wave heads in the −z direction from that
 * x, at the battler's height and z 15. The number of members in the group is passed to the shock
 * wave as its count.
 */
using UnityEngine;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.Fight.Magic;
using GameLogic.Fight.Attacker;
namespace GameLogic.Fight.MagicOp.MOP
{
    class CSVerticalShockWaveMOP : CSFunctionMagicOp
    {
        private CSBaseSufferer m_battler;

        public override void Do(CSBaseSufferer battler)
        {

            if (battler.f_enemyTeam.GetMemberCountByType("地面") == 0)
            {
                return;
            }
            m_battler = battler;
            CSShockWaveMagicCfg cfg = CSShockWaveMagicCfg.GetData("英雄纵向冲击波");
            float[] fAttackPos = GetAttackPos();

            // The battler goes through object and "as", so a battler that is not a CSBaseAttacker
            // gives a null attacker. Array slot 0 is the count and slots 1–3 the start position.
            CSShockWaveMagic sw = new CSShockWaveMagic((object)battler as CSBaseAttacker, new Vector3(fAttackPos[1],fAttackPos[2],fAttackPos[3]), Vector3.back, battler.f_enemyTeam, cfg, false, true, (int)fAttackPos[0]);
        }

        private float[] GetAttackPos()
        {
            // Collects the floor members' x values, then sorts them in ascending order with a
            // bubble sort.
            float[] _farrX = new float[m_battler.f_enemyTeam.f_lstFloorMembers.Count];
            for (int i = 0; i < _farrX.Length; i++)
            {
                _farrX[i] = m_battler.f_enemyTeam.f_lstFloorMembers[i].f_position.x;
            }
            float temp=0;
            for (int i = 0; i < _farrX.Length-1; i++)
            {
                for (int j = 0; j < _farrX.Length-1-i; j++)
                {
                    if (_farrX[j] > _farrX[j + 1])
                    {
                        temp = _farrX[j];
                        _farrX[j] = _farrX[j + 1];
                        _farrX[j + 1] = temp;
                    }
                }
            }
            float pos = 0;
            int n = 0;
            // If all x lie within one unit, the midpoint and all members are used, e.g. 2.0, 2.4,
            // 2.9 give x 2.45 and count 3.
            if (_farrX[_farrX.Length - 1] - _farrX[0] <= 1)
            {
                pos = (_farrX[_farrX.Length - 1] + _farrX[0]) / 2;
                n = _farrX.Length;
            }
            else 
            {
                for (int i = 0; i < _farrX.Length; i++)
                {
                    // Stops after the first start within one unit of the largest x; later
                    // windows hold only members that one already counted.
                    if (i > 0 && _farrX[_farrX.Length - 1] - _farrX[i - 1] <= 1)
                        break;
                    // Window from this x to x+1; m counts sorted values inside it. The strict >
                    // keeps the first largest window, and its left edge becomes pos. E.g. 0, 0.5,
                    // 3, 3.2, 3.8 give windows of 2, 1 and 3 members, then stop, so pos is 3 and n
                    // is 3.
                    float temppos = _farrX[i];
                    int m = 0;
                    while (i + m < _farrX.Length && _farrX[i + m] - temppos <= 1)
                        m++;
                    if (m > n)
                    {
                        n = m;
                        pos = temppos;
                    }
                }
            }
            // Layout read by Do: [member count, x, battler y, z 15].
            float[] points = new float[] {n,pos,m_battler.f_position.y,15 };
            return points;
        }

    }
}
