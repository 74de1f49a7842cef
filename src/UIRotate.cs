/*
 * Spins the RectTransform about Z at 100 degrees per second.
 */
using UnityEngine;

public class UIRotate : MonoBehaviour
{
    float speed = 100.0f;

    void Start()
    {
    
    }

    void Update()
    {
        GetComponent<RectTransform>().Rotate(Vector3.forward * speed * Time.deltaTime);
    }
}
