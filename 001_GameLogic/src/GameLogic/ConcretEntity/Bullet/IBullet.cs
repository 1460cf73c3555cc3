/*
 * Contract for a bullet entity. It covers the bullet's transform, position and rotation, setup
 * from a CSBullet with a target bone and an owner, material choice by side, and destruction.
 */
namespace GameLogic.ConcretEntity.Bullet
{
	internal interface IBullet : GameLogic.Entity.IBaseEntity
	{
		bool f_bLog { get; }
		UnityEngine.Vector3 f_position { get; set; }
		UnityEngine.Quaternion dir { get; set; }
		UnityEngine.Vector3 localEulerAngles { get; set; }
		void DestroyBullet();
		/// <summary>
		/// When the caller passes neither optional argument, uBulletNum is -1 and owner is null.
		/// </summary>
		void InitBulletInfo(CSBullet bullet, string tarBone, int uBulletNum = -1, GameLogic.Fight.Attacker.CSBaseAttacker owner = null);
		void SetMaterial(bool bIsPlayer);
		void UnLockBullet();
		void AddTailEffect(string sBulletName, string sModelName);
		void SelfRotate();
		void SetParticleRotation(UnityEngine.Vector3 vecDir);
		UnityEngine.Transform f_transform { get; }
	}
}
