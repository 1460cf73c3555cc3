/*
 * Magic operation for a launcher-type character: when its effect fires, the character launches one
 * queued bullet at its aim target's position. Nothing happens when the character or its target is
 * missing, or while its previous bullet exists and is not dead. CreatSolidersPos spreads positions
 * on a circle snapped to pathfinding nodes; Do does not call it.
 */
using GameLogic.AI.CheckTarget;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Effect;
using GameLogic.Fight.Sufferer;
using GameLogic.InitData;
using GameLogic.Scene.BattleScene;
using Pathfinding;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    internal class CSCatapultCharacterEffect : CSDoMOP
    {
        private CSCharacter m_character;

        public override void Do(GameObject MagicEffectObject)
        {
            this.RecruitSoldiers(MagicEffectObject);
        }

        /// <summary>
        /// The first position is the node nearest the target. The others lie on a 1.5-unit circle
        /// around it at even angles, each snapped to its nearest node. Example: tarNum 4 adds
        /// points at 90°, 180° and 270° to the centre.
        /// </summary>
        private System.Collections.Generic.List<Vector3> CreatSolidersPos(Vector3 tarPos, int tarNum)
        {
            System.Collections.Generic.List<Vector3> lstPos = new System.Collections.Generic.List<Vector3>();
            Vector3 nearestPos = (Vector3)AstarPath.active.GetNearest(tarPos, NNConstraint.Default).node.position;
            lstPos.Add(nearestPos);
            for (int index = 1; index < tarNum; ++index)
            {
                float fAngle = (float)index / (float)tarNum * 3.1415927f * 2f;
                Vector3 pos = new Vector3((float)System.Math.Cos((double)fAngle), 0.0f, (float)System.Math.Sin((double)fAngle)) * 1.5f + tarPos;
                Vector3 position = (Vector3)AstarPath.active.GetNearest(pos, NNConstraint.Default).node.position;
                lstPos.Add(position);
            }
            return lstPos;
        }

        private void RecruitSoldiers(GameObject MagicEffectObject)
        {
            // The character is read from the grandparent of the effect object.
            CSCharacter f_character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            if (f_character == null || f_character.f_target == null || (f_character.f_CharacterBullet != null && !f_character.f_CharacterBullet.f_bIsDie))
                return;
            this.m_character = f_character;
            // Launches one bullet in point mode toward the aim target's current position.
            this.m_character.LaunchBullet(1, f_character.f_AimTarget.f_position, true, null, false);
        }
    }
}
