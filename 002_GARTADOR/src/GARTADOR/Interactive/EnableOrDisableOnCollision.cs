/*
 * Reacts to 2D trigger contacts by enabling, disabling or destroying a list of target GameObjects.
 * The enter and exit callbacks each filter the other collider by tag when required, then pass
 * their own configured action to PerformAction, which applies it to every target in turn.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace GARTADOR.Interactive
{
	[RequireComponent(typeof(Collider2D))]
	public class EnableOrDisableOnCollision : MonoBehaviour
	{
		public enum ActionOnTrigger
		{
			DoNothing,
			Enable,
			Disable,
			Destroy
		}

		[SerializeField]
		[ValueDropdown("GetAvailableTags")]
		private string _tagName = "";

		[SerializeField]
		private GameObject[] _target;

		[SerializeField]
		private bool _hasTagOnly;


		[SerializeField]
		private ActionOnTrigger _onEnter = ActionOnTrigger.Enable;

		[SerializeField]
		private ActionOnTrigger _onExit = ActionOnTrigger.Disable;


		private void OnTriggerEnter2D(Collider2D other)
		{
			// When _hasTagOnly is false, any collider runs the action, whatever _tagName holds.
			if (_hasTagOnly && !other.CompareTag(_tagName))
			{
				return;
			}

			PerformAction(_onEnter);
		}

		private void OnTriggerExit2D(Collider2D other)
		{
			if (_hasTagOnly && !other.CompareTag(_tagName))
			{
				return;
			}

			PerformAction(_onExit);
		}

		private void PerformAction(ActionOnTrigger action)
		{
			switch (action)
			{
				case ActionOnTrigger.DoNothing:
					break;
				case ActionOnTrigger.Enable:
					for (var i = 0; i < _target.Length; i++)
					{
						_target[i].SetActive(true);
					}

					break;
				case ActionOnTrigger.Disable:
					for (var i = 0; i < _target.Length; i++)
					{
						_target[i].SetActive(false);
					}

					break;
				case ActionOnTrigger.Destroy:
					for (var i = 0; i < _target.Length; i++)
					{
						Destroy(_target[i]);
					}

					// Emptying the array keeps a later action, such as Disable on exit, from
					// looping over objects already destroyed.
					_target = System.Array.Empty<GameObject>();
					break;
				default:
					break;
			}
		}


		private IList<ValueDropdownItem<string>> GetAvailableTags()
		{
			return new List<ValueDropdownItem<string>>();
		}
	}
}
