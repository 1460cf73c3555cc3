/*
 * Sends the caster team's gathered characters back into play. The gather slot numbering is reset
 * first. Each gathered CSCharacter is then moved into the floor members and switched to its gather
 * AI, and members of other types are left as they are.
 */
using GameLogic.Scene.BattleScene;
using System.Collections.Generic;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Sufferer;

namespace GameLogic.Fight.MagicOp.MOP
{
    class CSRushMOP : CSFunctionMagicOp
    {
        public override void Do(CSBaseSufferer battler)
        {
            List<CSBaseSufferer> lstMembers = battler.f_ownTeam.f_lstGatherMembers;//已经集结的角色
            //重置集结的位置ID
            battler.f_ownTeam.ResetGatherNum();
            for(int i = 0; i < lstMembers.Count; i++)
            {
                if (lstMembers[i] is CSCharacter)
                {
                    CSCharacter character = (CSCharacter)lstMembers[i];
                    //将集结的角色放入到地面数组中
                    battler.f_ownTeam.AddGatherToFloorMember(character);
                    character.ChangeGatherAI();
                }
            }
        }
    }
}
