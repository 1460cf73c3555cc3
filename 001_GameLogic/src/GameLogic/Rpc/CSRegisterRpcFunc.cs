/*
 * Reads two protocol-list text assets and turns each listed RPC into a numbered packer (outgoing)
 * or unpacker (incoming), then registers core commands. Each line names a method before its first
 * comma and gives a parameter list between its first and last double quotes. Lines containing @@
 * and empty lines are skipped without using an ID. IDs start at 1 and rise by one per remaining
 * line, so reordering lines changes the IDs. Incoming entries are bound to a same-named public
 * method of CSGas2GacShellDef.
 */
using GameEngine.NetWork.TCP;
using GameLogic.Common;
using GameLogic.Config;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace GameLogic.Rpc
{
    public class CSRegisterRpcFunc
    {
        static CSRegisterRpcFunc m_Inst = null;
        public static CSRegisterRpcFunc f_Inst
        {
            get
            {
                if (m_Inst == null)
                    m_Inst = new CSRegisterRpcFunc();

                return m_Inst;
            }
        }

        /// <summary>
        /// The order is outgoing packers, then incoming unpackers, then core commands. Both list
        /// assets must be available through SetRpcTextAsset or Resources, or reading their text
        /// throws.
        /// </summary>
        public void RegisterRpcFunc()
        {
            RegisterGacShellRpcFunc();
            RegisterGasShellRpcFunc();
            CSServerCoreCmd.f_Inst.RegisterCoreCmd();
        }
        /// <summary>
        /// Holds assets handed in through SetRpcTextAsset, keyed by asset name. The first asset
        /// stored for a name is kept; later ones with that name are ignored.
        /// </summary>
        private static Dictionary<string, TextAsset> dicRpcTextAsset = new Dictionary<string, TextAsset>();
        public void SetRpcTextAsset(TextAsset assetRpc)
        {
            if (!dicRpcTextAsset.ContainsKey(assetRpc.name))
            {
                dicRpcTextAsset[assetRpc.name] = assetRpc;
            }
        }

        /// <summary>
        /// Returns the cached asset when one was set. Otherwise it loads the Resources path Rpc/
        /// plus the name on every call, without caching the result.
        /// </summary>
        private TextAsset GetRpcTextAsset(string sRpcFileName)
        {
            if (!dicRpcTextAsset.ContainsKey(sRpcFileName))
            {
                TextAsset assetRpc = (TextAsset)Resources.Load("Rpc/" + sRpcFileName, typeof(TextAsset));
                return assetRpc;
            }

            return dicRpcTextAsset[sRpcFileName];
        }

        private void RegisterGacShellRpcFunc()
        {
            TextAsset rpcGac2GasList = GetRpcTextAsset("Gac2GasProList");

            // Each \r\n is turned into & and the text is split on &, giving one entry per
            // CRLF-terminated line.
            string[] gac2gasRpcList = rpcGac2GasList.text.Replace("\r\n", "&").Split('&');
            ushort ipro = 1;
            foreach (string sData in gac2gasRpcList)
            {
                if (sData.Contains("@@") || sData.Equals(string.Empty))
                {
                    continue;
                }

                CheckLuaRpcId(ipro);

                // Example: the line Foo,"int,string" gives methodName Foo and paramList
                // int,string. A line without a comma or without quotes registers nothing but still
                // uses up its ID.
                int indexOfComma = sData.IndexOf(",");
                if (indexOfComma != -1)
                {
                    string methodName = sData.Substring(0, indexOfComma);

                    int indexOfGeometryClass = sData.IndexOf("\"");
                    if (indexOfGeometryClass != -1)
                    {
                        int lastIndexOfGeometryClass = sData.LastIndexOf("\"");

                        string paramList = sData.Substring(indexOfGeometryClass + 1, lastIndexOfGeometryClass - indexOfGeometryClass - 1);

                        // 根据读取到的信息创建打包式样
                        CSDataTypePack.AddPacker(methodName, paramList, ipro);
                    }

                }



                ipro++;
            }
        }

        private void RegisterGasShellRpcFunc()
        {
            // The public methods of CSGas2GacShellDef are collected once and searched by name for
            // each listed entry.
            MethodInfo[] methodInfos = typeof(CSGas2GacShellDef).GetMethods();
            // 收到压测服消息防止报异常
            MethodInfo[] mInfo = null;

            TextAsset rpcGas2GacList = GetRpcTextAsset("Gas2GacProList");


            string[] gas2gacRpcList = rpcGas2GacList.text.Replace("\r\n", "&").Split('&');


            ushort ipro = 1;
            foreach (string sData in gas2gacRpcList)
            {
                if (sData.Contains("@@") || sData.Equals(string.Empty))
                {
                    continue;
                }

                CheckLuaRpcId(ipro);

                int indexOfComma = sData.IndexOf(",");
                if (indexOfComma != -1)
                {
                    // isBelongToDef stays true when no CSGas2GacShellDef method has the listed
                    // name. That case logs an error and registers nothing, though the ID is still
                    // used.
                    bool isBelongToDef = true;
                    string methodName = sData.Substring(0, indexOfComma);

                    int indexOfGeometryClass = sData.IndexOf("\"");
                    if (indexOfGeometryClass != -1)
                    {

                        int lastIndexOfGeometryClass = sData.LastIndexOf("\"");

                        string paramList = sData.Substring(indexOfGeometryClass + 1, lastIndexOfGeometryClass - indexOfGeometryClass - 1);
                        MethodInfo mi = null;
                        foreach (MethodInfo m in methodInfos)
                        {
                            if (m.Name == methodName)
                            {
                                mi = m;
                                isBelongToDef = false;
                                break;
                            }
                        }
                        // 压测时优先使用压测小层静态类中的同名函数
                        if (CSGacConfig.f_Inst.f_bStressTest && isBelongToDef == false)
                        {
                            // The stress-test class's methods are fetched only on first need.
                            if (mInfo == null)
                            {
                                mInfo = typeof(StressTest.CSGas2GacStressShellDef).GetMethods();
                            }
                            // This lookup runs only when CSGas2GacShellDef already has the name.
                            // If the stress-test class lacks it, the CSGas2GacShellDef method is
                            // kept.
                            foreach (MethodInfo m in mInfo)
                            {
                                if (m.Name == mi.Name)
                                {
                                    mi = m;
                                    break;
                                }
                            }
                        }
                        if (!isBelongToDef)
                        {
                            // 根据读取到的信息创建打包式样
                            CSDataTypeUnPack.AddUnPacker(mi, paramList, methodName, ipro);
                        }
                        else
                        {
                            Debug.LogError("rpc函数已注册，但未定义，函数名：" + methodName);
                        }
                    }

                }



                ipro++;
            }

        }

        private void CheckLuaRpcId(ushort id)
        {
            if (id > 65535)
            {
                throw new Exception("lua rpc 函数定义超过上限65535个！");
            }
        }
    }
}
