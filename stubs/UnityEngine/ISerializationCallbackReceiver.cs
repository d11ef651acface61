// Stand-in for Unity's ISerializationCallbackReceiver: the hooks that JsonUtility calls before writing and after reading an object.
namespace UnityEngine
{
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();

		void OnAfterDeserialize();
	}
}
