// Stand-in for the game server: the RPC lists Resources/Rpc/Gac2GasProList.txt and Gas2GacProList.txt,
// read as the client's CSRegisterRpcFunc reads them (CRLF lines, empty and "@@" lines skipped without
// using an id, id = 1-based count of the other lines, line = Name,"format").
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class RpcList
    {
        public readonly Dictionary<ushort, string> NameById = new Dictionary<ushort, string>();
        public readonly Dictionary<string, ushort> IdByName = new Dictionary<string, ushort>();
        public readonly Dictionary<string, string> FormatByName = new Dictionary<string, string>();

        public static RpcList Load(string path)
        {
            RpcList list = new RpcList();
            string text = File.ReadAllText(path);
            ushort id = 1;
            foreach (string line in text.Replace("\r\n", "&").Split('&'))
            {
                if (line.Contains("@@") || line.Equals(string.Empty))
                    continue;
                int comma = line.IndexOf(',');
                int q1 = line.IndexOf('"');
                if (comma != -1 && q1 != -1)
                {
                    string name = line.Substring(0, comma);
                    int q2 = line.LastIndexOf('"');
                    list.NameById[id] = name;
                    list.IdByName[name] = id;
                    list.FormatByName[name] = line.Substring(q1 + 1, q2 - q1 - 1);
                }
                id++;
            }
            return list;
        }
    }
}
