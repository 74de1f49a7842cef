/*
 * Rebuilds the level-select list. GenerateItems destroys the old buttons and creates one
 * LevelButton prefab per level. While it does, scrolling and inertia stay off and the view stays
 * pinned at its end, then Invoke turns them back on half a second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChooseLevelMenu : MonoBehaviour {
	public GameObject itemsContainer;
	public GameObject scrollRect;

	// Use this for initialization
	void Start () {
		
	}

	public void OnEnable() {
		scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
	}

	public void GenerateItems(int size) {
		StopScrollRectInertia();

		UnfillContainer();
		// Creates size+1 buttons, capped at 50; size 3 gives levels 0 to 3, size 80 gives 0 to 49.
		for(int i = 0; i <= size && i < 50; i++) {
			GenerateItem(i);
			scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
		}

		scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;

		StopScrollRectInertia();
		Invoke("StartScrollRectInertia", 0.5f);
	}


	//workaround: disable the scroll rect movement so that it doesn't scroll back
	public void StopScrollRectInertia() {
		Canvas.ForceUpdateCanvases();
		scrollRect.GetComponent<ScrollRect>().inertia = false;
		scrollRect.GetComponent<ScrollRect>().vertical = false;
		scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
		scrollRect.GetComponent<ScrollRect>().StopMovement();
		Canvas.ForceUpdateCanvases();
	}

	public void StartScrollRectInertia() {
		scrollRect.GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
		scrollRect.GetComponent<ScrollRect>().vertical = true;
		scrollRect.GetComponent<ScrollRect>().inertia = true;
	}

	private void GenerateItem(int i) {
		GameObject obj = Instantiate(Resources.Load("Prefabs/LevelButton", typeof(GameObject))) as GameObject;
		obj.SetActive(true);
		obj.GetComponent<ChooseLevelButton>().SetupItem(i);

		obj.transform.SetParent(itemsContainer.transform, false);
	}

	private void UnfillContainer() {
		foreach(Transform child in itemsContainer.transform) {
			// Destroy takes effect at the end of the frame, so the old children still exist while
			// the new ones are added in the same call.
			GameObject.Destroy(child.gameObject);
		}
	}
}
