/*
 * A NodeCanvas action that walks up the agent's parent chain, optionally checking the agent itself
 * first, and stores the nearest T component in a blackboard variable. It succeeds when one is
 * found and fails once the root has been passed.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace GARTADOR.NodeCanvas
{
	[Category("GameObject")]
	[Description("Finds a component in parents until found or no parent")]
	public class GetComponentInParent<T> : ActionTask<Transform> where T : Component
	{
		public bool InIncludeCurrentInSearch;

		[BlackboardOnly]
		public BBParameter<T> OutComponent;


		protected override string info => $"{OutComponent} = {agentInfo}.GetInParents<{typeof(T).Name}>";

		protected override void OnExecute()
		{
			var type = typeof(T);

			if (InIncludeCurrentInSearch)
			{
				var c = agent.GetComponent(type);
				if (c != null)
				{
					OutComponent.value = (T)c;
					EndAction(true);
					return;
				}
			}

			var root = agent;
			var parent = root.parent;

			// Ancestors are checked nearest first, so for agent→A→B with T on both A and B, A's
			// component is returned.
			while (parent != null)
			{
				root = parent;
				var component = root.GetComponent(type);

				if (component != null)
				{
					OutComponent.value = (T)component;
					EndAction(true);
					return;
				}

				parent = root.parent;
			}

			// On failure OutComponent is not assigned and keeps whatever value it held before.
			EndAction(false);
		}
	}
}
