/*
 * Converts this object's world position into UI-root local coordinates once in Awake and registers
 * the instance by GameObject name in a static dictionary. A guide can later call
 * CreateTowerWireFrame to draw a UI frame at that spot.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Guide;


namespace GameLogic.Scene.MainlineScene.MainCity
{
    class SCR_LightTowerWireFrame:MonoBehaviour
    {
        public static Dictionary<string, SCR_LightTowerWireFrame> _bulidingWireFrames = new Dictionary<string, SCR_LightTowerWireFrame>();
        
        Vector3 m_LighrTowerPos;

        Camera mainCamera;
        Camera GuiCamera;
        void Awake()
        {
            mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            GuiCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
            Vector3 vPos = gameObject.transform.position;

            // World point to main-camera screen point, z cleared, then to a GUI-camera world
            // point, then to UIRoot local space.
            Vector3 posi = mainCamera.WorldToScreenPoint(vPos);
            posi.z = 0;

            Vector3 outPosi = GuiCamera.ScreenToWorldPoint(posi);
            outPosi = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(outPosi);
            m_LighrTowerPos = outPosi;
			
            // On a duplicate name, the first registered instance is kept.
            if(!_bulidingWireFrames.ContainsKey(gameObject.name))
            {
                _bulidingWireFrames.Add(gameObject.name,this);
            }
        }

        void Start()
        {
            // During three guide steps, main-city dragging is switched off.
            switch(SCR_GuideMgr.m_sCurGuide)
            {
                case "进入限时杀敌":
                case "进入打金山":
                case "进入BOSS战":
                    {
                        SCR_MainCityDragAndScale._isCanDrag = false;
                    }
                    break;
            }
        }
        public void CreateTowerWireFrame()
        {
            // Shifts the stored field itself, so each further call moves the frame another -18 in
            // x and +70 in y.
            m_LighrTowerPos.x += -18f;
            m_LighrTowerPos.y += 70f;
            CSWireFrame.CreateWireFrame(m_LighrTowerPos, 200, 300, CSWireFrame.TipPos.Left, "进入玩法列表", false, true, true, false);
        }	
    }
}
