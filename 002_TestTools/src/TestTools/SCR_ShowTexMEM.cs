/*
 * Lists up to 100 loaded textures with the largest runtime memory footprint, largest first, in a
 * full-screen IMGUI window. Pressing the debug button calls ShowTextures, which keeps the 100
 * biggest in the static ArrTexture array and then sorts it. The same press toggles the window the
 * way SCR_ShowMemMsg does. SCR_ShowErrorLog.InitOpenWnd can close the window through
 * f_bIsOpenTexMEM.
 */
using UnityEngine;
using System;
using GameLogic.Config;
using GameLogic.Gm;

namespace TestTools.TestTools
{
    class SCR_ShowTexMEM : MonoBehaviour
    {

        /// <summary>
        /// A capacity of 100 sets the top-N size; ShowTextures also hard-codes 100, so both values
        /// must change together.
        /// </summary>
        private static UnityEngine.Object[] ArrTexture = new UnityEngine.Object[100];//存取最大的100个贴图  
        private static UnityEngine.Object[] AllObj = new UnityEngine.Object[100];

        private Rect windowRect = new Rect(0, 0, Screen.width, Screen.height);
        private static Vector2 m_scroll = new Vector2();
        void DoMyWindow(int num)
        {
            GUIStyle style = new GUIStyle();
            style.normal.background = null;
            style.normal.textColor = new Color(1, 0, 0);
            style.wordWrap = true;
            style.fixedWidth = Screen.width;
            style.fontSize = 30 * Screen.width / 1000;//根据屏幕尺寸来变你字体大小
            style.richText = true;

            style.stretchHeight = true;


            m_scroll = GUILayout.BeginScrollView(m_scroll);
            
            GUI.skin.verticalScrollbar.fixedWidth = 100;
            GUI.skin.verticalScrollbarThumb.fixedWidth = 100;
            //遍历打印100张数据内存和贴图名字  
            for (int i = 0; i < ArrTexture.Length; i++)
            {
                // Slots stay null when fewer than 100 textures are loaded, and those rows are
                // skipped.
                if (ArrTexture[i] != null)
                {
                    Texture loadTex = (ArrTexture[i]) as Texture;
                    float MEM = Profiler.GetRuntimeMemorySize(loadTex);

                    // Each row shows the rank, size in MB and name, e.g. an 8,388,608-byte texture
                    // in first place shows as 1: MEM : 8.00 MB followed by its name.
                    GUILayout.Label((i + 1) + ": " + ((MEM / 1024f / 1024f).ToString("MEM : 0.00 MB") + "  " + loadTex.name), style);


                }
            }

            GUILayout.EndScrollView();

            //这个贴图数组里面存的就是贴图内存最大的100张贴图  
        }
        void OnGUI()
        {
            if (CSGacConfig.f_Inst.f_bIsOpenMEMShow)
            {
                if (SCR_DebugToolButton.f_bIsOpenDebugTool)
                {
                    if (GUI.Button(new Rect(Screen.width * 5 / 12, 0, Screen.width / 6, Screen.height / 6), "显示贴图内存"))
                    {
                        // The list is rebuilt on every press, then the window opens or closes; the
                        // toggle is skipped while the GM tool is open.
                        ShowTextures();
                        if (!bIsOpenTexMEM)
                        {
                            SCR_ShowErrorLog.InitOpenWnd();
                        }
                        if (!SCR_GMTools.f_bIsOpenGM)
                        {
                            bIsOpenTexMEM = bIsOpenTexMEM ? false : true;
                        }
                    }

                    if (bIsOpenTexMEM)
                    {
                        windowRect = GUI.Window(10, windowRect, DoMyWindow, "显示贴图内存");
                    }
                }
            }

            if (CSGacConfig.f_Inst.f_bIsOpenMEMShow == false)
            {
                this.gameObject.GetComponent<SCR_ShowTexMEM>().enabled = false;
            }

        }

        private void ShowTextures()
        {//遍历内存中所有贴图，并将占内存最大的前100张贴图缓存在贴图数组ArrTexture中  
            UnityEngine.Object[] textures = Resources.FindObjectsOfTypeAll(typeof(Texture));

            int NumCount = 0;
            //遍历找出内存占用量最大的前100张贴图  
            foreach (UnityEngine.Object BaseTexture in textures)
            {

                Texture obj = (Texture)BaseTexture;

                // The first 100 textures fill the array in load order; after that, each new
                // texture is compared with the current smallest entry.
                if (NumCount < 100)
                {
                    ArrTexture[NumCount] = obj;
                    NumCount++;
                }
                else
                {
                    // A linear scan finds the smallest entry, so each texture past the hundredth
                    // costs up to 100 pairs of size queries.
                    int minNum = 0;
                    UnityEngine.Object minF = ArrTexture[0];
                    for (int i = 1; i < ArrTexture.Length; i++)
                    {
                        if (Profiler.GetRuntimeMemorySize(minF) > Profiler.GetRuntimeMemorySize(ArrTexture[i]))
                        {
                            minF = ArrTexture[i];
                            minNum = i;
                        }
                    }

                    // Replacement happens only when the new texture is strictly larger, so on a
                    // tie the earlier texture stays.
                    if (Profiler.GetRuntimeMemorySize(obj) > Profiler.GetRuntimeMemorySize(minF))
                    {
                        ArrTexture[minNum] = obj;
                    }

                }
            }

            //将ArrTexture按贴图内存大小有大到小的顺序排列打印，方便定位  
            for (int i = 0; i < ArrTexture.Length; i++)
            {
                // Any later entry larger than slot i is swapped in, so slot i ends up with the
                // largest remaining entry: sizes 3, 9, 5 become 9, 3, 5 after i = 0 and 9, 5, 3
                // after i = 1.
                UnityEngine.Object minF = ArrTexture[i];
                for (int j = i + 1; j < ArrTexture.Length; j++)
                {
                    if (Profiler.GetRuntimeMemorySize(minF) < Profiler.GetRuntimeMemorySize(ArrTexture[j]))
                    {
                        ArrTexture[i] = ArrTexture[j];
                        ArrTexture[j] = minF;
                        minF = ArrTexture[i];
                    }
                }
            }

        }

        /// <summary>
        /// Public static access that SCR_ShowErrorLog.InitOpenWnd uses to close this window.
        /// </summary>
        public static bool f_bIsOpenTexMEM
        {
            get
            {
                return bIsOpenTexMEM;
            }

            set
            {
                bIsOpenTexMEM = value;
            }
        }

        private static bool bIsOpenTexMEM = false;
        
    }

}
