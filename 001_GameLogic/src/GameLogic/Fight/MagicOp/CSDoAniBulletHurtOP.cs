/*
 * Finds the character two transform levels above the effect object, loads one bullet with blank
 * name arguments, and launches it with an index of -1.
 */
using UnityEngine;
using GameEngine.Pool;
using GameLogic.Common;
using GameLogic.Fight.MagicEffect;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Scene.BattleScene;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;

namespace GameLogic.Fight.MagicOp
{
    class CSDoAniBulletHurtOP : CSDoMOP 
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter pMaster = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            pMaster.LoadBullet(1, " ", " ", " ", false);
            pMaster.LaunchBullet(-1);
        }
    }
}
