/*
 * Keeps this loading screen hidden until the pre-load level event fires. It unsubscribes on
 * destroy so the static event no longer holds its handler.
 */
using UnityEngine;

public class SCR_SceneLoading : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
        SCR_Dll2Unity.OnPreLoadLevelEvent += ShowWnd;
    }

    void ShowWnd()
    {
        gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.OnPreLoadLevelEvent -= ShowWnd;
    }
}
