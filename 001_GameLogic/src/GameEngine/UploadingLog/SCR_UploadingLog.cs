/*
 * Records Unity error, assert and exception log entries in a pair of per-run files under the
 * persistent data folder, and uploads files left in that folder over HTTP. When enabled on a
 * LAN-reachable network, SCR_UploadingLog loads the upload host and version text assets, starts
 * one upload pass through CSCatchCrash.GetfileInFolder and registers HandleLog with Unity.
 * HandleLog forwards each entry to an optional delegate and to CSCatchCrash.WriteLogMsg. Each
 * distinct message and stack trace is described once in the .info file under an MD5 id, and every
 * occurrence adds a timed, counted line to the .comm file. After a fully successful pass, files
 * from other runs are deleted.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using GameLogic;
using GameEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Net;
using GameLogic.Load;

namespace GameEngine.UploadingLog
{
    /// <summary>
    /// All state is static and shared for the process. The static constructor fixes the folder and
    /// a fresh GUID that names this run's files, so each launch writes to its own .info and .comm
    /// pair.
    /// </summary>
    public class CSCatchCrash
    {
        /// <summary>
        /// 对Static内容进行初始化
        /// </summary>
        static CSCatchCrash()
        {
            m_Path = UnityEngine.Application.persistentDataPath;
            m_sGUID = System.Guid.NewGuid().ToString();
            // Allows exactly one upload pass per process; GetfileInFolder clears it on its first
            // call.
            m_bIsGameStartUpLog = true;
        }

        private static string m_Path;
        /// <summary>
        /// Counts successful uploads in the current pass against the number expected in
        /// uNeedUploadNum; when the count reaches that number, the old files are deleted.
        /// </summary>
        private static int uFinishUploadNum = 0;
        private static int uNeedUploadNum = 0;
        private static string m_HOST = "http://crashlog.example/upload/index.php";
        /// <summary>
        /// Indexed by (int)LogType. Unity's order is Error 0, Assert 1, Warning 2, Log 3, Exception
        /// 4, so an exception entry maps to "Exception".
        /// </summary>
        private static string[] m_errorType = { "Error", "Assert", "Warning", "Log", "Exception" };
        private static string m_currentTime = "";
        private static string m_sGUID = "";
        //游戏启动次数（游戏打开）
        private static bool m_bIsGameStartUpLog = false;
        /// <summary>
        /// The key is the message followed by the stack trace and the value is its MD5 hex id. A
        /// key present here has already been written to the .info file in this run.
        /// </summary>
        private static Dictionary<string, string> m_DataMessage = new Dictionary<string, string>();         //获取一个报错信息的数据字典
        /// <summary>
        /// Occurrences of each key in this run, written as the running count on every .comm line.
        /// </summary>
        private static Dictionary<string, int> m_DataMessageTime = new Dictionary<string, int>();           //获取一个报错信息的数据字典
        private static string m_sVersionNumber = "0";                                           //游戏的版本号 
        /// <summary>
        /// Null until the first recorded entry calls WriteLogMsgInit. It may be replaced later from
        /// the web response callback, so lines written before the response carry the local address.
        /// </summary>
        private static string ms_sIP;
        private static void WriteLogMsgInit()
        {
            try
            {
                // Public IP is read from a web page in the background; until it arrives, or on any
                // failure, the local IP is used.
                ms_sIP = UnityEngine.Network.player.ipAddress;
                string URL_PHPipInfo = "http://www.ip138.com/ip2city.asp";
                Uri url = new Uri(URL_PHPipInfo);
                System.Net.WebRequest webRequ = System.Net.WebRequest.Create(url);
                // The request completes asynchronously, and WriteLogMsg carries on without waiting
                // for it.
                webRequ.BeginGetResponse(ar =>
                {
                    try
                    {
                        System.IO.Stream s = webRequ.EndGetResponse(ar).GetResponseStream();
                        System.IO.StreamReader sr = new System.IO.StreamReader(s, System.Text.Encoding.Default);
                        string all = sr.ReadToEnd(); //读取网站的数据  
                        // Takes up to 15 characters after the first '[' and strips trailing markup; a
                        // short page makes Substring throw and keeps the local IP.
                        int start = all.IndexOf("[") + 1;
                        string ipStr = all.Substring(start, 15);
                        string temp = ipStr.Replace("]", "").Replace(" ", "").Replace("<", "");
                        ms_sIP = temp;
                    }
                    catch
                    {
                    }
                }, null);
            }
            catch
            {
                // Reached only if setting up the request throws; failures inside the callback are
                // swallowed there.
                ms_sIP = UnityEngine.Network.player.ipAddress;
            }
        }
    /// <summary>
    /// 写入LogMsg的信息
    /// </summary>
    /// <param name="message">报错信息</param>
    /// <param name="stacktrace">偏移量</param>
    /// <param name="type">报错的类型</param>
    public static void WriteLogMsg(string message, string stacktrace, UnityEngine.LogType type)
        {
            // Only Error, Assert and Exception entries go on to be recorded.
            if (type == UnityEngine.LogType.Log || type == UnityEngine.LogType.Warning)
            {
                return;
            }

            // Starts the IP lookup once, on the first entry that gets past the type check.
            if (ms_sIP == null)
            {
                WriteLogMsgInit();
            }
            m_currentTime = GetcurrentTime().ToString();
            string sCatchErrorMsgInfo = message;
            string sStacktrace = stacktrace;
            string sCatchErrorType = m_errorType[(int)type];
            string sCatchCurrentTime = m_currentTime;
            string sCatchDevice = UnityEngine.SystemInfo.deviceModel;
            string sCatchIdentifier = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            // Entries without a stack trace are dropped here, after the IP lookup has already been
            // started.
            if (sStacktrace == "")
            {
                return;
            }
            createORwriteConfigFile(sCatchErrorMsgInfo, sStacktrace, sCatchErrorType, sCatchCurrentTime, sCatchDevice, sCatchIdentifier, m_sVersionNumber); 
        }

        /// <summary>
        /// Both files are opened in append mode, or created, on every call and closed before
        /// returning, so each line is flushed before the next entry arrives.
        /// </summary>
        private static void createORwriteConfigFile(string sMessage, string sStacktrace, string sType, string sCurrentTime, string sDevice, string  sIdentifier,string sVersionNumber)
        {
            //.info文件用于记录Message信息
            StreamWriter m_writeLogInfo = GetWriterFile(m_Path + "//gac_err_" + m_sGUID + ".info");
            //.comm文件用于记录TIME信息
            StreamWriter m_TimeLogInfo = GetWriterFile(m_Path + "//gac_err_" + m_sGUID + ".comm");
            
            //创建MD5加密后的编号
            string key = sMessage + sStacktrace;
            // On the first occurrence of a pair, this assigns its id, starts its count at 1 and
            // describes it in .info; repeats only raise the count. Example: the same exception
            // three times gives one .info line and .comm lines with counts 1, 2 and 3.
            if (m_DataMessage.ContainsKey(key) == false)
            {
               
                m_DataMessage[key] = getMd5(key);
                m_DataMessageTime[key] = 1;
                //MD5加密后的编号
                m_writeLogInfo.WriteLine(m_DataMessage[key] + "\t" + sMessage.Replace("\n", "$") + "\t" + sType.Replace("\n", "$") + "\t" + sDevice.Replace("\n", "$") + "\t" + sIdentifier.Replace("\n", "$") + "\t" + sStacktrace.Replace("\n", "$") + "    IP:" + ms_sIP + "\t");
                m_writeLogInfo.Close();
                m_writeLogInfo.Dispose();
                
            }
            else
            {
                m_writeLogInfo.Close();
                m_DataMessageTime[key] = m_DataMessageTime[key] + 1;
            }
            // Written for every occurrence; the id links the line back to its .info description.
            m_TimeLogInfo.WriteLine(m_DataMessage[key] + "\t" + sCurrentTime.Replace("\n", "$") + "\t" + m_DataMessageTime[key] + "\t" + sVersionNumber.Replace("\n", "$") + "\t" + ms_sIP);
             m_TimeLogInfo.Close();
             m_TimeLogInfo.Dispose();
        }
        /// <summary>
        /// MD5加密输出
        /// </summary>
        /// <param name="sKeyMessageStr"></param>
        /// <returns></returns>
        private static string getMd5(string sKeyMessageStr)
        {
            // Hashes the bytes of the system default encoding; the 16 hash bytes become a
            // 32-character lowercase hex id.
            byte[] keyMessageStr = Encoding.Default.GetBytes(sKeyMessageStr);
            keyMessageStr = new MD5CryptoServiceProvider().ComputeHash(keyMessageStr);
            string sMD5 = "";
            for (int count = 0; count < keyMessageStr.Length; count++)
            {
                // PadLeft keeps two digits per byte, so 0x0a becomes "0a" rather than "a".
                sMD5 += keyMessageStr[count].ToString("x").PadLeft(2, '0');
            }
            return sMD5;
        }
        /// <summary>
        /// 根据路径查找用于写入文件的文件
        /// </summary>
        /// <param name="sWriterFilePath"></param>
        /// <returns></returns>
        private static StreamWriter GetWriterFile(string sWriterFilePath)
        {
            StreamWriter sr;
            FileInfo fil = new FileInfo(sWriterFilePath);
            // Creates the file on first use and appends afterwards, so lines from earlier calls in
            // the run are kept.
            if (fil.Exists == false)
            {
                sr = fil.CreateText();
            }
            else
            {
                sr = fil.AppendText();
            }
            return sr;
        }
        /// <summary>
        /// 上传完毕的回掉函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void UploadFileCompletedCallback(object sender,UploadFileCompletedEventArgs e)
        {
            // Only successful uploads are counted. After a failure the count stays below
            // uNeedUploadNum, so the files are kept for a later launch.
            if (e.Error == null)
            {
                uFinishUploadNum++;
                
                // GetfileInFolder expects two uploads per .info file: one for the file itself and
                // one for its .comm partner.
                if (uFinishUploadNum >= uNeedUploadNum)
                {
                    DeleteFile();
                }
            }
        }
        //上传完毕后删除以及上传的文件
        private static void DeleteFile()
        {
            string[] filelist = Directory.GetFiles(m_Path, "*.info", SearchOption.TopDirectoryOnly);
            string[] filelist1 = Directory.GetFiles(m_Path, "*.comm", SearchOption.TopDirectoryOnly);
            uNeedUploadNum = filelist.Length;
            for (int k = 0; k < filelist.Length; k++)
            {
                // Files named with this run's GUID are kept, since WriteLogMsg keeps appending to
                // them during this run.
                if (filelist[k].Contains(m_sGUID))
                {
                    continue;
                }
                File.Delete(filelist[k]);
                // The .comm file removed is the one at the same index in its own listing; it is
                // not matched by name.
                File.Delete(filelist1[k]);
            }
        }
        //上传文件
        private static void uploadingFile(string sfileName)
        {
            WebClient MC = new WebClient();

            MC.UploadFileCompleted += new UploadFileCompletedEventHandler(UploadFileCompletedCallback);
            // Each file gets its own WebClient and is posted to the current f_sUploadingHost, so
            // the host must be set before the pass starts.
            MC.UploadFileAsync(new Uri(m_HOST), "POST", sfileName);
        }
        /// <summary>
        /// 获取文件夹中的文件,若存在就开始上传并且不让他启动的次数+1
        /// </summary>
        public static void GetfileInFolder()
        {
            // The body runs only on the first call in the process. Later calls do nothing, such as
            // the second call made from VersionCallback in SCR_UploadingLog.OnEnable.
            if (m_bIsGameStartUpLog == true)
            {
                m_bIsGameStartUpLog = false;
                string[] filelist = Directory.GetFiles(m_Path, "*.info", SearchOption.TopDirectoryOnly);
                string[] filelist1 = Directory.GetFiles(m_Path, "*.comm", SearchOption.TopDirectoryOnly);
                // Two uploads per .info file, paired with the .comm at the same index.
                uNeedUploadNum = 2 * filelist.Length;
                for (int i = 0; i < filelist.Length; i++)
                {

                    uploadingFile(filelist[i]);
                    uploadingFile(filelist1[i]);
                }
            }
        }
        /// <summary>
        /// 获取现在的时间
        /// </summary>
        /// <returns>返回一个时间信息</returns>
        public static string GetcurrentTime()
        {
            DateTime now = DateTime.Now;
            // The fields are not zero padded, so 9:05:03 is written as 9:5:3.
            return now.Year + "-" + now.Month + "-" + now.Day + " " + now.Hour + ":" + now.Minute + ":" + now.Second;
        }

        /// <summary>
        /// Write-only; the value is appended to every .comm line written afterwards.
        /// </summary>
        public static string f_sVersionNumber
        {
            set {
                m_sVersionNumber = value;
            }
        }
        
        /// <summary>
        /// Read by every upload and set from the etc/UploadLogHost text asset in
        /// SCR_UploadingLog.OnEnable.
        /// </summary>
        public static string f_sUploadingHost
        {
            get
            {
                return m_HOST;
            }

            set
            {
                m_HOST = value;
            }
        }
    }


    /// <summary>
    /// 自动收集错误日志
    /// </summary>
    public class SCR_UploadingLog : MonoBehaviour
    {
        /// <summary>
        /// Gate for writing entries through CSCatchCrash; it is readonly, so its value is fixed for
        /// the process.
        /// </summary>
        public readonly static bool _bisOpenLogUploading = true;
        //是否捕捉
        private static bool bIsShowLogErrer = true;
        /// <summary>
        /// Optional extra receiver for each log entry, called before the file write in HandleLog.
        /// </summary>
        private static LogMsgDelegate m_SaveLogMsgInfo;
        
        /// <summary>
        /// 设置Log捕捉的delegate
        /// </summary>
        /// <param name="saveLogMsgInfo">Log捕捉的delegate</param>
        public static void SetShowLogErrerFun(LogMsgDelegate saveLogMsgInfo)
        {
            bIsShowLogErrer = true;
            m_SaveLogMsgInfo = saveLogMsgInfo;
        }

        /// <summary>
        /// delegate方法
        /// </summary>
        /// <param name="logString">报错信息</param>
        /// <param name="stackTrace">偏移量</param>
        /// <param name="type">报错的类型</param>
        public delegate void LogMsgDelegate(string logString, string stackTrace, LogType type);
        private void OnEnable()
        {
            // Capture is set up only on a LAN-reachable connection; otherwise HandleLog is never
            // registered and nothing is recorded or uploaded.
            if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                string path = Application.dataPath + "/Resources/etc/UploadLogHost.txt";


                // Runs after the host has been set and the upload pass started. It stores the
                // version text so that later lines carry it, then begins capturing.
                SCR_ResourcesLoad.ResourcesLoadCallback VersionCallback=(obj) =>
                {
                    // If the asset is missing, the pass and capture still start, and the default
                    // version "0" is kept.
                    if (obj == null)
                    {
                        CSCatchCrash.GetfileInFolder();
                        Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));
                        return;
                    }

                    TextAsset txt = obj as TextAsset;
                    CSCatchCrash.f_sVersionNumber = txt.text;
                    CSCatchCrash.GetfileInFolder();
                    Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));
                };
                SCR_ResourcesLoad.ResourcesLoadCallback loadcallback = (obj) =>
                {
                    // If the host asset is missing, the pass still runs with the default host and
                    // capture begins; no version is loaded in that case.
                    if (obj == null)
                    {
                        CSCatchCrash.GetfileInFolder();
                        Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));
                        return;
                    }
                    TextAsset txt = obj as TextAsset;
                   
                    // The host is set before GetfileInFolder so this pass posts to the configured
                    // address.
                    CSCatchCrash.f_sUploadingHost = txt.text;
                    Debug.Log("UploadLogHost" + CSCatchCrash.f_sUploadingHost);
                    //文件夹
                    CSCatchCrash.GetfileInFolder();
                    string path1 = Application.dataPath + "/Resources/etc/Version.txt";
                    // The version is loaded only after a host was found; capture then begins in
                    // VersionCallback.
                    SCR_ResourcesLoad.ResourcesLoad(VersionCallback, "etc/Version",typeof(TextAsset));
                };
                SCR_ResourcesLoad.ResourcesLoad(loadcallback, "etc/UploadLogHost", typeof(TextAsset));

            }
        }

        /// <summary>
        /// 暂停捕捉
        /// </summary>
        private void OnDisable()
        {
            // Passing null removes the handler, so entries logged while the component is disabled
            // are not written.
            Application.RegisterLogCallback(null);
        }

        /// <summary>
        /// 这个方法能够监听OnEnable, 用来捕捉LogError.
        /// 构建LogInfo
        /// </summary>
        /// <param name="logString">报错信息</param>
        /// <param name="stackTrace">偏移量</param>
        /// <param name="type">报错的类型</param>
        void HandleLog(string logString, string stackTrace, LogType type)
        {
            // bIsShowLogErrer is set to true everywhere it is assigned, so the delegate runs
            // whenever one has been set.
            if (bIsShowLogErrer)
            {
                if (m_SaveLogMsgInfo != null)
                {
                    m_SaveLogMsgInfo(logString, stackTrace, type);
                }
            }
            if (_bisOpenLogUploading)
                CSCatchCrash.WriteLogMsg(logString, stackTrace, type);
        }
    }
}
