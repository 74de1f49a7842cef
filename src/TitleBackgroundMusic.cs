using System.Collections;
using UnityEngine;
using SonicBloom.Koreo;

public class TitleBackgroundMusic : MonoBehaviour
{
    private GameManager gameManager;
    public PlayerController player;
    public GameObject titleText;
	public GameObject sfxContainer;
	private int beatCounter;

	void Start()
	{
		// The default must be written before reading. A missing key reads as 0 and would mute the
		// title music.
		gameManager = FindObjectOfType<GameManager>();

        // set to music on by default
        if (!PlayerPrefs.HasKey("MusicOn")) {
            PlayerPrefs.SetInt("MusicOn", 1);
        }

        // mute title music if needed
        if (PlayerPrefs.GetInt("MusicOn") == 0) {
            SetMute();
        } else {
            UnsetMute();
        }

        // start playing music
        GetComponent<AudioSource>().Play();

        // The Inspector value of titleText is replaced here by the GameManager's object.
        titleText = gameManager.titleTextObject;

        // Each "squareBeat" event raises the counter, so the first event delivers 1.
        Koreographer.Instance.RegisterForEvents("squareBeat", SquareBeat);
    }

    // Call this when using "Koreographer" for Square Wave Synthesizer.
    private void SquareBeat(KoreographyEvent evt)
    {
		// update counter
		beatCounter++;

        player.SquareBeat(beatCounter);
		Beat(beatCounter);
    }

	// called on each beat
	public void Beat (int beatCounter) {
		// title beat
		titleText.transform.localScale = new Vector3(1.025f, 1.025f, 1.0f);

		// ready sfx
		foreach (Transform childSfx in sfxContainer.transform) {
			childSfx.localScale = new Vector3(0.4f, 0.4f, 0.4f);
			// The counter starts at 1, so rotation happens on beats 2, 4 and so on. At 45° per
			// step, a full turn takes 16 beats.
			if (beatCounter % 2 == 0) {
				childSfx.Rotate(new Vector3(0.0f, 0.0f, 45.0f));
			}
		}
		// Every pulse is undone after 0.05 s, bringing the title back to scale 1 and the sfx
		// children back to 0.2.
		StartCoroutine(Unbeat());
	}

	private IEnumerator Unbeat () {
		// title beat
		yield return new WaitForSeconds(0.05f);
		titleText.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// ready sfx
		foreach (Transform childSfx in sfxContainer.transform) {
			childSfx.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		}
	}

	// mute title music
	public void SetMute () {
		GetComponent<AudioSource>().volume = 0.0f;
	}

    // unmute title music
	public void UnsetMute () {
		// Unmuted title volume here is 0.8.
		GetComponent<AudioSource>().volume = 0.8f;
	}

	// pause title music
	public void PauseMusic () {
		GetComponent<AudioSource>().Pause();
	}

	// unpause title music
	public void UnpauseMusic () {
		GetComponent<AudioSource>().UnPause();
	}
}
