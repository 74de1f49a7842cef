/*
 * Flips a PlayerPrefs flag named type plus "On", such as MusicOn or SoundsOn, between 1 and 0,
 * swaps the button sprite and applies the change to the music or sound effects. Start sets a
 * missing flag to 1, so the default is on.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class TogglePrefButton : MonoBehaviour
{
	// either "Music" or "Sounds"
	public string type;
	private BackgroundMusicManager backgroundMusicManager;
	public GameManager gameManager;

	void Start()
	{
		if (type == "Music") {
			// backgroundMusicManager is looked up only for Music buttons, and SetupMusic relies on
			// it in the Game scene.
			backgroundMusicManager = FindObjectOfType<BackgroundMusicManager>();
		}
        if (!PlayerPrefs.HasKey(type + "On")) {
            PlayerPrefs.SetInt(type + "On", 1);
        }
		LoadSprite();
	}

	public void Toggle () {
		// Only an exact 0 turns the flag on; any other value, including 2, becomes 0.
		if (PlayerPrefs.GetInt(type + "On") == 0) {
            PlayerPrefs.SetInt(type + "On", 1);
        } else {
            PlayerPrefs.SetInt(type + "On", 0);
        }
		gameManager.soundManager.PlayGUISound1();
		LoadSprite();

		if (type == "Music") {
			SetupMusic();
		} else if (type == "Sounds") {
			SetupSounds();
		}
	}

	public void SetupSounds () {
		// sounds off
		if (PlayerPrefs.GetInt(type + "On") == 0) {
			gameManager.soundManager.StopAllSounds();
		// sounds on
		} else {
			// Turning sounds back on replays only the soundscape SoundManager last remembered, not
			// the effects that were stopped.
			gameManager.soundManager.ResumeBossSoundscapeSound();
		}
	}

	public void SetupMusic () {
		// activate/mute background music depending on value
        if (SceneManager.GetActiveScene().name == "Game") {
    		if (PlayerPrefs.GetInt(type + "On") == 0) {
    			backgroundMusicManager.SetMute();
    		} else {
    			backgroundMusicManager.UnsetMute();
    		}
        } else if (SceneManager.GetActiveScene().name == "Title") {
            GameObject titleMusicObject = GameObject.Find("TitleMusic");
            if (PlayerPrefs.GetInt(type + "On") == 0) {
                titleMusicObject.GetComponent<AudioSource>().volume = 0.0f;
            } else {
                titleMusicObject.GetComponent<AudioSource>().volume = 1.0f;
            }
        }
	}

	private void LoadSprite () {
		// set sprites accordingly (ON / OFF)
		string resourceName = type;
		// Only 1 counts as on here, so Music set to 1 loads Sprites/UI/MusicOnButton into the
		// first child's Image.
		if (PlayerPrefs.GetInt(type + "On") == 1) {
            resourceName += "On";
        } else {
            resourceName += "Off";
        }
		resourceName += "Button";

		string resourceFilename = "Sprites/UI/" + resourceName;
        Sprite toggleSprite = Resources.Load<Sprite>(resourceFilename);
        transform.GetChild(0).GetComponent<Image>().sprite = toggleSprite;
	}
}
