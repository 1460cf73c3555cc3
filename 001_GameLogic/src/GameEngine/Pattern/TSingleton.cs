/*
 * Lazily creates one shared T per type argument on the first read of f_Inst, using T's public
 * parameterless constructor.
 */
namespace GameEngine.Pattern
{
    public class TSingleton<T> where T : new()
    {
        private static T ms_Inst = default(T);
        protected TSingleton() { }
        static public T f_Inst
        {
            get
            {
                if (ms_Inst == null)
                    ms_Inst = new T();
                return ms_Inst;
            }
        }
    }
}
