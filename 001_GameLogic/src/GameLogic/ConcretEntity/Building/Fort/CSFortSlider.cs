/*
 * Registers itself for updates on construction, and on each update sends the fort's title position
 * to its slider on the Unity side.
 */
namespace GameLogic.ConcretEntity.Building.Fort
{
    using GameLogic.Framework;
    using GameLogic.Scene;
    using GameLogic.Scene.BattleScene.Update;
    using UnityEngine;

    internal class CSFortSlider : IUpdateObserver
    {
        private CSFort m_fort;

        public CSFortSlider(CSFort fort)
        {
            this.m_fort = fort;
            CSUpdateMgr.RegisterUpdate(this);
        }

        public void OnUpdate()
        {
            // The position is sent only while a fort is set and the account owns both listed
            // entries.
            if (((this.m_fort != null) && SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("基地增强3")) && SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("突破上限3"))
            {
                CSDll2Unity.UpdateSliderPos(this.m_fort.f_uEntityId, this.m_fort.f_goTitle.transform.position);
            }
        }
    }
}
