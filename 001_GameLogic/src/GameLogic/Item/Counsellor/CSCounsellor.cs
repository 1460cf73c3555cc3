/*
 * Keeps a static registry of owned counsellors by nickname, each with a friendliness index, next
 * to static fields for the displayed and battling counsellor. The static constructor creates the
 * dictionary, so OwneredCounsellorList is never null. AddOwneredCounsellorList adds only unseen
 * nicknames, so a repeated nickname leaves the existing entry and its index unchanged.
 */
using System.Collections.Generic;

namespace GameLogic.Item.Counsellor
{
    //军师
    class CSCounsellor
    {
        static Dictionary<string, CSCounsellor> owneredCounsellorList;
        public static Dictionary<string ,CSCounsellor> OwneredCounsellorList
        {
            get
            {
                return owneredCounsellorList;
            }
        }

        public static string _sShowNikename = null;
        public static string _sFigthNikename = null;
        public static int _uFightTimes = 0; //玩家携带上军师后，战斗过的次数。主要用于统计
        public static UnityEngine.GameObject _OnBattleCounsellor = null;
        public static string _sOnBattleCounsellorName = null;
        public static string _RandomCounsellorNames = null;//服务器发送的随机军师名字列表 

        public static bool _bIsUnlockCounsellor = false;
        string m_sNikeName;
        public string SNikeName
        {
            get
            {
                return m_sNikeName;
            }
        }

        int m_uFriendlyIndex;
        public int UFriendlyIndex
        {
            get
            {
                return m_uFriendlyIndex;
            }
            set
            {
                m_uFriendlyIndex = value;
            }
        }
        static CSCounsellor()
        {
            owneredCounsellorList = new Dictionary<string, CSCounsellor>();
        }

        /// <summary>
        /// The parameters share the field names, so the fields are reached through "this".
        /// </summary>
        public CSCounsellor(string m_sNikeName, int m_uFriendlyIndex)
        {
            this.m_sNikeName = m_sNikeName;
            this.m_uFriendlyIndex = m_uFriendlyIndex;
        }
        public static void AddOwneredCounsellorList(string sNikeName, int uFriendlyIndex)
        {
            // A duplicate nickname is skipped rather than passed to Add, which would throw on an
            // existing key.
            if (owneredCounsellorList.ContainsKey(sNikeName) == false)
            {
                CSCounsellor newCounsellor = new CSCounsellor(sNikeName, uFriendlyIndex);
                owneredCounsellorList.Add(sNikeName, newCounsellor);
            }

        }



    }
}
