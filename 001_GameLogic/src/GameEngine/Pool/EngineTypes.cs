/*
 * A despawn callback delegate, a running or stopped thread state, blocking and non-blocking thread
 * kinds, and an IThread interface that reports its kind.
 */
namespace GameEngine.Pool
{
	public delegate void RetDespawnAfterdelegate();
}

namespace GameEngine.Threading
{
	internal enum EThreadState
	{
		eTS_Running = 0,
		eTS_Stop = 1,
	}

	public enum EThreadType
	{
		eTT_NonBlock = 0,
		eTT_Block = 1,
	}

	public interface IThread
	{
		void InvokeBlockedThread();
		EThreadType f_ThreadType { get; }
	}
}
