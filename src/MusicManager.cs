/*
 * Toggles the music AudioSource on this object when M is pressed or GameManager reports tap 4.
 * Starting music only works while the car is driving, assisted or on autopilot, and stopping it
 * always works.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
	public static MusicManager instance { get; private set; }
	
	void Awake ()
	{
		instance = this;
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.M) || GameManager.instance.lastTapNum == 4 )
		{
			if (!GetComponent<AudioSource>().isPlaying)	// If there is not MUSIC:
			{	
				PlayMusic();
			}
			else
			{	
				StopMusic();
			}
		}
	
	}
	
	public void PlayMusic () 
	{
		// In any other car status, a toggle to start the music has no effect.
		if (GameManager.instance.carStatus == GameManager.CarStatus.Drive
	 	||	GameManager.instance.carStatus == GameManager.CarStatus.Assest
	 	||  GameManager.instance.carStatus == GameManager.CarStatus.AutoPilot )
	 	{
			GetComponent<AudioSource>().Play();
		}
		
	}
	
	public void StopMusic () 
	{
		GetComponent<AudioSource>().Stop();
	}
}
