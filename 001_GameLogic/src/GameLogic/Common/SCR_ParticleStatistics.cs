using UnityEngine;

/// <summary>
/// Marks the outer object of a pooled effect (CSEffectPrefabPool) for particle statistics: the
/// effect itself is its child "Effect". Nothing in the code reads a count from it.
/// </summary>
internal class SCR_ParticleStatistics : MonoBehaviour
{
}
