/*
 * Left shot of a catapult: loads the left bullet at point "Attack" and fires it at the target's x,
 * with a z offset that grows with distance.
 */
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Sufferer;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    internal class CSMangonelLeftBulletMOP : CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter f_character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            if (f_character == null || f_character.f_target == null)
                return;
            f_character.LoadBullet(1, "投石机左子弹", "Attack", " ", false, 1f, 1f, 0.0f, " ");
            // Offset per unit is the configured maximum divided by attack range, so full range
            // gives the full maximum. Example: maximum 2, range 10, distance 5 gives 1; it is
            // negated when the target has smaller x.
            float fOffsetPerDis = CSBattleValueCfg.GetData("投石机子弹最大偏移值").f_fNum / f_character.attackRange;
            float fOffset = (f_character.f_target.f_position - f_character.f_position).magnitude * fOffsetPerDis;
            if ((double)f_character.f_target.f_position.x < (double)f_character.f_position.x)
                fOffset = -fOffset;
            f_character.LaunchBulletByBulletName("投石机左子弹", new Vector3(f_character.f_target.f_position.x, 0.0f, f_character.f_target.f_position.z + fOffset));
        }
    }
}
