// Stand-in for the Forcefield shield effect (an asset-store shader component): a hit starts a
// ripple at a point that fades at DecaySpeed. There is no renderer, so a hit shows nothing.
using UnityEngine;

public class Forcefield : MonoBehaviour
{
    public float DecaySpeed = 1f;

    public void OnHit(Vector3 hitPosition, float hitPower, float startAlpha)
    {
    }
}
