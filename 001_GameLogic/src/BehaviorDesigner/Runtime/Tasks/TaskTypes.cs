/*
 * A parameterless callback delegate and three enums with Chinese member names; only TaskMoneyType
 * starts at 1 rather than 0.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
	public delegate void SufferCallBackDelegate();

	public enum TaskSelect
	{
		城墙被攻打 = 0,
		基地被攻打 = 1,
	}
}

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
	public enum TaskMoneyType
	{
		战略资源 = 1,
		富裕资源 = 2,
	}

	public enum TaskSoliderType
	{
		前排 = 0,
		中排 = 1,
		后排 = 2,
	}
}
