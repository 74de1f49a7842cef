/*
 * Sets up one level-select button: SetupItem stores the index, labels the button, loads the
 * matching sprite and makes a click load that training level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseLevelButton : MonoBehaviour {
	private Text myText;
	private int index;
	private GameManager gameManager;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindObjectOfType<GameManager>();
	}

	public void SetupItem(int levelIndex) {
		gameManager = GameObject.FindObjectOfType<GameManager>();
		index = levelIndex;
		// The label is the index times ten; for example, index 3 shows "#30".
		int scoreToShow = index * 10;

		myText = transform.Find("Text").gameObject.GetComponent<Text>();
		myText.text = "#" + scoreToShow + "";
		gameObject.name = "ChooseLevelButton_" + index;

		SetupSprite();
		SetupButtonClick();
	}

	private void SetupSprite() {
		transform.Find("Image").gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/Levels/" + index);
	}

	private void SetupButtonClick() {
		// AddListener appends, so calling SetupItem twice on one button loads the level twice per
		// click.
		GetComponent<Button>().onClick.AddListener(ChooseLevel);
	}

	public void ChooseLevel() {
		gameManager.soundManager.PlayGUISound1();
		gameManager.LoadTrainingLevel(index);
	}
}
