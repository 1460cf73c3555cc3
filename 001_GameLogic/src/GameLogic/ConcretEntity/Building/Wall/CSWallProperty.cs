/*
 * Sets a wall's HP as a percentage of its side's fort HP, then pushes every HP change to the
 * wall's display. InitProperty starts from the fort HP for the field and level. Player walls take
 * their share from the owned technology, and counsellor bonuses are added before the wall starts
 * at full HP. After each hit, OnDamageEnd refreshes the HP values and shows the HP bar.
 */
using System;
using GameLogic.Config;
using GameLogic.Fight.Sufferer;
using GameLogic.InitData;
using GameLogic.Item.Counsellor;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;

namespace GameLogic.ConcretEntity.Building.Wall
{
	internal class CSWallProperty : CSBaseSuffererProperty
	{
		public CSWallProperty(CSWall wall) : base(wall)
		{
			this.m_wall = wall;
		}

		public int f_uMaxLevel
		{
			get
			{
				return this.m_uMaxLevel;
			}
			set
			{
				this.m_uMaxLevel = value;
			}
		}

		public int f_uCurLevel
		{
			get
			{
				return this.m_uCurLevel;
			}
			set
			{
				this.m_uCurLevel = value;
			}
		}

		public float f_fMaxHP
		{
			get
			{
				return this.m_fMaxHP;
			}
			set
			{
				this.m_fMaxHP = value;
			}
		}

		public float f_fCurHP
		{
			get
			{
				return this.m_fCurHP;
			}
			set
			{
				this.m_fCurHP = value;
			}
		}

		public void InitProperty(CSTeam team)
		{
			// Player and enemy walls read different share keys.
			string sShareKey = team.f_bIsPlayer ? "围墙占基地血量" : "敌方围墙占基地血量";
			float fHPShare = CSBattleValueCfg.GetData(sShareKey).f_fNum;
			float fFortHP = 100f;
			CSBattlefieldSceneCfg data = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId);
			if (this.m_wall.f_bIsPlayer)
			{
				fFortHP = data.f_fPlayerFortHP * (float)CSBuildingLevelPropertyCfg.GetData(CSUserData.f_uLevel).f_fHp;
			}
			else
			{
				fFortHP = data.f_fEnemyFortHP * (float)CSBuildingLevelPropertyCfg.GetData(data.f_uMonsterLevel).f_fHp;
			}
			// Player walls only: each consecutive numbered key found overwrites the share, so the
			// highest unbroken index wins, and a missing number stops the loop.
			for (int i = 1; SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("围墙血量" + i) && this.m_wall.f_bIsPlayer; i++)
			{
				string tecID = SCR_AccountDataMgr.f_dicUserFinalOwn["围墙血量" + i];
				fHPShare = CSTechnologyCfg.GetData(tecID).f_fValue;
			}
			// The share is a percentage, e.g. fort HP 10000 with share 30 gives 3000.
			this.m_fMaxHP = fFortHP * fHPShare / 100f;
			if (CSSceneMgr.f_sCurFieldId == "test")
			{
				this.m_fCurHP = CSBuildingCfg.GetData("围墙").f_fHP;
				this.m_fMaxHP = this.m_fCurHP;
			}
			// Each counsellor entry whose part name matches adds a multiplicative bonus, e.g. two
			// entries of 0.1 give ×1.21. This also applies on top of the test-field value.
			if (CSCounsellor._sOnBattleCounsellorName != null && this.m_wall.f_bIsPlayer)
			{
				CSCounsellorCfg counsellorCfg = CSCounsellorCfg.GetData(CSCounsellor._sOnBattleCounsellorName);
				for (int j = 0; j < counsellorCfg.addInfoNum; j++)
				{
					string strSkillName = null;
					string strPartName;
					float fSkillAddInfo;
					counsellorCfg.GetASkillAddInfo(j, out strPartName, out strSkillName, out fSkillAddInfo);
					if (strPartName.Contains("围墙"))
					{
						this.m_fMaxHP += this.m_fMaxHP * fSkillAddInfo;
					}
				}
			}
			this.m_fCurHP = this.m_fMaxHP;
			this.m_wall.RefreshHP(this.m_fCurHP, this.m_fMaxHP);
		}

		protected override void OnDamageEnd()
		{
			this.m_wall.RefreshHP(this.m_fCurHP, this.m_fMaxHP);
			this.m_wall.SufferShowHpBar();
		}

		private CSWall m_wall;

		private int m_uMaxLevel;

		private int m_uCurLevel;
	}
}
