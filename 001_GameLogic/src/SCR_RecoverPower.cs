using UnityEngine;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Rpc;
using GameLogic.Framework;

/// <summary>
/// 领取体力的脚本
/// </summary>
public class SCR_RecoverPower : MonoBehaviour
{

}
