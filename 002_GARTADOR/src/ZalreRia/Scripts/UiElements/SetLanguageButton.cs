/*
 * Sets the game language to a fixed culture code on button click, then broadcasts a game event.
 * LocalizeText components set to the same event refresh their text in response.
 */
using Lumley.Events;
using Lumley.Localization;
using Lumley.Toolbox;
using UnityEngine;
using UnityEngine.UI;

namespace ZalreRia.Scripts.UiElements
{
    public class SetLanguageButton : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private GameEvent _sendWhenLanguageChange;
        [SerializeField] private string _language = "en-US";

        private void OnEnable()
        {
            _button.onClick.AddListener(OnButtonClick);
        }

        private void OnDisable()
        {
            _button.onClick.RemoveListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            // The language is set before the event is sent, so listeners read the new language.
            Toolbox.Get<LocalizationManager>().SetLanguage(_language);
            Toolbox.Get<IGameEventManager>().SendEvent(_sendWhenLanguageChange);
        }

        private void OnValidate()
        {
            _button = GetComponent<Button>();
        }
    }
}
