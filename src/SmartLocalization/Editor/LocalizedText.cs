/*
 * Keeps a UI Text showing the LanguageManager string for localizedKey, filling it on Start and
 * again on every language change event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour 
    {
        private Text textObject;
        public string localizedKey = "INSERT_KEY_HERE";
  
        // Use this for initialization
        void Start() 
        {
            textObject = GetComponent<Text>();
            
            LanguageManager languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;
            // Called directly so the text is set before any change event fires.
            OnChangeLanguage(languageManager);
        }
  
        void OnDestroy()
        {
            // Checked first so Instance is only used when a manager still exists during teardown.
            if (LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
  
        void OnChangeLanguage(LanguageManager languageManager)
        {
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
