using UnityEngine;

/// <summary>
/// 特效Layer修改工具　检查特效层次是否统一
/// </summary>
public class SCR_FindEffectLayer : MonoBehaviour
{
	void Start ()
	{
	}
	/// <summary>
	/// Empty body; calling it has no effect.
	/// </summary>
	private void FindEffectLayer()
	{
	}
}
