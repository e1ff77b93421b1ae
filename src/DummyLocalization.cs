/*
 * Holds two hard-coded translation tables, keyed by language name and then by text key, and pushes
 * the chosen language into every active LocalizedText whenever CurrentLanguage is set. The tables
 * are built in Awake and English is applied in Start. DummyLanguageAdapter reads and switches
 * languages through GetSupportedLanguages and CurrentLanguage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DummyLocalization : MonoBehaviour
{
    private Dictionary<string, Dictionary<string, string>> loc;
    private string currentLanguage;

    public string CurrentLanguage
    {
        get { return currentLanguage; }

        // The field is assigned before the lookup, so an unknown language throws
        // KeyNotFoundException after currentLanguage has already changed. A LocalizedText whose
        // key is missing from the table also throws.
        set
        {
            currentLanguage = value;

            // FindObjectsOfType returns only active objects, so inactive texts keep their old
            // strings until the next change.
            LocalizedText[] localizedTexts = FindObjectsOfType<LocalizedText>();
            Dictionary<string, string> map = loc[currentLanguage];
            foreach (LocalizedText txt in localizedTexts)
            {
                txt.SetText(map[txt.key]);
            }
        }
    }

    private void Awake()
    {
        Dictionary<string, string> spanishTable = new Dictionary<string, string>();
        spanishTable.Add("TitleKey", "Ejemplo de localización");
        spanishTable.Add("DescriptionKey", "En este ejemplo se genera una captura para cada cada resolución y para cada lenguage soportado.\nCon los botones de abajo se puede cambiar el idioma como se haría normalmente en un juego.\nAl terminar de sacar las capturas, el lenguage del juego vuelve al seleccionado.\nPresionar Barra Espaceadore para capturar una imagen en resolucion HD y FullHD.");
        spanishTable.Add("EnglishKey", "Inglés");
        spanishTable.Add("SpanishKey", "Español");
        Dictionary<string, string> englishTable = new Dictionary<string, string>();
        englishTable.Add("TitleKey", "Example with localization");
        englishTable.Add("DescriptionKey", "In this example a screenshot for each resolution and each supported language will be generated.\nThe buttons at the bottom change the language like in any video game.\nAfter the capture finishes, the language returns to the one being used.\nPress Space to capture an image in HD and FullHD.");
        englishTable.Add("EnglishKey", "English");
        englishTable.Add("SpanishKey", "Spanish");

        loc = new Dictionary<string, Dictionary<string, string>>();
        loc.Add("spanish", spanishTable);
        loc.Add("english", englishTable);
    }

    private void Start()
    {
        // Start runs after every Awake in the loaded scene, so the tables and each LocalizedText's
        // cached Text reference exist by this point.
        CurrentLanguage = "english";
    }

    public List<string> GetSupportedLanguages()
    {
        // Returns a new list, so callers cannot alter the table's keys.
        return new List<string>(loc.Keys);
    }

}
