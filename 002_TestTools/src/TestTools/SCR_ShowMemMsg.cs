/*
 * Measures the runtime memory used by loaded textures, meshes, materials, animation clips and
 * audio clips, and shows the totals in a full-screen IMGUI window. Init sums
 * Profiler.GetRuntimeMemorySize over every object of each type returned by
 * Resources.FindObjectsOfTypeAll. It then appends one formatted line per type, plus a grand total,
 * to the label strings. Start runs Init once, and each press of the debug button runs it again
 * before toggling the window. SCR_ShowErrorLog.InitOpenWnd closes the other panels when this one
 * opens.
 */
using UnityEngine;
using System;
using GameLogic.Config;
using GameLogic.Gm;

namespace TestTools.TestTools
{
    class SCR_ShowMemMsg : MonoBehaviour
    {
        /// <summary>
        /// Static so that SCR_ShowErrorLog.InitOpenWnd can close this panel through
        /// f_bIsOpenMemShow.
        /// </summary>
        private static bool ms_bIsOpenMemShow = false;

        public static bool f_bIsOpenMemShow
        {
            get
            {
                return ms_bIsOpenMemShow;
            }
            set
            {
                ms_bIsOpenMemShow = value;
            }
        }


        private static Vector2 m_scroll = new Vector2();

        /// <summary>
        /// Each label accumulates: every Init call adds another line, so after three refreshes a
        /// label holds three readings, oldest first.
        /// </summary>
        private string m_sTexturesStr = "";
        private string m_sMeshesStr = "";
        private string m_sMaterialsStr = "";
        private string m_sAnimationsStr = "";
        private string m_sAudioClipsStr = "";
        private string m_sAllStr = "";
        private Rect windowRect = new Rect(0, 0, Screen.width, Screen.height);

        // Use this for initialization
        void Start()
        {
            Init();
        }

        private void Init()
        {
            //计算出纹理包占用的总内存  
            UnityEngine.Object[] texs = Resources.FindObjectsOfTypeAll(typeof(Texture));
            float TextureMEM = 0f;//纹理MEM初始值  
            foreach (UnityEngine.Object item in texs)
            {
                Texture obj = (Texture)item;
                TextureMEM += Profiler.GetRuntimeMemorySize(obj);
            }

            // Sizes are bytes summed in a float; dividing by 1024 twice gives megabytes, e.g.
            // 5,242,880 bytes shows as MEM (Texture): 5.00 MB.
            m_sTexturesStr = m_sTexturesStr + "\n" + (TextureMEM / 1024f / 1024f).ToString("MEM (Texture): 0.00 MB");



            //计算出所有Mesh占用内存  

            UnityEngine.Object[] meshes = Resources.FindObjectsOfTypeAll(typeof(Mesh));
            float MeshMEM = 0f;
            foreach (UnityEngine.Object item in meshes)
            {
                Mesh mesh = (Mesh)item;
                MeshMEM += Profiler.GetRuntimeMemorySize(mesh);
            }

            m_sMeshesStr = m_sMeshesStr + "\n" + (MeshMEM / 1024f / 1024f).ToString("MEM (Mesh): 0.00 MB");



            //计算出所有材质占用内存  

            UnityEngine.Object[] mats = Resources.FindObjectsOfTypeAll(typeof(Material));
            float MaterialMEM = 0f;
            foreach (UnityEngine.Object item in mats)
            {
                Material mat = (Material)item;
                MaterialMEM += Profiler.GetRuntimeMemorySize(mat);
            }

            m_sMaterialsStr = m_sMaterialsStr + "\n" + (MaterialMEM / 1024f / 1024f).ToString("MEM (Material): 0.00 MB");


            //计算出动画占用内存 

            UnityEngine.Object[] anis = Resources.FindObjectsOfTypeAll(typeof(AnimationClip));
            float AnimationClipMEM = 0f;
            foreach (UnityEngine.Object item in anis)
            {
                AnimationClip ani = (AnimationClip)item;
                AnimationClipMEM += Profiler.GetRuntimeMemorySize(ani);
            }

            m_sAnimationsStr = m_sAnimationsStr + "\n" + (AnimationClipMEM / 1024f / 1024f).ToString("MEM (AnimationClip): 0.00 MB");




            //计算出音频相关内存消耗 

            UnityEngine.Object[] audioClips = Resources.FindObjectsOfTypeAll(typeof(AudioClip));
            float AudioClipMEM = 0f;
            foreach (UnityEngine.Object item in audioClips)
            {
                AudioClip audioClip = (AudioClip)item;
                AudioClipMEM += Profiler.GetRuntimeMemorySize(audioClip);
            }

            m_sAudioClipsStr = m_sAudioClipsStr + "\n" + (AudioClipMEM / 1024f / 1024f).ToString("MEM (AudioClip): 0.00 MB");



            // The total adds up only the five category sums above; other object types are not
            // counted.
            float ALLMEM = TextureMEM + MeshMEM + MaterialMEM + AnimationClipMEM + AudioClipMEM;

            m_sAllStr = m_sAllStr + "\n" + (ALLMEM / 1024f / 1024f).ToString("MEM (All): 0.00 MB");
        }

        void OnGUI()
        {
            // The button needs both the config switch and SCR_DebugToolButton.f_bIsOpenDebugTool;
            // when the config switch is off, the component disables itself below.
            if (CSGacConfig.f_Inst.f_bIsOpenMEMShow)
            {
                if (SCR_DebugToolButton.f_bIsOpenDebugTool)
                {
                    if (GUI.Button(new Rect(0, Screen.height / 6, Screen.width / 6, Screen.height / 6), "显示内存信息"))
                    {
                        // Every press measures again before toggling, so each opening adds a fresh
                        // reading to the labels.
                        Init();
                        if (!ms_bIsOpenMemShow)
                        {
                            // Called only when opening: InitOpenWnd closes the error log flag and
                            // the texture panel.
                            SCR_ShowErrorLog.InitOpenWnd();
                        }
                        if (!SCR_GMTools.f_bIsOpenGM)
                        {
                            // While the GM tool is open the toggle is skipped, and
                            // SCR_ShowErrorLog, when active, also closes the panels every frame in
                            // that state.
                            ms_bIsOpenMemShow = ms_bIsOpenMemShow ? false : true;
                        }
                    }



                    if (ms_bIsOpenMemShow)
                    {
                        // Window ID 9 keeps this window apart from the other debug windows.
                        windowRect = GUI.Window(9, windowRect, DoMyWindowemShow, "显示内存信息");
                    }
                }
            }

            if (CSGacConfig.f_Inst.f_bIsOpenMEMShow == false)
            {
                this.gameObject.GetComponent<SCR_ShowMemMsg>().enabled = false;
            }
        }

        void DoMyWindowemShow(int num)
        {
            GUIStyle style = new GUIStyle();
            style.normal.background = null;
            style.normal.textColor = new Color(1, 0, 0);
            style.wordWrap = true;
            style.fixedWidth = Screen.width;
            // Integer arithmetic: on a 1920-wide screen, 30 * 1920 / 1000 gives a font size of 57.
            style.fontSize = 30 * Screen.width / 1000;//根据屏幕尺寸来变你字体大小
            style.richText = true;

            style.stretchHeight = true;


            m_scroll = GUILayout.BeginScrollView(m_scroll);
            
            // These widths are written into the shared GUI.skin and stay in effect for other IMGUI
            // windows.
            GUI.skin.verticalScrollbar.fixedWidth = 100;
            GUI.skin.verticalScrollbarThumb.fixedWidth = 100;

            GUILayout.Label(m_sTexturesStr, style);
            GUILayout.Label(m_sMeshesStr, style);
            GUILayout.Label(m_sMaterialsStr, style);
            GUILayout.Label(m_sAnimationsStr, style);
            GUILayout.Label(m_sAudioClipsStr, style);
            GUILayout.Label(m_sAllStr, style);
            GUILayout.EndScrollView();

        }
    }
}
