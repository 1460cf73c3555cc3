/*
 * Scales the camera's field of view by the real screen height over 720, for example 1.5 times at a
 * height of 1080.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.InitData;

public class SCR_PVP3DCamera : MonoBehaviour {

	// Use this for initialization
	void Start () {
        float fRatio = SCR_RunningUISize.f_uRealHeight / 720f;
        GetComponent<Camera>().fieldOfView *= fRatio;
	}
}
