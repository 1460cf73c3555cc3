/*
 * Builds each pooled character as a three-level hierarchy: an empty root named after the prefab
 * that carries SCR_Character, a child "RVOModel" that carries the RVOController, and under it a
 * prefab instance renamed "Model". Init then receives both the RVO holder and the model.
 */
using System;
using GameEngine.Pool;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using Pathfinding.RVO;
using UnityEngine;

namespace GameLogic.Common
{
    class CSCharacterPrefabPool : CSPrefabPool
    {
        public CSCharacterPrefabPool(GameObject po, string sName, int uPreAlloc)
            : base(po, sName, uPreAlloc)
        {

        }

        protected override GameObject NewGameObject()
        {
            GameObject gCharacterModel = new GameObject(m_prefab.name);

            GameObject goRvoModel = new GameObject("RVOModel");
            goRvoModel.transform.parent = gCharacterModel.transform;
            goRvoModel.AddComponent<RVOController>();

            var characterScript = gCharacterModel.AddComponent<SCR_Character>();
            GameObject goModel = UnityEngine.Object.Instantiate(m_prefab) as GameObject;
            goModel.name = "Model";
            goModel.transform.parent = goRvoModel.transform;
            // Clears the instance's world rotation, so it starts in the default facing whatever
            // rotation the prefab or its new parents carry.
            goModel.transform.eulerAngles = Vector3.zero;
            Transform lTitle = goModel.transform.FindChild("Title");

            characterScript.Init(goRvoModel, goModel, m_prefab.name);
            return gCharacterModel;
        }
    }
}
