/*
 * Sends a tech upgrade request through I_Unity2Dll on each click.
 */
using UnityEngine;
using GameLogic.Framework;

/// <summary>
/// 发送科技升级至assembly
/// </summary>
public class SCR_FortBtn : MonoBehaviour 
{
	void OnClick()
	{
		I_Unity2Dll.TechUpgrade();
	}
}
