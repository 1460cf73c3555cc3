/*
 * Each frame, checks whether this ball has fallen below y = -40 and lies over one of the ball
 * game's holes. On the first matching hole, the ball is destroyed and the award tied to that hole
 * is claimed.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic;
using GameLogic.Rpc;
using GameLogic.Scene.BattleScene.Activities;

namespace GameLogic.UI.Activities
{
    class SCR_Ball : MonoBehaviour 
    {

        void Update()
        {
            if (transform.position.y < -40)
            {
                List<SCR_Hole> lstHole = SCR_BallGame.ms_Instance.f_lstHole;

                for (int i = 0; i < lstHole.Count; i++)
                {
                    // Hole edges are shifted by 300 and both ends are included; for example, edges
                    // 100 and 150 accept x from 400 to 450.
                    if (transform.position.x >= lstHole[i].f_fHoleLeft + 300
                        && transform.position.x <= lstHole[i].f_fHoleRight + 300)
                    {
                        // Destroy takes effect at the end of the frame, so the award lookup below
                        // still runs.
                        Destroy(gameObject);

                        // The hole at index i pays the i-th non-empty award entry, sent as its
                        // 1-based position in the full list: with entry 1 empty, hole index 1
                        // sends 3. If no entry matches, the ball is destroyed without an award.
                        int j = 0;
                        for (int x = 0; x < CSBallGameMgr._lstAwardItem.Count; x++)
                        {
                            if (CSBallGameMgr._lstAwardItem[x] == "")
                                continue;

                            if (j == i)
                            {
                                CSGac2GasShellCall.BallGameAward(x + 1);
                                return;
                            }
                            j++;
                        }

                        break;
                    }
                }
            }
        }
    }
}
