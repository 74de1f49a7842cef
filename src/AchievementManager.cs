using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The achievements are set in the scene as arrays, as ShopTab sets its prices: for each index a
/// type ("jumps_arcade", "jumps_training"), a goal, a coin reward and a title. Completing one shows
/// the popup canvas; the list canvas has a row for each, with a button that collects the reward.
/// </summary>
public class AchievementManager : MonoBehaviour {
	public int size;
	public string[] types;
	public int[] goals;
	public int[] rewards;
	public string[] titles;
	public GameObject listContainer;
	public float popupTime = 2f;
	private GameManager gameManager;

	void Awake () {
		gameManager = GetComponent<GameManager>();
	}

	/// <summary>
	/// Completes each achievement of this type whose goal the value reaches, once.
	/// </summary>
	public void CheckAchievements (string type, int value) {
		for (int i = 0; i < size; i++) {
			if (types[i] == type && value >= goals[i] && !gameManager.IsAchievementCompleted(i)) {
				gameManager.SetAchievementAsCompleted(i);
				ShowPopup(i);
			}
		}
	}

	void ShowPopup (int index) {
		GameObject popup = gameManager.achievementsPopupsCanvas;
		popup.SetActive(true);
		popup.GetComponentInChildren<Text>().text = titles[index];
		popup.GetComponent<AnimatedCanvas>().Show();
		CancelInvoke();
		Invoke("HidePopup", popupTime);
	}

	void HidePopup () {
		gameManager.achievementsPopupsCanvas.GetComponent<AnimatedCanvas>().Hide();
	}

	public void PopulateList () {
		foreach (Transform child in listContainer.transform) {
			Destroy(child.gameObject);
		}
		for (int i = 0; i < size; i++) {
			GenerateRow(i);
		}
	}

	void GenerateRow (int index) {
		bool completed = gameManager.IsAchievementCompleted(index);
		bool collected = gameManager.IsAchievementCollected(index);

		GameObject row = new GameObject("Achievement_" + index);
		row.transform.SetParent(listContainer.transform, false);
		string status = collected ? "collected" : completed ? "completed" : "not completed";
		row.AddComponent<Text>().text = titles[index] + " (" + rewards[index] + " coins): " + status;

		GameObject collectButton = new GameObject("CollectButton_" + index);
		collectButton.transform.SetParent(row.transform, false);
		Button button = collectButton.AddComponent<Button>();
		button.interactable = completed && !collected;
		button.onClick.AddListener(() => Collect(index));
	}

	public void Collect (int index) {
		if (gameManager.IsAchievementCompleted(index) && !gameManager.IsAchievementCollected(index)) {
			gameManager.soundManager.PlayBuySound();
			gameManager.SetAchievementAsCollected(index, rewards[index]);
			PopulateList();
		}
	}
}
