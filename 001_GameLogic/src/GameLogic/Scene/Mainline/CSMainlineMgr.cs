/*
 * Singleton that spawns the main-city models of the unlocked heroes and manages one shared
 * speech-bubble object for them. InitMainlineMgr reads the comma-separated unlocked names and, for
 * each, creates the model under the main city, attaches SCR_MainCitySolider and registers it with
 * the bubble. The bubble object is created on the first AddBubble and kept in m_scrBubble until
 * DestroyBubble returns it to the pool; the other bubble calls do nothing while it is absent.
 * InitShowFort separately places the base building.
 */
using UnityEngine;
using GameEngine;
using GameEngine.Pool;
using GameLogic.Scene.Mainline;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Common;
using GameEngine.IO;

namespace GameLogic.Scene.Mainline
{
    class CSMainlineMgr
    {
        //显示的英雄
        private string[] m_arrShowHeroName;
        //总共有几个英雄
        private int m_uShowHeroNum;
		
        private SCR_MainCityBubble m_scrBubble;

        private static CSMainlineMgr ms_instance;
        private CSMainlineMgr()
        {
            

        }

        private void InitShowHeroName()
        {
            string name = CSInitHeroData.GetAllUnlockedHeroName();
            // An empty list leaves the name array null and the count 0, which InitMainlineMgr
            // checks before spawning.
            if (name.Length == 0)
            {
                return;
            }
            m_arrShowHeroName = name.Split(',');
            m_uShowHeroNum = m_arrShowHeroName.Length;
        }

        public void InitMainlineMgr()
        {
            InitShowHeroName();
            if (m_uShowHeroNum == 0)
            {
                return;
            }
            InitShowHero();
        }
        
        private void InitShowHero()
        {
            for (int i = 0; i < m_uShowHeroNum; i++)
            {
                string sHeroName = m_arrShowHeroName[i];

                CSSoldierCfg soliderCfg = CSSoldierCfg.GetData(sHeroName);

                // CSSoldierCfg.GetData must have an entry for every unlocked name, as the config
                // is used without a null check.
                GameObject go = CSPrefabMgr.CreateCharacterModelObj(soliderCfg.prefabName, true);
                go.transform.parent = CSSceneMgr.f_MainCity.transform;
                SCR_MainCitySolider scr = go.AddComponent<SCR_MainCitySolider>();
                scr.Init(sHeroName, soliderCfg);
                AddBubble(sHeroName, go);
            }
        }

        /// <summary>
        /// Null until InitMainlineMgr finds at least one unlocked hero.
        /// </summary>
        public string[] f_arrShowHeroName
        {
            get { return m_arrShowHeroName;}
        }
		
		//主城大本营
        public void InitShowFort()
        {
            GameObject goFort = CSPrefabMgr.CreateGameObject("Base");

            goFort.transform.localPosition = new Vector3(-23.87f, 3f, -33.6f);
            goFort.transform.localRotation = new Quaternion(0, 140, 0, 0);
            goFort.transform.localScale = new Vector3(2, 2, 2);

            goFort.AddComponent<BoxCollider>();
            BoxCollider bc = goFort.GetComponent<BoxCollider>();
            bc.size = new Vector3(6.63f, 6.87f, 2.04f);
            SCR_SceneFortMgr sce = goFort.AddComponent<SCR_SceneFortMgr>();
            sce.SceneFortShape();
        }

        public void AddBubble(string sHeroName, GameObject goHero)
        {
            // Created once and reused by all heroes; after DestroyBubble nulls the field, the next
            // call creates a new one.
            if (m_scrBubble == null)
            {
                GameObject goBubbles = CSPrefabMgr.CreateGameObject("MainCityBubble");
                goBubbles.transform.parent = CSSceneMgr.f_MainCity.transform;
                m_scrBubble = goBubbles.GetComponent<SCR_MainCityBubble>();
            }

            m_scrBubble.AddHero(sHeroName, goHero.transform);
        }

        public void RemoveBubble(string sHeroName)
        {
            if (m_scrBubble != null)
            {
                m_scrBubble.RemoveHero(sHeroName);
            }
        }

        public void DestroyBubble()
        {
            if (m_scrBubble != null)
            {
                // Returned to the pool rather than destroyed; clearing the field lets AddBubble
                // build a fresh one later.
                CSPoolManager.Despawn(m_scrBubble.gameObject);
                m_scrBubble = null;
            }
        }

        public void RefreshBubble()
        {
            if (m_scrBubble != null)
            {
                m_scrBubble.RefreshBubble();
            }
        }

        /// <summary>
        /// Both Init and f_instance create the instance on demand, so calling Init first is not
        /// required.
        /// </summary>
        public static void Init()
        {
            if (ms_instance == null)
            {
                ms_instance = new CSMainlineMgr();
            }
        }

        public static CSMainlineMgr f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSMainlineMgr();
                }
                return ms_instance;
            }
        }
    }
}
