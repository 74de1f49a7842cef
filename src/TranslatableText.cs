/*
 * Replaces the Text component's content with the translation of translationKey at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslatableText : MonoBehaviour
{
	public string translationKey;
	
    void Start()
    {
	    if (translationKey != null) 
		    GetComponent<Text>().text = Localization.Translate(translationKey);
    }
}
