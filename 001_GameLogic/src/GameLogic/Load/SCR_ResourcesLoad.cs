/*
 * Loads a resource from Resources, or from asset bundles under persistentDataPath when its path is
 * in the bundle table. Bundle requests are queued as CSLoadMsg and handled one at a time.
 * LoadAssetBundle takes the head, and LoadAsset opens the missing bundle files, passes the last
 * file's main asset to the callback, dequeues the request and moves on until the queue is empty.
 * The setters must supply the tables first, and Awake must have set g_ResourcesLoad. Opened
 * bundles are cached and registered with CSAssetBundleData per scene.
 */
using System.IO;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Load
{
    public class SCR_ResourcesLoad : MonoBehaviour
    {
        public delegate void ResourcesLoadCallback(UnityEngine.Object obj);
        static SCR_ResourcesLoad g_ResourcesLoad;
        /// <summary>
        /// Resource paths served from bundles; SetLoadURLFileList also reads the values.
        /// </summary>
        static Dictionary<string, int> m_dicAssetBundle = new Dictionary<string, int>();
        static bool bIsLoadingAssetBundle = false;
        /// <summary>
        /// Maps a resource path to its bundle files, with the bundle that holds the asset last.
        /// </summary>
        static Dictionary<string, string[]> m_dicFilePathList = new Dictionary<string, string[]>();
        static Dictionary<string, string[]> m_dicLocalFilePathList = new Dictionary<string, string[]>();
        static List<CSLoadMsg> lstLoadMsg = new List<CSLoadMsg>();
        public static bool m_bIsDevelop = true;
        /// <summary>
        /// Main asset of each opened bundle, keyed by bundle file name.
        /// </summary>
        static Dictionary<string, UnityEngine.Object> dicAlreadyLoadAsset = new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// Open bundles by file name; RemoveAlreadyLoadAsset drops entries when CSAssetBundleData
        /// unloads them.
        /// </summary>
        static Dictionary<string, AssetBundle> m_dicRelyOnAsset = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// Bundle file names that LoadAsset skips when opening local files.
        /// </summary>
        static Dictionary<string, int> m_dicLoadURLFile = new Dictionary<string, int>();
        static string m_sLocalBundlePath = Application.persistentDataPath + "/AssetBundle/";


        void Awake()
        {
            g_ResourcesLoad = this;
        }

        public static void ResourcesLoad(ResourcesLoadCallback Callback, string sPath, Type typeFile)
        {
            // A path not in the bundle table is loaded at once from Resources, and the callback
            // runs before this method returns.
            if (!m_dicAssetBundle.ContainsKey(sPath))
            {
                UnityEngine.Object obj = Resources.Load(sPath, typeFile);
                if (Callback != null)
                {
                    Callback(obj);
                }
            }
            else
            {
                // A bundle path must also have an entry in m_dicFilePathList, or this lookup
                // throws.
                string[] arrfilePath = m_dicFilePathList[sPath];
                CSLoadMsg loadmsg = new CSLoadMsg(Callback, sPath, arrfilePath, typeFile);
                lstLoadMsg.Add(loadmsg);
                // While the queue is draining, the new request just waits, and the tail call in
                // LoadAsset picks it up.
                if (!bIsLoadingAssetBundle)
                {
                    g_ResourcesLoad.LoadAssetBundle();
                }
            }
        }

        void LoadAssetBundle()
        {
            if (lstLoadMsg.Count > 0)
            {
                bIsLoadingAssetBundle = true;
                ResourcesLoadCallback callback = lstLoadMsg[0].f_funCallBack;
                string[] arrfilePath = lstLoadMsg[0].f_arrfilePath;
                Type typeFile = lstLoadMsg[0].f_typeFile;
                string sLoadfilePath = lstLoadMsg[0].f_sLoadfilePath;
                // The head is dequeued only inside LoadAsset, after its bundles are opened.
                LoadAsset(callback, sLoadfilePath, arrfilePath, typeFile);
            }
            else
            {
                bIsLoadingAssetBundle = false;
            }
        }

        public static Dictionary<string, int> f_dicAssetBundle
        {
            set
            {
                m_dicAssetBundle = value;
            }
        }
        public static Dictionary<string, string[]> f_dicFilePathList
        {
            set
            {
                m_dicFilePathList = value;
            }
        }

        public static Dictionary<string, string[]> f_dicLocalFilePathList
        {
            set
            {
                m_dicLocalFilePathList = value;
            }
        }

        public static bool f_bIsDevelop
        {
            set
            {
                m_bIsDevelop = value;
            }
        }

        void LoadAsset(ResourcesLoadCallback Callback, string sLoadFilePath, string[] arrPath, Type typeFile)
        {
            string path = "";
            string sBundleLoadFilePath = "";
            if (m_sLocalBundlePath != null)
            {
                for (int i = 0; i < arrPath.Length; i++)
                {
                    // Files that are already open or that are listed in m_dicLoadURLFile are not
                    // opened again.
                    if (!m_dicRelyOnAsset.ContainsKey(arrPath[i]) && !m_dicLoadURLFile.ContainsKey(arrPath[i]))
                    {
                        path = m_sLocalBundlePath + arrPath[i];
                        AssetBundle bu = AssetBundle.CreateFromFile(path);
                        // When a file fails to open, the request is dropped, its callback gets
                        // null and the queue moves on; bundles opened earlier for it stay open.
                        if (bu == null)
                        {
                            lstLoadMsg.RemoveAt(0);
                            if (Callback != null)
                            {
                                Callback(null);
                            }
                            LoadAssetBundle();
                            return;
                        }
                        dicAlreadyLoadAsset[arrPath[i]] = bu.mainAsset;
                        if (!m_dicRelyOnAsset.ContainsKey(arrPath[i]))
                        {
                            m_dicRelyOnAsset[arrPath[i]] = bu;
                        }
                        CSAssetBundleData.AddBundleInNowScene(arrPath[i], bu);
                    }
                }
                sBundleLoadFilePath = arrPath[arrPath.Length - 1];
            }

            UnityEngine.Object loadedObject = null;

            // In every case the result is the main asset of the last file in the list.
            if (dicAlreadyLoadAsset.ContainsKey(sLoadFilePath))
            {
                loadedObject = dicAlreadyLoadAsset[sBundleLoadFilePath];
            }
            else
            {
                loadedObject = m_dicRelyOnAsset[sBundleLoadFilePath].mainAsset;
            }

            // Dequeued before the callback, so requests the callback makes line up behind the
            // remaining ones.
            lstLoadMsg.RemoveAt(0);
            if (Callback != null)
            {
                Callback(loadedObject);
            }
             // Each finished request starts the next one, so the whole queue drains within the
             // first call.
             LoadAssetBundle();


        }

        public static void SetLoadURLFileList()
        {
            foreach (var item in m_dicAssetBundle)
            {
                string dir = Path.GetDirectoryName(item.Key);
                // For example, the key "a/b" maps to "a/Assets_Resources_a_b", keeping the same
                // value.
                m_dicLoadURLFile[dir + "/" + "Assets_Resources_" + item.Key.Replace("/", "_")] = item.Value;
            }
        }

        public static void RemoveAlreadyLoadAsset(string sBundleLoadFilePath)
        {
            // Only the open-bundle cache is touched; dicAlreadyLoadAsset keeps its entry.
            m_dicRelyOnAsset.Remove(sBundleLoadFilePath);
        }
    }
}
