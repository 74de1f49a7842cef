/*
 * Gates startup on the stored tos_accepted flag. When it equals 1, the canvas hides, consent is
 * granted to IronSource.Agent and tenjinManager, and the Title scene loads; otherwise consent is
 * withheld and the canvas stays shown.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TermsOfService : MonoBehaviour {
	public TenjinManager tenjinManager;
	public GameManager gameManager;

	public void HandleCanvas () {
		if (PlayerPrefs.HasKey("tos_accepted") && PlayerPrefs.GetInt("tos_accepted") == 1) {
			gameObject.SetActive(false);
			IronSource.Agent.setConsent(true);
            tenjinManager.EnableTenjin();

		    // finally, load title scene
		    SceneManager.LoadScene("Scenes/Title");
		} else {
			IronSource.Agent.setConsent(false);
            tenjinManager.DisableTenjin();
			gameObject.SetActive(true);
		}
	}

	public void AcceptTOS () {
		PlayerPrefs.SetInt("tos_accepted", 1);
		HandleCanvas();
	}
}
