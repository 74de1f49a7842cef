using System.Collections;
using UnityEngine;

public class BossTutorialText : MonoBehaviour {

    public float secondsBeforeDisappearing;

    // Use this for initialization
    void Start() {
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(secondsBeforeDisappearing);
        // Hides by making the sprite transparent; the object stays active.
        GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        yield return null;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
