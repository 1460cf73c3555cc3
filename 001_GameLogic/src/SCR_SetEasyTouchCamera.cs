/*
 * On start, points EasyTouch's NGUI mode at the camera tagged GUICamera and limits its NGUI hits
 * to the layer named NGUI.
 */
using System;
using UnityEngine;

public class SCR_SetEasyTouchCamera : MonoBehaviour
{
	private void Start()
	{
		Camera component = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
		if (component != null)
		{
			EasyTouch.instance.enabledNGuiMode = true;
			// An already-listed camera leaves the list unchanged; otherwise the list is replaced
			// by this camera alone.
			if (!EasyTouch.instance.nGUICameras.Contains(component))
			{
				EasyTouch.instance.nGUICameras.Clear();
				EasyTouch.instance.nGUICameras.Add(component);
			}
			EasyTouch.instance.nGUILayers = 1 << LayerMask.NameToLayer("NGUI");
		}
	}
}
