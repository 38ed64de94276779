/*
 * A NodeCanvas action that sets a Light2D's intensity to the given value, writes the old intensity
 * to a blackboard variable, and then ends at once.
 */
using GARTADOR.Interactive;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Rendering.Universal;

namespace GARTADOR.ZalreRia.Scripts.Runtime.NodeCanvas
{
	[Category("Light")]
	[Description("Plays an audio asset")]
	public class SetLight2DIntensity : ActionTask
	{
		public BBParameter<Light2D> InLight2D;
		public BBParameter<float> InIntensity;
		public BBParameter<float> OutPreviousIntensity;

		protected override string info => $"{OutPreviousIntensity} = {InLight2D} intensity {InIntensity}";

		protected override void OnExecute()
		{
			// Read before the write, so with the light at 1 and InIntensity 0.3, the output
			// receives 1.
			OutPreviousIntensity.value = InLight2D.value.intensity;
			InLight2D.value.intensity = InIntensity.value;
			EndAction();
		}
	}
}
