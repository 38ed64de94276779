/*
 * An empty ScriptableObject whose asset instances act purely as identity references, created from
 * the asset menu.
 */
using UnityEngine;

namespace GARTADOR.Interactive
{
	[CreateAssetMenu(fileName = "DoorIdentifier", menuName = "ScriptableObjects/DoorIdentifier")]
	public class DoorIdentifier : ScriptableObject
	{
	}
}
