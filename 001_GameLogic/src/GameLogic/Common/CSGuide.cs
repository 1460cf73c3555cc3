/*
 * Static record of guide events that have finished at least once; only whether a key is present
 * matters, and Clear forgets all of them.
 */
using System.Collections.Generic;

namespace GameLogic.Common
{
    public class CSGuide
    {
        private static Dictionary<string, bool> ms_dictFirstFinish = new Dictionary<string, bool>();

        public static void Clear()
        {
            ms_dictFirstFinish.Clear();
        }

        public static void AddFirstFinish(string sEventName)
        {
            // Marking the same event again just overwrites the entry.
            ms_dictFirstFinish[sEventName] = true;
        }

        public static bool CheckFinished(string sEventName)
        {
            return ms_dictFirstFinish.ContainsKey(sEventName);
        }
    }
}
