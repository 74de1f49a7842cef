using UnityEngine;
using UnityEngine.UI;

public class CreditsMenu : MonoBehaviour {
	public ScrollRect scrollRect;
	
	// Use this for initialization
	void Start () {
		if(scrollRect != null) {
			// Starts the credits scrolled fully to the left.
			scrollRect.horizontalNormalizedPosition = 0;
		}
	}
	
	//Reset the scroll view when the menu becomes active
	void OnEnable() {
		if(scrollRect != null) {
			scrollRect.horizontalNormalizedPosition = 0;
		}
	}
}
