/*
 * Sends a hero rune inlay request to the server only when the bag holds at least one of that rune,
 * and logs whether the server reports success.
 */
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Rpc;

namespace GameLogic.Item.Equip
{
    public class CSRuneInlay
    {
        public static void HeroRuneInlay(string sHeroName, string sRuneName, int uPart)
        {
            int uRuneCount = CSInitHeroData.GetBagItemCount(sRuneName);
            // With a count of zero or less, no request is sent and nothing is logged.
            if (uRuneCount > 0)
            {
                CSGac2GasShellCall.HeroRuneInlay(sHeroName, sRuneName, uPart);
            }
        }

        public static void ReturnHeroRuneInlay(bool bIsSuc, string sHeroName)
        {
            if (bIsSuc)
            {
                UnityEngine.Debug.Log("镶嵌成功");
            }
            else
            {
                UnityEngine.Debug.Log("镶嵌失败");
            }
        }
    }
}
