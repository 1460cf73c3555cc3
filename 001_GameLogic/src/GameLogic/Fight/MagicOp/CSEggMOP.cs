/*
 * Makes the owning character fire an egg bullet at its target. If the target is within 1 unit of
 * the floor point under the caster, it aims one unit past that point along the flat direction to
 * the target; otherwise it aims at the target itself.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Character;
using GameLogic.Scene.BattleScene;
using GameLogic.Map;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;

namespace GameLogic.Fight.MagicOp
{
    class CSEggMOP : CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            character.LoadBullet(1, "臭鸡蛋", " ", " ", false, 1, 1, 0, "热气球2");
            Vector3 vec = character.f_target.f_position - character.f_position;
            // Zeroing y keeps the offset horizontal, so the egg lands at floor height.
            vec.y = 0;
            vec = vec.normalized;

            Vector3 floor = CSBattleMgr.f_instance.GetFloorHeight(character.f_position);
            Vector3 pos = Vector3.zero;
            // This compares the caster's floor point with the target, not the caster with the
            // target.
            if (Vector3.Distance(floor, character.f_target.f_position) < 1)
            {
                pos = floor + vec;
            }
            else
            {
                pos = character.f_target.f_position;
            }
            character.LaunchBulletByBulletName("臭鸡蛋", pos);

        }
    }
}
