// Stand-in for the game server: the small player state kept per account (level, exp, gold, diamonds,
// stamina, heroes, bag, level stars, finished levels, a few counters). A new account starts as a copy
// of player.json beside this file; the accounts (user name -> password MD5 and state) live in memory
// and, when the server is given a data folder, are saved there as accounts.json after each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class Hero
    {
        public string Name;
        public int Stage = 1;
        public int Level = 1;
        public int Exp;
        public int Star = 1;
        public int NewMark;
        /// <summary>Inlaid equipment by part (1..4).</summary>
        public Dictionary<int, string> Equips = new Dictionary<int, string>();
        /// <summary>Inlaid runes by part (1..4).</summary>
        public Dictionary<int, string> Runes = new Dictionary<int, string>();
        /// <summary>Enchant level by equipment name.</summary>
        public Dictionary<string, int> Enchants = new Dictionary<string, int>();
    }

    public class BagItem
    {
        public int Type;
        public string Name;
        public int Count;
    }

    public class Player
    {
        public int Level = 1;
        public int Exp;
        public int Gold;
        public int Diamond;
        public int Stamina;
        public int SkillPoints;
        public int BuyGoldTimes;
        public int BuyPowerTimes;
        public int BuySkillPointTimes;
        /// <summary>Unix time (s) the stamina was last restored up to.</summary>
        public long StaminaTime;
        public int CounsellorFightTimes;
        /// <summary>The counsellors drawn for the PVP team ("a/b/c"), "not exist" when none is drawn.</summary>
        public string RandomCounsellorNames = "not exist";
        /// <summary>
        /// The PVP ladder: placement matches played, score, tier (0 until placed, 1 青铜 .. 4 钻石), ladder
        /// position, challenges used today, last fight time (unix s), wins and losses, the tier/position last
        /// awarded, whether today's ladder award was taken, and the opponent of the match being fought.
        /// </summary>
        public int PVPGuideNum;
        public int PVPScore;
        public int PVPLevel;
        public int PVPPos;
        public int PVPCount;
        public long PVPLastFight;
        public int PVPWin;
        public int PVPLose;
        public int PVPAwardLevel;
        public int PVPAwardPos;
        public bool PVPDayAwardTaken;
        public string PVPEnemy = "";
        /// <summary>Activity levels entered today, by ActivitiesInfoPanel mode (threeMinutes, FightGoldHill...).</summary>
        public Dictionary<string, int> ActivityPlays = new Dictionary<string, int>();
        /// <summary>The award record id of the last level entered, the last record whose hero exp was given, and the heroes sent.</summary>
        public int AwardRecordId;
        public int HeroExpRecord;
        public string CurHeroes = "";
        /// <summary>Salvage draws so far, and whether the gift of the current ten was given.</summary>
        public int DrawCount;
        public bool DrawGiftGiven;
        /// <summary>Hero skill levels by skill name (a skill not listed is level 1).</summary>
        public Dictionary<string, int> SkillLevels = new Dictionary<string, int>();
        /// <summary>Owned counsellors: id -> level.</summary>
        public Dictionary<string, int> Counsellors = new Dictionary<string, int>();
        /// <summary>Stars to spend in the star shop (earned as level stars rise).</summary>
        public int Stars;
        public List<Hero> Heroes = new List<Hero>();
        public List<BagItem> Bag = new List<BagItem>();
        /// <summary>Stars per level, keyed by the level's storage id (BattlefieldSceneCfg 存储ID).</summary>
        public Dictionary<string, int> LevelStars = new Dictionary<string, int>();
        /// <summary>Finished levels' storage ids, in the order they were first won.</summary>
        public List<string> FinishedLevels = new List<string>();
        public List<string> FirstFinish = new List<string>();
        public List<string> Achievements = new List<string>();
        public List<string> AddupLoginCollected = new List<string>();
        public List<string> UsedCDKeys = new List<string>();
        public List<string> ChapterAwards = new List<string>();
        public List<string> ActionEvents = new List<string>();
        public string LastCollectDate = "";
        /// <summary>Star-shop items bought: TechnologyCfg Index -> Type.</summary>
        public Dictionary<string, string> OwnedTech = new Dictionary<string, string>();
        /// <summary>The day (yyyy-MM-dd) the daily counts below belong to.</summary>
        public string Day = "";
        public Dictionary<string, int> TaskProgress = new Dictionary<string, int>();
        public List<string> TasksReceived = new List<string>();
        public List<int> TaskAwardsReceived = new List<int>();
        /// <summary>The ball game: coins (drops) left, the time (unix s) the next coin started coming back, the time
        /// the board was drawn, the eight prize slots ("" once won) and their counts.</summary>
        public int BallGold = 5;
        public long BallGoldTime;
        public long BallDrawTime;
        public List<string> BallAwards = new List<string>();
        public List<int> BallAwardNums = new List<int>();

        public Hero FindHero(string name)
        {
            return Heroes.Find(h => h.Name == name);
        }

        public int ItemCount(string name)
        {
            BagItem it = Bag.Find(b => b.Name == name);
            return it == null ? 0 : it.Count;
        }

        /// <summary>An emptied item keeps its place (its grid id) with count 0.</summary>
        public BagItem AddItem(string name, int type, int count)
        {
            BagItem it = Bag.Find(b => b.Name == name);
            if (it == null)
            {
                it = new BagItem { Name = name, Type = type };
                Bag.Add(it);
            }
            it.Count = Math.Max(0, it.Count + count);
            return it;
        }

        public Player Copy()
        {
            return JsonSerializer.Deserialize<Player>(JsonSerializer.Serialize(this, Store.Options), Store.Options);
        }
    }

    public class Account
    {
        public string PasswordMD5;
        public Player Player;
    }

    /// <summary>The accounts and the starting player; all access under Store.Lock.</summary>
    public static class Store
    {
        public static readonly object Lock = new object();
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        public static Player Template = new Player();
        public static Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        /// <summary>Valid CD keys (cdkeys.txt beside player.json, lines "key,kind") -> CDKeyRewardCfg CDKey大类.</summary>
        public static Dictionary<string, int> CDKeys = new Dictionary<string, int>();
        static string ms_sSaveFile;

        public static void Load(string templateFile, string dataFolder)
        {
            Template = JsonSerializer.Deserialize<Player>(File.ReadAllText(templateFile), Options);
            string keys = Path.Combine(Path.GetDirectoryName(templateFile), "cdkeys.txt");
            if (File.Exists(keys))
            {
                foreach (string line in File.ReadAllLines(keys))
                {
                    string[] kv = line.Split(',');
                    if (kv.Length == 2 && !line.StartsWith("#"))
                        CDKeys[kv[0].Trim()] = int.Parse(kv[1]);
                }
            }
            if (dataFolder != null)
            {
                Directory.CreateDirectory(dataFolder);
                ms_sSaveFile = Path.Combine(dataFolder, "accounts.json");
                if (File.Exists(ms_sSaveFile))
                    Accounts = JsonSerializer.Deserialize<Dictionary<string, Account>>(File.ReadAllText(ms_sSaveFile), Options);
            }
        }

        public static void Save()
        {
            if (ms_sSaveFile != null)
                File.WriteAllText(ms_sSaveFile, JsonSerializer.Serialize(Accounts, Options));
        }
    }
}
