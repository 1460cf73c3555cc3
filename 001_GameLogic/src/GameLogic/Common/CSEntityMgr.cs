/*
 * Hands out increasing entity ids from one static counter; the first call returns 1.
 */
namespace GameLogic.Common
{
    class CSEntityMgr
    {
        static int ms_uId = 0;
        public static int CreateEntityId()
        {
            return (++ms_uId);
        }
    }
}
