using UnityEngine;
using BansheeGz.BGSpline.Curve;
using BansheeGz.BGSpline.Components;

public class DoublePathEnemy : MonoBehaviour {

    public BGCcCursorChangeLinear cursorToFollow;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the other cursor's distance every frame, so this object stays in step with it
        // along its own curve.
        gameObject.GetComponent<BGCcCursorChangeLinear>().Cursor.Distance = cursorToFollow.Cursor.Distance;
	}
}
