/*
 * Spell operation whose Do override has an empty body, so applying it changes nothing.
 */
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.Fight.Attacker;
using UnityEngine;
using GameLogic.Fight.Magic;

namespace GameLogic.Fight.MagicOp.MOP
{
    class CSSpitfireMOP : CSFunctionMagicOp
    {
        public override void Do(Sufferer.CSBaseSufferer battler)
        {

        }
    }
}
