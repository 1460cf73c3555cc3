/*
 * Attached to a pooled prefab instance, it shows and hides the whole hierarchy as the instance is
 * spawned and despawned. It also carries the prefab name that CSPoolManager uses to find the pool.
 * Awake caches the GameObjects and Renderers of the hierarchy and starts the instance hidden.
 * m_bIsSpawned guards OnSpawn and OnDespawn, so a repeated call does nothing. A delayed despawn
 * registers a CSTick with SCR_TickMgr; when it fires, the optional callback runs before
 * CSPoolManager.Despawn.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEngine.Tick;

namespace GameEngine.Pool
{
    public class SCR_PoolObject : MonoBehaviour
    {
        private string m_sPrefabName;
        public string f_sPrefabName { get { return m_sPrefabName; } }

        private bool m_bIsSpawned;
        /// <summary>
        /// Includes the root object itself, since GetComponentsInChildren returns the caller's own
        /// Transform too.
        /// </summary>
        private List<GameObject> m_lstGameObjectCache; //<GameObject, Transform>=1:1，所以这个list包括自己的。
        private List<Renderer> m_lstRendererCache;
        private CSTick m_tick;
        private RetDespawnAfterdelegate m_retDespawnAfter;

        /// <summary>
        /// The lists must exist before RefreshCache fills them; the final SetActive(false) leaves a
        /// new instance hidden until OnSpawn.
        /// </summary>
        void Awake()
        {
            m_lstGameObjectCache = new List<GameObject>();
            m_lstRendererCache = new List<Renderer>();
            RefreshCache();
            SetActive(false);
        }

        void RefreshCache()
        {
            m_lstGameObjectCache.Clear();
            m_lstRendererCache.Clear();
            GameObject go;

            // Without the includeInactive argument, Unity returns only active children, so
            // children already inactive at this point are never cached or toggled.
            Transform[] arrTrans = GetComponentsInChildren<Transform>();//<GameObject, Transform>=1:1，所以GetComponentsInChildren包括自己的。
            for (int i = 0; i < arrTrans.Length; i++)
            {
                go = arrTrans[i].gameObject;
                m_lstGameObjectCache.Add(go);

                Renderer[] arrRender = go.GetComponents<Renderer>();
                for(int j=0;j<arrRender.Length;j++)
                {
                    m_lstRendererCache.Add(arrRender[j]);
                }
            }
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Toggles cached children and renderers before the root. A destroyed child is logged and
        /// skipped, so the remaining objects are still switched.
        /// </summary>
        private void SetActive(bool bActive)
        {
            int iCount = m_lstGameObjectCache.Count;
            GameObject go;
            for (int i = 0; i < iCount; i++)
            {
                go = m_lstGameObjectCache[i];
                if (go == null)
                {
                    Debug.LogError("预设“" + m_sPrefabName + "”中的某个子物体被销毁了！");
                }
                else
                    go.SetActive(bActive);
            }

            iCount = m_lstRendererCache.Count;
            Renderer render;
            for (int i = 0; i < iCount; i++)
            {
                render = m_lstRendererCache[i];
                // Renderers are enabled or disabled together with their objects; a destroyed
                // child's renderer is skipped here.
                if (render != null)
                    render.enabled = bActive;
            }
            this.gameObject.SetActive(bActive);
        }
        /// <summary>
        /// Until this is called, f_sPrefabName is null, so the pool manager resolves this object to
        /// an empty path.
        /// </summary>
        public void Init(string sPrefabName)
        {
            m_sPrefabName = sPrefabName;
        }

        // 由CSPrefabPool.OnSpawn()触发，poolEntity.Spawn()/SCR_PoolObject.OnSpawn()/CSPrefabPool.OnSpawn()/CSDataPool.OnSpawn()//!1
        public void OnSpawn()
        {
            if (m_bIsSpawned)
            {
                return;
            }
            
            m_bIsSpawned = true;
            SetActive(true);
        }

        // 由CSPrefabPool.OnDespawn()触发，CSPoolManager.Despawn()/CSPrefabPool.OnDespawn()/SCR_PoolObject.OnDespawn()/CSDataPool.OnDespawn()//!1
        public void OnDespawn()
        {
            if (!m_bIsSpawned)
            {
                return;
            }

            m_bIsSpawned = false;
            SetActive(false);
        }

        /// <summary>
        /// The callback is stored even when the object is not spawned, and in that case nothing
        /// else happens. If a tick is already pending, the new delay is ignored but the callback is
        /// replaced. A delay of 0 despawns at once without registering a tick.
        /// </summary>
        public void DespawnAfterSeconds(int uDelay, RetDespawnAfterdelegate retDespawnAfter)
        {
			m_retDespawnAfter = retDespawnAfter;
            if (!m_bIsSpawned)
            {
                return;
            }
            if (m_tick == null)
            {
                if (uDelay == 0)
                {
					if(retDespawnAfter != null)
						m_retDespawnAfter.Invoke();
                    CSPoolManager.Despawn(this.gameObject);
                    return;
                }

                m_tick = SCR_TickMgr.RegisterTick(OnTick, uDelay);
            }
        }

        /// <summary>
        /// The tick is unregistered first, so it fires only once; it is cleared last, so a second
        /// fire finds it null and does nothing.
        /// </summary>
        private void OnTick()
        {
            if (m_tick != null)
            {
                SCR_TickMgr.UnRegisterTick(m_tick);
				if(m_retDespawnAfter != null)
					m_retDespawnAfter.Invoke();
                CSPoolManager.Despawn(this.gameObject);
                m_tick = null;
            }
        }

        /// <summary>
        /// Unregisters a pending tick so that it does not fire on a destroyed object.
        /// </summary>
        void OnDestroy()
        {
            if (m_tick != null)
            {
                SCR_TickMgr.UnRegisterTick(m_tick);
                m_tick = null;
            }
        }
    }
}
