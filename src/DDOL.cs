using UnityEngine;

//Don't destroy on load
public class DDOL : MonoBehaviour {
	public void Awake() {
		//Object won't be destroyed when loading a new scene
	    DontDestroyOnLoad(gameObject);
	}
}
