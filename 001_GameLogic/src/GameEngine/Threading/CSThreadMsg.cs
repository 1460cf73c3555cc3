namespace GameEngine.Threading
{
    /// <summary>
    /// 线程消息基类: a message passed between threads; Exec runs it on the thread that takes it.
    /// </summary>
    public class CSThreadMsg
    {
        protected uint m_uID;

        public CSThreadMsg(uint uID)
        {
            m_uID = uID;
        }

        //虚函数
        public virtual void Exec()
        {
        }
    }
}
