/*
 * Fills a horizontal scroll list with size ShopItem prefabs priced from prices, so prices needs at
 * least size entries. Scrolling is frozen and the view is pinned to its left edge while the items
 * are rebuilt. It is re-enabled 0.1 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTab : MonoBehaviour {
	public int size;
	public int[] prices;
    public GameObject itemsContainer;
    public GameObject scrollRect;

    public void Start ()
	{
    }

    public void OnEnable ()
    {
        scrollRect.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.0f;
    }

	public void GenerateItems ()
	{
		StopScrollRectInertia();

		// clear container object before generating
		UnfillContainer();

        for (int i = 0; i < size; i++)
		{
			GenerateItem(i);

			// seems to fix a buggy scrollbar problem
			scrollRect.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.0f;
		}

		scrollRect.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.0f;

		StopScrollRectInertia();
		// Invoke finds the method by its name, so renaming StartScrollRectInertia breaks this
		// silently.
		Invoke("StartScrollRectInertia", 0.1f);
    }

	// disable horizontal movement on scroll
	public void StopScrollRectInertia()
	{
        // Forcing a canvas update both before and after the reset keeps the layout and the 0
        // position in step.
        Canvas.ForceUpdateCanvases();
		scrollRect.GetComponent<ScrollRect>().inertia = false;
		scrollRect.GetComponent<ScrollRect>().horizontal = false;
        scrollRect.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.0f;
        scrollRect.GetComponent<ScrollRect>().StopMovement();
        Canvas.ForceUpdateCanvases();
	}

	public void StartScrollRectInertia()
	{
		scrollRect.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.0f;
        scrollRect.GetComponent<ScrollRect>().horizontal = true;
		scrollRect.GetComponent<ScrollRect>().inertia = true;
		scrollRect.GetComponent<ScrollRect>().horizontalNormalizedPosition = 0.0f;
    }

	// generate single item object
	private void GenerateItem (int i) {
		GameObject shopItemObject = Instantiate(Resources.Load("Prefabs/ShopItem", typeof(GameObject))) as GameObject;
		shopItemObject.SetActive(true);
		shopItemObject.GetComponent<ShopItem>().SetupItem(i, prices[i]);
		// Passing false keeps the prefab's local layout values instead of its world position.
		shopItemObject.transform.SetParent(itemsContainer.transform, false);
	}

	// clear container object
	private void UnfillContainer () {
		foreach (Transform child in itemsContainer.transform) {
			// Destroy only takes effect at the end of the frame, so the old children still exist
			// while the new ones are added.
			Destroy(child.gameObject);
		}
	}
}
