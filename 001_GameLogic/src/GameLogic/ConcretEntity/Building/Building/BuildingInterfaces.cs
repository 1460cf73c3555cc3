/*
 * Interfaces for buildings, forts, mines and walls. Every one extends IBaseEntity. All except
 * IMine also extend IBaseSufferer, so they can be damaged, and IBuilding and IFort also extend
 * IBaseAttacker. IBuilding exposes its CSWall array through f_arrWall. IFort and IWall take
 * IBattlerObserver instances through paired add and remove calls, so whoever registers an observer
 * must also unregister it.
 */
namespace GameLogic.ConcretEntity.Building.Building
{
	internal interface IBuilding : GameLogic.Fight.Attacker.IBaseAttacker, GameLogic.Fight.Sufferer.IBaseSufferer, GameLogic.Entity.IBaseEntity
	{
		float f_fHeight { get; }
		bool f_bIsPlayer { get; }
		/// <summary>
		/// fDestroyTime is passed as a float; the interface does not fix its unit.
		/// </summary>
		void DestroyBuilding(float fDestroyTime);
		void BindingBullet(UnityEngine.GameObject goBullet, string tarBone);
		void Reset(string sBuildName, int uState);
		UnityEngine.GameObject f_goTitle { get; }
		GameLogic.ConcretEntity.Building.Wall.CSWall[] f_arrWall { get; }
		void DestroyHouseBtn();
	}
}

namespace GameLogic.ConcretEntity.Building.Fort
{
	internal interface IFort : GameLogic.Fight.Attacker.IBaseAttacker, GameLogic.Fight.Sufferer.IBaseSufferer, GameLogic.Entity.IBaseEntity
	{
		void ShowFort();
		void ShowFortBirth();
		float GetBattleDistance(UnityEngine.Vector3 vec3Pos);
		bool CheckInWall(UnityEngine.Vector3 vec3Pos);
		void HideFort();
		float f_height { get; }
		UnityEngine.Vector3 f_vecFortDir { get; }
		UnityEngine.Vector3 f_vec3FortRefresh01 { get; }
		UnityEngine.Vector3 f_vec3FortRefresh02 { get; }
		UnityEngine.Quaternion f_quaRotation { get; set; }
		void DoStopMove();
		void DoResumeMove();
		void SetMoveBattlerTarget(GameLogic.Fight.Sufferer.CSBaseSufferer target);
		/// <summary>
		/// This takes the same IBattlerObserver type that IWall.AddObserver takes, so one observer
		/// object can be registered with both a fort and a wall.
		/// </summary>
		void AddInWallCharacter(GameLogic.ConcretEntity.Character.IBattlerObserver observer);
		void DeleteInWallCharacter(GameLogic.ConcretEntity.Character.IBattlerObserver observer);
		void PlayAniByName(string sName);
		/// <summary>
		/// Here bClampForever has no default and callers must pass it, unlike IWall.PlayAni, where
		/// it defaults to false.
		/// </summary>
		void PlayAni(GameLogic.ConcretEntity.Character.EActionState eActionState, bool bClampForever);
		UnityEngine.GameObject f_goTitle { get; }
		void Fly();
		void BindingBullet(UnityEngine.GameObject gameObject, string tarBone);
		void PlayFortRepair();
		void RemoveFortRepair();
		void ReadyRemoveRestSoldier();
	}
}

namespace GameLogic.ConcretEntity.Building.Mine
{
	/// <summary>
	/// IMine adds only a height to IBaseEntity; it is neither an attacker nor a sufferer.
	/// </summary>
	internal interface IMine : GameLogic.Entity.IBaseEntity
	{
		float f_fHeight { get; }
	}
}

namespace GameLogic.ConcretEntity.Building.Wall
{
	internal interface IWall : GameLogic.Fight.Sufferer.IBaseSufferer, GameLogic.Entity.IBaseEntity
	{
		float GetBattleDistance(UnityEngine.Vector3 vecPos);
		void AddObserver(GameLogic.ConcretEntity.Character.IBattlerObserver observer);
		void RemoveObserver(GameLogic.ConcretEntity.Character.IBattlerObserver observer);
		/// <summary>
		/// The default of false lets callers omit bClampForever here.
		/// </summary>
		void PlayAni(GameLogic.ConcretEntity.Character.EActionState eActionState, bool bClampForever = false);
		void DestroyWall();
		UnityEngine.GameObject f_goTitle { get; }
		void RestCloseWall(bool bClose);
	}
}
