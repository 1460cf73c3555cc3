/*
 * Two effect pools. The first wraps each clone under an outer object that has
 * SCR_ParticleStatistics. The second builds a parent, then an "Effect" object carrying SCR_Effect,
 * and loads the child effects listed in CSEffectData beneath it.
 */
using System.Collections.Generic;
using GameEngine.Pool;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Load;
using GameLogic.ConcretEntity.Effect;
using GameLogic.Fight.MagicEffect;

namespace GameLogic.Common
{
    class CSEffectPrefabPool : CSPrefabPool
    {
        /// <summary>
        /// The limit comes only from iLimit; no config label is passed to the base.
        /// </summary>
        public CSEffectPrefabPool(GameObject obj, string sPrefabName, int iLimit, int uPreAlloc)
            : base(obj, sPrefabName, iLimit, uPreAlloc)
        {
        }

        protected override GameObject NewGameObject()
        {
            //最外层的object，用于粒子统计数量
            GameObject TopObject = new GameObject(m_prefab.name);
            // The pool hands out this outer object, so Allocate adds SCR_PoolObject here rather
            // than to the clone.
            TopObject.AddComponent<SCR_ParticleStatistics>();

            //子节点，用于实际显示
            GameObject childObject = GameObject.Instantiate(m_prefab) as GameObject;
            childObject.name = "Effect";
            childObject.transform.parent = TopObject.transform;
            childObject.transform.localPosition = Vector3.zero;
            return TopObject;
        }
    }

    /// <summary>
    /// Passes sChangeLimit, so the limit can follow the action-limit config.
    /// </summary>
    class CSParticleEffectPrefabPool : CSPrefabPool
    {
        /// <summary>
        /// 粒子特效
        /// </summary>
        public CSParticleEffectPrefabPool(GameObject po, string sName, int iLimit, int uPreAlloc, string sChangeLimit)
            : base(po, sName, iLimit, uPreAlloc, sChangeLimit)
        {

        }

        /// <summary>
        /// 还是要记录层次
        /// 0. parentObject
        ///     1.Effect （使用prefab实例化出来的粒子特效，绑定SCR_Effect）整体播放与停止
        ///         2.ChildEffect (使用prefab实例化出来的粒子特效）
        /// </summary>
        /// <returns></returns>
        protected override GameObject NewGameObject()
        {
            // When name display is on, each prefab name is logged once; the list blocks repeats.
            if (CSEffectControler.ms_bShowEffectName && !CSEffectControler.ms_lstEffect.Contains(m_prefab.name))
            {
                CSEffectControler.ms_lstEffect.Add(m_prefab.name);
                Debug.Log(m_prefab.name);
            }
            GameObject parentObject = new GameObject(m_prefab.name);

            GameObject effectObj = GameObject.Instantiate(m_prefab) as GameObject;
            //效果1，无子特效
            SCR_Effect scrEffect = effectObj.AddComponent<SCR_Effect>();
            effectObj.transform.parent = parentObject.transform;
            scrEffect.Init(parentObject);

            //效果2，如果有子特效，加上子特效
            CSEffectData childData = CSEffectData.GetData(f_sPrefabName);
            List<CSChildEffectData> childEffects = childData.f_ChildEffect;

            for (int i = 0; i < childEffects.Count; ++i) {
                string sEffectName = childEffects[i].f_sChildEffectName;
                // These locals are declared inside the loop body, so each callback captures its
                // own particle count, level and name.
                int nParticleNum = childEffects[i].f_nChildEffectParticle;

                EEffectLevel eLv = childEffects[i].f_eChildEffectLevel;

                SCR_ResourcesLoad.ResourcesLoadCallback loadCallback = delegate(Object obj)
                {
                    GameObject childEffect = (GameObject)obj;
                    GameObject childEffectObject = GameObject.Instantiate(childEffect) as GameObject;
                    childEffectObject.name = "ChildEffect_" + i;
                    childEffectObject.transform.parent = effectObj.transform;
                    childEffectObject.transform.localPosition = Vector3.zero;
                    CSChildEffect effect = new CSChildEffect(childEffectObject, nParticleNum, eLv);
                    scrEffect.AddChildEffectObj(effect);
                };

                // A child attaches whenever the loader calls back, placed under effectObj at zero
                // local offset and registered with SCR_Effect.
                SCR_ResourcesLoad.ResourcesLoad(loadCallback, Config.CSEffectData.f_sEffectPath + sEffectName, typeof(GameObject));
            }
            effectObj.name = "Effect";
            effectObj.transform.parent = parentObject.transform;
            // Zeroing after parenting keeps the effect at the parent's origin.
            effectObj.transform.localPosition = Vector3.zero;

            return parentObject;
        }
    }
}
