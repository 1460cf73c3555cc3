/*
 * Character animation states, an observer interface, the ICharacter contract and property keys.
 * ICharacter combines the attacker, sufferer and entity interfaces with movement toward a sufferer
 * or a point, RVO avoidance, animation, death and physics hooks, and many accessors for model
 * parts. EProperty gives each of its ten stat slots a second name, so a lookup by either name
 * reaches the same value.
 */
namespace GameLogic.ConcretEntity.Character
{
	/// <summary>
	/// Values 0 to 36 run without gaps. eAS_Move adds no new value, so Enum.ToString on 6 may
	/// return either eAS_Run01 or eAS_Move.
	/// </summary>
	public enum EActionState
	{
		eAS_Attack01 = 0,
		eAS_Attack02 = 1,
		eAS_Dead01 = 2,
		eAS_Die01 = 3,
		eAS_Die02 = 4,
		eAS_Die03 = 5,
		eAS_Run01 = 6,
		eAS_Stand01 = 7,
		eAS_Stand02 = 8,
		eAS_Stand03 = 9,
		eAS_Suffer01 = 10,
		eAS_Born = 11,
		eAS_Push = 12,
		eAS_PushOver = 13,
		eAS_close = 14,
		eAS_open = 15,
		eAS_Take = 16,
		eAS_Rush = 17,
		eAS_Birth = 18,
		eAS_Dig = 19,
		eAS_Down = 20,
		eAS_Up = 21,
		eAS_UnderGround = 22,
		eAS_RefreshArms01 = 23,
		eAS_RefreshArms02 = 24,
		eAS_Skill01 = 25,
		eAS_Skill02 = 26,
		eAS_Skill03 = 27,
		eAs_Celebrate = 28,
		eAS_Jump = 29,
		eAS_Change01 = 30,
		eAS_Change02 = 31,
		eAS_Out = 32,
		eAS_Back = 33,
		eAS_Over = 34,
		eAS_Start = 35,
		eAS_RunToStand = 36,
		// Moving is the run action.
		eAS_Move = eAS_Run01,
	}

	/// <summary>
	/// IFort.AddInWallCharacter and IWall.AddObserver both accept this type; its two calls take no
	/// arguments.
	/// </summary>
	internal interface IBattlerObserver
	{
		void ResetTarget();
		void ObserverDie();
	}

	internal interface ICharacter : GameLogic.Fight.Attacker.IBaseAttacker, GameLogic.Fight.Sufferer.IBaseSufferer, GameLogic.Entity.IBaseEntity
	{
		/// <summary>
		/// sScale defaults to 1f when the caller omits it.
		/// </summary>
		void Reset(UnityEngine.Vector3 pos, bool bIsPlayer, float sScale = 1f);
		void SetColliderIsTrigger(bool bValue);
		void SetIsKinematic();
		void OnSufferCharge();
		void PlayAni(EActionState eActionState, bool bClampForever);
		void PlayAnimation(EActionState eActionState, bool bClampForever);
		bool isAttack();
		bool isSkill();
		void DestroyPlayer(float fDestroyTime);
		void DestoryPlayerImmediately();
		void SetHitBoxActive(bool bFlag);
		void OnSufferShock(float explosionForce, UnityEngine.Vector3 explosionPosition, float explosionRadius, float upwardsModifier);
		void SetMoveBattlerTarget(GameLogic.Fight.Sufferer.CSBaseSufferer traget);
		void SetMoveVecTarget(UnityEngine.Vector3 traget);
		void SetRVOState(bool bRvoState);
		void DoStopMove();
		void DoResumeMove();
		UnityEngine.Quaternion f_vecDir { get; set; }
		UnityEngine.Vector3 f_position { get; set; }
		UnityEngine.Quaternion f_quaRotation { get; set; }
		bool isLocked { get; }
		float BlowUp(UnityEngine.Vector3 vecDir);
		float GetClipLength(EActionState uState);
		void BindingBullet(UnityEngine.GameObject goBullet, string tarBone);
		void GetDieActionStateTime();
		void SetRvoControllerActive(bool bStata);
		void SetDir(UnityEngine.Vector3 vecDir, UnityEngine.Vector3 vecPos);
		int f_uGraphMask { get; set; }
		UnityEngine.GameObject f_goRVOModel { get; }
		UnityEngine.Transform f_transRVOModel { get; }
		UnityEngine.GameObject f_gModel { get; }
		UnityEngine.GameObject f_goChest { get; }
		UnityEngine.GameObject f_goTitle { get; }
		UnityEngine.Transform f_transTitle { get; }
		UnityEngine.GameObject f_goAttack { get; }
		UnityEngine.GameObject f_gShadow { get; }
		UnityEngine.Transform f_transShadow { get; }
		UnityEngine.GameObject f_goGongji { get; }
		UnityEngine.GameObject f_goGongji1 { get; }
		UnityEngine.GameObject f_goHead { get; }
		UnityEngine.GameObject f_goTrail { get; }
		/// <summary>
		/// This property is write-only: callers can set it but cannot read it back.
		/// </summary>
		bool f_bCanUpdateRVORotation { set; }
		void AddGatherScriptBySkill();
		UnityEngine.Vector3 GetAttackPos(int uBulletNum);
		bool f_bIsGameOver { get; set; }
		bool IsPlaying(EActionState eState);
		void SufferHightlight();
		bool f_bLog { get; }
		UnityEngine.GameObject f_goModel { get; }
	}
}

namespace GameLogic.ConcretEntity.Character.Property
{
	/// <summary>
	/// Values 0 to 9 are the ten stat slots, and every later member repeats one of them. A switch
	/// on EProperty therefore cannot hold, for example, both eP_PhyCrit and CritRate as separate
	/// case labels.
	/// </summary>
	public enum EProperty
	{
		eP_MaxHp = 0,
		eP_ATK = 1,
		eP_PhyCrit = 2,
		eP_Avoid = 3,
		eP_AttackSpeed = 4,
		eP_MoveSpeed = 5,
		eP_AttackRange = 6,
		eP_HurtRange = 7,
		eP_HurtAngle = 8,
		eP_HurtCount = 9,
		// Names the property tables load under; each is the same key as the eP_ value it fills.
		CritRate = eP_PhyCrit,
		AttackTimeInterval = eP_AttackSpeed,
		MoveSpeed = eP_MoveSpeed,
		RangeMax = eP_AttackRange,
		TriggerRange = eP_HurtRange,
		TriggerAngle = eP_HurtAngle,
		TriggerNum = eP_HurtCount,
		HpMax_Fix = eP_MaxHp,
		Attack_Physic_Fix = eP_ATK,
		Defence_Physic_Fix = eP_Avoid,
	}
}
