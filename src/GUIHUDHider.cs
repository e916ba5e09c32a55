/*
 * Toggles the camera on this GameObject on and off when Left Control is held and F12 is pressed,
 * to show or hide the UI.
 */
using UnityEngine;

public class GUIHUDHider : MonoBehaviour
{
	Camera UICamera;

	// Use this for initialization
	void Start ()
	{
		UICamera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// GetKeyDown is true only on the frame F12 goes down, so holding the keys toggles once.
		if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.F12))
		{
			if(UICamera != null)
			{
				if(!UICamera.enabled)
				{
					UICamera.enabled = true;
					Debug.Log("Show UI");
				}
				else
				{
					UICamera.enabled = false;
					Debug.Log("Hide UI");
				}
			}
			else
			{
				Debug.Log("UICamera not found");
			}
		}
	}
}
