// Stand-in for the GlowEffect image effect (a camera post-process component): there is no
// renderer, so it is a plain component the game can find and switch off.
using UnityEngine;

public class GlowEffect : MonoBehaviour
{
}
