/*
 * Spins the RectTransform about Y at speed degrees per second.
 */
using UnityEngine;

public class UIRotateY : MonoBehaviour
{
	public float speed;

    void Start()
    {
    
    }

    void Update()
    {
        GetComponent<RectTransform>().Rotate(Vector3.up * speed * Time.deltaTime);
    }
}
