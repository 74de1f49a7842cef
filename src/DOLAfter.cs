/*
 * Destroys its own GameObject secondsBeforeDestroy seconds after Start, using a coroutine that
 * waits with WaitForSeconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DOLAfter : MonoBehaviour {
	public float secondsBeforeDestroy;
	// Use this for initialization
	void Start () {
		StartCoroutine(DestroyObject());
	}

	IEnumerator DestroyObject() {
		yield return new WaitForSeconds (secondsBeforeDestroy);

		Destroy(gameObject);

		yield return null;
	}
}
