/*
 * Tracks asset bundles per scene so that bundles the new scene no longer uses can be unloaded.
 * PreLoadSceneAseet turns the current set into the previous one. Loads then register bundles
 * through AddBundleInNowScene. DelLastSceneBundle unloads each previous bundle that was not
 * registered again and removes it from the loader's cache.
 */
using GameLogic.InitData;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Load
{
    class CSAssetBundleData
    {
        private static Dictionary<string, AssetBundle> m_dicNowSceneBundle = new Dictionary<string, AssetBundle>();
        private static Dictionary<string, AssetBundle> m_dicLastSceneBundle = new Dictionary<string, AssetBundle>();
        /// <summary>
        /// 保存这场景加载的Bundle
        /// </summary>
        /// <param name="sBundleName"></param>
        /// <param name="Bundle"></param>
        public static void AddBundleInNowScene(string sBundleName, AssetBundle Bundle)
        {
            // A repeated name overwrites the earlier bundle reference.
            m_dicNowSceneBundle[sBundleName] = Bundle;
        }

        /// <summary>
        /// 删除上一场景中不用的Bundle
        /// </summary>
        public static void DelLastSceneBundle()
        {
            foreach (var item in m_dicLastSceneBundle)
            {
                if (!m_dicNowSceneBundle.ContainsKey(item.Key))
                {
                    AssetBundle bundle = item.Value;
                    SCR_ResourcesLoad.RemoveAlreadyLoadAsset(item.Key);
                    // Unload(false) frees the bundle but leaves objects already loaded from it
                    // alive.
                    bundle.Unload(false);
                }
            }
            // Cleared so a second call unloads nothing.
            m_dicLastSceneBundle.Clear();
        }

        public static void PreLoadSceneAseet()
        {
            // Moves the reference itself; the new scene starts with an empty set.
            m_dicLastSceneBundle = m_dicNowSceneBundle;
            m_dicNowSceneBundle = new Dictionary<string, AssetBundle>();
        }

    }
}
