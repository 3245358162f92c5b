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
		public float speed = 1f;
		/// <summary>Not in the engine: the last state passed to Play (null before any).</summary>
		public string lastState;

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer, float normalizedTime)
		{
			lastState = stateName;
			Debug.Log("Animator.Play " + stateName);
		}
	}
}
