/*
 * Gives an entity a read-only world position and a radius.
 */
using UnityEngine;
using GameLogic.Fight.Attacker;

namespace GameLogic.Entity
{
    interface IBaseEntity
    {
        Vector3 f_position { get; }
        float f_fRadius { get; }
    }
}
