/*
 * Right shot of a catapult: loads the right bullet at point "Attack1" and fires it at the target's
 * x, with a distance-scaled z offset.
 */
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Sufferer;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    internal class CSMangonelRightBulletMOP : CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter f_character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            if (f_character == null || f_character.f_target == null)
                return;
            f_character.LoadBullet(1, "投石机右子弹", "Attack1", " ", false, 1f, 1f, 0.0f, " ");
            // Same offset as the left shot (maximum / attack range × distance, negated for a
            // target at smaller x), but subtracted from z instead of added.
            float fOffsetPerDis = CSBattleValueCfg.GetData("投石机子弹最大偏移值").f_fNum / f_character.attackRange;
            float fOffset = (f_character.f_target.f_position - f_character.f_position).magnitude * fOffsetPerDis;
            if ((double)f_character.f_target.f_position.x < (double)f_character.f_position.x)
                fOffset = -fOffset;
            f_character.LaunchBulletByBulletName("投石机右子弹", new Vector3(f_character.f_target.f_position.x, 0.0f, f_character.f_target.f_position.z - fOffset));
        }
    }
}
