/*
 * When this object awakes, destroys the shared CSBubble bubble after the display time read from
 * the battle config.
 */
using UnityEngine;
using GameLogic.Framework;

/// <summary>
/// 气泡定时自动销毁类，当该脚本绑定一个作为气泡的游戏物体，并且被实例化的时候
/// 开始倒计时销毁自己
/// </summary>
public class SCR_BubbleTimingDestory : MonoBehaviour 
{
	void Awake() 
	{
		//从气泡配置文件中获取气泡的显示时间，以确定自己的销毁时间
		int iShowTime = I_Unity2Dll.RetBattleValueCfgNum( "气泡显示时间" );
		Invoke( "DestoryBubble", iShowTime );
	}
	
	/// <summary>
	/// 销毁脚本所在的气泡
	/// </summary>
	void DestoryBubble()
	{
		CSBubble.DestoryBubble();
	}
}
