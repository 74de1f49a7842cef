/*
 * Zooms the main camera's orthographic size between its starting size and 18 at 5 units per
 * second. It starts zooming out in Start, and StartZoomIn and StartZoomOut switch the direction.
 * For example, from size 10 it reaches 18 in about 1.6 s.
 */
using UnityEngine;

public class CustomCamera : MonoBehaviour {

    private float cameraStartSize;
    private bool isZoomingOut;
    private bool isZoomingIn;
    private float cameraSizeTo = 18;
    private float speed = 5;

    // Use this for initialization
    void Start () {
        cameraStartSize = Camera.main.orthographicSize;
        StartZoomOut();
    }
	
	// Update is called once per frame
	void Update () {
        // The clamp runs before each step, so a final step that overshoots a bound is pulled back
        // on the next frame. Any size set from outside is also held within the range.
        Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize, cameraStartSize, cameraSizeTo);

        if (isZoomingOut)
        {
            if (Camera.main.orthographicSize < cameraSizeTo)
            {
                Camera.main.orthographicSize += Time.deltaTime * speed;
            } else
            {
                isZoomingOut = false;
            }
        } else if (isZoomingIn)
        {
            if (Camera.main.orthographicSize > cameraStartSize)
            {
                Camera.main.orthographicSize -= Time.deltaTime * speed;
            }
            else
            {
                isZoomingIn = false;
            }
        }
	}

    //Zoom out during level
    public void StartZoomOut()
    {
        isZoomingOut = true;
        isZoomingIn = false;
    }

    //Return to original size after level ends
    public void StartZoomIn()
    {
        isZoomingOut = false;
        isZoomingIn = true;
    }
}
