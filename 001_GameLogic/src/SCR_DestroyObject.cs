/*
 * Lets other code remove this script's GameObject by calling DestorySelf.
 */
using UnityEngine;

public class SCR_DestroyObject : MonoBehaviour {

    public void DestorySelf()
    {
        Destroy(gameObject);
    }
}
