/*
 * Shows the object only when PlayerPrefs holds key with a non-zero value, checked again on start
 * and on every enable.
 */
using UnityEngine;

public class UnlockableObject : MonoBehaviour
{
	public string key;

    void Start()
    {
	    CheckStatus();
    }

	void OnEnable () {
		CheckStatus();
	}

	public void CheckStatus () {
		if (!PlayerPrefs.HasKey(key) || (PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0)) {
		    gameObject.SetActive(false);
	    } else {
		    gameObject.SetActive(true);
	    }
	}
}
