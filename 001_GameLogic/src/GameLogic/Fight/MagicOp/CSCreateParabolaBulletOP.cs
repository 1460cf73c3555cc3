/*
 * Fires the attacking character's bullet volley: the character is taken from the SCR_Character two
 * levels above the effect object and handed to CSLaunchBullets.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
namespace GameLogic.Fight.MagicOp
{
    class CSCreateParabolaBulletOP : CSDoMOP
    {
        public override void Do(UnityEngine.GameObject MagicEffectObject)
        {
            CSCharacter attacker = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;            
            CSLaunchBullets bullets = new CSLaunchBullets(attacker);
            bullets.Launch();
        }

    }
}
