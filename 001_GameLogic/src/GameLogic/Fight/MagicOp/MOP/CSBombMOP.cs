/*
 * Fires a missile from a fort at the densest cluster of enemies. Do stores the battler, casts it
 * to CSFort and registers OnTickBomb with an interval of 500. OnTickBomb asks GetAttackPos for the
 * best 1-unit-wide window of enemy x positions. If the enemy team has no floor members, the tick
 * just returns and stays registered, so it retries. Otherwise it darkens the background, launches
 * the missile, places a crosshair on the floor at the aim point and unregisters; on the player
 * side it also freezes the camera there.
 */
using UnityEngine;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.ConcretEntity.Building.Fort;
using GameEngine.Tick;
using GameLogic.Fight.Sufferer;
using GameLogic.Common;

namespace GameLogic.Fight.MagicOp.MOP
{
    /// <summary>
    /// 导弹
    /// </summary>
    class CSBombMOP : CSFunctionMagicOp
    {
        /// <summary>
        /// Handle for unregistering; it is cleared after the missile is launched.
        /// </summary>
        CSTick m_tickBomb = null;
        CSBaseSufferer m_battler = null;
        CSFort m_csFort = null;

        public override void Do(CSBaseSufferer battler)
        {
            m_battler = battler;
            // The battler must be a CSFort, because the launch calls go through m_csFort.
            m_csFort = battler as CSFort;

            m_tickBomb = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(this.OnTickBomb), 500);
        }

        void OnTickBomb()
        {
            float[] nCount = GetAttackPos();
            // Element 0 is the cluster size; it is 0 only when the enemy team has no floor
            // members.
            if (nCount[0] == 0)
            {
                //总数为0的时候不发射炸弹
                return;
            }
            if (!CSBattleMgr.m_isBackgroundBlack)
            {
                CSBattleMgr.m_isBackgroundBlack = true;
            }
            
            m_csFort.LoadBullet(1, "核弹", 
               "Exst01", " ", false,1,1,0," ");
            // Aim point: the chosen x, the fort's y and a fixed z of 3, as built by GetAttackPos.
            Vector3 endPos = new Vector3(nCount[1], nCount[2], nCount[3]);
            m_csFort.LaunchBulletByBulletName("核弹", endPos);

            GameObject goZhunxin = CSPrefabMgr.CreateGameObject("ZhunXin");
            goZhunxin.transform.position = CSBattleMgr.f_instance.GetFloorHeight(endPos);
            CSBattleMgr.f_instance.UnRegisterTick(m_tickBomb);

            if (m_battler.f_bIsPlayer) 
            {
                SCR_BattleCameraMove.f_instance.SetCarameFeeeze(endPos);
            }

            m_tickBomb = null;
        }

        /// <summary>
        /// Returns {count, x, fort y, 3}; with no enemies it returns four zeros.
        /// </summary>
        private float[] GetAttackPos()
        {
            if (m_battler.f_enemyTeam.f_lstFloorMembers.Count == 0)
            {
                float[] nullt = new float[4];
                return nullt;
            }

            // Only x coordinates are used; z and y of enemies are ignored.
            float[] nx = new float[m_battler.f_enemyTeam.f_lstFloorMembers.Count];
            for (int i = 0; i < nx.Length; i++)
            {
                nx[i] = m_battler.f_enemyTeam.f_lstFloorMembers[i].f_position[0];
            }
            float temp = 0;
            // Bubble sort, so nx ends up in ascending order.
            for (int i = 0; i < nx.Length - 1; i++)
            {
                for (int j = 0; j < nx.Length - 1 - i; j++)
                {
                    if (nx[j] > nx[j + 1])
                    {
                        temp = nx[j];
                        nx[j] = nx[j + 1];
                        nx[j + 1] = temp;
                    }
                }
            }
            float Midx = 0;
            int maxCount = 0;
            // When all enemies fit within 1 unit, the aim is the midpoint between the smallest and
            // largest x, and every enemy counts.
            if ((nx[nx.Length - 1] - nx[0]) <= 1)
            {
                Midx = (nx[nx.Length - 1] + nx[0]) / 2;
                maxCount = nx.Length;
            }
            else
            {
                // Each start i counts the sorted values within 1 of nx[i]; a strictly larger count
                // wins, so ties keep the earlier start, and the chosen x is the window's left end.
                // Example: 0, 0.5, 3, 3.2, 3.8 gives counts 2, 1, 3, then the loop breaks at i =
                // 3, so x = 3 and count = 3.
                for (int i = 0; i < nx.Length; i++)
                {
                    // Windows starting after the first one within 1 of the rightmost value are skipped.
                    if (i > 0 && (nx[nx.Length - 1] - nx[i - 1]) < 1)
                    {
                        break;
                    }
                    float tempMinx = nx[i];
                    int count = 0;
                    while (i + count < nx.Length && nx[i + count] - tempMinx <= 1)
                    {
                        count++;
                    }
                    if (count > maxCount)
                    {
                        maxCount = count;
                        Midx = tempMinx;
                    }
                }
            }
            // The fort's y and a fixed 3 fill the remaining aim coordinates.
            float[] array = { maxCount, Midx, m_csFort.f_position.y, 3 };
            return array;
        }
    }
}
