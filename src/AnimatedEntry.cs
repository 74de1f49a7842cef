using UnityEngine;

/// <summary>
/// Animates one menu element in and out by scaling it. Show activates the object and grows it to
/// its scene scale over effectTime; Hide shrinks it over effectTime, then deactivates it. It runs on
/// unscaled time, so menus still animate while the game is paused.
/// </summary>
public class AnimatedEntry : MonoBehaviour {
	public float effectTime = 0.25f;
	private Vector3 shownScale = Vector3.one;
	private float progress = 1f;
	private int direction;

	void Awake () {
		shownScale = transform.localScale;
	}

	public void Show () {
		gameObject.SetActive(true);
		progress = 0f;
		direction = 1;
		ApplyScale();
	}

	public void Hide () {
		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive(false);
			return;
		}
		direction = -1;
	}

	void Update () {
		if (direction == 0) {
			return;
		}
		progress += direction * Time.unscaledDeltaTime / effectTime;
		if (progress >= 1f) {
			progress = 1f;
			direction = 0;
		}
		else if (progress <= 0f) {
			progress = 0f;
			direction = 0;
			ApplyScale();
			gameObject.SetActive(false);
			// The next Show starts from the scene scale again.
			progress = 1f;
			return;
		}
		ApplyScale();
	}

	void ApplyScale () {
		transform.localScale = shownScale * progress;
	}
}
