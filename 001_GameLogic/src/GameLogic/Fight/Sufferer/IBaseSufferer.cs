/*
 * Describes an attack target: nearest point to a given position, model name, child lookup by name,
 * and hit-effect points returned through two out parameters.
 */
using System.Collections.Generic;
using GameLogic.Entity;
using UnityEngine;

namespace GameLogic.Fight.Sufferer
{
    /// <summary>
    /// 受攻击用途的接口
    /// </summary>
    interface IBaseSufferer: IBaseEntity
    {
        Vector3 GetNearestPos(Vector3 vec3Pos);

        string GetModelName();

        void SetSufferEffectPoint(out List<GameObject> lstSufferPoints, out bool bMulSufferPoints);

        GameObject GetChildren(string sName);
    }
}
