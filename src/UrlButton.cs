/*
 * OpenUrl passes the url field to Application.OpenURL.
 */
using UnityEngine;

public class UrlButton : MonoBehaviour
{
	public string url;

	void Start()
	{
	}

	void Update()
	{
	}

	public void OpenUrl () {
		Application.OpenURL(url);
	}
}
