/*
 * When no GameObject named GameManager exists, loads the PreTitle scene so play starts from there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Dev_Preload : MonoBehaviour
{
	// Use this for initialization
	void Awake () {
       	GameObject preload =  GameObject.Find("GameManager");
       	if(preload == null) {
       		SceneManager.LoadScene("PreTitle");	
       	}
   	}
}
