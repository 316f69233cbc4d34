using TMPro;
using UnityEngine;

namespace GarlaNo
{
    /// <summary>
    /// Shows the text of its key in the loaded language on the text component of its object, and
    /// shows it again when the language changes.
    /// </summary>
    public class LocalizedText : MonoBehaviour
    {
        [SerializeField] private string _localizationKey = string.Empty;

        private void OnEnable()
        {
            LanguageController.LanguageChanged += Refresh;
            Refresh();
        }

        private void OnDisable()
        {
            LanguageController.LanguageChanged -= Refresh;
        }

        public void SetLocalizationKey(string key)
        {
            _localizationKey = key;
            Refresh();
        }

        private void Refresh()
        {
            GetComponent<TMP_Text>().text = LocalizationManager.GetTextForKey(_localizationKey);
        }
    }
}
