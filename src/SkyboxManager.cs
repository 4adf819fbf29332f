/*
 * Sets the sky to the current track's weather: the material under Skyboxes named by the track's
 * propriety.
 */
using UnityEngine;

public class SkyboxManager : MonoBehaviour 
{
	public static SkyboxManager instance { get; private set; }
	
	void Awake ()
	{
		instance = this;
	}
	
	public void ApplySkybox ()
	{
		TrackCarType.instance.LoadFile();
		RenderSettings.skybox = Resources.Load("Skyboxes/" + TrackCarType.instance.trackPropriety, typeof(Material)) as Material;
	}
}
