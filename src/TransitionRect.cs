using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TransitionRect : MonoBehaviour
{
	private GameManager gameManager;
	private Animator anim;

    void Start () {
		// get Game Manager
		gameManager = FindObjectOfType<GameManager>();
	}

	/// <summary>
	/// The wait below uses the length of the animator state that is current when the coroutine
	/// starts.
	/// </summary>
	public void FadeIn (string sceneName) {
		// fade
		GetComponent<Animator>().SetBool("Fade", true);
		StartCoroutine(FadeInEnd(sceneName));
	}

	private IEnumerator FadeInEnd (string sceneName) {
        float towait = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
		// wait for animation to end
		yield return new WaitForSeconds(towait);

		// reset
		if (sceneName == "Game") {
			gameManager.ResetScore();
			gameManager.SetupMenus();
			gameManager.SetupBackgrounds();
		} else if (sceneName == "Title") {
            // The camera is reset to size 10 before the Title scene loads.
            Camera.main.orthographicSize = 10.0f;
			gameManager.ShowStartMenu();
		}
		// change scene
		SceneManager.LoadScene("Scenes/" + sceneName);
	}

	public void FadeOut (string sceneName = "") {
		// unfade
		GetComponent<Animator>().SetBool("Fade", false);
		// end of animation handled only if sceneName is not empty
		if (sceneName != string.Empty) {
			StartCoroutine(FadeOutEnd(sceneName));
		}
	}

	private IEnumerator FadeOutEnd (string sceneName) {
        float towait = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;

		// wait for animation to end
		yield return new WaitForSeconds(towait);

		// update game state for the loaded scene
		if (sceneName == "Game") {
			// Requires an object tagged InGameScoreObject with a Text in the Game scene.
			gameManager.scoreText = GameObject.FindGameObjectWithTag("InGameScoreObject").GetComponent<Text>();
			gameManager.UpdateScoreTexts();
			gameManager.isGameStarted = true;
		} else if (sceneName == "Title") {
			gameManager.isGameStarted = false;
		}
	}

	///////////////////////
	// handle scene load //
	private void OnEnable () {
		// when level is loaded, trigger function
		SceneManager.sceneLoaded += OnLevelFinishedLoading;
	}
	/// <summary>
	/// Unsubscribing keeps the static sceneLoaded event from calling into a disabled or destroyed
	/// object.
	/// </summary>
	private void OnDisable () {
		// stop triggering function when level is loaded
		SceneManager.sceneLoaded -= OnLevelFinishedLoading;
	}

	// launched when level is done loading
	void OnLevelFinishedLoading (Scene scene, LoadSceneMode mode) {
        // scene.name is the bare name, for example "Game", which matches the checks in FadeOutEnd.
        FadeOut(scene.name);
    }
}
