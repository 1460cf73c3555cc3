/*
 * Popup that, on Start, moves under the object tagged UIRoot at the origin with unit scale, and
 * destroys itself immediately when clicked anywhere.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Item.Hero;

public class SCR_ShowYokeWnd : MonoBehaviour
{
	public UIGrid _grid;

    // Use this for initialization
    void Start () 
	{
		UIEventListener.Get(gameObject).onClick = OnBtnClick;
		
		GameObject uiRoot = GameObject.FindGameObjectWithTag("UIRoot");
		this.transform.parent = uiRoot.transform;
		this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;

    }

    public void OnBtnClick(GameObject go)
    {
        DestroyImmediate(gameObject);
    }
}
