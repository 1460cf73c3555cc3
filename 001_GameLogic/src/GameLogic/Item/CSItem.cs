/*
 * Item helpers: one checks the loaded bag count before sending a delete request, and the other
 * parses debug add-item commands.
 */
using System;
using GameLogic.Common;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Rpc;
using GameLogic.Framework;
using GameLogic.InitData;

namespace GameLogic.Item
{
    class CSItem
    {
        /// <summary>
        /// Sends the delete only when the loaded total covers uUseCount; otherwise it just logs.
        /// </summary>
        static void DelItem(string sItemName, int uUseCount)
        {
            int dwCount = CSInitHeroData.GetBagItemCount(sItemName);
            if (dwCount >= uUseCount)
            {
                CSGac2GasShellCall.DelItem(sItemName, uUseCount);
            }
            else
            {
                Debug.Log("物品数量不足");
            }
        }

        /// <summary>
        /// Input is name and count pairs joined by '@', such as "A,3@B,1". Pairs without exactly
        /// two parts are skipped, and int.Parse throws on a count that is not a number.
        /// </summary>
        public static void GM_AddItem(string sItemMsg)
        {
            string[] arrItem = sItemMsg.Split(new char[]{'@'});
            foreach(string item in arrItem)
            {
                string[] arrItemMsg = item.Split(new char[]{','});
                if(2 == arrItemMsg.Length)
                {
                    CSBaseItemCfg.GM_AddItem(arrItemMsg[0] + "", int.Parse(arrItemMsg[1]));
                }
            }
        }
    }
}
