/*
 * Keeps reusable instances of one prefab on a stack so that Spawn hands out an idle object and
 * Despawn takes it back, instead of creating and destroying objects each time. When the stack is
 * empty, Pop asks Allocate for one more object. Allocate gives each new object an SCR_PoolObject
 * stamped with the pool's name, and Despawn later checks that name. An optional hard limit caps
 * how many objects may be out at once and, at allocation, how many exist in total. The limit is
 * either a fixed number or read from the action-limit config through a label string. Subclasses
 * change only how an object is built, by overriding NewGameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameEngine.Pool
{
    public class CSPrefabPool
    {
        /// <summary>
        /// Template that NewGameObject clones; it is protected so subclasses can build their own
        /// object layouts from it.
        /// </summary>
        protected GameObject m_prefab;

        /// <summary>
        /// Initial capacity of the stack only; it creates no objects, which InitSpawn does. Init
        /// replaces 0 with 8.
        /// </summary>
        private int m_uPreAlloc;
        /// <summary>
        /// Number of objects Pop creates when the stack is empty; nothing in this class changes it
        /// from 1.
        /// </summary>
        private int m_uAllocBlock = 1;

        /// <summary>
        /// 是否有对象池的上限
        /// </summary>
        private bool m_bHardLimit = false;

        /// <summary>
        /// 限制的方法
        /// </summary>
        private string m_sChangeLimit = "";

        /// <summary>
        /// 对象池的上限
        /// </summary>
        private int m_uLimit = 8;

        /// <summary>
        /// Idle objects waiting for reuse; the most recently returned object is handed out first.
        /// </summary>
        private Stack<GameObject> m_stackPool;

        /// <summary>
        /// 生成的数量
        /// </summary>
        private int m_uSpawnCount;

        /// <summary>
        /// 池子中总个数
        /// </summary>
        private int m_uGoCount;

        /// <summary>
        /// Written into every SCR_PoolObject by Allocate; Despawn refuses any object whose stamped
        /// name differs.
        /// </summary>
        private string m_sPrefabName;

        /// <summary>
        /// Without this overload's limit arguments m_bHardLimit stays false, so the pool grows
        /// without bound.
        /// </summary>
        public CSPrefabPool(GameObject po, string sName, int uPreAlloc = 8)
        {
            m_uPreAlloc = uPreAlloc;
            Init(po, sName);
        }

        /// <summary>
        /// A non-empty sChangeLimit wins over iLimit. Otherwise a positive iLimit is used, e.g. 5
        /// gives a limit of 5, while 0 or less leaves the pool unlimited.
        /// </summary>
        public CSPrefabPool(GameObject po, string sName, int iLimit, int uPreAlloc = 8, string sChangeLimit = "")
        {
            m_uPreAlloc = uPreAlloc;
            if (sChangeLimit != "")
            {
                m_sChangeLimit = sChangeLimit;
                m_bHardLimit = true;

                // Reads the configured value now; Allocate reads it again before each allocation,
                // so later config changes also take effect.
                SetLimit();
            }
            else if (iLimit > 0)
            {
                m_bHardLimit = true;
                m_uLimit = iLimit;
            }


            Init(po, sName);
        }

        private void Init(GameObject po, string sName)
        {
            m_prefab = po;
            m_sPrefabName = sName;

            if (m_uPreAlloc == 0)
            {
                m_uPreAlloc = 8;
            }
            m_stackPool = new Stack<GameObject>(m_uPreAlloc);
        }

        /// <summary>
        /// Creates up to uCount objects, trimmed to the room left under the limit. For example,
        /// with limit 8, 6 existing objects and uCount 4, only 2 are created.
        /// </summary>
        private void Allocate(int uCount)
        {
            if(m_sChangeLimit != "")
            {
                SetLimit();
            }

            if (m_bHardLimit && (m_uGoCount + uCount) > m_uLimit)
            {
                uCount = m_uLimit - m_uGoCount;
            }

            for (int i = 0; i < uCount; ++i)
            {
                //不需要加载，创建特效的时候会加载
                GameObject go = this.NewGameObject();
                SCR_PoolObject poolObject = go.AddComponent<SCR_PoolObject>();
                poolObject.Init(m_sPrefabName);
                ++m_uGoCount;

                // The suffix is the running total, so the seventh object from a prefab named Fire
                // becomes Fire_7.
                go.name = go.name + "_" + m_uGoCount;
                m_stackPool.Push(go);
            }
        }

        /// <summary>
        /// Maps the four known labels to their config entries, truncating the float to int; any
        /// other label leaves m_uLimit unchanged (8 or the last value read).
        /// </summary>
        private void SetLimit()
        {
            switch(m_sChangeLimit)
            {
                case "限制攻击特效":
                    m_uLimit = (int)GameLogic.Engine.ActionLimit.CSActionLimits.fs_ActionLimits.f_CheckAttackEffectLimit.f_fActionValue;
                    break;

                case "限制受击特效":
                    m_uLimit = (int)GameLogic.Engine.ActionLimit.CSActionLimits.fs_ActionLimits.f_CheckSuffererEffectLimit.f_fActionValue;
                    break;

                case "限制技能特效":
                    m_uLimit = (int)GameLogic.Engine.ActionLimit.CSActionLimits.fs_ActionLimits.f_CheckSkillEffectLimit.f_fActionValue;
                    break;

                case "限制死亡特效":
                    m_uLimit = (int)GameLogic.Engine.ActionLimit.CSActionLimits.fs_ActionLimits.f_CheckDieEffectLimit.f_fActionValue;
                    break;
            }
        }

        /// <summary>
        /// 生成新物体
        /// </summary>
        /// <returns></returns>
        protected virtual GameObject NewGameObject()
        {
            // Setting the name drops the "(Clone)" suffix Unity adds to instantiated objects.
            GameObject go = GameObject.Instantiate(m_prefab) as GameObject;
            go.name = m_prefab.name;
            return go;
        }

        /// <summary>
        /// 弹出一个对象，池中对象用完后，自动增加对象
        /// </summary>
        /// <returns></returns>
        public GameObject Pop()
        {
            // The limit here counts objects currently handed out, not objects in existence.
            if (m_bHardLimit && m_uSpawnCount >= m_uLimit)
            {
                return null;
            }

            if (m_stackPool.Count > 0)
            {
                ++m_uSpawnCount;
                return m_stackPool.Pop();
            }

            // After one object is allocated, the recursive call pops it and counts the spawn.
            Allocate(m_uAllocBlock);
            return Pop();
        }

        public void Push(GameObject go)
        {
            // Once the stack is full, the object is destroyed rather than stored, and the spawn
            // and total counts are decremented.
            if (m_bHardLimit && m_stackPool.Count >= m_uLimit)
            {
                // Under a hard limit, an object returned to a full stack is destroyed, so it
                // leaves both the spawn count and the total.
                m_uSpawnCount = Mathf.Max(m_uSpawnCount - 1, 0);
                m_uGoCount = Mathf.Max(m_uGoCount - 1, 0);
                GameObject.Destroy(go);
                return;
            }
            // Without the limit, or while there is room, the object stays counted in the total and
            // only the spawn count drops.
            m_uSpawnCount = Mathf.Max(m_uSpawnCount - 1, 0);
            m_stackPool.Push(go);
        }

        /// <summary>
        /// 清空Stack
        /// </summary>
        public void Poll()
        {
            // Only the stack and the total are reset; the spawn count is untouched, and this
            // method destroys none of the stacked objects.
            m_stackPool.Clear();
            m_uGoCount = 0;
        }

        /// <summary>
        /// 生成一个物体
        /// </summary>
        /// <returns></returns>
        public GameObject Spawn()
        {
            // Null when the hard limit on objects out at once is reached; callers must check
            // before use.
            GameObject go = Pop();
            if (go != null)
            {
                go.GetComponent<SCR_PoolObject>().OnSpawn();
            }
            return go;
        }

        /// <summary>
        /// 还给Stack最上面
        /// </summary>
        /// <param name="go"></param>
        public void Despawn(GameObject go)
        {
            // Only objects this pool created carry a matching SCR_PoolObject name; anything else
            // is logged and left alone.
            SCR_PoolObject poolObj = go.GetComponent<SCR_PoolObject>();
            if (poolObj == null || poolObj.f_sPrefabName != m_sPrefabName)
            {
                Debug.LogError("f_sPrefabName不一致或没有SCR_PoolObject:" + m_sPrefabName);
                return;
            }

            // Returning an object that is already stacked is ignored, so the spawn count is not
            // decremented twice; Contains is a linear scan.
            if (m_stackPool.Contains(go))
            {
                return;
            }

            // OnDespawn runs before Push, even though Push may then destroy the object when the
            // stack is full.
            poolObj.OnDespawn();
            Push(go);
        }

        /// <summary>
        /// 开始就预先生成一些资源
        /// </summary>
        public void InitSpawn(int uCount)
        {
            // Preallocated objects respect the hard limit and leave the spawn count at zero.
            Allocate(uCount);
        }

        public string f_sPrefabName
        {
            get
            {
                return m_sPrefabName;
            }
        }
    }
}
