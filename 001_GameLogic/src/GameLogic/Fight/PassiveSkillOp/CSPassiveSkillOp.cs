/*
 * Declares a public delegate type, taking no arguments and returning nothing, for the passive
 * skill namespace.
 */
using GameLogic.Fight.Sufferer;
using GameLogic.Entity;
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Building;
using GameLogic.ConcretEntity.Monster;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.Fight.PassiveSkillOp
{
    public delegate void PlayPIPCallBack();

}
