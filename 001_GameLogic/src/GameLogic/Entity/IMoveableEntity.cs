/*
 * Describes a moving entity: read-only bounce count and length, settable position, target, speed,
 * rotation, Euler angles and name, plus its attacking owner, transform and log flag. It does not
 * extend IBaseEntity.
 */
using UnityEngine;
using GameLogic.Fight.Attacker;

namespace GameLogic.Entity
{
    interface IMoveableEntity
    {
        int f_uBounceNum { get; }               // 反弹次数 
        float f_fBounceLength { get; }          // 反弹长度

        Vector3 f_position { get; set; }
        Vector3 f_targetPosition {get; set; }
        float f_fMoveSpeed { get; set; }
        Quaternion f_direction { get; set; }
        Vector3 f_localEulerAngles {get; set; }
        string f_sName { get; set; }
        CSBaseAttacker owner { get; }

        void SelfRotate();
        void SetParticleRotation(Vector3 vector3);
        Transform f_transform { get; }
        bool f_bLog { get; }
    }
}
