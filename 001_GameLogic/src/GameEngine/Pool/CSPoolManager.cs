/*
 * Keeps one static registry of prefab pools and sends spawn and despawn requests to the matching
 * pool. The registry is keyed by the resource path that the prefab config table gives for a prefab
 * name, not by the name itself. Calls that take a name resolve it through GetPrefabPath. Calls
 * that take a GameObject read the name from its SCR_PoolObject component. Objects with no
 * component, or with no registered pool, fall back to plain Instantiate and Destroy. The
 * dictionary is static, so the singleton's instance methods and the static methods share it.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine.NetWork.TCP;

namespace GameEngine.Pool
{
    public class CSPoolManager
    {
        //// 预设对象管理 ////

        // key值是プレハブ的路劲，也可以AddPrefabPool中设置额外的key
        static private Dictionary<string, CSPrefabPool> ms_dictPools = new Dictionary<string, CSPrefabPool>();

        /// <summary>
        /// Created lazily by the first read of f_instance; the private constructor leaves that
        /// getter as the only creator.
        /// </summary>
        static CSPoolManager ms_instance;
        private CSPoolManager()
        {
        }

        /// <summary>
        /// Returns an empty string for a null or empty name, so all such names share one key in the
        /// registry.
        /// </summary>
        static string GetPrefabPath(string sPrefabName)
        {
            if (!string.IsNullOrEmpty(sPrefabName))
            {
                return GameLogic.Config.CSPrefabCfg.GetData(sPrefabName).f_sResPath;
            }
            return "";
        }

        /// <summary>
        /// Because the key is the path, two prefab names whose config rows point at one path
        /// collide. For example, if names A and B both map to path P, adding A registers P, and
        /// adding B only logs an error and returns without registering.
        /// </summary>
        public void AddPrefabPool(CSPrefabPool pp)
        {
            string sPrefabPath = GetPrefabPath(pp.f_sPrefabName);
            if (ms_dictPools.ContainsKey(sPrefabPath))
            {
                // The scan only locates the existing entry so the log can name the prefab that
                // already owns the path.
                foreach (var item in ms_dictPools)
                {
                    if (item.Key == sPrefabPath)
                    {
                        Debug.LogError("预设池已存在！已存在的预设路径：" + sPrefabPath + "，已存在的预设名：" +  item.Value.f_sPrefabName + "。这可能是PrefabCfg表中引用了相同路径的预设或者是代码中其他地方重复创建相同预设导致的。");
                        return;
                    }
                }
            }
            ms_dictPools.Add(sPrefabPath, pp);
        }

        /// <summary>
        /// Returns null when the name's path has no pool; callers must check the result.
        /// </summary>
        public CSPrefabPool FindPrefabPool(string sPrefabName)
        {
            string sPrefabPath = GetPrefabPath(sPrefabName);
            if (ms_dictPools.ContainsKey(sPrefabPath))
            {
                return ms_dictPools[sPrefabPath];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Removing a name with no registered pool does nothing.
        /// </summary>
        public void RemovePrefabPool(string sPrefabName)
        {
            string sPrefabPath = GetPrefabPath(sPrefabName);
            if (ms_dictPools.ContainsKey(sPrefabPath))
            {
                ms_dictPools.Remove(sPrefabPath);
            }
        }

        public static CSPoolManager f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSPoolManager();
                }

                return ms_instance;
            }
        }

        public static bool PoolExists(string sName)
        {
            return ms_dictPools.ContainsKey(GetPrefabPath(sName));
        }

        /// <summary>
        /// An object without an SCR_PoolObject component counts as unpooled and returns false.
        /// </summary>
        public static bool PoolExists(GameObject go)
        {
            SCR_PoolObject po = go.GetComponent<SCR_PoolObject>();
            return po != null && ms_dictPools.ContainsKey(GetPrefabPath(po.f_sPrefabName));
        }

        // 把物体放置到场景中，放到场景中时会调用其上的脚本OnSpawn()方法，如果此物体是属于某个池子的
        public static GameObject Spawn(string sName)
        {
            CSPrefabPool pp;
            // TryGetValue resolves the pool in one lookup; an unknown name yields null rather than
            // a new object.
            if (ms_dictPools.TryGetValue(GetPrefabPath(sName), out pp))
            {
                return pp.Spawn();
            }
            return null;
        }

        /// <summary>
        /// When the object is unpooled, a plain copy of go itself is instantiated, and that copy is
        /// not tracked by any pool.
        /// </summary>
        public static GameObject Spawn(GameObject go)
        {
            SCR_PoolObject so = go.GetComponent<SCR_PoolObject>();
            if (so != null && PoolExists(so.f_sPrefabName))
            {
                return ms_dictPools[GetPrefabPath(so.f_sPrefabName)].Spawn();
            }
            else
            {
                return GameObject.Instantiate(go) as GameObject;
            }
        }

        /// <summary>
        /// A null object is ignored. Unpooled objects are destroyed at once, and pooled ones are
        /// handed back to their pool.
        /// </summary>
        public static void Despawn(GameObject go)
        {
            if(go == null)
            {
                return;
            }

            SCR_PoolObject so = go.GetComponent<SCR_PoolObject>();
            if (so == null || !PoolExists(so.f_sPrefabName))
            {
                GameObject.Destroy(go);
            }
            else
            {
                ms_dictPools[GetPrefabPath(so.f_sPrefabName)].Despawn(go);
            }
        }

        //在FPS战斗场景中，无论是构成TPSRole的GameObject，还是构成TPSRole的Components；
        //都是已经存在的并active=true，都是构建TPSRole的时候创建的；都未走出场景；
        //所以TPSRole的实例化，不会触发Poll.OnSpawn()；
        //TPSRole隐藏时，需要调用Poll.OnDespawn()来保证一次完整的"出生"-"消失"；
        public static void DespawnAfterSeconds(GameObject go, float fDelay, RetDespawnAfterdelegate retDespawnAfter = null)
        {
            // A null object is ignored, and the callback is not invoked in that case.
            if (go == null)
            {
                return;
            }

            SCR_PoolObject so = go.GetComponent<SCR_PoolObject>();
            if (so == null || !PoolExists(so.f_sPrefabName))
            {
                // Unpooled objects use Unity's delayed Destroy, and the callback is never invoked
                // for them.
                GameObject.Destroy(go, fDelay);
            }
            else
            {
                // Seconds become whole milliseconds by truncation: 1.5 becomes 1500, and 0.0004
                // becomes 0, which despawns immediately.
                so.DespawnAfterSeconds((int)(fDelay * 1000), retDespawnAfter);
            }
        }

        // 回收所有的池子中的号码，以备在加载新场景时调用
        public void OnPreLoadLevel()
        {
            // Every pool is polled first, then the registry is emptied; clearing happens after the
            // loop because changing a dictionary during foreach throws.
            CSPrefabPool pp;
            foreach (var item in ms_dictPools)
            {
                pp = item.Value;
                pp.Poll();
            }
            ms_dictPools.Clear();
        }

        /// <summary>
        /// Pre-creates uCount instances (10 by default) in the named pool; an unknown name is
        /// silently ignored.
        /// </summary>
        public void InitSpawn(string sPreName, int uCount = 10)
        {
            CSPrefabPool pp;
            if (ms_dictPools.TryGetValue(GetPrefabPath(sPreName), out pp))
            {
                pp.InitSpawn(uCount);
            }
        }
    }
}
