/*
 * Scrolls the material's main texture offset at a steady rate, e.g. U reaches 2 after 4 seconds at
 * speed 0.5.
 */
using UnityEngine;

public class SCR_UVMove : MonoBehaviour
{
	public float m_SpeedU = 0.5f;
	public float m_SpeedV;
	
	void Update ()
	{
		float fOffsetU = Time.time * m_SpeedU;
		float fOffsetV = Time.time * m_SpeedV;
		
		if (renderer) {
			//渲染的调用
			renderer.material.mainTextureOffset = new Vector2(fOffsetU, fOffsetV);
			
		}
	}
}
