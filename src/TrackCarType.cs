/*
 * The race settings that go from the menu to the race: track, nation, car, the mode this race
 * belongs to and the weather read from the track's settings. It outlives scene loads, and a second
 * one, in a scene loaded later, destroys itself.
 */
using UnityEngine;

public class TrackCarType : MonoBehaviour 
{
	public static TrackCarType instance { get; private set; }
	
	public int trackNum = 1;
	public int trackNat = 1;
	public int carNum = 0;
	public bool tournamentMode;
	public bool championshipMode;
	public string trackCategory;
	public string trackPropriety;
	public int rainStrength;
	public int windStrength;
	public Vector3 windDirection;

	void Awake ()
	{
		if (instance)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public void LoadFile()
	{
		TrackLoader.instance.LoadFile();
		trackPropriety = TrackLoader.instance.trackPropriety;
		trackCategory = TrackLoader.instance.trackCategory;
		
		// The propriety names the weather: Windy1 or Windy2 give that wind strength, Rain1 or
		// Rain2 that rain strength, and Sunny neither.
		windStrength = trackPropriety.StartsWith("Windy") ? int.Parse(trackPropriety.Substring(5)) : 0;
		rainStrength = trackPropriety.StartsWith("Rain") ? int.Parse(trackPropriety.Substring(4)) : 0;
		
		// The wind blows along the ground, at a random angle.
		windDirection = Quaternion.Euler(0, Random.Range(0f, 360f), 0) * Vector3.forward;
	}
}
