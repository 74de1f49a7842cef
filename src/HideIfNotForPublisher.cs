using UnityEngine;

public class HideIfNotForPublisher : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// The flag is checked once in Start, so the object stays hidden for the whole session.
		if(!GameConfig.isBuildForPublisher) {
			gameObject.SetActive(false);
		}
	}
}
