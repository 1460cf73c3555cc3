/*
 * Builds and sends client-to-server commands for the stress test. Each method asks the connection
 * layer for a pack named after the command, writes the fields in a fixed order and sends the pack
 * on the given connection.
 */
using GameEngine.NetWork.TCP;
using System;
using UnityEngine;

namespace GameLogic.StressTest
{
    public class CSGac2GasStressShellCall
    {
/// <summary>
/// 玩家登陆游戏,第一次登陆的时候bIsFirstLogin为true,重登陆的时候bIsFirstLogin为false
/// </summary> 
  public static void LoginGame(UInt16 eConnID,
            string sServerId, string sUserName, string sPasswordMD5,
            bool bIsFirstLogin, int sGameId)
 {
			// The device details are read from the local system here, not taken from the caller.
			String sDeviceUniqueIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
			String sDeviceModel = UnityEngine.SystemInfo.deviceModel;
			String sDeviceType = UnityEngine.SystemInfo.deviceType.ToString();
			int uMemSize = UnityEngine.SystemInfo.systemMemorySize;
			String sGraphicDeviceName = UnityEngine.SystemInfo.graphicsDeviceName;
			String sOperatingSystem = UnityEngine.SystemInfo.operatingSystem;
			String sLanguage = UnityEngine.Application.systemLanguage.ToString();
// The write order defines the message layout, so the receiver must read fields in this same order.
CSDataTypePack dt = SCR_AsyncConnClient.GetDataTypePack("LoginGame");
dt.Write(sServerId);
dt.Write(sUserName);
dt.Write(sPasswordMD5);
dt.Write(sDeviceUniqueIdentifier);
dt.Write(sDeviceModel);
dt.Write(sDeviceType);
dt.Write(uMemSize);
dt.Write(sGraphicDeviceName);
dt.Write(sOperatingSystem);
dt.Write(sLanguage);
// The reachability enum is sent as its integer value.
dt.Write((int)UnityEngine.Application.internetReachability);
dt.Write(bIsFirstLogin);
dt.Write(sGameId);
SCR_AsyncConnClient.SendShellCmd(eConnID, dt);
}
/// <summary>
/// 客户获取随机抽卡
/// </summary> 
  public static void GetRandomCard(UInt16 eConnID)
 {
// No fields are written, so the command name alone is the request.
CSDataTypePack dt = SCR_AsyncConnClient.GetDataTypePack("GetRandomCard");
SCR_AsyncConnClient.SendShellCmd(eConnID, dt);
}
/// <summary>
/// 保存卡牌信息
/// </summary> 
  public static void SaveCardInfo(UInt16 eConnID, int uConsumeType)
 {
CSDataTypePack dt = SCR_AsyncConnClient.GetDataTypePack("SaveCardInfo");
dt.Write(uConsumeType);
SCR_AsyncConnClient.SendShellCmd(eConnID, dt);
}
    }
}
