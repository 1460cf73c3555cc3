/*
 * Makes every attacker also a sufferer and entity, adding a read-only inside-wall flag.
 */
using GameLogic.Entity;
using GameLogic.Fight.Sufferer;
using UnityEngine;

namespace GameLogic.Fight.Attacker
{
    /// <summary>
    /// 攻击者接口
    /// </summary>
    interface IBaseAttacker : IBaseSufferer, IBaseEntity
    {
        bool f_bInsideOfWall { get; }
    }
}
