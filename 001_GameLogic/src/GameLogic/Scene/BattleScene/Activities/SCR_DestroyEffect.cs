/*
 * Destroys its own GameObject timer seconds after Start, with timer set on the component.
 */
using UnityEngine;


namespace GameLogic.Scene.BattleScene.Activities{	
internal class SCR_DestroyEffect  : MonoBehaviour {

	public float timer ; 

	void Start () {
	
        Invoke("DestoryCurrentGameobject",timer);
		
	}

    void DestoryCurrentGameobject()
    {
        Destroy(gameObject);
    }

}
}
