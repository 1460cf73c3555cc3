/*
 * Writes plain-text connection logs in a ConnLog folder under Unity's persistent data path.
 * CreateLogFiles creates or empties one file per connection, plus a client log and an operation
 * log. The three Log methods each append one line ending in a tab and the local time, opening and
 * closing the file on every call.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using System.IO;

namespace GameEngine.NetWork.TCP
{
    public class CSLogNetWork
    {
        private static string ms_path = Application.persistentDataPath + "/ConnLog";

        public static void CreateLogFiles(int Client_No, int MaxConn)
        {
            if (!Directory.Exists(ms_path))
            {
                Directory.CreateDirectory(ms_path);
            }

            for (int i = 0; i < MaxConn; i++)
            {
                // Gives each client its own id range. For example, with MaxConn 4, client 1 gets
                // ids 0–3 and client 2 gets 4–7.
                int id = MaxConn * (Client_No - 1) + i;
                // File.Create truncates an existing file, so this call clears earlier logs.
                FileStream fs = File.Create(ms_path + string.Format("/m_Conn_{0}.txt", id));
                fs.Close();
            }

            FileStream clog = File.Create(ms_path + "/ClientLog.txt");
            clog.Close();
            FileStream clog2 = File.Create(ms_path + "/RandomOpr.txt");
            clog2.Close();
        }

        public static void LogConn(int ConnID, string m_Log)
        {
            if (!Directory.Exists(ms_path))
            {
                Directory.CreateDirectory(ms_path);
            }

            // Append mode also creates a missing file, so LogConn works even if CreateLogFiles was
            // never called.
            StreamWriter w = new StreamWriter(ms_path + string.Format("/m_Conn_{0}.txt", ConnID), true);

            string s = System.DateTime.Now.ToLongTimeString();
            m_Log = m_Log + "\t" + s;
            w.WriteLine(m_Log);

            w.Flush();
            w.Close();
        }

        public static void LogClient(string m_Log)
        {
            if (!Directory.Exists(ms_path))
            {
                Directory.CreateDirectory(ms_path);
            }

            StreamWriter w = new StreamWriter(ms_path + "/ClientLog.txt", true);

            string s = System.DateTime.Now.ToLongTimeString();
            m_Log = m_Log + "\t" + s;
            w.WriteLine(m_Log);

            w.Flush();
            w.Close();
        }

        public static void LogOpr(string m_Log)
        {
            if (!Directory.Exists(ms_path))
            {
                Directory.CreateDirectory(ms_path);
            }

            StreamWriter w = new StreamWriter(ms_path + "/RandomOpr.txt", true);

            string s = System.DateTime.Now.ToLongTimeString();
            m_Log = m_Log + "\t" + s;
            w.WriteLine(m_Log);

            w.Flush();
            w.Close();
        }
    }
}
