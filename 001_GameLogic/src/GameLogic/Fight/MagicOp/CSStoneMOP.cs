/*
 * Loads one cannon-shell bullet, with an "Attack" argument and zero attack value, on the character
 * two transform levels above the effect object. It then launches the bullet by name with no
 * explicit end point.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Character;
using GameLogic.Map;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;
using GameLogic.Scene.BattleScene;

namespace GameLogic.Fight.MagicOp
{
    class CSStoneMOP:CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            character.LoadBullet(1, "人间大炮子弹", "Attack", " ", false, 1, 1, 0, " ");
            character.LaunchBulletByBulletName("人间大炮子弹");
        }
    }
}
