/*
 * Lazily created singleton whose InitPrefabs pre-fills the object pool by passing each prefab name
 * and count in CSPrefabMgr's initial table to CSPoolManager.InitSpawn, and does nothing for an
 * empty table.
 */
using System.Collections.Generic;
using GameEngine.Pool;
using GameLogic.Common;

namespace GameLogic.Scene
{
    class CSInitPrefabs
    {
        private static CSInitPrefabs ms_instance;
        public static CSInitPrefabs f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSInitPrefabs();
                }
                return CSInitPrefabs.ms_instance;
            }
        }
        public void InitPrefabs()
        {
            Dictionary<string, int> dicInitPrefabsCount = CSPrefabMgr.f_instance.f_dicInitPrefabsCount;
            foreach (KeyValuePair<string, int> item in dicInitPrefabsCount)
            {
                CSPoolManager.f_instance.InitSpawn(item.Key, item.Value);
            }
        }

    }
}
