/*
 * Holds inspector references to UI root parts and logs the object's name on start.
 */
using UnityEngine;

public class SCR_UIRootMgr : MonoBehaviour
{
    public GameObject _Anchor_Battery;//存储挂在快捷按钮处的动画和进度条
    public GameObject _CountdownStar;//进度条
    public GameObject _ShiftPanel;

	void Start () 
    {
        Debug.Log(gameObject.name);
	}
}
