/*
 * Holds the client settings read from the text asset "etc/GacConfig" as one lazily created
 * instance. GetConfigInfo parses the asset once into a key/value dictionary, reads the
 * test-client, stress-test, game ID and SDK ID entries, and then sets every debug switch to match
 * the test-client flag. The caller's callback runs only after this parsing, or straight away if it
 * was done before, so the getters are meant to be read from inside or after that callback.
 */
using GameEngine.Loader;
using GameLogic.Load;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Config
{
    /// <summary>
    /// Gac总站配置
    /// </summary>
    public class CSGacConfig
    {

        #region 私有成员

        /// <summary> 存储配置的字典 </summary>
        private Dictionary<string, string> m_dicGacConfig;

        /// <summary> 对象 </summary>
        private static CSGacConfig m_Inst;

        /// <summary> 是否是客户端测试服 </summary>
        private bool m_bIsTestClient;

        /// <summary> 是否是压力测试 </summary>
        private bool m_bStressTest;

        /// <summary> 游戏ID </summary>
        private int m_uGameID;

        /// <summary> 平台SDKID </summary>
        private int m_uPlatformSDKID;

        /// <summary> 是否开启游戏内部指令 </summary>
        private bool m_bIsOpenGM;

        /// <summary> 是否开启客户端错误提示 </summary>
        private bool m_bIsOpenGacErrorMsg;

        /// <summary> 是否开启服务器错误提示 </summary>
        private bool m_bIsOpenGasErrorMsg;

        /// <summary> 是否显示内存信息 </summary>
        private bool m_bIsOpenMEMShow;

        /// <summary> 是否开启战斗信息 </summary>
        private bool m_bIsOpenFightMsg;

        /// <summary> 是否开启FPS </summary>
        private bool m_bIsOpenFPSShow;

        #endregion

        #region 属性字段

        /// <summary>
        /// Created on first access. The private constructor leaves this getter as the only way to
        /// get an instance.
        /// </summary>
        public static CSGacConfig f_Inst
        {
            get
            {
                if (m_Inst == null)
                {
                    m_Inst = new CSGacConfig();
                }

                return m_Inst;
            }
        }

        #endregion

        #region 构造方法

        /// <summary>
        /// 构造
        /// </summary>
        private CSGacConfig()
        { }

        #endregion

        #region 读取配置表

        /// <summary>
        /// Invokes callback once the settings are available. The parsed values are only filled in
        /// inside the load callback below.
        /// </summary>
        public void GetConfigInfo(AppConfigCallBack callback)
        {
            // The dictionary doubles as the loaded marker. It is assigned only inside the load
            // callback, so a non-null value means parsing has already begun.
            if (m_dicGacConfig != null)
            {
                callback();
                return;
            }


            // Runs when the resource loader hands back the asset. It assumes the asset is a
            // TextAsset, because the cast is used without a null check.
            SCR_ResourcesLoad.ResourcesLoadCallback func = delegate (Object obj)
            {
                m_dicGacConfig = new Dictionary<string, string>();
                TextAsset file = obj as TextAsset;
                // Only CR LF pairs become "&" separators, so a literal "&" in the file also splits
                // a line. All spaces and tabs are removed, even those inside values.
                string jsonStr = file.text.Replace("\r\n", "&")
                                                      .Replace(" ", "")
                                                      .Replace("\t", "");
                string[] jsonStrLine = jsonStr.Split('&');

                for (int i = 0; i < jsonStrLine.Length; i++)
                {
                    string line = jsonStrLine[i];
                    // Any line that contains "//" anywhere is skipped whole, including a value
                    // that merely contains "//".
                    if (line.Contains("//") || line.Equals(string.Empty))
                    {
                        continue;
                    }

                    // The key is the text before the first comma and the value is everything after
                    // it. A line with no comma gives -1, and Substring then throws
                    // ArgumentOutOfRangeException.
                    int index = line.IndexOf(",");
                    string key = line.Substring(0, index);
                    string value = line.Substring(index + 1);

                    // Add throws ArgumentException if the same key appears twice.
                    m_dicGacConfig.Add(key, value);
                }

                // These four keys must exist, or the indexer throws KeyNotFoundException.
                // bool.Parse accepts "true" or "false" in any letter case.
                m_bIsTestClient = bool.Parse(m_dicGacConfig["TestClient"]);
                m_bStressTest = bool.Parse(m_dicGacConfig["StressTest"]);
                m_uGameID = int.Parse(m_dicGacConfig["GamePlatformID"]);
                m_uPlatformSDKID = int.Parse(m_dicGacConfig["PlatformSDK"]);

                // The debug switches are set before callback runs, so the callback already sees
                // them.
                SetDebugToolIsOpen();
                callback();
            };

            SCR_ResourcesLoad.ResourcesLoad(func, "etc/GacConfig", typeof(TextAsset));
        }

        /// <summary>
        /// Each debug switch is just a copy of the test-client flag at the moment this runs.
        /// </summary>
        private void SetDebugToolIsOpen()
        {
            m_bIsOpenGM = m_bIsTestClient;
            m_bIsOpenGacErrorMsg = m_bIsTestClient;
            m_bIsOpenGasErrorMsg = m_bIsTestClient;
            m_bIsOpenMEMShow = m_bIsTestClient;
            m_bIsOpenFightMsg = m_bIsTestClient;
            m_bIsOpenFPSShow = m_bIsTestClient;
        }

        #region  get set

        /// <summary>
        /// Setting this later does not re-run SetDebugToolIsOpen, so the debug switches keep the
        /// values they got at load time.
        /// </summary>
        public bool f_bIsTestClient
        {
            get
            {
                return m_bIsTestClient;
            }
            set
            {
                m_bIsTestClient = value;
            }
        }

        public bool f_bStressTest
        {
            get
            {
                return m_bStressTest;
            }
        }

        public int f_uGameID
        {
            get
            {
                return m_uGameID;
            }
        }

        public int f_uPlatformSDKID
        {
            get
            {
                return m_uPlatformSDKID;
            }
        }

        /// <summary>
        /// Overrides only the GM switch and leaves the other debug switches alone.
        /// </summary>
        public bool f_bIsOpenGM
        {
            get
            {
                return m_bIsOpenGM;
            }
            set
            {
                m_bIsOpenGM = value;
            }
        }

        public bool f_bIsOpenGacErrorMsg
        {
            get
            {
                return m_bIsOpenGacErrorMsg;
            }
        }

        public bool f_bIsOpenGasErrorMsg
        {
            get
            {
                return m_bIsOpenGasErrorMsg;
            }
        }

        public bool f_bIsOpenMEMShow
        {
            get
            {
                return m_bIsOpenMEMShow;
            }
        }

        public bool f_bIsOpenFightMsg
        {
            get
            {
                return m_bIsOpenFightMsg;
            }
        }

        public bool f_bIsOpenFPSShow
        {
            get
            {
                return m_bIsOpenFPSShow;
            }
        }

        #endregion

        #endregion
    }
}
