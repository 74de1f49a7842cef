using UnityEngine;

//Destroy on load
public class DOL : MonoBehaviour {
	//This object is destroyed as soon as it is loaded
	public void Awake() {
	    // The object is removed on the frame it loads.
	    Destroy(gameObject);
	}
}
