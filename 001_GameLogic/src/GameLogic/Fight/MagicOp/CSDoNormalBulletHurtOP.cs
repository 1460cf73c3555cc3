/*
 * When the effect fires, the character found on the effect's grandparent launches all of its
 * queued bullets.
 */
using GameLogic.ConcretEntity.Character;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    internal class CSDoNormalBulletHurtOP : CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
           MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character.LaunchBullet(-1);
        }
    }
}
