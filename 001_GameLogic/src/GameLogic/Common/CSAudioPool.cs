/*
 * Pool whose objects are prefab clones with an added AudioSource, keeping the "(Clone)" name that
 * the base version would reset.
 */
using GameEngine.Pool;
using UnityEngine;

namespace GameLogic.Common
{
    class CSAudioPool : CSPrefabPool
    {
        public CSAudioPool(GameObject po, string sName, int iLimit, int uPreAlloc)
            : base(po, sName, iLimit, uPreAlloc)
        {
            
        }

        protected override GameObject NewGameObject()
        {
            GameObject go = GameObject.Instantiate(m_prefab) as GameObject;
            go.AddComponent<AudioSource>();
            return go;
        }
    }
}
