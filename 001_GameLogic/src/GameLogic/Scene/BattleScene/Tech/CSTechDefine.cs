using UnityEngine;

namespace GameLogic.Scene.BattleScene.Tech
{
    /// <summary>
    /// 任务目的行为
    /// </summary>
    public enum TaskTechStudyType
    {
        //  新手任务
        出农民,                     //  出兵
        电池,                       //  造电池
        //  升级攻防
        升级攻防,                   //  基础技能，常驻技能
        //  加速
        加速,                       //  基础技能，常驻技能
        //  轰炸
        轰炸,                       //  基础技能，驻留技能
        核武器,                     //  驻留技能
        //  回城
        回城,                       //  基础技能
    }

    /// <summary>
    /// Values are explicit, so numeric states keep their meaning when members are reordered.
    /// </summary>
    enum EFortTechState
    {
        efts_NoStudy = 0, //还未研究
        efts_Study = 1, //已经学习但没有使用
        /// <summary>
        /// At most one technology may be in this state at a time.
        /// </summary>
        efts_Studying = 2, //正在研究，只有0个或1个
        efts_Using = 3 //正在使用，已经研究，且使用
    }

}
