/*
 * Maps configured AI type strings to AI objects for attackers, bullets and monsters. Each method
 * switches on the string with exact, case-sensitive matching and builds one new AI bound to the
 * given entity. The attacker and monster lookups fall back to a default class for an unknown or
 * null type, so they always return an object. The bullet lookup has no fallback and returns null
 * for an unlisted name. CSBullet.Init calls CreateBulletAI and starts the result straight away.
 */
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character;
using GameLogic.Config;
using GameLogic.AI;
using GameLogic.AI.GatherAI;
using GameLogic.AI.BulletAI;
using GameLogic.AI.MonsterAI;
using GameLogic.ConcretEntity.Monster;
using GameLogic.ConcretEntity.Bullet;

namespace GameLogic.AI
{
    /// <summary>
    /// 各角色和子弹的AI分支
    /// </summary>
    class CSAIFactory
    {
        /// <summary>
        /// Picks the attacker AI from attacker.f_sAIType. A null, empty or unlisted type lands in
        /// default and yields a plain CSNormalAI, so the result is never null.
        /// </summary>
        public static CSBaseAttackerAI CreateAI(CSBaseAttacker attacker)
        {
            CSBaseAttackerAI atkAI = null;
            switch (attacker.f_sAIType)
            {
                case "躲避":
                    atkAI = new CSGunnersAI(attacker); break;
                case "死后生成障碍":
                    atkAI = new CSDeathBlockingAI(attacker); break;
                case "裂变":
                    atkAI = new CSFissionAI(attacker); break;
                case "变茧":
                    atkAI = new CSVariableCocoonAI(attacker); break;
                case "茧":
                    atkAI = new CSCocoonAI(attacker); break;
                case "建筑":
                    atkAI = new CSBuildingAI(attacker); break;
                case "过渡隐藏":
                    atkAI = new CSFatGunnerAI(attacker); break;
                case "切换状态":
                    atkAI = new CSMorphAI(attacker); break;
                case "发射小兵":
                    atkAI = new CSRunAwayAI(attacker); break;
                case "治愈":
                    atkAI = new CSCureAI(attacker); break;
                case "采集":
                    atkAI = new CSBaseGatherAI(attacker); break;
                case "长大":
                    atkAI = new CSDiggerIIAI(attacker); break;
                case "闪电":
                    atkAI = new CSLineAI(attacker); break;
                case "拉人":
                    atkAI = new CSComeHereAI(attacker); break;
                case "雷神":
                    atkAI = new CSLineIIAI(attacker); break;
                case "吞噬":
                    atkAI = new CSSwallowAI(attacker); break;
                case "自爆":
                    atkAI = new CSBombAI(attacker); break;
                case "飓风":
                    atkAI = new CSTyphoonAI(attacker); break;
                case "基地":
                    atkAI = new CSFortAI(attacker); break;
                case "分身":
                    atkAI = new CSNinjiaAI(attacker); break;
                case "飞机":
                    atkAI = new CSPlaneAI(attacker); break;
                case "嘲讽脸":
                    atkAI = new CSBarrelAI(attacker); break;
                case "投石机":
                    atkAI = new CSCatapultsAI(attacker); break;
                case "狙击":
                    atkAI = new CSSnipeAttackerAI(attacker); break;
                case "龙龟":
                    atkAI = new CSDragonTurtleAI(attacker); break;
                case "冲刺":
                    atkAI = new CSSprintAI(attacker); break;
                default:
                    atkAI = new CSNormalAI(attacker); break;
            }
            return atkAI;
        }

        /// <summary>
        /// Builds the bullet's AI from the configured name. There is no default branch, so any name
        /// outside these seven cases returns null. CSBullet.Init calls StartAI on the result, so
        /// every bullet config's f_sBulletAI must be one of these names.
        /// </summary>
        public static CSBaseBulletAI CreateBulletAI(CSBullet bullet, string sBulletAI)
        {
            CSBaseBulletAI bulletAI = null;
            switch (sBulletAI)
            {
                case "普通子弹":
                    bulletAI = new CSNormalBulletAI(bullet); break;
                case "落地伤害":
                    bulletAI = new CSCatapultBulletAI(bullet); break;
                case "落地加兵":
                    bulletAI = new CSCatapultAddSolidersBulletAI(bullet); break;
                case "核武器":
                    bulletAI = new CSBobmBulletAI(bullet); break;
                case "战术导弹":
                    bulletAI = new CSTacticalBulletAI(bullet); break;
                case "反弹子弹":
                    bulletAI = new CSBounceBulletAI(bullet); break;
                case "溅射子弹":
                    bulletAI = new CSSputteringBulletAI(bullet); break;
            }
            return bulletAI;
        }

        /// <summary>
        /// This overload is chosen when the argument's static type is CSMonster. Only 手掌 gets a
        /// specialised AI; every other value, null included, gets CSBaseMonsterAI.
        /// </summary>
        public static CSBaseMonsterAI CreateAI(CSMonster monster)
        {
            CSBaseMonsterAI aiMonster = null;
            switch (monster.f_sAIType)
            {
                case "手掌":
                    aiMonster = new CSMonsterPlamAI(monster); break;
                default:
                    aiMonster = new CSBaseMonsterAI(monster); break;
            }
            return aiMonster;
        }
    }
}
