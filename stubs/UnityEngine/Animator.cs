// A stand-in for the Unity engine: an animator with bool parameters, where a state plays while the
// bool of its name is true.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		// Shared by copies, as an animator controller asset is.
		List<(string state, StateMachineBehaviour behaviour)> stateBehaviours = new List<(string, StateMachineBehaviour)>();

		public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && value;

		public void SetBool(string name, bool value) => parameters[name] = value;

		/// <summary>
		/// Attaches a behaviour to a state, as the animator controller asset does.
		/// </summary>
		public void AttachStateBehaviour(string state, StateMachineBehaviour behaviour) => stateBehaviours.Add((state, behaviour));

		internal static void UpdateAll()
		{
			foreach (var animator in Engine.Scene<Animator>())
				foreach (var (state, behaviour) in animator.stateBehaviours)
					if (animator.GetBool(state))
						behaviour.OnStateUpdate(animator, new AnimatorStateInfo(), 0);
		}

		// Parameters go back to their defaults when the object is deactivated.
		internal override void OnActiveChanged(bool active)
		{
			if (!active)
				parameters.Clear();
		}

		internal override void Copied() => parameters = new Dictionary<string, bool>(parameters);
	}

	public struct AnimatorStateInfo
	{
	}

	public abstract class StateMachineBehaviour : Object
	{
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
