/*
 * Fills object pools with soldier prefabs before a battle. Each deployed hero, read from client
 * data as a comma-separated list, gets eight pooled instances, or sixteen when the field config's
 * id is "test". Each refresh soldier named in the scene config gets ten instances.
 */
using System;
using GameEngine.Pool;
using GameLogic.Config;
using GameLogic.Framework;

namespace GameLogic.Scene.BattleScene
{
    public class CSCreateSoliderPrefab
    {
        string[] m_arrSoliders;//要做对象池的小兵的类型
        private CSCreateSoliderPrefab() { }

        public static CSCreateSoliderPrefab f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSCreateSoliderPrefab();
                }

                return ms_instance;
            }
        }

        public void CreateSoliderPrefab(string sCurFieldId)
        {
            int init_num = 8;
            CSBattlefieldSceneCfg sceneCfg = CSBattlefieldSceneCfg.GetData(sCurFieldId);
            // The multiplier also applies to heroes, since it is set before the hero loop; a
            // missing scene config keeps the count at 8.
            if (sceneCfg != null && sceneCfg.f_sFieldId == "test")
            {
                init_num *= 2;
            }
            string sUpHero = I_Unity2Dll.RetClientDataInfo("上阵英雄");
            // An empty hero string is skipped, so Split never produces an empty name here.
            if (sUpHero.Length > 0)
            {
                foreach (string s in sUpHero.Split(','))
                {
                    CSSoldierCfg temp = CSSoldierCfg.GetData(s);

                    CSPoolManager.f_instance.InitSpawn(temp.prefabName, init_num);
                }
            }

            if (sceneCfg != null)
            {
                if (sceneCfg.f_arrRefrshSoliders != null)
                {
                    for (int i = 0; i < sceneCfg.f_arrRefrshSoliders.Length; i++)
                    {
                        CSSoldierCfg tempCfg = CSSoldierCfg.GetData(sceneCfg.f_arrRefrshSoliders[i]);
                        // A refresh soldier name with no soldier config is skipped.
                        if (tempCfg != null)
                        {
                            CSPoolManager.f_instance.InitSpawn(tempCfg.prefabName, 10);
                        }
                    }
                }
            }
        }

        static CSCreateSoliderPrefab ms_instance;
    }
}
