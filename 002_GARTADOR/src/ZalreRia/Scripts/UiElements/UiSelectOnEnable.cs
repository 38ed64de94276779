/*
 * Gives UI selection to the assigned Selectable every time this object becomes enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZalreRia.Scripts.UiElements
{
    public class UiSelectOnEnable : MonoBehaviour
    {
        [SerializeField] private Selectable _selectable;

        private void OnEnable()
        {
            _selectable.Select();
        }
    }
}
