using UnityEngine;
using UnityEngine.UI;

public class BlinkingText : MonoBehaviour {
	public bool startAsHidden;
	private bool isBlinking;
	public float interval = 1f;
	public float startDelay = 0.5f;
	public bool currentState = true;
	public bool defaultState = true;

	// Use this for initialization
	void Start () {
		// A hidden start leaves isBlinking false, so a later Show still starts blinking.
		if(startAsHidden) {
			//have to hide without using the Hide() function, since it cancels the invoke
			GetComponent<Text>().enabled = false;
		}
		else {
			Show();
		}
	}

	//Start blinking
	public void Show() {
		// The guard stops a second InvokeRepeating from doubling the blink rate.
		if(isBlinking) {//dont start blinking multiple times
			return;
		}
		//Cancel other invokes
		CancelInvoke();

		isBlinking = true;
		// The first toggle comes after startDelay seconds, then one every interval seconds.
		InvokeRepeating("ToggleState", startDelay, interval);
	}

	public void Hide() {
		isBlinking = false;
		GetComponent<Text>().enabled = false;
		CancelInvoke();
	}

	#region SOLUTION 1
	//Toggle button state
	public void ToggleState() {
		GetComponent<Text>().enabled = !GetComponent<Text>().enabled;
	}
	#endregion
}
