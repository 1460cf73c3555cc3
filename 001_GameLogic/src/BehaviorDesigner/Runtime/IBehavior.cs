/*
 * Declares the IBehavior contract for objects that own a BehaviorSource, get and set
 * SharedVariable values by name, and map Unity objects to int ids and back. It also declares the
 * SharedVariableTypes enum.
 */
namespace BehaviorDesigner.Runtime
{
	public interface IBehavior
	{
		string GetOwnerName();
		int GetInstanceID();
		BehaviorSource GetBehaviorSource();
		void SetBehaviorSource(BehaviorSource behaviorSource);
		UnityEngine.Object GetObject();
		SharedVariable GetVariable(string name);
		void SetVariable(string name, SharedVariable item);
		void ClearUnityObjects();
		int SerializeUnityObject(UnityEngine.Object unityObject);
		UnityEngine.Object DeserializeUnityObject(int id);
	}

	public enum SharedVariableTypes
	{
		Int = 0,
		Float = 1,
		Bool = 2,
		String = 3,
		Vector2 = 4,
		Vector3 = 5,
		Vector4 = 6,
		Quaternion = 7,
		Color = 8,
		Rect = 9,
		GameObject = 10,
		Transform = 11,
		Object = 12,
	}
}
