using UnityEngine;

/// <summary>
/// Shows the share of the level's obstacles passed: 3 of 10 fills 0.3 of the bar. The fill moves
/// towards a new value at fillSpeed per second; a reset sets it at once.
/// </summary>
public class ProgressBar : MonoBehaviour {
	public GameObject fill;
	public float fillSpeed = 2f;
	private float target;
	private float current;

	public void Show () {
		gameObject.SetActive(true);
	}

	public void Hide () {
		gameObject.SetActive(false);
	}

	public void UpdateBar (float fraction, bool reset) {
		target = Mathf.Clamp01(fraction);
		if (reset) {
			current = target;
			ApplyFill();
		}
	}

	void Update () {
		if (current < target) {
			current = Mathf.Min(target, current + fillSpeed * Time.unscaledDeltaTime);
		}
		else if (current > target) {
			current = Mathf.Max(target, current - fillSpeed * Time.unscaledDeltaTime);
		}
		ApplyFill();
	}

	void ApplyFill () {
		fill.transform.localScale = new Vector3(current, 1f, 1f);
	}
}
