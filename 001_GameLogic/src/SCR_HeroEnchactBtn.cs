/*
 * Stores a hero name on a clickable object; clicking does nothing.
 */
using UnityEngine;

public class SCR_HeroEnchactBtn : MonoBehaviour {

    public string m_sHeroName;

    void OnClick()
    {
    }
}
