/*
 * A NodeCanvas action that searches the agent Transform and its children for a component of type
 * T, writes the result (or null) to a blackboard variable, and succeeds only when one was found.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace GARTADOR.NodeCanvas
{
	[Category("GameObject")]
	[Description("Get component in Children")]
	public class GetComponentInChildren<T> : ActionTask<Transform> where T : Component
	{
		[BlackboardOnly]
		public BBParameter<T> OutComponent;


		protected override string info => $"{OutComponent} = {agentInfo}.GetInChildren<{typeof(T).Name}>";

		protected override void OnExecute()
		{
			var component = agent.GetComponentInChildren<T>();
			OutComponent.value = component;

			EndAction(component != null);
		}
	}
}
