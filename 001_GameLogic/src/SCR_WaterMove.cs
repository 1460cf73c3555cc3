using UnityEngine;

/// <summary>
/// Scrolls five texture slots of the water material, each at its own speed multiplied by elapsed
/// time. Each slot gets the same value for U and V, so it moves diagonally; for example, _Texture1
/// reaches (2, 2) after 10 seconds at 0.2.
/// </summary>
public class SCR_WaterMove : MonoBehaviour {
	public float _MainTexSpeed = 0.2f;
	public float _Bump1Speed = 0.01f;
	public float _Texture2Speed = 0.1f;
	public float _Bump2Speed = 0.005f;
	public float _DistortionSpeed  = 0.05f;
	void Start () {
	
	}

	
	void Update () {
		float fOffsetU1 = Time.time * _MainTexSpeed;
		float fOffsetU2 = Time.time * _Bump1Speed;
		float fOffsetU3 = Time.time * _Texture2Speed;
		float fOffsetU4 = Time.time * _Bump2Speed;
		float fOffsetU5 = Time.time * _DistortionSpeed;
		
		// Nothing is scrolled when the object has no renderer.
		if (renderer) {
			//渲染的调用
			renderer.material.SetTextureOffset("_Texture1", new Vector2(fOffsetU1, fOffsetU1));
			renderer.material.SetTextureOffset("_BumpMap1", new Vector2(fOffsetU2, fOffsetU2));
			renderer.material.SetTextureOffset("_Texture2", new Vector2(fOffsetU3, fOffsetU3));
			renderer.material.SetTextureOffset("_BumpMap2", new Vector2(fOffsetU4, fOffsetU4));
			renderer.material.SetTextureOffset("_DistortionMap", new Vector2(fOffsetU5, fOffsetU5));
			
		}
	}
}
