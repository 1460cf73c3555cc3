/*
 * Keeps a downloadable asset archive up to date and then loads bundled data from it at startup.
 * InitUpData reads the server base path and starts an asynchronous download of a small name file.
 * That download's completion callback compares the name with the one saved on the previous run
 * and, when needed, chains a second asynchronous download of the archive itself. Both downloads
 * feed the shared progress value, and the chain ends by setting the completion flag whether or not
 * it succeeded. LoadInitFile then unpacks the archive through a native call and hands each
 * unpacked bundle's text assets to the matching config, RPC, path and scene registries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Runtime.InteropServices;

using UnityEngine;
using GameEngine.Loader;
using GameLogic.Rpc;
using GameLogic.InitData;
using GameLogic.Config;
using GameLogic.Map;
using GameLogic.Achievement;
using GameLogic.Scene;
using GameLogic.Scene.LoginScene;
using GameLogic.Guide;
using GameLogic.Common;
using GameLogic.Fight;
using GameLogic.Framework;

using Object = UnityEngine.Object;

namespace GameLogic.Load
{
    public class CSUpDataGame
    {
        /// <summary>
        /// Native entry point that unpacks strZipFile into strDestDir and writes its log to
        /// strLogFileName; DecompressZipFile treats a return value of 0 as success. Only the
        /// destination directory is marshalled explicitly as a wide string.
        /// </summary>
        [DllImport("7z", EntryPoint = "Decompress")]
        private static extern int Decompress(string strZipFile,
                                 [MarshalAs(UnmanagedType.LPWStr)]
												 string strDestDir,
                                 string strLogFileName);

        /// <summary>
        /// Default server base path; InitUpData replaces it with the configured path plus the
        /// platform folder before the first download starts.
        /// </summary>
        private static string pathUrl = "http://203.0.113.10/updates/Test/";
        private static string m_sLocalPath = Application.persistentDataPath;
        /// <summary>
        /// Local copy of the name file. Its first line holds the archive name from the last check
        /// and is read back on the next run to decide whether to download again.
        /// </summary>
        private static string m_sFilePath = Application.persistentDataPath + "/AssetBundle/UpZipName.txt";
        private static string m_sZiplocalFilePath = "";
        /// <summary>
        /// The old name comes from the previous run's name file; the new name comes from the
        /// server. An empty new name means there is nothing to unpack.
        /// </summary>
        private static string m_sOldZipFileName = "";
        private static string m_sNewZipFileName = "";
        private static string m_sZipServerPath = "";
        
        /// <summary>
        /// Set once the download chain finishes, on success or on failure; it can also be written
        /// from outside through f_bLoadComplete.
        /// </summary>
        private static bool m_bIsLoadComplete = false;
        /// <summary>
        /// Holds 0–99 while downloading (see ProceChange) and reaches 100 only after a successful
        /// unpack.
        /// </summary>
        private static int m_uUpDataProgress = 0;
        private static string m_sUpDataShowMsg = "";
        #region 资源更新
        public static bool f_bLoadComplete
        {
            get
            {
                return m_bIsLoadComplete;
            }
            set
            {
                m_bIsLoadComplete = value;
            }
        }

        public static int f_uUpDataProgress
        {
            get
            {
                return m_uUpDataProgress;
            }
        }
        public static string f_sUpDataShowMsg
        {
            get
            {
                return m_sUpDataShowMsg;
            }
        }
        public static void InitUpData()
        {
            // The base path comes from a text asset in Resources. "Android/" is appended, so the
            // name file and the archive are both requested under that folder.
            TextAsset pc = (TextAsset)Resources.Load("etc/AssetBundleURL", typeof(TextAsset));
            pathUrl = pc.text;
            pathUrl += "Android/";
            UpDataUpZipFile();
        }

        private static void UpDataUpZipFile()
        {
            if (!Directory.Exists(m_sLocalPath + "/AssetBundle"))
            {
                Directory.CreateDirectory(m_sLocalPath + "/AssetBundle");
            }
            // The previous run's name must be read here, before the file is deleted below, because
            // the new download writes to the same path.
            if (File.Exists(m_sFilePath))
            {
                StreamReader sr = new StreamReader(m_sFilePath, Encoding.UTF8);
                string line = sr.ReadLine();
                if (line != null)
                {
                    // Only the first line matters: it holds the archive name that was current last
                    // time.
                    line = line.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)[0];
                    m_sOldZipFileName = line;
                }
                sr.Close();
                sr.Dispose();
            }
            // The saved name has already been captured, so the file can be removed before the
            // fresh copy is downloaded to the same path.
            if (File.Exists(m_sFilePath))
            {
                File.Delete(m_sFilePath);
            }
            m_sUpDataShowMsg = "下载更新列表:";
            WebClient client = new WebClient();
            Debug.Log(new Uri(pathUrl + "UpZipName.txt"));
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompletedCallback);
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadFileProgressChangedCallback);
            // The download does not block; control continues in the two callbacks registered
            // above.
            client.DownloadFileAsync(new Uri(pathUrl + "UpZipName.txt"), m_sFilePath);
        }

        private static void DownloadFileProgressChangedCallback(object sender, DownloadProgressChangedEventArgs e)
        {
            Action<DownloadProgressChangedEventArgs> action = new Action<DownloadProgressChangedEventArgs>(ProceChange);
            action(e);
        }
        /// <summary>
        /// Shared by both downloads. Values above 99 are held at 99, so a finished download shows
        /// 99% until DecompressZipFile sets 100. For example, 100 becomes 99 and 42 stays 42.
        /// </summary>
        protected static void ProceChange(DownloadProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage > 99)
            {
                m_uUpDataProgress = 99;
                return;
            }
            m_uUpDataProgress = e.ProgressPercentage;
        }
        private static void DownloadFileCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            // A null Error means the name file was written. Any failure skips the archive download
            // and only marks loading complete.
            if (e.Error == null)
            {
                StreamReader sr = new StreamReader(m_sFilePath, Encoding.UTF8);
                string line = sr.ReadLine();
                if (line != null)
                {
                    line = line.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)[0];
                    // The name is appended to both the local folder and the server path, so
                    // anything other than a bare file name is discarded. That leaves the new name
                    // empty, which blocks the archive download.
                    if (IsPlainFileName(line))
                    {
                        m_sNewZipFileName = line;
                    }
                    else
                    {
                        Debug.LogError("UpZipName: " + line);
                        m_sNewZipFileName = "";
                    }
                }
                sr.Close();
                sr.Dispose();
                // Downloads when the server name differs from last run's, or when an archive with
                // that name is still on disk. An archive is deleted only after a successful
                // unpack, so its presence means it was never unpacked. An empty name never
                // downloads.
                if (m_sOldZipFileName != m_sNewZipFileName ||
                    File.Exists(m_sLocalPath + "/AssetBundle/" + m_sNewZipFileName))
                {
                     if(m_sNewZipFileName != null && m_sNewZipFileName != "")
                    {
                    m_sZipServerPath = pathUrl + m_sNewZipFileName;
                    m_sZiplocalFilePath = m_sLocalPath + "/AssetBundle/" + m_sNewZipFileName;
                    // Completion is left to DownloadzipCompletedCallback, so the method returns
                    // before setting the flag.
                    DownloadzipFile();
                    return;
                    }
                }

                // Reached when the name is unchanged with no leftover archive, or when there is no
                // usable name. DecompressZipFile will then find no archive file and do nothing.
                m_bIsLoadComplete = true;
                return;
            }
            Debug.Log(e.Error);
            m_bIsLoadComplete = true;
        }
        /// <summary>
        /// Rejects ".", ".." and any name with a directory part or invalid characters. For example,
        /// "a.zip" passes, while "sub/a.zip" fails because GetFileName returns "a.zip".
        /// </summary>
        private static bool IsPlainFileName(string sName)
        {
            return sName != "." && sName != ".."
                && Path.GetFileName(sName) == sName
                && sName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
        private static void DownloadzipFile()
        {
            m_sUpDataShowMsg = "下载更新资源:";
            WebClient client = new WebClient();
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadzipCompletedCallback);
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadZipProgressChangedCallback);
            // The archive goes straight into the AssetBundle folder that DecompressZipFile reads
            // later.
            client.DownloadFileAsync(new Uri(m_sZipServerPath), m_sZiplocalFilePath);
        }
        #region 版本更新
        private static void DownloadZipProgressChangedCallback(object sender, DownloadProgressChangedEventArgs e)
        {
            Action<DownloadProgressChangedEventArgs> action = new Action<DownloadProgressChangedEventArgs>(ProceChange);
            action(e);
        }
        private static void DownloadzipCompletedCallback(object sender, AsyncCompletedEventArgs e)
        {
            // The archive is on disk; unpacking waits until LoadInitFile runs.
            if (e.Error == null)
            {
                m_bIsLoadComplete = true;
                return;
            }
            Debug.Log(e.Error);
            // On failure the new name is cleared, so DecompressZipFile skips unpacking. The saved
            // name file is also deleted, so the next run has no previous name and treats any
            // non-empty server name as new.
            m_sNewZipFileName = "";
            if (File.Exists(m_sFilePath))
            {
                File.Delete(m_sFilePath);
            }
            m_bIsLoadComplete = true;
        }
        #endregion
        #endregion
        #region 加载资源
        /// <summary>
        /// Order matters: the archive is unpacked first so that the bundle files checked below
        /// exist. Unpacking depends on m_sNewZipFileName having been set by the download callbacks.
        /// Each loader skips its bundle when the file is absent.
        /// </summary>
        public static void LoadInitFile()
        {
            DecompressZipFile();
            LoadAssetBundleList();
            LoadGasServerList();
            LoadFileFilePathList();
            LoadCfgFile();
            LoadRpcFile();
            LoadAStarPathFile();
        }
        /// <summary>
        /// Does nothing when the name is empty or the archive is missing from the AssetBundle
        /// folder.
        /// </summary>
        private static void DecompressZipFile()
        {
            if (m_sNewZipFileName != "")
            {
                m_sUpDataShowMsg = "资源解压中:";
                string destDir = m_sLocalPath + "/AssetBundle";
                string destZipFile = destDir + "/" + m_sNewZipFileName;
                string testFileName = m_sLocalPath + "/log.txt";
                if (File.Exists(destZipFile))
                {
                    int nState = Decompress(destZipFile, destDir, testFileName);
                    // A return of 0 is success: progress jumps to 100 and the archive is deleted.
                    // On any other value the archive is kept, so the next run downloads it again
                    // under the rule in DownloadFileCompletedCallback.
                    if (nState == 0)
                    {
                        m_uUpDataProgress = 100;
                        File.Delete(destZipFile);

                        m_sUpDataShowMsg = "资源解压成功";
                    }
                    else
                    {
                        m_sUpDataShowMsg = "资源解压失败";
                        Debug.LogError("解压失败");
                    }
                }

            }
        }
        /// <summary>
        /// Appends each non-empty line of the unpack log to SCR_InitGame.testStr, each preceded by
        /// a newline.
        /// </summary>
        private static void ReadTestFile()
        {
            StreamReader sr = new StreamReader(m_sLocalPath + "/log.txt", Encoding.UTF8);
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                if (line != null && line != "")
                {
                    SCR_InitGame.testStr += "\n" + line;
                }
            }
            sr.Close();
            sr.Dispose();
        }
        /// <summary>
        /// 加载资源文件
        /// </summary>
        private static void LoadAssetBundleList()
        {
            string filePath = m_sLocalPath + "/AssetBundle/AssetBundleList.unity3d";
            if (File.Exists(filePath))
            {
                Dictionary<string, int> dicAssetBundle = new Dictionary<string, int>();
                AssetBundle assetBundleList = AssetBundle.CreateFromFile(filePath);
                TextAsset BundleListAsstet = (assetBundleList.Load("AssetBundleList", typeof(TextAsset)) as TextAsset);
                string strAllLine = BundleListAsstet.text;
                // Each line has the form "path<TAB>number". For example,
                // "AssetBundle/Assets/Resources/UI/Main\t3" becomes key "UI/Main" with value 3. A
                // later duplicate overwrites an earlier one; a line without a tab, or with a
                // non-numeric second field, throws.
                string[] strAllLineSplit = strAllLine.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strAllLineSplit.Length; i++)
                {
                    strAllLineSplit[i] = strAllLineSplit[i].Replace("AssetBundle/Assets/Resources/", "");
                    string[] str = strAllLineSplit[i].Split('\t');
                    dicAssetBundle[str[0]] = int.Parse(str[1]);
                }
                // Unload(false) releases the bundle; the text has already been copied into the
                // dictionary.
                assetBundleList.Unload(false);
                SCR_ResourcesLoad.f_dicAssetBundle = dicAssetBundle;
                SCR_ResourcesLoad.SetLoadURLFileList();
            }
        }
        private static void LoadGasServerList()
        {
            string filePath = m_sLocalPath + "/AssetBundle/GacServerList.unity3d";
            if (File.Exists(filePath))
            {
                AssetBundle gasServerList = AssetBundle.CreateFromFile(filePath);
                TextAsset BundleGasServerList = (gasServerList.Load("GacServerList", typeof(TextAsset)) as TextAsset);
                CSLoginMgr.f_GacServerListAsset = BundleGasServerList;
                // Unloading with false keeps the TextAsset handed to CSLoginMgr usable after the
                // bundle is released.
                gasServerList.Unload(false);
            }
        }
        private static void LoadFileFilePathList()
        {
            string filePath = m_sLocalPath + "/AssetBundle/FilePathList.unity3d";
            if (File.Exists(filePath))
            {
                AssetBundle FilePathListbundle = AssetBundle.CreateFromFile(filePath);
                TextAsset FilePathListAsset = (FilePathListbundle.Load("FilePathList", typeof(TextAsset)) as TextAsset);
                string FilePath = FilePathListAsset.text;
                Dictionary<string, string[]> dicFilePathList = ReadFilePathList(FilePath);
                I_Unity2Dll.SetFilePathList(dicFilePathList);
                FilePathListbundle.Unload(false);
            }
        }
        private static void LoadCfgFile()
        {
            string filePath = m_sLocalPath + "/AssetBundle/Cfg.unity3d";
            if (File.Exists(filePath))
            {
                AssetBundle cfgFile = AssetBundle.CreateFromFile(filePath);
                Object[] res = cfgFile.LoadAll(typeof(TextAsset));
                foreach (Object obj in res)
                {
                    TextAsset text = obj as TextAsset;
                    // Each config text is registered under its asset name, so two assets with the
                    // same name go to the same key.
                    CSCfgLoad.SetCfgRes(text.name, text.text);
                }
                cfgFile.Unload(false);
            }
        }
        private static void LoadRpcFile()
        {
            string filePath = m_sLocalPath + "/AssetBundle/Rpc.unity3d";
            if (File.Exists(filePath))
            {
                AssetBundle rpcFile = AssetBundle.CreateFromFile(filePath);
                Object[] res = rpcFile.LoadAll(typeof(TextAsset));
                foreach (Object obj in res)
                {
                    TextAsset text = obj as TextAsset;
                    CSRegisterRpcFunc.f_Inst.SetRpcTextAsset(text);
                }
                rpcFile.Unload(false);
            }
        }
        private static void LoadAStarPathFile()
        {
            string filePath = m_sLocalPath + "/AssetBundle/AStarPath.unity3d";
            if (File.Exists(filePath))
            {
                AssetBundle rpcFile = AssetBundle.CreateFromFile(filePath);
                Object[] res = rpcFile.LoadAll(typeof(TextAsset));
                foreach (Object obj in res)
                {
                    TextAsset text = obj as TextAsset;
                    // Path data is registered per asset name, with the TextAsset itself passed on.
                    CSSceneMgr.SetAStar(text.name, text);
                }
                rpcFile.Unload(false);
            }
        }
        /// <summary>
        /// 读取FilePath字符串数据
        /// </summary>
        private static Dictionary<string, string[]> ReadFilePathList(string sFilePathListStr)
        {
            Dictionary<string, string[]> dicFilePath = new Dictionary<string, string[]>();
            // Each line has the form "key|list". Backslashes become slashes, "Assets/Resources/"
            // is removed from the key, and the list is split on commas with empty parts dropped.
            // For example, "Assets\Resources\UI\A.prefab|x\y,,z" gives "UI/A.prefab" →
            // ["x/y","z"]. A line without '|' throws, and a repeated key keeps the last line.
            string[] sFilePathListad = sFilePathListStr.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            string[] strFilePathSplit;
            string[] strFilePathPartSplit;
            foreach (string strFilePath in sFilePathListad)
            {
                strFilePathSplit = strFilePath.Split('|');
                strFilePathSplit[0] = strFilePathSplit[0].Replace("\\", "/");
                strFilePathSplit[0] = strFilePathSplit[0].Replace("Assets/Resources/", "");
                strFilePathSplit[1] = strFilePathSplit[1].Replace("\\", "/");
                strFilePathPartSplit = strFilePathSplit[1].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                dicFilePath[strFilePathSplit[0]] = strFilePathPartSplit;
            }
            return dicFilePath;
        }      
        #endregion
    }
}
