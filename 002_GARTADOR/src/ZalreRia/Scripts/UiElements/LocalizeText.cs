/*
 * Fills TextMeshPro fields with localized strings and refills them whenever a chosen game event is
 * sent. OnEnable registers for the event and refreshes at once, so text is current even if the
 * language changed while the component was disabled.
 */
using GARTADOR.ApplicationLifecycle;
using Lumley.Events;
using Lumley.Localization;
using Lumley.Toolbox;
using System;
using TMPro;
using UnityEngine;

namespace ZalreRia.Scripts.UiElements
{
    public class LocalizeText : MonoBehaviour
    {
        [Serializable]
        private class KeyToTextField
        {
            public TMP_Text TextField;
            public LocalizedText Key;
        }

        [SerializeField] private KeyToTextField[] _keyToTextField;
        [SerializeField] private GameEvent _refreshOnEvent;

        private void OnEnable()
        {
            Toolbox.Get<IGameEventManager>().AddListener(OnLanguageChanged, _refreshOnEvent);
            RefreshLocalization();
        }

        private void OnDisable()
        {
            // While StaticQuitListener reports that the application is quitting, removal is
            // skipped and the method returns early.
            if (StaticQuitListener.IsQuitting)
            {
                return;
            }

            Toolbox.Get<IGameEventManager>().RemoveListener(OnLanguageChanged, _refreshOnEvent);
        }

        private void RefreshLocalization()
        {
            var localizationManager = Toolbox.Get<LocalizationManager>();
            foreach (var field in _keyToTextField)
            {
                // Each pair is looked up and written on its own, using the current language of the
                // LocalizationManager.
                field.TextField.text = localizationManager.GetText(field.Key);
            }
        }

        /// <summary>
        /// The event argument is ignored; every notification rewrites all fields.
        /// </summary>
        private void OnLanguageChanged(GameEvent gameEvent)
        {
            RefreshLocalization();
        }

        private void OnValidate()
        {
        }
    }
}
