using GameLogic.Fight.Sufferer;

namespace GameLogic.Fight.PassiveSkillOp
{
    /// <summary>
    /// A hero passive skill that CSHeroPassiveSkillOpMgr runs by skill name: Do casts it for the
    /// hero, DoPress and DoPutup show and hide its prompt while the skill button is held, and
    /// f_bIsSkilling stays true while the cast is still running.
    /// </summary>
    internal abstract class CSFunctionPassiveSkillOp
    {
        public virtual void Do(CSBaseSufferer battler)
        {
        }

        public virtual void DoPress(string sHeroName)
        {
        }

        public virtual void DoPutup()
        {
        }

        public virtual bool f_bIsSkilling
        {
            get { return false; }
            set { }
        }
    }
}
