/*
 * Loads and launches bullets for one attacker. LoadBullet creates a pooled bullet model sized by
 * attacker kind and queues a CSBullet on the attacker. The launch methods take queued bullets, aim
 * them at a point or target, apply the attacker's impacts and remove them from the queue. Every
 * method does nothing if the attacker is null or dead or the battle is over.
 */
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.ConcretEntity.Building.Fort;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    internal class CSCreateBulletOP
    {
        private CSBaseAttacker m_attacker;

        public CSCreateBulletOP(CSBaseAttacker attacker)
        {
            this.m_attacker = attacker;
        }
        public void LoadBullet(string sBulletName, string sPointName, int uBulletNum = -1, bool bShowMoveTrack = false, string sDebuff = " ", float fDebuffTime = 1f, float fCriticalScale = 2f, float fAddDamage = 0.0f, string sSkillName = " ")
        {
            if (string.IsNullOrEmpty(sBulletName) || (this.m_attacker == null || (this.m_attacker.f_bIsDie || CSBattleMgr.f_instance.f_bGameOver)))
                return;
            // Scale is 2 by default, 5 for forts, or the per-model bullet scale from config for
            // characters. The "Hero20Bullet" model uses 2 whatever the attacker.
            float fScale = 2f;
            CSCharacter csCharacter = this.m_attacker as CSCharacter;
            if (this.m_attacker is CSFort)
                fScale = 5f;
            else if (csCharacter != null)
                fScale = CSResSoldierScaleCfg.GetData(this.m_attacker.f_sModelName).f_fBulletScale;
            string moudel = CSBulletCfg.GetData(sBulletName).f_sMoudel;
            if (moudel == "Hero20Bullet")
                fScale = 2f;
            GameObject model;
            // If the prefab manager returns no bullet, nothing is queued.
            IBullet bullet = CSPrefabMgr.CreateBullet(moudel, out model, fScale);
            if (bullet == null)
                return;
            this.m_attacker.AddBullet(new CSBullet(bullet, this.m_attacker, sBulletName, sPointName, uBulletNum, bShowMoveTrack, sDebuff, fDebuffTime, fCriticalScale, fAddDamage, sSkillName));
        }

        /// <summary>
        /// -1 launches every queued bullet; any other count launches up to that many in queue
        /// order. Example: with 3 queued and a count of 5, all 3 launch and the loop breaks at
        /// index 3.
        /// </summary>
        public void LaunchBullet(int LaunchBulletNum, Vector3 tarPos, bool bSetTarPos, CSBaseSufferer target = null, bool bIsParabolaBattle = false)
        {
            if (this.m_attacker == null || this.m_attacker.f_bIsDie || CSBattleMgr.f_instance.f_bGameOver)
                return;
            System.Collections.Generic.List<CSBullet> arrBullet = this.m_attacker.f_arrBullet;
            // Takes a snapshot because RemoveBullet changes the attacker's list during the loop;
            // indexing the live list would skip bullets.
            CSBullet[] arrQueued = arrBullet.ToArray();
            LaunchBulletNum = LaunchBulletNum == -1 ? arrBullet.Count : LaunchBulletNum;
            for (int index = 0; index < LaunchBulletNum; ++index)
            {
                if (index >= arrQueued.Length)
                    break;
                // bSetTarPos selects point mode; otherwise the bullet is aimed at target with the
                // parabola flag.
                if (bSetTarPos)
                    arrQueued[index].Init(tarPos);
                else
                    arrQueued[index].Init(true, target, bIsParabolaBattle);
                arrQueued[index].SetImplacts(this.m_attacker.f_sImpacts);
                this.m_attacker.RemoveBullet(arrQueued[index]);
            }
        }

        /// <summary>
        /// Launches the bullet GetBulletByName returns for this name, in target mode with no
        /// explicit target; does nothing if none matches.
        /// </summary>
        public void LaunchBulletByBulletName(string sBulletName)
        {
            if (this.m_attacker == null || this.m_attacker.f_bIsDie || CSBattleMgr.f_instance.f_bGameOver)
                return;
            CSBullet bulletByName = this.m_attacker.GetBulletByName(sBulletName);
            if (bulletByName == null)
                return;
            bulletByName.Init(true, null, false);
            bulletByName.SetImplacts(this.m_attacker.f_sImpacts);
            this.m_attacker.RemoveBullet(bulletByName);
        }

        /// <summary>
        /// Same lookup, but the bullet is sent to the given world point.
        /// </summary>
        public void LaunchBulletByBulletName(string sBulletName, Vector3 vecPos)
        {
            if (this.m_attacker == null || this.m_attacker.f_bIsDie || CSBattleMgr.f_instance.f_bGameOver)
                return;
            CSBullet bulletByName = this.m_attacker.GetBulletByName(sBulletName);
            if (bulletByName == null)
                return;
            bulletByName.Init(vecPos);
            bulletByName.SetImplacts(this.m_attacker.f_sImpacts);
            this.m_attacker.RemoveBullet(bulletByName);
        }
    }
}
