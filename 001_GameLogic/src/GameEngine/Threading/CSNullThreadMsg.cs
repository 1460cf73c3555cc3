/*
 * Provides one lazily created thread message whose Exec does nothing; it passes uint.MaxValue to
 * the CSThreadMsg constructor instead of a generated ID.
 */
namespace GameEngine.Threading
{
    /// <summary>
    /// 空消息
    /// </summary>
    class CSNullThreadMsg : CSThreadMsg
    {
        static CSNullThreadMsg ms_Inst;

        public static CSNullThreadMsg f_Inst
        {
            get
            {
                if (ms_Inst == null)
                    ms_Inst = new CSNullThreadMsg();
                return ms_Inst;
            }
        }
        
        CSNullThreadMsg()
            : base(uint.MaxValue)
        {
        }

        //虚函数
        public override void Exec()
        {
        }
    }
}
