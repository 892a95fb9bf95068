// Stand-in for UnityEngine.GUIContent (Unity 4): the game only declares a field of it.
namespace UnityEngine
{
	public class GUIContent
	{
	}
}
