/*
 * Carries a lookup key and writes given strings into the Text cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string key;
    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    public void SetText(string newText)
    {
        this.text.text = newText;
    }
}
