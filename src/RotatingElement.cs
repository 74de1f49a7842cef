/*
 * Spins the object about Z at speed times direction degrees per second.
 */
using UnityEngine;

public class RotatingElement : MonoBehaviour
{
	public float speed = 10.0f;

	public float direction = 1.0f;

	void Start()
	{
	}

	void Update()
	{
	    transform.Rotate(Vector3.forward * Time.deltaTime * speed * direction);
	}
}
