/*
 * Plays a picture-in-picture animation while game time is frozen, then restores normal speed.
 * PlayPIP creates the prefab under the "PictureInPicture" object, shows a shared mask under the UI
 * root, records the real start time and sets Time.timeScale to 0. Because scaled time is stopped,
 * the SCR_PlayPIP component added to a new "_PlayPIP" object drives the clip itself in Update,
 * sampling it at the real elapsed time. All playback state is static, so Update reads the values
 * from the most recent PlayPIP call.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Config;

namespace GameLogic.Scene.BattleScene
{
    internal class SCR_PlayPIP : MonoBehaviour
    {
        private static float ms_fStaticTime = 0.0f;
        private static bool ms_bIsBeaginPIP = false;
        private static Animation ms_aniPIP = null;
        private static string ms_sPIPAniName = "";
        private static GameObject ms_maskObj;
        private static float ms_fTime;
        //初始化
        private static void Init()
        {
            // Freeze duration, read from battle config on every PlayPIP call. Update ends playback
            // when real elapsed time passes this value, whatever the clip's length.
            ms_fTime = CSBattleValueCfg.GetData("画中画蒙板消失时间").f_fNum;
        }
        void Update()
        {
            if (ms_bIsBeaginPIP == true)
            {
                // Uses realtimeSinceStartup because scaled time does not advance while timeScale
                // is 0.
                float fDeltaTime = Time.realtimeSinceStartup - ms_fStaticTime;

                ms_aniPIP[ms_sPIPAniName].time = fDeltaTime;
                ms_aniPIP.Sample();
                if (fDeltaTime > ms_fTime)
                {
                    ms_bIsBeaginPIP = false;

                    Time.timeScale = 1.0f;//恢复日常速度
                    HideMask();
                }
            }
        }
        public static void PlayPIP(string sPIPPrafabName, string sPIPAniName)
        {
            Init();

            ms_sPIPAniName = sPIPAniName;

            GameObject pPIPPrefab = Framework.I_Unity2Dll.CreateGameObject(sPIPPrafabName); //加载画中画资源
            GameObject uiRoot = GameObject.Find("PictureInPicture");

            GameObject MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
            SCR_FightPromptMgr pFightPromptMgr = MainCamera.GetComponent<SCR_FightPromptMgr>();

            GameObject m_UIRoot = GameObject.FindGameObjectWithTag("UIRoot");

            GameObject pObj = new GameObject();    //创建一个对象物体
            pObj.name = "_PlayPIP";

            //判断当前拥有的对象是否存在
            if (pObj.GetComponent<SCR_PlayPIP>() == null)
            {
                pObj.AddComponent<SCR_PlayPIP>();  //添加脚本  关键
            }

            // Saved before reparenting because assigning transform.parent keeps the world position
            // and changes localPosition; restoring the values keeps the prefab's own offset under
            // its new parent.
            float x = pPIPPrefab.transform.localPosition.x;
            float y = pPIPPrefab.transform.localPosition.y;
            float z = pPIPPrefab.transform.localPosition.z;

            #region 初始化 加载画中画资源
            //字节点绑定
            pPIPPrefab.transform.parent = uiRoot.transform;
            pPIPPrefab.transform.localPosition = new Vector3(x, y, z);
            pPIPPrefab.transform.localScale = new Vector3(1, 1, 1);
            pPIPPrefab.name = "picture";
            pPIPPrefab.GetComponent<UISprite>().SetAnchor(uiRoot, -1, -6, 0, 4);
            // Anchors are recalculated when the widget is enabled rather than on every frame.
            pPIPPrefab.GetComponent<UISprite>().updateAnchors = UIRect.AnchorUpdate.OnEnable;
            foreach (Transform mchild in pPIPPrefab.transform)
            {
                if (mchild.name == "boat")
                {
                    foreach (Transform boatChild in mchild)
                    {
                        if (boatChild.name == "Particle1" || boatChild.name == "Particle2" || boatChild.name == "Particle3")
                        {
                            // Only these named particles under "boat" are moved to the NGUI-culled layer; other
                            // children keep their layers.
                            boatChild.gameObject.layer = (int)LayerDef.eLayer_RemoveFightUIShowEffect;
                        }
                    }
                }
            }
            #endregion

            ms_aniPIP = pPIPPrefab.GetComponent<UnityEngine.Animation>();  //还原animation到最初状态 取出画中画动画文件
            float ftime = ms_aniPIP[sPIPAniName].length; //记录动画时间
            // Applies the clip's pose once before scaled time is frozen.
            ms_aniPIP.Sample();
            #region 创建蒙板
            Create(m_UIRoot);
            #endregion
            ms_fStaticTime = Time.realtimeSinceStartup;
            ms_bIsBeaginPIP = true;

            // Stops scaled time for the whole game until Update sets it back to 1.
            Time.timeScale = 0.0f;
        }

        private static void Create(GameObject m_UIRoot)
        {
            // The mask is created once and reused; later calls only reactivate it.
            if (ms_maskObj == null)
            {
                ms_maskObj = Framework.I_Unity2Dll.CreateGameObject("Mask");
                ms_maskObj.transform.parent = m_UIRoot.transform;
                ms_maskObj.name = "Mask";
                ms_maskObj.transform.localPosition = Vector3.zero;
                ms_maskObj.transform.localScale = Vector3.one;
            }
            ms_maskObj.SetActive(true);
        }
        private static void HideMask()
        {
            if (ms_maskObj != null)
            {
                ms_maskObj.SetActive(false);
            }
        }
    }
}
