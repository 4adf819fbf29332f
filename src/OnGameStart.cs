/*
 * Switches to full screen at the display's current resolution on start.
 */
using UnityEngine;

public class OnGameStart : MonoBehaviour 
{

	void Start () 
	{
		Screen.SetResolution( Screen.currentResolution.width, Screen.currentResolution.height, true );
	}
}
