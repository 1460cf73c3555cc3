/*
 * Handles server-to-client replies for the stress test. Each handler reads its payload, and some
 * route the reply to a test unit on the same connection, moving that connection's chain forward.
 */
using System;
using GameEngine.NetWork.TCP;

namespace GameLogic.StressTest
{
    public class CSGas2GacStressShellDef
    {
 public static void RegisterSuccess(UInt16 eConnID, CSDataTypeUnPack dt)
 {
string sText = dt.ReadString();
}
 public static void RegisterFailed(UInt16 eConnID, CSDataTypeUnPack dt)
 {
string sText = dt.ReadString();
}
 public static void AuthSuccess(UInt16 eConnID, CSDataTypeUnPack dt)
 {
string sText = dt.ReadString();
}
 public static void AuthFailed(UInt16 eConnID, CSDataTypeUnPack dt)
 {
string sText = dt.ReadString();
}
 public static void LoginSuccess(UInt16 eConnID, CSDataTypeUnPack dt)
 {
string sText = dt.ReadString();
}
/// <summary>
/// 客户端进入游戏成功
/// </summary> 
  public static void EnterGame(UInt16 eConnID, CSDataTypeUnPack dt)
 {
string sText = dt.ReadString();
// The dictionary indexer throws if no unit set is registered for this connection ID.
CSTestUnitSetMgr.f_Inst.f_dicTestUnitSet[eConnID].GetTestUnit<CSLoginTestUnit>().OnEnterGame();
}
/// <summary>
/// 客户端重连游戏成功
/// </summary> 
  public static void ResumeGame(UInt16 eConnID, CSDataTypeUnPack dt)
 {
string sText = dt.ReadString();
CSTestUnitSetMgr.f_Inst.f_dicTestUnitSet[eConnID].GetTestUnit<CSLoginTestUnit>().OnResumeGame();
}
/// <summary>
/// 随机一张卡返回
/// </summary> 
  public static void SetRandomCard(UInt16 eConnID, CSDataTypeUnPack dt)
 {
// The fields are read as name, level, then ID, and this order must match the sender's layout.
string sCardName = dt.ReadString();
int iCardLevel = dt.ReadInt32();
int iID = dt.ReadInt32();
// A card arriving triggers the save request, the second step of the card unit.
CSTestUnitSetMgr.f_Inst.f_dicTestUnitSet[eConnID].GetTestUnit<CSSalveTestUnit>().SaveCardInfo();
}
/// <summary>
/// 保存卡牌信息返回
/// </summary> 
  public static void ReturnCardInfo(UInt16 eConnID, CSDataTypeUnPack dt)
 {
int uId = dt.ReadInt32();
bool bIsOk = dt.ReadBool();
// Receiving the save reply ends the card unit and starts whatever unit follows it.
CSTestUnitSetMgr.f_Inst.f_dicTestUnitSet[eConnID].GetTestUnit<CSSalveTestUnit>().OnReturnCardInfo();
}
    }
}
