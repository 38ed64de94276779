/*
 * Exposes, read-only, an inspector-assigned DoorIdentifier asset and a Transform marking where a
 * character is placed.
 */
using UnityEngine;

namespace GARTADOR.Interactive
{
	public class Door : MonoBehaviour
	{
		[SerializeField] private DoorIdentifier _doorIdentifier;
		[SerializeField] private Transform      _placeCharacter;

		public DoorIdentifier identifier => _doorIdentifier;

		public Transform placeCharacter => _placeCharacter;
	}
}
