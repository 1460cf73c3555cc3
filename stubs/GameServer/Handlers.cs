// Stand-in for the game server: the replies. Each public static method is named after the Gac2Gas RPC
// it answers and sends what the client's CSGas2GacShellDef handler for the reply reads, computed from
// the request, the account's player state and the client's own config tables. Calls with no method
// here get no reply. Plain rules only: no balancing beyond what a reply needs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GameServer
{
    public static class Handlers
    {
        const int Gold = 1, Diamond = 2, Stamina = 3;
        static readonly Random ms_random = new Random();

        public static void Dispatch(Session s, string name, object[] a)
        {
            MethodInfo m = typeof(Handlers).GetMethod(name, BindingFlags.Public | BindingFlags.Static);
            if (m == null || name == "Dispatch" || (s.ConnectionTestsOnly && !name.StartsWith("TestRpcToGas")))
                return;
            // Everything past login needs a logged-in account, but the connection tests.
            if (s.User == null && name != "LoginGame" && name != "SDKMILoginGame" && name != "ForceLogin" && !name.StartsWith("TestRpcToGas"))
                return;
            try
            {
                if (s.User != null)
                    NewDay(s.Player);
                if (s.User != null && RestoreStamina(s.Player))
                    SendStamina(s);
                m.Invoke(null, new object[] { s, a });
            }
            catch (TargetInvocationException e)
            {
                // A request the state or tables cannot answer gets no reply but the error, as the game server
                // tells it ("类型：<kind>" then "堆栈：<stack>"); the server goes on.
                Console.WriteLine(name + " failed: " + e.InnerException);
                s.SendError("类型：" + name + " " + e.InnerException.GetType().Name + "\n堆栈：" + e.InnerException);
            }
        }

        // ---- login ----

        public static void LoginGame(Session s, object[] a)
        {
            Authenticate(s, (string)a[1], (string)a[2], (bool)a[11]);
        }

        /// <summary>The sign-in service's uid stands for the user name; its session token is not checked.</summary>
        public static void SDKMILoginGame(Session s, object[] a)
        {
            if ((string)a[1] == "")
                s.Send("SDKLoginFailed", "SDK登录失败");
            else
                Authenticate(s, (string)a[1], "", (bool)a[11]);
        }

        /// <summary>A new user name is registered; a known one needs its password MD5; a user connected elsewhere is asked first.</summary>
        static void Authenticate(Session s, string user, string md5, bool first)
        {
            Account acc;
            if (Store.Accounts.TryGetValue(user, out acc))
            {
                if (acc.PasswordMD5 != md5)
                {
                    s.Send("AuthFailed", "密码错误");
                    return;
                }
            }
            else
            {
                Store.Accounts[user] = NewAccount(md5);
                Store.Save();
                s.Send("RegisterSuccess", "注册成功");
            }
            Session other = Session.FindLoggedIn(user);
            if (other != null && other != s)
            {
                s.PendingUser = user;
                s.Send("IfNeedForceLogin", "该账号已在别处登录");
                return;
            }
            Login(s, user, first);
        }

        /// <summary>The client agreed to take over: the old connection is told to log out. bNeedSyncData (true from the
        /// login screen's panel, false when a reconnect answers by itself) says whether the player data is sent again.</summary>
        public static void ForceLogin(Session s, object[] a)
        {
            if (s.PendingUser == null)
                return;
            Session other = Session.FindLoggedIn(s.PendingUser);
            if (other != null)
            {
                other.User = null;
                other.Send("ForcedLogout", "账号在别处登录");
            }
            string user = s.PendingUser;
            s.PendingUser = null;
            Login(s, user, (bool)a[0]);
        }

        static Account NewAccount(string md5)
        {
            Account acc = new Account { PasswordMD5 = md5, Player = Store.Template.Copy() };
            acc.Player.StaminaTime = Now();
            return acc;
        }

        static void Login(Session s, string user, bool first)
        {
            if (ms_staminaTimer == null)
                ms_staminaTimer = new System.Threading.Timer(_ => StaminaTick(), null, 1000, 1000);
            s.User = user;
            s.Send("LoginSuccess", "登录成功");
            if (!first)
            {
                // A reconnect: the client still holds its data.
                s.Send("ResumeGame", "");
                return;
            }
            NewDay(s.Player);
            PushPlayer(s, s.Player);
            s.Send("EnterGame", "");
        }

        static void PushPlayer(Session s, Player p)
        {
            RestoreStamina(p);
            s.Send("RetPlayerLevel", p.Level, p.Exp);
            s.Send("RetInitUserIntegral", p.Gold, p.Diamond, p.Stamina);
            s.Send("RetHPReplyTime", StaminaInterval() - (int)(Now() - p.StaminaTime));
            s.Send("InitBuySkillPointMsg", p.BuySkillPointTimes);
            foreach (Hero h in p.Heroes)
                s.Send("InitHeroMsgBegin", h.Name, h.Stage, h.Level, h.Exp, h.Star, h.NewMark);
            s.Send("InitHeroMsgEnd", "");
            foreach (Hero h in p.Heroes)
                foreach (KeyValuePair<int, string> e in h.Equips)
                    s.Send("InitHeroEquipInlayMsgBegin", h.Name, e.Key, e.Value);
            s.Send("InitHeroEquipInlayMsgEnd", "");
            foreach (Hero h in p.Heroes)
                foreach (KeyValuePair<string, int> e in h.Enchants)
                    s.Send("InitHeroEquipEnchantMsg", h.Name, e.Key, e.Value, 0);
            foreach (Hero h in p.Heroes)
            {
                SendHeroRunes(s, h, "InitHeroRuneInlayMsgBegin", "InitHeroRuneInlayMsg");
                s.Send("InitHeroRuneInlayMsgEnd", h.Name);
            }
            foreach (Hero h in p.Heroes)
                SendHeroSkills(s, h);
            s.Send("InitHeroSkillMsgEnd", "");
            foreach (KeyValuePair<string, int> c in p.Counsellors)
                s.Send("InitCounsellorBegin", c.Key, c.Value);
            s.Send("GetRandomCounsellorNames", p.RandomCounsellorNames);
            s.Send("GetCounsellorFightTimes", p.CounsellorFightTimes);   // the day's spars, known before the counsellor view first opens
            for (int i = 0; i < p.Bag.Count; i++)
                if (p.Bag[i].Count > 0)
                    s.Send("InitPlayerBagBegin", i, p.Bag[i].Type, p.Bag[i].Name, p.Bag[i].Count);
            s.Send("InitPlayerBagEnd", "");
            s.Send("SetAccountLevelStar", string.Concat(p.LevelStars.Select(kv => kv.Key + "," + kv.Value + "*")));
            SendTechRecords(s, p);
            s.Send("InitAccountPower", p.Stars, "");
            foreach (KeyValuePair<string, string> t in p.OwnedTech)
                s.Send("InitUserOwnItem", t.Key, t.Value);
            foreach (string f in p.FirstFinish)
                s.Send("ReturnFirstFinish", f);
            foreach (string ach in p.Achievements)
                s.Send("RetFinishedAchievement", ach);
            s.Send("RetFinishedAchievementEnd", "");
            s.Send("RetCollectFinishInfo", true, "", string.Join(",", p.AddupLoginCollected));
            s.Send("RetIsCollectToDay", p.LastCollectDate == Today() ? 1 : 0);
            SendDayTasks(s);
            // the client holds no ball game board yet: it asks for one when the game opens
            s.Send("NeedGetBallGameData");
        }

        public static void GetFinishLevel(Session s, object[] a)
        {
            s.Send("ReturnFinishLevel", string.Join(",", s.Player.FinishedLevels), (string)a[0]);
        }

        public static void InitEquipMsgGuide(Session s, object[] a)
        {
            SendEquipGuide(s);
        }

        /// <summary>For each hero part not inlaid, the HeroAdvanceCfg equipment of its stage: in the bag (bIsComplex false:
        /// 可装备), or else made by EquipComplex (true: 可合成, CSHeroMain.GetEquipLabel); the client keeps inlays waiting until the End.</summary>
        static void SendEquipGuide(Session s)
        {
            s.Send("InitEquipMsgGuideBegin", "");
            foreach (Hero h in s.Player.Heroes)
            {
                Dictionary<string, string> row = Tables.Rows("Hero/HeroAdvanceCfg").FirstOrDefault(r => r["英雄名"] == h.Name && Tables.Int(r, "阶段", 0) == h.Stage);
                for (int part = 1; row != null && part <= 4; part++)
                {
                    string equip = row["所需物品" + part];
                    if (h.Equips.ContainsKey(part) || equip == "")
                        continue;
                    if (s.Player.ItemCount(equip) > 0)
                        s.Send("InitEquipMsgGuide", h.Name, part, false);
                    else if (Tables.Find("Item/Equip/EquipComplex", "合成装备名称", equip) != null)
                        s.Send("InitEquipMsgGuide", h.Name, part, true);
                }
            }
            s.Send("InitEquipMsgGuideEnd", "");
        }

        public static void InitRuneMsg(Session s, object[] a)
        {
            SendRuneGuide(s);
        }

        /// <summary>The rune slots of heroes from stage 4 (CSHeroMain.RetRuneState): state 1 empty, 2 holding a rune.</summary>
        static void SendRuneGuide(Session s)
        {
            s.Send("InitRuneMsgGuideBegin", "");
            foreach (Hero h in s.Player.Heroes)
                for (int part = 1; h.Stage >= 4 && part <= 4; part++)
                    s.Send("InitRuneMsgGuide", h.Name, part, h.Runes.ContainsKey(part) ? 2 : 1);
            s.Send("InitRuneMsgGuideEnd", "");
        }

        /// <summary>A hero's runes as CSHeroRuneData.UpdateRuneData reads them: hero, part, rune name, count (the End,
        /// sent by the caller, names the hero whose rune properties the client then updates).</summary>
        static void SendHeroRunes(Session s, Hero h, string begin, string msg)
        {
            s.Send(begin, h.Name);
            foreach (KeyValuePair<int, string> r in h.Runes)
                s.Send(msg, h.Name, r.Key, r.Value, 1);
        }

        /// <summary>Inlays a bag rune of that part (RuneItemCfg 符文部位) in a hero from stage 4; the rune it replaces goes
        /// back to the bag. The End carries the part, which CSRune.RetRuneWndInfo compares with the open one.</summary>
        public static void HeroRuneInlay(Session s, object[] a)
        {
            Player p = s.Player;
            Hero h = p.FindHero((string)a[0]);
            string rune = (string)a[1];
            int part = (int)a[2];
            if (h == null || h.Stage < 4 || p.ItemCount(rune) < 1 || Tables.Int(Tables.Find("Item/Rune/RuneItemCfg", "符文名称", rune), "符文部位", 0) != part)
                return;
            string old;
            if (h.Runes.TryGetValue(part, out old))
                ChangeItem(s, old, 0, 1);
            ChangeItem(s, rune, 0, -1);
            h.Runes[part] = rune;
            Store.Save();
            SendHeroRunes(s, h, "ReturnHeroRuneInlayMsgBegin", "ReturnHeroRuneInlayMsg");
            SendRuneGuide(s);
            s.Send("ReturnHeroRuneInlayMsgEnd", h.Name, part);
        }

        public static void HeroUnLoadRune(Session s, object[] a)
        {
            Hero h = s.Player.FindHero((string)a[0]);
            int part = (int)a[1];
            string old;
            if (h == null || !h.Runes.TryGetValue(part, out old))
                return;
            h.Runes.Remove(part);
            ChangeItem(s, old, 0, 1);
            Store.Save();
            SendHeroRunes(s, h, "ReturnHeroRuneInlayMsgBegin", "ReturnHeroRuneInlayMsg");
            SendRuneGuide(s);
            s.Send("ReturnHeroRuneInlayMsgEnd", h.Name, part);
        }

        public static void SaveFirstFinish(Session s, object[] a)
        {
            if (!s.Player.FirstFinish.Contains((string)a[0]))
                s.Player.FirstFinish.Add((string)a[0]);
            Store.Save();
            s.Send("ReturnFirstFinish", (string)a[0]);
        }

        public static void ResetHeroNewMark(Session s, object[] a)
        {
            foreach (string name in ((string)a[0]).Split(','))
            {
                Hero h = s.Player.FindHero(name);
                if (h != null)
                    h.NewMark = 0;
            }
            Store.Save();
        }

        // ---- gold, stamina, skill points ----

        public static void PrepareBuyGold(Session s, object[] a)
        {
            int times = s.Player.BuyGoldTimes + 1;
            if (Tables.Find("user/UserBuyGoldCfg", "次数", times.ToString()) == null)
                s.Send("RetPrepareBuyGold", false, 0, "今日购买次数已用完");
            else
                s.Send("RetPrepareBuyGold", true, times, "");
        }

        public static void BuyGold(Session s, object[] a)
        {
            Player p = s.Player;
            Dictionary<string, string> row = Tables.Find("user/UserBuyGoldCfg", "次数", (p.BuyGoldTimes + 1).ToString());
            if (row == null)
            {
                s.Send("RetBuyGold", false, "今日购买次数已用完");
                return;
            }
            int cost = Tables.Int(row, "钻石", 0);
            if (p.Diamond < cost)
            {
                s.Send("RetBuyGold", false, "钻石不足");
                return;
            }
            p.BuyGoldTimes++;
            p.Diamond -= cost;
            p.Gold += Tables.Int(row, "金币", 0);
            Store.Save();
            s.Send("RetAddIntegral", Diamond, p.Diamond);
            s.Send("RetAddIntegral", Gold, p.Gold);
            s.Send("RetBuyGold", true, "购买成功");
        }

        public static void PrepareBuyPower(Session s, object[] a)
        {
            int times = s.Player.BuyPowerTimes + 1;
            if (Tables.Find("user/UserBuyPowerCfg", "次数", times.ToString()) == null)
                s.Send("RetPrepareBuyPower", false, 0, "今日购买次数已用完");
            else
                s.Send("RetPrepareBuyPower", true, times, "");
        }

        public static void BuyPower(Session s, object[] a)
        {
            Player p = s.Player;
            Dictionary<string, string> row = Tables.Find("user/UserBuyPowerCfg", "次数", (p.BuyPowerTimes + 1).ToString());
            if (row == null)
            {
                s.Send("RetBuyPower", false, "今日购买次数已用完");
                return;
            }
            int cost = Tables.Int(row, "钻石", 0);
            if (p.Diamond < cost)
            {
                s.Send("RetBuyPower", false, "钻石不足");
                return;
            }
            p.BuyPowerTimes++;
            p.Diamond -= cost;
            p.Stamina += Tables.Int(row, "体力", 0);
            Store.Save();
            s.Send("RetAddIntegral", Diamond, p.Diamond);
            s.Send("RetAddIntegral", Stamina, p.Stamina);
            s.Send("RetBuyPower", true, "购买成功");
        }

        public static void RetSkillPointNum(Session s, object[] a)
        {
            s.Send("ReturnSkillPointNum", s.Player.SkillPoints, s.Player.BuySkillPointTimes);
        }

        public static void BuySkillPointNum(Session s, object[] a)
        {
            Player p = s.Player;
            Dictionary<string, string> row = Tables.Find("user/UserBuySkillPointCfg", "次数", (p.BuySkillPointTimes + 1).ToString());
            int cost = Tables.Int(row, "钻石", 0);
            if (row == null || p.Diamond < cost)
            {
                s.Send("ReturnBuySkillPoint", false, row == null ? "今日购买次数已用完" : "钻石不足", p.SkillPoints, p.BuySkillPointTimes);
                return;
            }
            p.BuySkillPointTimes++;
            p.Diamond -= cost;
            p.SkillPoints += Tables.Int(row, "技能点", 0);
            Store.Save();
            s.Send("RetAddIntegral", Diamond, p.Diamond);
            s.Send("ReturnBuySkillPoint", true, "购买成功", p.SkillPoints, p.BuySkillPointTimes);
        }

        // ---- bag ----

        public static void SellItem(Session s, object[] a)
        {
            Player p = s.Player;
            string name = (string)a[0];
            int count = (int)a[1];
            if (count <= 0 || p.ItemCount(name) < count)
                return;
            p.Gold += Tables.Int(Tables.Find("Item/BaseItemCfg", "物品名", name), "出售价格", 0) * count;
            ChangeItem(s, name, 0, -count);
            Store.Save();
            s.Send("RetAddIntegral", Gold, p.Gold);
        }

        public static void DelItem(Session s, object[] a)
        {
            string name = (string)a[0];
            int count = (int)a[1];
            if (count <= 0 || s.Player.ItemCount(name) < count)
                return;
            ChangeItem(s, name, 0, -count);
            Store.Save();
        }

        public static void UsePhysicalItem(Session s, object[] a)
        {
            Player p = s.Player;
            string name = (string)a[0];
            if (p.ItemCount(name) < 1)
                return;
            p.Stamina += Tables.Int(Tables.Find("Item/ItemPropertyCfg", "物品名", name), "物品数据", 0);
            ChangeItem(s, name, 0, -1);
            Store.Save();
            s.Send("RetAddIntegral", Stamina, p.Stamina);
        }

        public static void UseExpItem(Session s, object[] a)
        {
            Player p = s.Player;
            string name = (string)a[0];
            Hero h = p.FindHero((string)a[1]);
            if (h == null || p.ItemCount(name) < 1)
                return;
            int preLevel = h.Level, preExp = h.Exp;
            // only an item whose ItemPropertyCfg rows are of the type 经验 gives exp and is used up; any other gets
            // the answer with nothing added (the client waits for it)
            int add = Tables.Rows("Item/ItemPropertyCfg").Where(r => r["物品名"] == name && r["物品类型"] == "经验").Sum(r => Tables.Int(r, "物品数据", 0));
            if (add > 0)
            {
                AddHeroExp(p, h, add);
                if (h.Level > preLevel)
                    TaskDone(s, "士兵升级");
                ChangeItem(s, name, 0, -1);
                Store.Save();
            }
            s.Send("UpDateHeroExp", h.Name, preLevel, preExp, h.Level, h.Exp, add, HeroLevelExp(h.Level), true);
        }

        public static void GM_AddItem(Session s, object[] a)
        {
            string name = (string)a[0];
            int count = (int)a[1];
            ChangeItem(s, name, ItemType(name), count);
            Store.Save();
            s.Send("RetGMMsg", "添加物品 " + name + " x" + count);
        }

        // ---- heroes ----

        public static void SummonHero(Session s, object[] a)
        {
            Player p = s.Player;
            string name = (string)a[0];
            Dictionary<string, string> row = Tables.Rows("Hero/HeroSoulStoneCfg").FirstOrDefault(r => r["英雄名"] == name && r.ContainsKey("召唤灵魂石名"));
            string stone = row == null ? null : row["召唤灵魂石名"];
            int need = Tables.Int(row, "召唤灵魂石数量", 0);
            if (row == null || p.FindHero(name) != null || p.ItemCount(stone) < need)
            {
                s.Send("ReturnSummonHero", name, false);
                return;
            }
            ChangeItem(s, stone, 0, -need);
            AddHero(s, name, Tables.Int(row, "英雄星级", 1));
            Store.Save();
            s.Send("ReturnSummonHero", name, true);
        }

        public static void AddNewHero(Session s, object[] a)
        {
            string name = (string)a[0];
            bool added = s.Player.FindHero(name) == null;
            if (added)
            {
                AddHero(s, name, 1);
                Store.Save();
            }
            s.Send("AddNewHeroReturn", added);
        }

        /// <summary>A Guide/ActionEvent event adds the heroes named in its 事件参数 (a comma list, bracketed when it holds a comma), once per account.</summary>
        public static void ActionEvent(Session s, object[] a)
        {
            string name = (string)a[0];
            Dictionary<string, string> row = Tables.Find("Guide/ActionEvent", "事件名称", name);
            if (row == null || s.Player.ActionEvents.Contains(name))
            {
                s.Send("RetActionEvent", false, name);
                return;
            }
            s.Player.ActionEvents.Add(name);
            foreach (string hero in row["事件参数"].Trim('[', ']').Split(','))
                if (hero != "" && s.Player.FindHero(hero) == null)
                    AddHero(s, hero, 1);
            Store.Save();
            s.Send("RetActionEvent", true, name);
        }

        public static void HeroRisingStar(Session s, object[] a)
        {
            Player p = s.Player;
            Hero h = p.FindHero((string)a[0]);
            if (h == null)
                return;
            Dictionary<string, string> row = Tables.Rows("Hero/HeroSoulStoneCfg").FirstOrDefault(r => r["英雄名"] == h.Name && Tables.Int(r, "英雄星级", 0) == h.Star);
            string stone = row == null ? null : row["转化灵魂石名"];
            int need = Tables.Int(row, "升星灵魂石数量", 0);
            if (row == null || p.ItemCount(stone) < need)
            {
                s.Send("ReturnHeroRisingStar", false, "灵魂石不足", h.Name, h.Star, h.Star);
                return;
            }
            ChangeItem(s, stone, 0, -need);
            h.Star++;
            TaskDone(s, "士兵进化");
            Store.Save();
            s.Send("ReturnHeroRisingStar", true, "", h.Name, h.Star - 1, h.Star);
        }

        /// <summary>Inlays the HeroAdvanceCfg equipment for the hero's stage and that part, taken from the bag.</summary>
        public static void HeroEquipInlay(Session s, object[] a)
        {
            Player p = s.Player;
            Hero h = p.FindHero((string)a[0]);
            int part = (int)a[1];
            Dictionary<string, string> row = h == null ? null : Tables.Rows("Hero/HeroAdvanceCfg").FirstOrDefault(r => r["英雄名"] == h.Name && Tables.Int(r, "阶段", 0) == h.Stage);
            string equip = row == null || !row.ContainsKey("所需物品" + part) ? null : row["所需物品" + part];
            // The client's CSEquipInlay.ReturnHeroEquipInlay reads the string as the hero's name.
            if (equip == null || h.Equips.ContainsKey(part) || p.ItemCount(equip) < 1)
            {
                s.Send("ReturnHeroEquipInlay", false, (string)a[0]);
                return;
            }
            ChangeItem(s, equip, 0, -1);
            h.Equips[part] = equip;
            Store.Save();
            s.Send("InitHeroEquipInlayMsgBegin", h.Name, part, equip);
            s.Send("ReturnHeroEquipInlay", true, h.Name);
            SendEquipGuide(s);
        }

        /// <summary>With all four parts inlaid the hero reaches the next stage and the equipment is used up.</summary>
        public static void HeroAdvance(Session s, object[] a)
        {
            Hero h = s.Player.FindHero((string)a[0]);
            if (h == null)
                return;
            if (h.Equips.Count < 4)
            {
                s.Send("ReturnHeroAdvance", false, h.Name, h.Stage);
                return;
            }
            h.Equips.Clear();
            h.Stage++;
            TaskDone(s, "强化进阶");
            Store.Save();
            SendHeroSkills(s, h);
            s.Send("ReturnHeroAdvance", true, h.Name, h.Stage);
            SendEquipGuide(s);
        }

        /// <summary>Costs a skill point and the UpgradeHeroSkillMoneyCfg gold of the skill's level; uType is the 1-based skill slot.</summary>
        public static void UpgradeHeroSkillLevel(Session s, object[] a)
        {
            Player p = s.Player;
            string skill = (string)a[1];
            int slot = (int)a[2] - 1;
            int level;
            if (!p.SkillLevels.TryGetValue(skill, out level))
                level = 1;
            // The client's CSUpgradeHeroSkillMoneyCfg.GetMoney: slots 3 and 4 read the rows 20 and 40 levels on.
            int row = level + (slot == 2 ? 20 : slot == 3 ? 40 : 0);
            int cost = Tables.Int(Tables.Find("Fight/Skill/UpgradeHeroSkillMoneyCfg", "技能等级", row.ToString()), "需要金币", 0);
            if (p.FindHero((string)a[0]) == null || p.SkillPoints < 1 || p.Gold < cost)
            {
                s.Send("RetSkillUpgradeMsg", false, slot);
                return;
            }
            p.SkillPoints--;
            p.Gold -= cost;
            p.SkillLevels[skill] = level + 1;
            TaskDone(s, "技能升级");
            Store.Save();
            s.Send("RetAddIntegral", Gold, p.Gold);
            s.Send("InitHeroSkillMsgBegin", skill, level + 1);
            s.Send("RetSkillUpgradeMsg", true, slot);
        }

        /// <summary>Makes the equipment from its EquipComplex materials.</summary>
        public static void EquipComplex(Session s, object[] a)
        {
            Player p = s.Player;
            string equip = (string)a[0];
            List<Dictionary<string, string>> parts = Tables.Rows("Item/Equip/EquipComplex").Where(r => r["合成装备名称"] == equip).ToList();
            if (parts.Count == 0 || parts.Any(r => p.ItemCount(r["材料物品名称"]) < Tables.Int(r, "材料数量", 1)))
            {
                s.Send("ReturnEquipComplex", false, "材料不足");
                return;
            }
            foreach (Dictionary<string, string> r in parts)
                ChangeItem(s, r["材料物品名称"], 0, -Tables.Int(r, "材料数量", 1));
            ChangeItem(s, equip, 0, 1);
            Store.Save();
            s.Send("ReturnEquipComplex", true, equip);
            SendEquipGuide(s);
        }

        public static void GM_AddHero(Session s, object[] a)
        {
            string str = (string)a[0];
            IEnumerable<string> names = str == "all" || str == "0"
                ? Tables.Rows("Hero/SoldierCfg").Where(r => Tables.Int(r, "IsPlayer", 0) == 1).Select(r => r["Name"])
                : str.Split('@').Where(n => n != "");
            List<string> added = new List<string>();
            foreach (string name in names)
            {
                if (s.Player.FindHero(name) == null)
                {
                    AddHero(s, name, 1);
                    added.Add(name);
                }
            }
            Store.Save();
            s.Send("RetGMMsg", "添加英雄 " + string.Join(",", added));
        }

        // ---- levels ----

        public static void EnterLevelScene(Session s, object[] a)
        {
            string level = (string)a[0];
            int need = Tables.Int(Tables.Find("Item/Integral/PlayerUseHP", "活动名称", level), "胜利消耗体力值", 0);
            if (s.Player.Stamina < need)
            {
                s.Send("ReturnLevelSceneFailed", "体力不足");
                return;
            }
            s.Player.CurHeroes = (string)a[1];
            s.Player.AwardRecordId++;
            string mode = ActivityMode(level);
            if (mode != null)
            {
                int plays;
                s.Player.ActivityPlays.TryGetValue(mode, out plays);
                s.Player.ActivityPlays[mode] = plays + 1;
                Store.Save();
            }
            // a counsellor's spar (切磋) uses one of the day's spars; the client gets the count its counsellor view reads
            if (level == "pvc")
                s.Send("GetCounsellorFightTimes", --s.Player.CounsellorFightTimes);
            s.Send("ReturnEnterLevelScene", level, s.Player.AwardRecordId);
        }

        public static void EnterPVPLevelScene(Session s, object[] a)
        {
            s.Player.CurHeroes = (string)a[1];
            s.Send("ReturnEnterPVPLevelScene", (string)a[0]);
        }

        /// <summary>
        /// A won level: stamina is taken, the level is finished, the player gets the level's exp and
        /// the level-money of UserLevelExpCfg, and the FbItemAwardCfg drops (each by its chance in percent).
        /// Flag "扫荡" (sweep) is passed back so the client opens its sweep window.
        /// </summary>
        public static void FbWinAward(Session s, object[] a)
        {
            Player p = s.Player;
            string level = (string)a[0];
            string flag = (string)a[1];
            Dictionary<string, string> field = Tables.Find("Scene/BattlefieldSceneCfg", "关卡ID", level);
            p.Stamina = Math.Max(0, p.Stamina - Tables.Int(Tables.Find("Item/Integral/PlayerUseHP", "活动名称", level), "胜利消耗体力值", 0));
            string storageId = field == null ? null : field["存储ID"];
            if (storageId != null && !p.FinishedLevels.Contains(storageId))
                p.FinishedLevels.Add(storageId);
            p.Gold += Tables.Int(Tables.Find("user/UserLevelExpCfg", "等级", p.Level.ToString()), "奖励金钱", 0);
            AddPlayerExp(p, Tables.Int(field, "本关奖励EXP", 0));
            // a won level counts for the daily task of its kind (关卡类型)
            string kind = field == null ? null : field["关卡类型"];
            if (kind == "普通" || kind == "精英")
                TaskDone(s, kind == "普通" ? "副本勇者" : "精英副本");
            s.Send("ReturnFbAwardBegin", level);
            foreach (Dictionary<string, string> drop in Tables.Rows("Scene/Award/FbItemAwardCfg").Where(r => r["关卡ID"] == level))
            {
                if (ms_random.Next(100) >= Tables.Int(drop, "掉落概率", 100))
                    continue;
                int type = Tables.Int(drop, "掉落类型", 0);
                int count = Tables.Int(drop, "掉落数量", 1);
                GiveItem(s, drop["掉落物品"], type, count);
                s.Send("ReturnFbAward", type, drop["掉落物品"], count);
            }
            Store.Save();
            s.Send("RetPlayerLevel", p.Level, p.Exp);
            s.Send("RetAddIntegral", Gold, p.Gold);
            s.Send("RetAddIntegral", Stamina, p.Stamina);
            s.Send("ReturnFbAwardEnd", true, level, flag);
        }

        public static void FbGameOverFail(Session s, object[] a)
        {
            Player p = s.Player;
            p.Stamina = Math.Max(0, p.Stamina - Tables.Int(Tables.Find("Item/Integral/PlayerUseHP", "活动名称", (string)a[0]), "失败消耗体力值", 0));
            Store.Save();
            s.Send("RetAddIntegral", Stamina, p.Stamina);
            s.Send("ReturnFbFail");
        }

        public static void ChapterAward(Session s, object[] a)
        {
            string level = (string)a[0];
            bool first = !s.Player.ChapterAwards.Contains(level);
            s.Send("ReturnChapterAwardBegin", "");
            if (first)
            {
                s.Player.ChapterAwards.Add(level);
                foreach (Dictionary<string, string> r in Tables.Rows("Scene/Award/ChapterAwardCfg").Where(r => r["关卡ID"] == level))
                {
                    int type = Tables.Int(r, "掉落类型", 0);
                    int count = Tables.Int(r, "掉落数量", 1);
                    GiveItem(s, r["掉落物品"], type, count);
                    s.Send("ReturnChapterAward", type, r["掉落物品"], count);
                }
                Store.Save();
            }
            s.Send("ReturnChapterAwardEnd", first);
        }

        /// <summary>
        /// A timed-kill level played out: the win panel's money (UserLevelExpCfg 奖励金钱) and the level's exp, and the
        /// more kills the more equipment (BaseItemCfg type 2): one piece for each 10 kills, listed before the end.
        /// </summary>
        public static void ThreeMinutesAward(Session s, object[] a)
        {
            Player p = s.Player;
            string level = (string)a[1];
            p.Gold += Tables.Int(Tables.Find("user/UserLevelExpCfg", "等级", p.Level.ToString()), "奖励金钱", 0);
            AddPlayerExp(p, Tables.Int(Tables.Find("Scene/BattlefieldSceneCfg", "关卡ID", level), "本关奖励EXP", 0));
            List<string> equips = Tables.Rows("Item/BaseItemCfg").Where(r => r["物品类型"] == "2").Select(r => r["物品名"]).ToList();
            List<string> won = new List<string>();
            for (int i = 0; i < Math.Max(0, (int)a[0]) / 10 && equips.Count > 0; i++)
            {
                won.Add(equips[ms_random.Next(equips.Count)]);
                GiveItem(s, won[won.Count - 1], 2, 1);
            }
            Store.Save();
            s.Send("RetPlayerLevel", p.Level, p.Exp);
            s.Send("RetAddIntegral", Gold, p.Gold);
            s.Send("RetThreeMinExtraAward", string.Join(",", won));
            s.Send("ReturnFbAwardBegin", level);
            s.Send("ReturnFbAwardEnd", true, level, "");
        }

        /// <summary>
        /// A gold hill taken: the gold the client counted from its hits, at most what the hill holds (its BuildingCfg
        /// HP, "金山" and the level's last digit, times BattleValueCfg 金币比率).
        /// </summary>
        public static void FightGoldHillAward(Session s, object[] a)
        {
            Player p = s.Player;
            string level = (string)a[2];
            float hill = Tables.Int(Tables.Find("Building/BuildingCfg", "Name", "金山" + level.Substring(level.Length - 1)), "HP", 0)
                * Float(Tables.Find("Scene/BattleValueCfg", "Name", "金币比率"), "Value", 1);
            int gold = Math.Max(0, Math.Min((int)a[0], (int)hill));
            p.Gold += gold;
            Store.Save();
            s.Send("RetAddIntegral", Gold, p.Gold);
            s.Send("FightGoldHillAward", gold);
        }

        /// <summary>
        /// A three-headed dragon wave ("1Wave") cleared: the wave's FightThreeHeadsDragonAwardCfg Money (gold) and
        /// EXP (player exp), and each of its items by its Probability (percent), 1..MaxNum of it; every item type
        /// of the wave is listed with what it gave (0 when it did not drop).
        /// </summary>
        public static void ThreeHeadsDragon(Session s, object[] a)
        {
            Player p = s.Player;
            string wave = (string)a[0];
            List<Dictionary<string, string>> rows = Tables.Rows("Scene/Award/FightThreeHeadsDragonAwardCfg").Where(r => r["WaveType"] == wave).ToList();
            if (rows.Count == 0)
                return;
            p.Gold += Tables.Int(rows[0], "Money", 0);
            AddPlayerExp(p, Tables.Int(rows[0], "EXP", 0));
            string types = "", nums = "";
            foreach (Dictionary<string, string> r in rows)
            {
                int n = ms_random.Next(100) < Tables.Int(r, "Probability", 100) ? ms_random.Next(1, Tables.Int(r, "MaxNum", 1) + 1) : 0;
                if (n > 0)
                    GiveItem(s, r["ItemType"], 0, n);
                types += r["ItemType"] + "/";
                nums += n + "/";
            }
            Store.Save();
            s.Send("RetAddIntegral", Gold, p.Gold);
            s.Send("RetPlayerLevel", p.Level, p.Exp);
            s.Send("ThreeHeadsDragonDef", wave, types, nums);
        }

        /// <summary>
        /// The heroes that fought the level (sent again as sHeroInfo after a reconnect) get the 兵种经验
        /// of UserLevelExpCfg, once for the award record of the last level entered.
        /// </summary>
        public static void UpdateHeroLevelExp(Session s, object[] a)
        {
            Player p = s.Player;
            if ((int)a[1] != p.AwardRecordId || p.HeroExpRecord == p.AwardRecordId)
                return;
            p.HeroExpRecord = p.AwardRecordId;
            int add = Tables.Int(Tables.Find("user/UserLevelExpCfg", "等级", p.Level.ToString()), "兵种经验", 0);
            s.Send("UpDateHeroMsgBegin");
            foreach (string name in ((string)a[2] != "" ? (string)a[2] : p.CurHeroes).Split(','))
            {
                Hero h = p.FindHero(name);
                if (h == null)
                    continue;
                int preLevel = h.Level, preExp = h.Exp;
                AddHeroExp(p, h, add);
                if (h.Level > preLevel)
                    TaskDone(s, "士兵升级");
                s.Send("UpDateHeroMsg", h.Name, preLevel, preExp, h.Level, h.Exp, add);
            }
            Store.Save();
            s.Send("UpDateHeroMsgEnd", "");
        }

        /// <summary>After a reconnect in battle the client repeats the heroes of the level.</summary>
        public static void ResetLevelSelectHeros(Session s, object[] a)
        {
            s.Player.CurHeroes = (string)a[1];
        }

        /// <summary>The battle skills used: comma lists of skill names and use counts; each use takes its SkillCfg
        /// 消耗物品 (消耗物品数量 of it) from the bag.</summary>
        public static void UseSkillFort(Session s, object[] a)
        {
            string[] skills = ((string)a[0]).Split(',');
            string[] counts = ((string)a[1]).Split(',');
            for (int i = 0; i < skills.Length && i < counts.Length; i++)
            {
                Dictionary<string, string> skill = Tables.Find("Fight/Skill/SkillCfg", "技能名", skills[i]);
                int n;
                if (skill != null && int.TryParse(counts[i], out n) && n > 0)
                {
                    string item = skill["消耗物品"];
                    ChangeItem(s, item, 0, -Math.Min(n * Tables.Int(skill, "消耗物品数量", 1), s.Player.ItemCount(item)));
                }
            }
            Store.Save();
        }

        public static void SaveCurLevelStar(Session s, object[] a)
        {
            Player p = s.Player;
            int stars = (int)a[0];
            string level = (string)a[1];
            Dictionary<string, string> field = Tables.Find("Scene/BattlefieldSceneCfg", "关卡ID", level);
            if (field == null)
                return;
            int old;
            p.LevelStars.TryGetValue(field["存储ID"], out old);
            if (stars > old)
            {
                p.Stars += stars - old;
                p.LevelStars[field["存储ID"]] = stars;
                Store.Save();
            }
            s.Send("GetCurLevelStar", level, Math.Max(stars, old));
            s.Send("InitAccountPower", p.Stars, "");
        }

        public static void ResetLevelClearStar(Session s, object[] a)
        {
            s.Player.LevelStars.Clear();
            Store.Save();
            s.Send("ResetLevelStar", "");
        }

        /// <summary>Finishes every BattlefieldSceneCfg level of the chapters up to uChapter.</summary>
        public static void GM_SetChapter(Session s, object[] a)
        {
            Player p = s.Player;
            int chapter = (int)a[0];
            foreach (Dictionary<string, string> r in Tables.Rows("Scene/BattlefieldSceneCfg"))
            {
                int c = Tables.Int(r, "章节", -1);
                if (c >= 1 && c <= chapter && r["存储ID"] != "" && !p.FinishedLevels.Contains(r["存储ID"]))
                    p.FinishedLevels.Add(r["存储ID"]);
            }
            Store.Save();
            s.Send("ReturnFinishLevel", string.Join(",", p.FinishedLevels), "Init");
            s.Send("RetGMMsg", "章节已开启到 " + chapter);
        }

        // ---- star shop ----

        public static void CheckBuyItem(Session s, object[] a)
        {
            s.Send("CheckFinishBuy", s.Player.OwnedTech.ContainsKey((string)a[0]));
        }

        /// <summary>
        /// Buys TechnologyCfg item "row_col" at its table Consume; the client's shop then learns the column's
        /// highest bought row (InitAccountCanbuyItem) before the star count that refreshes the items.
        /// </summary>
        public static void UpdateUserPower(Session s, object[] a)
        {
            Player p = s.Player;
            string item = (string)a[2];
            Dictionary<string, string> row = Tables.Find("Tech/TechnologyCfg", "Index", item);
            if (row == null || p.OwnedTech.ContainsKey(item))
                return;
            int cost = Tables.Int(row, "Consume", 0);
            if (cost > p.Stars)
                return;
            p.Stars -= cost;
            p.OwnedTech[item] = row["Type"];
            Store.Save();
            SendTechRecords(s, p);
            s.Send("InitAccountPower", p.Stars, "update");
            s.Send("InitUserOwnItem", item, row["Type"]);
        }

        /// <summary>For each shop column ("row_col" items) with a bought item: the highest row bought.</summary>
        static void SendTechRecords(Session s, Player p)
        {
            Dictionary<int, int> top = new Dictionary<int, int>();
            foreach (string item in p.OwnedTech.Keys)
            {
                string[] rc = item.Split('_');
                int r = int.Parse(rc[0]), c = int.Parse(rc[1]);
                if (!top.ContainsKey(c) || top[c] < r)
                    top[c] = r;
            }
            foreach (KeyValuePair<int, int> t in top)
                s.Send("InitAccountCanbuyItem", t.Key, t.Value);
        }

        public static void GM_AddStarNum(Session s, object[] a)
        {
            s.Player.Stars += (int)a[0];
            Store.Save();
            s.Send("InitAccountPower", s.Player.Stars, "");
            s.Send("RetGMMsg", "星星 " + s.Player.Stars);
        }

        public static void GM_BuyAllTech(Session s, object[] a)
        {
            foreach (Dictionary<string, string> r in Tables.Rows("Tech/TechnologyCfg"))
            {
                s.Player.OwnedTech[r["Index"]] = r["Type"];
                s.Send("InitUserOwnItem", r["Index"], r["Type"]);
            }
            Store.Save();
            SendTechRecords(s, s.Player);
            s.Send("RetGMMsg", "已购买全部科技");
        }

        // ---- connection tests (SCR_TestConnStress): each test message is answered by its client-side counterpart ----

        public static void TestRpcToGas(Session s, object[] a) { s.Send("TestRpcToGac"); }
        public static void TestRpcToGas2(Session s, object[] a) { s.Send("TestRpcToGac2"); }
        public static void TestRpcToGas3(Session s, object[] a) { s.Send("TestRpcToGac3"); }

        // ---- card draw (salvage) ----

        /// <summary>Offers the DrawCardCfg cards of the player's level (their Index joined by ','), with the draws so far and whether this ten's gift was given.</summary>
        public static void GetRandomCard(Session s, object[] a)
        {
            List<Dictionary<string, string>> cards = DrawCards(s.Player);
            s.Send("SetRandomCard", string.Join(",", cards.Select(r => r["Index"])), s.Player.DrawCount, s.Player.DrawGiftGiven ? 1 : 0);
        }

        /// <summary>Consume type 0 takes a salvage ticket, 1 the 钻石抽消耗 diamonds; one offered card is won (its Index is sent).</summary>
        public static void SaveCardInfo(Session s, object[] a)
        {
            Player p = s.Player;
            List<Dictionary<string, string>> cards = DrawCards(p);
            int cost = (int)Float(Tables.Find("Scene/MainLineValueCfg", "Name", "钻石抽消耗"), "Value", 0);
            bool ticket = (int)a[0] == 0;
            if (cards.Count == 0 || (ticket ? p.ItemCount("打捞券") < 1 : p.Diamond < cost))
            {
                s.Send("NotHaveEnoughTicket", "");
                return;
            }
            if (ticket)
                ChangeItem(s, "打捞券", 0, -1);
            else
            {
                p.Diamond -= cost;
                s.Send("RetAddIntegral", Diamond, p.Diamond);
            }
            int index = ms_random.Next(cards.Count);
            string won = cards[index]["Name"];
            GiveItem(s, won, ItemType(won), Tables.Int(cards[index], "ItemCount", 1));
            if (++p.DrawCount % 10 == 0)
                p.DrawGiftGiven = false;
            TaskDone(s, "深海捞宝");
            Store.Save();
            s.Send("ReturnCardInfo", Tables.Int(cards[index], "Index", 0), Tables.Rows("Hero/HeroSoulStoneCfg").Any(r => r["转化灵魂石名"] == won || r["召唤灵魂石名"] == won));
        }

        /// <summary>Every ten draws a hero of the card list (the cage's, Type 卡牌) is given once; a hero already owned comes as its 转化灵魂石.</summary>
        public static void SaveGiveHero(Session s, object[] a)
        {
            Player p = s.Player;
            List<string> heroes = DrawCards(p, true).Select(r => r["Name"]).ToList();
            if (p.DrawCount == 0 || p.DrawCount % 10 != 0 || p.DrawGiftGiven || heroes.Count == 0)
            {
                s.Send("ReturnGiveInfo", false, false, "", 0);
                return;
            }
            p.DrawGiftGiven = true;
            string name = heroes[ms_random.Next(heroes.Count)];
            Hero owned = p.FindHero(name);
            if (owned == null)
                AddHero(s, name, 1);
            else
            {
                Dictionary<string, string> row = Tables.Rows("Hero/HeroSoulStoneCfg").FirstOrDefault(r => r["英雄名"] == name && Tables.Int(r, "英雄星级", 0) == owned.Star);
                if (row != null)
                    ChangeItem(s, row["转化灵魂石名"], 0, Tables.Int(row, "转化灵魂石数量", 1));
            }
            Store.Save();
            s.Send("ReturnGiveInfo", true, owned != null, name, owned == null ? 1 : owned.Star);
        }

        /// <summary>The DrawCardCfg rows of the player's level: the items that float (or the heroes the cage holds).</summary>
        static List<Dictionary<string, string>> DrawCards(Player p, bool cage = false)
        {
            return Tables.Rows("Item/Card/DrawCardCfg").Where(r => Tables.Int(r, "NeedLevelFloor", 0) <= p.Level && p.Level <= Tables.Int(r, "NeedLevelUpper", int.MaxValue)
                && (r["Type"] == "卡牌") == cage).ToList();
        }

        // ---- daily tasks, achievements, add-up login, CD keys ----

        public static void NeedGetTaskInfo(Session s, object[] a)
        {
            SendDayTasks(s);
            if ((bool)a[0])
                s.Send("RetUpdateTaskInfo", true);
        }

        /// <summary>Each DayTaskCfg task: progress, done (1/0), received (1/0); each DayTaskBoxCfg chest by its task count: reached (1/0), received (1/0).</summary>
        static void SendDayTasks(Session s)
        {
            Player p = s.Player;
            foreach (Dictionary<string, string> r in Tables.Rows("DayTask/DayTaskCfg"))
            {
                string name = r["任务名称"];
                int progress;
                p.TaskProgress.TryGetValue(name, out progress);
                s.Send("RetDayTaskInfo", name, progress, progress >= Tables.Int(r, "次数", 1) ? 1 : 0, p.TasksReceived.Contains(name) ? 1 : 0);
            }
            List<Dictionary<string, string>> boxes = Tables.Rows("DayTask/DayTaskBoxCfg");
            for (int i = 0; i < boxes.Count; i++)
            {
                int n = Tables.Int(boxes[i], "完成数量", 0);
                s.Send("RetDayTaskAwardInfo", n, p.TasksReceived.Count >= n ? 1 : 0, p.TaskAwardsReceived.Contains(n) ? 1 : 0);
            }
            s.Send("RetCompleteTaskCount", p.TasksReceived.Count);
            s.Send("RetDayTaskInfoEnd");
        }

        public static void DayTaskComplete(Session s, object[] a)
        {
            TaskDone(s, (string)a[0]);
        }

        /// <summary>One more of a DayTaskCfg task done (the server counts the game events the tasks name).</summary>
        static void TaskDone(Session s, string name)
        {
            Player p = s.Player;
            Dictionary<string, string> row = Tables.Find("DayTask/DayTaskCfg", "任务名称", name);
            if (row == null)
                return;
            int progress;
            p.TaskProgress.TryGetValue(name, out progress);
            p.TaskProgress[name] = progress + 1;
            Store.Save();
            s.Send("RetDayTaskComplete", progress + 1 >= Tables.Int(row, "次数", 1), name);
            s.Send("NeedUpdateTaskInfo");
        }

        public static void DayTaskReceive(Session s, object[] a)
        {
            Player p = s.Player;
            string name = (string)a[0];
            Dictionary<string, string> row = Tables.Find("DayTask/DayTaskCfg", "任务名称", name);
            int progress;
            p.TaskProgress.TryGetValue(name, out progress);
            if (row == null || p.TasksReceived.Contains(name) || progress < Tables.Int(row, "次数", 1))
            {
                s.Send("RetDayTaskReceive", false, name);
                return;
            }
            p.TasksReceived.Add(name);
            GiveAward(s, "DayTask/DayTaskAwardCfg", "奖励ID", row["奖励"], "物品名", "物品类型", "物品数量");
            Store.Save();
            // the client's handlers redraw the memo and the chests from its records: they come first
            NeedGetTaskInfo(s, new object[] { true });
            s.Send("RetDayTaskReceive", true, name);
        }

        public static void DayTaskAwardReceive(Session s, object[] a)
        {
            Player p = s.Player;
            int n = (int)a[0];
            Dictionary<string, string> row = Tables.Find("DayTask/DayTaskBoxCfg", "完成数量", n.ToString());
            if (row == null || p.TaskAwardsReceived.Contains(n) || p.TasksReceived.Count < n)
            {
                s.Send("RetTaskAwardReceive", false, n);
                return;
            }
            p.TaskAwardsReceived.Add(n);
            GiveAward(s, "DayTask/DayTaskAwardCfg", "奖励ID", row["奖励"], "物品名", "物品类型", "物品数量");
            Store.Save();
            SendDayTasks(s);
            s.Send("RetTaskAwardReceive", true, n);
        }

        public static void UpdateAchievement(Session s, object[] a)
        {
            string name = (string)a[0];
            if (s.Player.Achievements.Contains(name))
            {
                s.Send("UpdateAchievement", false, name);
                return;
            }
            s.Player.Achievements.Add(name);
            GiveAward(s, "Achievement/AchievementRewardCfg", "成就名", name, "奖励物品名", "奖励物品类型", "奖励物品数量");
            Store.Save();
            s.Send("RetFinishedAchievement", name);
            s.Send("UpdateAchievement", true, name);
        }

        public static void AddupLoginCollect(Session s, object[] a)
        {
            Player p = s.Player;
            string index = (string)a[0];
            if (p.LastCollectDate == Today() || p.AddupLoginCollected.Contains(index))
            {
                s.Send("RetCollectFinishInfo", false, "今日已领取", string.Join(",", p.AddupLoginCollected));
                return;
            }
            p.AddupLoginCollected.Add(index);
            p.LastCollectDate = Today();
            GiveAward(s, "AddupLogin/AddupLoginAwardCfg", "索引", index, "物品名", "物品类型", "物品数量");
            Store.Save();
            s.Send("RetCollectFinishInfo", true, "领取成功", string.Join(",", p.AddupLoginCollected));
            s.Send("RetIsCollectToDay", 1);
        }

        /// <summary>A key listed in cdkeys.txt (key,kind) gives the CDKeyRewardCfg items of its kind, once per account.</summary>
        public static void CDKeyCollect(Session s, object[] a)
        {
            string key = ((string)a[0]).Trim();
            int kind;
            if (!Store.CDKeys.TryGetValue(key, out kind))
            {
                s.Send("ShowCDKeyAward", false, "兑换码无效", 0, "");
                return;
            }
            if (s.Player.UsedCDKeys.Contains(key))
            {
                s.Send("ShowCDKeyAward", false, "兑换码已使用", kind, "");
                return;
            }
            s.Player.UsedCDKeys.Add(key);
            string items = "";
            foreach (Dictionary<string, string> r in Tables.Rows("CDKey/CDKeyRewardCfg").Where(r => Tables.Int(r, "CDKey大类", -1) == kind))
            {
                int count = Tables.Int(r, "奖励物品数量", 1);
                GiveItem(s, r["奖励物品名"], Tables.Int(r, "奖励物品类型", 0), count);
                items += r["奖励物品名"] + "," + count + "&";
            }
            Store.Save();
            s.Send("ShowCDKeyAward", true, "兑换成功", kind, items);
        }

        // ---- activities ----

        /// <summary>
        /// The activity panel's difficulty buttons: how many of the activity's levels (BattlefieldSceneCfg
        /// "&lt;mode&gt;1".."&lt;mode&gt;6") the player's level opens (开启等级限制).
        /// </summary>
        public static void SetShowActivityBtn(Session s, object[] a)
        {
            string mode = (string)a[0];
            int open = 0;
            while (open < 6 && Tables.Int(Tables.Find("Scene/BattlefieldSceneCfg", "关卡ID", mode + (open + 1)), "开启等级限制", int.MaxValue) <= s.Player.Level)
                open++;
            s.Send("RetShowActivityBtn", open > 0, open);
        }

        /// <summary>Plays left today of an activity level ("threeMinutes1"): its mode's 次数 (ActivitiesInfoPanel) less today's entries.</summary>
        public static void GetActivityCount(Session s, object[] a)
        {
            string name = (string)a[0];
            string mode = ActivityMode(name);
            int plays;
            s.Player.ActivityPlays.TryGetValue(mode ?? "", out plays);
            s.Send("ReturnActivityCount", name, Math.Max(0, Tables.Int(Tables.Find("Activities/ActivitiesInfoPanel", "模式名称", mode ?? ""), "次数", 0) - plays));
        }

        /// <summary>The ActivitiesInfoPanel mode a level belongs to (its id without the difficulty digit), or null.</summary>
        static string ActivityMode(string level)
        {
            string mode = level.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            return Tables.Find("Activities/ActivitiesInfoPanel", "模式名称", mode) == null ? null : mode;
        }

        public static void GetCounsellorFightTimes(Session s, object[] a)
        {
            s.Send("GetCounsellorFightTimes", s.Player.CounsellorFightTimes);
        }

        // ---- PVP ladder ----

        /// <summary>
        /// The ladder panel: placement matches played, score, tier, position, the tier's members (tiers,
        /// names, scores, best first), challenges left, seconds since the last fight, the tier/position last
        /// awarded, and whether today's ladder award (for the current tier/position) can be taken.
        /// </summary>
        public static void EnterPVP(Session s, object[] a)
        {
            Player p = s.Player;
            List<KeyValuePair<string, Player>> group = PVPGroup(p.PVPLevel);
            int pos = PVPPos(s.User, p);
            bool dayAward = p.PVPLevel > 0 && !p.PVPDayAwardTaken;
            s.Send("ReturnEnterPVP", p.PVPGuideNum, p.PVPScore, p.PVPLevel, pos,
                string.Join(",", group.Select(m => m.Value.PVPLevel)), string.Join(",", group.Select(m => m.Key)),
                string.Join(",", group.Select(m => m.Value.PVPScore)),
                Math.Max(0, (int)PVPValue("挑战次数") - p.PVPCount), (int)Math.Min(int.MaxValue, Now() - p.PVPLastFight),
                p.PVPAwardLevel, p.PVPAwardPos, dayAward, p.PVPLevel, pos);
        }

        /// <summary>
        /// The opponent: the placed player nearest in score other than the current opponent where there is
        /// one (his heroes as name/level), else a robot of PVPRobotSoldierRuleCfg at the player's level and
        /// score. Own name, level and score go with it.
        /// </summary>
        public static void CheckPVPEnemy(Session s, object[] a)
        {
            Player p = s.Player;
            List<KeyValuePair<string, Player>> others = PVPGroup(Math.Max(1, p.PVPLevel)).Where(m => m.Key != s.User)
                .OrderBy(m => Math.Abs(m.Value.PVPScore - p.PVPScore)).ToList();
            KeyValuePair<string, Player> enemy = others.FirstOrDefault(m => m.Key != p.PVPEnemy);
            if (enemy.Value == null)
                enemy = others.FirstOrDefault();
            const int population = 0; // 0: the enemy keeps the pvp field's own population limit
            if (enemy.Value != null)
            {
                p.PVPEnemy = enemy.Key;
                s.Send("ReturnPVPEnemyHero", string.Join(",", enemy.Value.Heroes.Select(h => h.Name + "/" + h.Level)), PVPPos(enemy.Key, enemy.Value), "",
                    enemy.Value.Level, enemy.Value.PVPScore, enemy.Key, p.Level, p.PVPScore, population, s.User, enemy.Key);
                return;
            }
            List<Dictionary<string, string>> robots = Tables.Rows("Fight/PVPRobotSoldierRuleCfg");
            if (robots.Count == 0)
                return;
            p.PVPEnemy = "机器人";
            s.Send("ReturnPVPEnemyHero", robots[ms_random.Next(robots.Count)]["Index"], PVPPos(s.User, p), "",
                p.Level, p.PVPScore, p.PVPEnemy, p.Level, p.PVPScore, population, s.User, p.PVPEnemy);
        }

        /// <summary>
        /// A PVP battle's result: a challenge is used, the score moves by 胜利积分 / 失败积分 (PVPValue); the
        /// placement matches count up and the last of them places the player in tier 1 (青铜), awards
        /// counted from below its position 200, and sends that tier as the state (else -1) for the client's group
        /// notice. Tiers do not change after that (no promotion here).
        /// </summary>
        public static void SetPVPGuideTime(Session s, object[] a)
        {
            Player p = s.Player;
            bool win = (bool)a[0];
            int before = p.PVPScore;
            int change = (int)PVPValue(win ? "胜利积分" : "失败积分");
            p.PVPScore = win ? p.PVPScore + change : Math.Max(0, p.PVPScore - change);
            if (win) p.PVPWin++; else p.PVPLose++;
            p.PVPCount++;
            p.PVPLastFight = Now();
            TaskDone(s, "对战王者");
            int state = -1;
            if (p.PVPLevel == 0 && ++p.PVPGuideNum >= (int)PVPValue("定级赛场数"))
            {
                p.PVPLevel = state = 1;
                p.PVPAwardLevel = 1;
                p.PVPAwardPos = 201;
            }
            Store.Save();
            s.Send("ReturnPVPEvent", win, Math.Abs(p.PVPScore - before), p.PVPEnemy, p.PVPLevel, PVPPos(s.User, p), before, state);
        }

        /// <summary>The ladder awards the client counted ("青铜200,青铜100"), each PVPAwardCfg row once, given and listed by key.</summary>
        public static void PVPAward(Session s, object[] a)
        {
            Player p = s.Player;
            s.Send("ReturnPVPAwardBegin", "");
            foreach (string key in ((string)a[0]).Split(',').Where(k => k != ""))
            {
                foreach (Dictionary<string, string> r in Tables.Rows("Scene/Award/PVPAwardCfg").Where(r => r["AwardLevel"] + r["AwardPos"] == key))
                {
                    GiveItem(s, r["AwardName"], 0, Tables.Int(r, "AwardNum", 1));
                    s.Send("ReturnPVPAward", key, r["AwardName"], Tables.Int(r, "AwardNum", 1));
                }
            }
            p.PVPAwardLevel = p.PVPLevel;
            p.PVPAwardPos = PVPPos(s.User, p);
            Store.Save();
            s.Send("ReturnPVPAwardEnd", "");
        }

        /// <summary>Today's ladder award for the key the client counted ("青铜200"), once a day.</summary>
        public static void PVPDayAward(Session s, object[] a)
        {
            Player p = s.Player;
            s.Send("ReturnPVPDayAwardBegin", "");
            if (!p.PVPDayAwardTaken && p.PVPLevel > 0)
            {
                p.PVPDayAwardTaken = true;
                foreach (Dictionary<string, string> r in Tables.Rows("Scene/Award/PVPDayAwardCfg").Where(r => r["AwardLevel"] + r["AwardPos"] == (string)a[0]))
                {
                    GiveItem(s, r["AwardName"], 0, Tables.Int(r, "AwardNum", 1));
                    s.Send("ReturnPVPDayAward", r["AwardName"], Tables.Int(r, "AwardNum", 1));
                }
                Store.Save();
            }
            s.Send("ReturnPVPDayAwardEnd", "");
        }

        /// <summary>The placed accounts of a tier, best score first.</summary>
        static List<KeyValuePair<string, Player>> PVPGroup(int level)
        {
            return Store.Accounts.Where(kv => level > 0 && kv.Value.Player.PVPLevel == level)
                .Select(kv => new KeyValuePair<string, Player>(kv.Key, kv.Value.Player))
                .OrderByDescending(kv => kv.Value.PVPScore).ThenBy(kv => kv.Key, StringComparer.Ordinal).ToList();
        }

        /// <summary>Position in the tier (1 = best), 0 before placement.</summary>
        static int PVPPos(string user, Player p)
        {
            return p.PVPLevel == 0 ? 0 : PVPGroup(p.PVPLevel).FindIndex(kv => kv.Key == user) + 1;
        }

        static float PVPValue(string key)
        {
            return Float(Tables.Find("Fight/PVPValue", "键值", key), "数值", 0);
        }

        /// <summary>The three counsellors drawn for the PVP team ("a/b/c"), kept until the battle ends.</summary>
        public static void InsertRandomCounsellorNames(Session s, object[] a)
        {
            s.Player.RandomCounsellorNames = (string)a[0];
            Store.Save();
        }

        public static void DeleteRandomCounsellorNames(Session s, object[] a)
        {
            s.Player.RandomCounsellorNames = "not exist";
            Store.Save();
        }

        // ---- GM ----

        /// <summary>"type,amount", several joined by '@': type 1 gold, 2 diamonds, 3 stamina.</summary>
        public static void GM_AddIntegral(Session s, object[] a)
        {
            Player p = s.Player;
            foreach (string entry in ((string)a[0]).Split('@'))
            {
                string[] parts = entry.Split(',');
                int type, amount;
                if (parts.Length != 2 || !int.TryParse(parts[0], out type) || !int.TryParse(parts[1], out amount) || type < 1 || type > 3)
                {
                    s.Send("RetGMMsg", "格式: 类型(1金币 2钻石 3体力),数量");
                    return;
                }
                int total = type == Gold ? (p.Gold += amount) : type == Diamond ? (p.Diamond += amount) : (p.Stamina += amount);
                Store.Save();
                s.Send("RetAddIntegral", type, total);
                s.Send("RetGMMsg", "当前 " + total);
            }
        }

        public static void GM_AddPlayerExp(Session s, object[] a)
        {
            AddPlayerExp(s.Player, (int)a[0]);
            Store.Save();
            s.Send("RetPlayerLevel", s.Player.Level, s.Player.Exp);
            s.Send("RetAddIntegral", Stamina, s.Player.Stamina);
            s.Send("RetGMMsg", "等级 " + s.Player.Level);
        }

        public static void GM_AddSkillPointNum(Session s, object[] a)
        {
            s.Player.SkillPoints += (int)a[0];
            Store.Save();
            s.Send("ReturnSkillPointNum", s.Player.SkillPoints, s.Player.BuySkillPointTimes);
            s.Send("RetGMMsg", "技能点 " + s.Player.SkillPoints);
        }

        // ---- rules shared by the replies ----

        static void AddHero(Session s, string name, int star)
        {
            Hero h = new Hero { Name = name, Star = star, NewMark = 1 };
            s.Player.Heroes.Add(h);
            s.Send("InitHeroMsgBegin", h.Name, h.Stage, h.Level, h.Exp, h.Star, h.NewMark);
            s.Send("InitHeroMsgEnd", "");
            SendHeroSkills(s, h);
        }

        /// <summary>The hero's skills (HeroFightSkillCfg 英雄名 = hero name + 1..4) that its stage has opened, at their
        /// levels: skill n opens at stage 1, 2, 4, 7 (CSHeroMain's ms_arrSkillNeedStage); the client owns only what is sent.</summary>
        static void SendHeroSkills(Session s, Hero h)
        {
            int[] needStage = { 1, 2, 4, 7 };
            for (int i = 0; i < needStage.Length; i++)
            {
                string skill = h.Name + (i + 1);
                int level;
                if (h.Stage < needStage[i] || Tables.Find("Fight/Skill/HeroFightSkillCfg", "英雄名", skill) == null)
                    continue;
                if (!s.Player.SkillLevels.TryGetValue(skill, out level))
                    level = 1;
                s.Send("InitHeroSkillMsgBegin", skill, level);
            }
        }

        /// <summary>Player exp; levels follow UserLevelExpCfg (升级经验值 = exp to the next level), each level-up adds 升级增加体力 stamina.</summary>
        static void AddPlayerExp(Player p, int exp)
        {
            p.Exp += exp;
            while (true)
            {
                int need = Tables.Int(Tables.Find("user/UserLevelExpCfg", "等级", p.Level.ToString()), "升级经验值", 0);
                if (need <= 0 || p.Exp < need || Tables.Find("user/UserLevelExpCfg", "等级", (p.Level + 1).ToString()) == null)
                    return;
                p.Exp -= need;
                p.Level++;
                p.Stamina += Tables.Int(Tables.Find("Item/Integral/PlayerLevelHPLimitCfg", "玩家等级", p.Level.ToString()), "升级增加体力", 0);
            }
        }

        static int HeroLevelExp(int level)
        {
            return Tables.Int(Tables.Find("Hero/LevelParametersCfg", "等级", level.ToString()), "升级经验值", 0);
        }

        /// <summary>Hero exp; levels follow LevelParametersCfg up to the lower of the hero's MaxLevel and the player's level, where exp stops one short of full.</summary>
        static void AddHeroExp(Player p, Hero h, int exp)
        {
            int cap = Math.Min(p.Level, Tables.Int(Tables.Find("Hero/SoldierCfg", "Name", h.Name), "MaxLevel", p.Level));
            h.Exp += exp;
            while (HeroLevelExp(h.Level) > 0 && h.Exp >= HeroLevelExp(h.Level))
            {
                if (h.Level >= cap)
                {
                    h.Exp = HeroLevelExp(h.Level) - 1;
                    return;
                }
                h.Exp -= HeroLevelExp(h.Level);
                h.Level++;
            }
        }

        /// <summary>Gives the award rows whose key column equals the key.</summary>
        static void GiveAward(Session s, string table, string keyColumn, string key, string nameColumn, string typeColumn, string countColumn)
        {
            foreach (Dictionary<string, string> r in Tables.Rows(table).Where(r => r.ContainsKey(keyColumn) && r[keyColumn] == key))
                GiveItem(s, r[nameColumn], Tables.Int(r, typeColumn, 0), Tables.Int(r, countColumn, 1));
        }

        /// <summary>An award item: 金币 (金钱 in the item tables)/钻石/体力 go to the figures, a hero name adds the hero, anything else to the bag.</summary>
        static void GiveItem(Session s, string name, int type, int count)
        {
            Player p = s.Player;
            switch (name)
            {
                case "金币": case "金钱": p.Gold += count; s.Send("RetAddIntegral", Gold, p.Gold); return;
                case "钻石": p.Diamond += count; s.Send("RetAddIntegral", Diamond, p.Diamond); return;
                case "体力": p.Stamina += count; s.Send("RetAddIntegral", Stamina, p.Stamina); return;
            }
            if (Tables.Find("Hero/SoldierCfg", "Name", name) != null && Tables.Find("Item/BaseItemCfg", "物品名", name) == null)
            {
                if (p.FindHero(name) == null)
                    AddHero(s, name, 1);
                return;
            }
            ChangeItem(s, name, type == 0 ? ItemType(name) : type, count);
        }

        /// <summary>Changes a bag count and pushes the new total of that grid (0 removes it on the client), begin to end as every bag update.</summary>
        static void ChangeItem(Session s, string name, int type, int delta)
        {
            Player p = s.Player;
            int grid = p.Bag.FindIndex(b => b.Name == name);
            if (grid < 0)
                grid = p.Bag.Count;
            BagItem it = p.AddItem(name, type == 0 ? ItemType(name) : type, delta);
            s.Send("InitPlayerBagBegin", grid, it.Type, name, it.Count);
            s.Send("InitPlayerBagEnd", "");
        }

        static int ItemType(string name)
        {
            return Tables.Int(Tables.Find("Item/BaseItemCfg", "物品名", name), "物品类型", 0);
        }

        // ---- ball game (落球) ----

        /// <summary>
        /// Each coin is a drop. A coin comes back each 落球金币回复时间 seconds (ActivitiesValueCfg) while there are fewer
        /// than 5; the time the next one started is sent only when none is left, as the client waits on it before a
        /// drop. The board's eight prizes are drawn again when all are won and at each RefreshTimeCfg BallAward1 time
        /// (the reset the board shows): 金币 (100 a player level), 钻石 (10) and consumables and materials of the bag
        /// tables (1 each), shuffled.
        /// </summary>
        public static void GetBallGameData(Session s, object[] a)
        {
            Player p = s.Player;
            RestoreBallGold(p);
            if (p.BallAwards.TrueForAll(x => x == "") || p.BallDrawTime < LastBallReset())
            {
                List<KeyValuePair<string, int>> prizes = new List<KeyValuePair<string, int>>
                {
                    new KeyValuePair<string, int>("金币", 100 * p.Level), new KeyValuePair<string, int>("钻石", 10)
                };
                foreach (Dictionary<string, string> r in Tables.Rows("Item/BaseItemCfg"))
                    if (prizes.Count < 8 && (r["物品类型"] == "1" || r["物品类型"] == "6"))
                        prizes.Add(new KeyValuePair<string, int>(r["物品名"], 1));
                prizes = prizes.OrderBy(x => ms_random.Next()).ToList();
                p.BallAwards = prizes.Select(x => x.Key).ToList();
                p.BallAwardNums = prizes.Select(x => x.Value).ToList();
                while (p.BallAwards.Count < 8) { p.BallAwards.Add(""); p.BallAwardNums.Add(0); }
                p.BallDrawTime = Now();
            }
            Store.Save();
            List<object> args = new List<object> { p.BallGold, p.BallGold == 0 ? (int)p.BallGoldTime : 0, 0 };
            args.AddRange(p.BallAwards);
            s.Send("SetBallGameData", args.ToArray());
        }

        /// <summary>
        /// A drop (a coin) into prize slot a[0] (1-based) wins that prize; the slot is emptied. Refused only for no coin
        /// or a slot without a prize, which the client's board and timer do not let happen.
        /// </summary>
        public static void BallGameAward(Session s, object[] a)
        {
            Player p = s.Player;
            int slot = (int)a[0] - 1;
            RestoreBallGold(p);
            if (p.BallGold <= 0 || slot < 0 || slot >= p.BallAwards.Count || p.BallAwards[slot] == "")
            {
                s.Send("ReturnBallGameAward", false, "", "", 0);
                return;
            }
            string name = p.BallAwards[slot];
            int num = p.BallAwardNums[slot];
            p.BallAwards[slot] = "";
            if (p.BallGold-- == 5)
                p.BallGoldTime = Now();
            Dictionary<string, string> item = Tables.Find("Item/BaseItemCfg", "物品名", name);
            GiveItem(s, name, Tables.Int(item, "物品类型", 0), num);
            Store.Save();
            s.Send("ReturnBallGameAward", true, item == null ? "" : item["物品类型"], name, num);
        }

        /// <summary>The coins that came back since the last count; the next one's time starts where the last one's ended.</summary>
        static void RestoreBallGold(Player p)
        {
            int cd = Math.Max(1, (int)Float(Tables.Find("Activities/ActivitiesValueCfg", "Name", "落球金币回复时间"), "Value", 600));
            long back = Math.Min(5 - p.BallGold, (Now() - p.BallGoldTime) / cd);
            if (back <= 0)
                return;
            p.BallGold += (int)back;
            p.BallGoldTime += back * cd;
        }

        /// <summary>The latest of the board's reset times (RefreshTimeCfg BallAward1, "[05:00:00],") that has passed, in unix seconds.</summary>
        static long LastBallReset()
        {
            DateTime now = DateTime.Now, last = DateTime.MinValue;
            string times = Tables.Find("refresh/RefreshTime", "RefreshName", "BallAward1")?["RefreshTime"] ?? "";
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(times, @"\d\d:\d\d:\d\d"))
            {
                DateTime t = now.Date + TimeSpan.Parse(m.Value);
                if (t > now)
                    t = t.AddDays(-1);
                if (t > last)
                    last = t;
            }
            return last == DateTime.MinValue ? 0 : new DateTimeOffset(last).ToUnixTimeSeconds();
        }

        static float Float(Dictionary<string, string> row, string column, float fallback)
        {
            string v;
            float f;
            if (row != null && row.TryGetValue(column, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
                return f;
            return fallback;
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        // Stamina also comes back while the player does nothing: once a second each signed-in player's stamina is
        // restored as far as its time allows, and a restore is pushed (the timer starts with the first login).
        static System.Threading.Timer ms_staminaTimer;

        static void StaminaTick()
        {
            lock (Store.Lock)
                foreach (Session s in Session.All.ToArray())
                    if (s.User != null && RestoreStamina(s.Player))
                        SendStamina(s);
        }

        /// <summary>The restored stamina and the seconds to the next restore (SCR_PlayerHPReply's countdown).</summary>
        static void SendStamina(Session s)
        {
            s.Send("RetAddIntegral", Stamina, s.Player.Stamina);
            s.Send("RetHPReplyTime", StaminaInterval() - (int)(Now() - s.Player.StaminaTime));
        }

        static int StaminaInterval()
        {
            return Math.Max(1, (int)(Float(Tables.Find("user/UserValueCfg", "Name", "每次恢复体力时间"), "Value", 6) * 60));
        }

        /// <summary>
        /// Stamina comes back by 每次恢复体力数值 every 每次恢复体力时间 minutes (UserValueCfg) up to the
        /// level's 体力上限 (PlayerLevelHPLimitCfg); above the limit it does not grow.
        /// </summary>
        static bool RestoreStamina(Player p)
        {
            int limit = Tables.Int(Tables.Find("Item/Integral/PlayerLevelHPLimitCfg", "玩家等级", p.Level.ToString()), "体力上限", 0);
            long ticks = (Now() - p.StaminaTime) / StaminaInterval();
            if (p.Stamina >= limit)
            {
                p.StaminaTime = Now();
                return false;
            }
            if (ticks <= 0)
                return false;
            int add = (int)Float(Tables.Find("user/UserValueCfg", "Name", "每次恢复体力数值"), "Value", 1);
            p.Stamina = (int)Math.Min(limit, p.Stamina + ticks * add);
            p.StaminaTime += ticks * StaminaInterval();
            Store.Save();
            return true;
        }

        static string Today()
        {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>Daily tasks, the buy counts, the activity plays and the counsellor spars start again each day.</summary>
        static void NewDay(Player p)
        {
            if (p.Day == Today())
                return;
            p.Day = Today();
            p.BuyGoldTimes = 0;
            p.BuyPowerTimes = 0;
            p.BuySkillPointTimes = 0;
            p.PVPCount = 0;
            p.PVPDayAwardTaken = false;
            p.TaskProgress.Clear();
            p.TasksReceived.Clear();
            p.TaskAwardsReceived.Clear();
            p.ActivityPlays.Clear();
            p.CounsellorFightTimes = Store.Template.CounsellorFightTimes;
            Store.Save();
        }
    }
}
