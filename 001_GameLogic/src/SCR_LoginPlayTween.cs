/*
 * Collects the UIPlayTween components under this object at Start and offers SetPlayerTween as its
 * public entry point.
 */
using UnityEngine;

public class SCR_LoginPlayTween : MonoBehaviour {

	#region 变量
	
	private UIPlayTween[] m_PlayTween;
	#endregion

	#region 函数

	// Use this for initialization
	void Start () {

		m_PlayTween = this.GetComponentsInChildren<UIPlayTween>();
	}



	#endregion

	#region 接口
	public void SetPlayerTween()
	{
	}
	#endregion


}
