// Stand-in for the Unity engine's Animator: nothing is animated; Play records the state asked for and
// logs "Animator.Play STATE".
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>Not in the engine: the last state passed to Play (null before any).</summary>
		public string lastState;

		public void Play(string stateName)
		{
			lastState = stateName;
			Debug.Log("Animator.Play " + stateName);
		}
	}
}
