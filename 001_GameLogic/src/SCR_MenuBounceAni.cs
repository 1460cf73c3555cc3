/*
 * Forwards two parameterless calls to the SCR_MenuList singleton's FineNext and FindNextHide.
 */
using UnityEngine;

public class SCR_MenuBounceAni : MonoBehaviour {

    void FindNext()
    {
        SCR_MenuList.f_instance.FineNext();
    }

    void FindNextHide()
    {
        SCR_MenuList.f_instance.FindNextHide();
    }
}
