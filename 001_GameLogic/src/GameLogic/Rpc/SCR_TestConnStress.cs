/*
 * Unity harness that drives a TCP connection stress test from on-screen buttons. Start loads the
 * client number, connection count and send interval from a tab-separated resource. The numbered
 * buttons then register message ids, open the main connection and its ms_dicNetClient entry, and
 * start per-connection send loops. They also run random pause, resume, disconnect and reconnect
 * operations once a second. Each send first stores its values in the connection's
 * CSTestNetClientObj through a TEST_Save method and then sends the same values. Operations are
 * written to log files and to the on-screen labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameEngine.NetWork.TCP;
using UnityEngine;

namespace GameLogic.Rpc
{
    public class SCR_TestConnStress : MonoBehaviour {

        /// <summary>
        /// Seconds between sends in the loop coroutines, read by Init.
        /// </summary>
        static float IntervalTime;
        /// <summary>
        /// Must be positive. Each client's connection numbers start at Conn_Max_Count * (Client_No
        /// - 1).
        /// </summary>
        public static int Client_No;
        public static int Conn_Max_Count;

        // Use this for initialization
        void Start() {
            Init();
        }

        // Update is called once per frame
        void Update() {
        }

        void OnGUI()
        {
            GUI.skin.button.fontSize = 30;
            GUI.skin.label.fontSize = 30;
            if (GUI.Button(new Rect(0, 0, 300, 80), "1.初始化配置"))
            {
                CSConvertMsgId.f_instance.RegisterMsgId();
                CSLogNetWork.CreateLogFiles(Client_No, Conn_Max_Count);
            }
            if (GUI.Button(new Rect(0, 80, 300, 80), "2.创建连接"))
            {
                // This return leaves OnGUI for the frame, so the remaining buttons and labels are
                // not drawn on the frame the warning is set.
                if (Client_No <= 0)
                {
                    text = "客户端编号必须大于0！";
                    return;
                }
                SCR_AsyncConnClient.CreateConnClient(EConnClient.eCC_Main, ServerIp, ServerPort);
                // CreateDicNetWork uses Dictionary.Add, so a second press throws because eCC_Main
                // is already present.
                CreateDicNetWork();
            }
            if (GUI.Button(new Rect(0, 160, 300, 80), "发一次Lua消息"))
            {
                SendShellCmd(EConnClient.eCC_Main);
                SendShellCmd2(EConnClient.eCC_Main);
                SendShellCmd3(EConnClient.eCC_Main);
            }
            if (GUI.Button(new Rect(0, 240, 300, 80), "发一次C++消息"))
            {
                SendCoreCmd(EConnClient.eCC_Main);
            }
            if (GUI.Button(new Rect(0, 320, 300, 80), "3.协同循环To Lua"))
            {
                // Starts one coroutine per index from 0 to Conn_Max_Count - 1. Each index is
                // passed as the connection id argument.
                for (int i = 0; i < Conn_Max_Count; i++)
                {
                    StartCoroutine("LoopSendShellCmd", i);
                }
            }
            if (GUI.Button(new Rect(0, 400, 300, 80), "4.协同循环To C++"))
            {
                for (int i = 0; i < Conn_Max_Count; i++)
                {
                    StartCoroutine("LoopSendCoreCmd", i);
                }
            }
            if (GUI.Button(new Rect(0, 480, 300, 80), "5.开始随机操作"))
            {
                // RandomDoSth first runs after one second, then every second until button 6
                // cancels all invokes on this behaviour.
                InvokeRepeating("RandomDoSth", 1f, 1f);
            }
            if (GUI.Button(new Rect(0, 560, 300, 80), "6.停止随机操作"))
            {
                CancelInvoke();
            }
            if (GUI.Button(new Rect(0, 640, 300, 80), "7.暂停所有发送"))
            {
                // Stops both kinds of loop at once, but only the eCC_Main client gets the pause
                // flag. The logged number is this client's first connection number: Client_No 3
                // with 10 connections gives 20.
                StopAllCoroutines();
                CSTestNetClientObj oTestNetClient;
                if (ms_dicNetClient.TryGetValue(EConnClient.eCC_Main, out oTestNetClient))
                {
                    oTestNetClient.TEST_isPauseCmd = true;
                }
                int uNo = Conn_Max_Count * (Client_No - 1);
                CSLogNetWork.LogConn(uNo, string.Format("Pause Send {0}", uNo));
            }
            if (GUI.Button(new Rect(0, 720, 300, 80), "8.关闭所有连接"))
            {
                SCR_AsyncConnClient.ShutDownAllConn(null);
            }
            GUI.Label(new Rect(0, 800, 600, 100), text);
            GUI.Label(new Rect(350, 50, 300, 300), string.Format("客户端编号：{0}\r\n最大连接个数：{1}\r\n发送频率：{2}", Client_No, Conn_Max_Count, IntervalTime));
            GUI.Label(new Rect(350, 500, 300, 500), err_text);
        }

        //页面显示
        static public string err_text = "暂时无异常";
        static public string text = "请按顺序执行操作！";
        /// <summary>
        /// Indices of connections shut down by RandomDoSth. Boxed ints compare by value, so
        /// Contains and Remove match a later equal index.
        /// </summary>
        public System.Collections.ArrayList ShutDownList = new System.Collections.ArrayList();
        private string ServerIp = "127.0.0.1";
        private int ServerPort = 52520;
        
        public void Init()
        {
            // Rows must be separated by CRLF. A row's key is the text before its first tab and its
            // value the text after its last tab, so any columns between are ignored.
            TextAsset bindata = Resources.Load("etc/NetWork", typeof(TextAsset)) as TextAsset;
            string gString = bindata.text.Replace("\r\n", "&");
            string[] configText = gString.Split('&');
            foreach (string row in configText)
            {
                // A blank row ends parsing completely, so keys after a blank line are never read.
                if (row.Equals(string.Empty))
                {
                    return;
                }

                int index_start = row.IndexOf("\t");
                if (index_start != -1)
                {
                    string key = row.Substring(0, index_start);
                    int index_end = row.LastIndexOf("\t");
                    if (index_end != -1)
                    {
                        string value = row.Substring(index_end + 1, row.Length - index_end - 1);
                        if (key == "Client_No")
                        {
                            // int.Parse and float.Parse throw on a malformed value, which ends
                            // Init.
                            Client_No = int.Parse(value);
                        }
                        if (key == "Conn_Max_Count")
                        {
                            Conn_Max_Count = int.Parse(value);
                        }
                        if (key == "IntervalTime")
                        {
                            IntervalTime = float.Parse(value);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Holds the last values sent per connection id. CreateDicNetWork adds only eCC_Main, and
        /// the methods below skip any id without an entry.
        /// </summary>
        static public Dictionary<EConnClient, CSTestNetClientObj> ms_dicNetClient = new Dictionary<EConnClient, CSTestNetClientObj>();
       

        public void CreateDicNetWork()
        {
            ms_dicNetClient.Add(EConnClient.eCC_Main, new CSTestNetClientObj()); ;
        }

        //核心命令的存储方式，可根据实际情况更改，用意是让Conn发送的是一致的核心命令，组间的内容不一致
        public void TEST_SaveCoreCmd(EConnClient eConnID, int id, string user, string pass, float age, bool adult)
        {
            CSTestNetClientObj oTestNetClient;
            if (!ms_dicNetClient.TryGetValue(eConnID, out oTestNetClient))
            {
                return;
            }
            oTestNetClient.SaveCoreCmd(id, user, pass, age, adult);
        }
        //壳命令的存储方式，可根据实际情况更改，用意是让Conn发送的是一致的壳命令，组间的内容不一致
        public void TEST_SaveShellCmd(EConnClient eConnID, bool sp1, float sp2, int sp3, string sp4, uint sp5, sbyte sp6)
        {
            CSTestNetClientObj oTestNetClient;
            if (!ms_dicNetClient.TryGetValue(eConnID, out oTestNetClient))
            {
                return;
            }
            oTestNetClient.SaveShellCmd(sp1, sp2, sp3, sp4, sp5, sp6);
        }

        //Core循环向C++层发送消息
        IEnumerator LoopSendCoreCmd(EConnClient eConnID)
        {
            // Loops until StopAllCoroutines is called or the object is destroyed or deactivated.
            // Each pass sends once, then waits IntervalTime seconds.
            while (true)
            {
                SendCoreCmd(eConnID);
                yield return new WaitForSeconds(IntervalTime);
            }
        }

        //Shell循环向LuA层发送消息
        IEnumerator LoopSendShellCmd(EConnClient eConnID)
        {
            while (true)
            {
                // Each pass sends all three shell messages back to back.
                SendShellCmd(eConnID);
                SendShellCmd2(eConnID);
                SendShellCmd3(eConnID);
                yield return new WaitForSeconds(IntervalTime);
            }
        }

        //Core向C++层发送消息
        public void SendCoreCmd(EConnClient eConnID)
        {
            int uNo = (int)eConnID;
            // Example: Client_No 2 and id 14 give 15, the value sent as id.
            int uIndex = Client_No - 1 + (int)eConnID;
            // Reduces the id to its last decimal digit, so 14 becomes 4. One pass of the loop is
            // enough for a non-negative id.
            while (uNo / 10 != 0)
            {
                uNo = uNo % 10;
            }
            Gac2GasTestRpc1 oGac2GasTestRpc1 = SCR_AsyncConnClient.CreateCoreCmd<Gac2GasTestRpc1>();
            //这里测试的消息可以自行更改
            if (uNo == 1 || uNo == 2 || uNo == 3)
            {
                oGac2GasTestRpc1.id = uIndex;
                oGac2GasTestRpc1.user = "group1";
                oGac2GasTestRpc1.pass = "123";
                oGac2GasTestRpc1.age = 123f;
                oGac2GasTestRpc1.adult = true;
            }

            if (uNo == 4 || uNo == 5 || uNo == 6)
            {
                oGac2GasTestRpc1.id = uIndex;
                oGac2GasTestRpc1.user = "group2";
                oGac2GasTestRpc1.pass = "456";
                oGac2GasTestRpc1.age = 456f;
                oGac2GasTestRpc1.adult = true;
            }

            if (uNo == 7 || uNo == 8 || uNo == 9 || uNo == 0)
            {
                oGac2GasTestRpc1.id = uIndex;
                oGac2GasTestRpc1.user = "这是组3";
                oGac2GasTestRpc1.pass = "7890";
                oGac2GasTestRpc1.age = 789f;
                oGac2GasTestRpc1.adult = false;
            }
            
            // The copy is saved from the same object just before sending, so it matches the
            // outgoing message.
            TEST_SaveCoreCmd(eConnID, oGac2GasTestRpc1.id, oGac2GasTestRpc1.user, oGac2GasTestRpc1.pass, oGac2GasTestRpc1.age, oGac2GasTestRpc1.adult);
            SCR_AsyncConnClient.SendCoreCmd(eConnID, oGac2GasTestRpc1);
        }

        
        //Shell发送命令到LuA层
        public void SendShellCmd(EConnClient eConnID)
        {
            int uNo = (int)eConnID;
            int uIndex = Client_No - 1 + (int)eConnID;
            while (uNo / 10 != 0)
            {
                uNo = uNo % 10;
            }
            // These defaults stay only if the digit matches no group, which needs a negative id.
            bool parm1 = true;
            float parm2 = 0f;
            int parm3 = 0;
            string parm4 = "";
            uint parm5 = 0;
            sbyte parm6 = 0;
            //这里测试的消息可以自行更改
            if (uNo == 1 || uNo == 2 || uNo == 3)
            {
                parm1 = true;
                parm2 = 123.123f;
                parm3 = uIndex;
                parm4 = "This is 123";
                parm5 = 123123u;
                parm6 = 1;

            }

            if (uNo == 4 || uNo == 5 || uNo == 6)
            {
                parm1 = false;
                parm2 = 456.456f;
                parm3 = uIndex;
                parm4 = "这是456";
                parm5 = 456456u;
                parm6 = 4;
            }

            if (uNo == 7 || uNo == 8 || uNo == 9 || uNo == 0)
            {
                parm1 = true;
                parm2 = 789.789f;
                parm3 = uIndex;
                parm4 = "这是7890";
                parm5 = 789789u;
                parm6 = 7;
            }
            // The pack is fetched by name and reset by BeginWrite. The six values then go in, in
            // the order they were saved.
            CSDataTypePack oDataTypePack = SCR_AsyncConnClient.GetDataTypePack("TestRpcToGas");

            TEST_SaveShellCmd(eConnID, parm1, parm2, parm3, parm4, parm5, parm6);

            oDataTypePack.BeginWrite();
            oDataTypePack.Write(parm1);
            oDataTypePack.Write(parm2);
            oDataTypePack.Write(parm3);
            oDataTypePack.Write(parm4);
            oDataTypePack.Write(parm5);
            oDataTypePack.Write(parm6);
            SCR_AsyncConnClient.SendShellCmd(eConnID, oDataTypePack);
        }

        public void SendShellCmd2(EConnClient eConnID)
        {
            // Fixed payload, the same on every connection: five strings, a uint, a string and a
            // uint.
            CSDataTypePack oDataTypePack = SCR_AsyncConnClient.GetDataTypePack("TestRpcToGas2");
            uint uId = 111;
            oDataTypePack.BeginWrite();
            oDataTypePack.Write("a");
            oDataTypePack.Write("a");
            oDataTypePack.Write("a");
            oDataTypePack.Write("a");
            oDataTypePack.Write("a");
            oDataTypePack.Write(uId);
            oDataTypePack.Write("a");
            oDataTypePack.Write(uId);
            SCR_AsyncConnClient.SendShellCmd(eConnID, oDataTypePack);
        }

        public void SendShellCmd3(EConnClient eConnID)
        {
            // Fixed payload alternating numbers and strings: uint, string, uint, string, int,
            // string.
            CSDataTypePack oDataTypePack = SCR_AsyncConnClient.GetDataTypePack("TestRpcToGas3");
            uint uId = 111;
            int iXid = 111;
            oDataTypePack.BeginWrite();
            oDataTypePack.Write(uId);
            oDataTypePack.Write("b");
            oDataTypePack.Write(uId);
            oDataTypePack.Write("d");
            oDataTypePack.Write(iXid);
            oDataTypePack.Write("f");
            SCR_AsyncConnClient.SendShellCmd(eConnID, oDataTypePack);
        }

        //随机操作相关
        public void RandomDoSth()
        {
            EConnClient eConnID = EConnClient.eCC_Main;
            // The maximum is exclusive, so the index runs from 0 to Conn_Max_Count - 1.
            int uIndex = UnityEngine.Random.Range(0, Conn_Max_Count);//让一部分连接暂停或者断开重连
            // Maps the index to the enum member with that integer value. If no member has it,
            // eConnID stays eCC_Main while uIndex keeps the random value.
            foreach (EConnClient item in Enum.GetValues(typeof(EConnClient)))
            {
                if ((int)item == uIndex)
                {
                    eConnID = item;
                }
            }
            int uNum = UnityEngine.Random.Range(1, 5);//随机范围为，最小包含，最大不包含值，(1,5)指范围为1,2,3,4
            // Global connection number used in logs. Example: Client_No 2, Conn_Max_Count 10 and
            // index 3 give 13.
            int uNo = Conn_Max_Count * (Client_No - 1) + uIndex;
            CSTestNetClientObj oTestNetClient;
            // An id with no stored client does nothing on this run.
            if (!ms_dicNetClient.TryGetValue(eConnID, out oTestNetClient)) { return; }
            switch (uNum)
            {
                case 1://暂停发送消息
                    // Pause applies only to a connection that is live and not yet paused, so
                    // repeated picks change nothing.
                    if (ShutDownList.Contains(uIndex) || oTestNetClient.TEST_isPauseCmd) { return; }
                    Opr_Print_Log("Pause Send {0}", uNo);
                    oTestNetClient.TEST_isPauseCmd = true;
                    CSLogNetWork.LogConn(uNo, string.Format("Pause Send {0}", uNo));
                    break;
                case 2://恢复发送消息
                    if (ShutDownList.Contains(uIndex) || !oTestNetClient.TEST_isPauseCmd) { return; }
                    Opr_Print_Log("Resume Send {0}", uNo);
                    oTestNetClient.TEST_isPauseCmd = false;
                    CSLogNetWork.LogConn(uNo, string.Format("Resume Send {0}", uNo));
                    break;
                case 3://断开连接
                    if (ShutDownList.Contains(uIndex)) { return; }
                    Opr_Print_Log("DisConnect {0}", uNo);
                    SCR_AsyncConnClient.ShutDownConn(eConnID, null);
                    // Clearing the pause flag means the connection starts unpaused once it is
                    // reconnected.
                    oTestNetClient.TEST_isPauseCmd = false;
                    ShutDownList.Add(uIndex);
                    break;
                case 4://重连
                    // Only a connection recorded as shut down is reconnected. Its index is removed
                    // first, so it can be picked for shutdown again.
                    if (!ShutDownList.Contains(uIndex)) { return; }
                    Opr_Print_Log("Connect {0}", uNo);
                    ShutDownList.Remove(uIndex);
                    SCR_AsyncConnClient.CreateConnClient(eConnID, ServerIp, ServerPort);
                    break;
                default:
                    break;
            }

        }

        //操作打印
        public void Opr_Print_Log(string msg, int index)
        {
            // The formatted message replaces the on-screen status label and is also written to the
            // operation log.
            text = string.Format(msg, index);
            CSLogNetWork.LogOpr(text);
        }
    }
}
