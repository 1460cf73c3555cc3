/*
 * Declares the monster contract on top of the attacker, sufferer and entity ones: placement
 * through Reset, animation playback and length lookup, a wall test, child lookup, parenting and
 * immediate destruction.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Monster;
using GameLogic.Entity;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Sufferer;
using GameLogic.Fight.Attacker;

namespace GameLogic.ConcretEntity.Monster
{
    interface IMonster: IBaseAttacker, IBaseSufferer, IBaseEntity
    {

        float f_fScal{ set; }
        /// <summary>
        /// Redeclares the inherited read-only position with a setter, so code holding an IMonster
        /// can move it.
        /// </summary>
        Vector3 f_position{get; set; }
        bool f_bPlayPushOver{get;set;}// 播放推进动画是否播完
        float f_fWallPosX { get; }// 墙的位置x
        GameObject f_goTitle { get; }// title


        void Reset(string sMonsterName, Vector3 pos, bool bIsPlayer, float fWallDistance);

        GameObject GetChildren(string ChildrenName);

        void DestoryImmediately();

        void PlayAni(EActionState eActionState, bool bClampForever = false);

        float GetAniLength(EActionState eActionState);
        //检查位置是否在墙内
        bool CheckInWall(Vector3 vec3Pos);

        void SetParent(GameObject parent);
    }

}
