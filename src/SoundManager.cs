/*
 * Builds environment sounds for the current track from a per-track data file, plus an ambient loop
 * on the car and an optional weather loop. Awake parses the file into parallel block arrays with
 * one slot per entry. CreateSounds then spawns one audio prefab per entry under the road piece
 * named "Track" plus its position. CreateAmbientSound spawns the car's ambient clip and then calls
 * CreateWeatherSound. All clips are looked up by name under the Environment resources.
 */
using UnityEngine;
using System;

public class SoundManager : MonoBehaviour 
{

//Create the sounds as game object.
	public GameObject audioPrefab;	
	/// <summary>
	/// Holds only the most recently spawned sound object, because each Create method overwrites it.
	/// </summary>
	GameObject prefab;
	
	AudioClip clip;
	
	public string[] tracks; 
	public int arraySize; 
	string txtFile;

	/// <summary>
	/// These are parallel arrays with one slot per data line after the header, all sized by
	/// arraySize.
	/// </summary>
	public int[] blockPos;
	public string[] blockFile;
	public int[] blockDistance;
	public int[] blockEmission;
	public int[] blockVolume;
	public string[] blockLR;

	public static SoundManager instance { get; private set; }

	public void LoadFile()
	{
		TextAsset txtDataFile = (TextAsset)Resources.Load("_TracksSoundsTxt/tracksound" + TrackCarType.instance.trackNum, typeof(TextAsset));	//Read the file.	
		txtFile = txtDataFile.text;
		
		string[] lineArray = txtFile.TrimEnd().Split("\n"[0]);
		
		// The first line is skipped as a header, so a file split into 4 lines gives 3 entries. A line
		// end after the last entry is trimmed first, so it makes no empty entry.
		arraySize = lineArray.Length - 1;
		
		blockPos = new int[arraySize];
		blockFile = new string[arraySize];
		blockDistance = new int[arraySize];
		blockEmission = new int[arraySize];
		blockVolume = new int[arraySize];
		blockLR = new string[arraySize];
		
		for(int i=0;i < arraySize;i++)
		{
			// Each entry line must hold six comma-separated fields in this order: position, clip
			// name, side distance, max distance, volume percent and side. int.Parse throws on a
			// non-numeric field.
			string[] categoryIndex = lineArray[i + 1].Split(","[0]);

			blockPos[i] = int.Parse(categoryIndex[0]);
			blockFile[i] = categoryIndex[1];
			blockDistance[i] = int.Parse(categoryIndex[2]);
			blockEmission[i] = int.Parse(categoryIndex[3]);
			blockVolume[i] = int.Parse(categoryIndex[4]);
			blockLR[i] = categoryIndex[5];
		}
	}
	
	//Create the environment sounds.
	public void CreateSounds()
	{
        TrackCarType.instance.LoadFile();
        
        for (int i = 0; i < arraySize; i++)
		{
			prefab = Instantiate(audioPrefab, Vector3.zero, Quaternion.identity) as GameObject;	//Instantiate the prefab
			// Depends on TrackGenerator naming its road pieces "Track0", "Track1" and so on, so
			// blockPos is a road-piece index.
			prefab.transform.parent = GameObject.Find("Track" + blockPos[i]).transform;	//Parent the sound to the respective car track
			
			// Left offsets the sound along local +x and Right along -x. Any other text places the
			// sound at the piece's origin.
			if (blockLR[i] == "Left") // Set the left-right sound distance
			{	
				prefab.transform.localPosition = new Vector3(blockDistance[i], 0, 0);
			}
			else if (blockLR[i] == "Right")
			{	
				prefab.transform.localPosition = new Vector3(-blockDistance[i], 0, 0); 
			}
			else
			{	
				prefab.transform.localPosition = new Vector3(0, 0, 0);
			}
			
			prefab.GetComponent<AudioSource>().clip = Resources.Load("Environment/" + blockFile[i]) as AudioClip;	//Set the correct sound
			prefab.GetComponent<AudioSource>().maxDistance = blockEmission[i];	//Set the emission distance
			// The volume field is a percentage: 50 gives 0.5 times GameManager.audioMultiplier.
			prefab.GetComponent<AudioSource>().volume = (blockVolume[i] / 100f) * GameManager.audioMultiplier; 	//Set the emission volume
			prefab.GetComponent<AudioSource>().Play();	//Play the sound
		}
	}
	
	// Create the ambient sounds
	public void CreateAmbientSound()
	{			
		prefab = Instantiate(audioPrefab, Vector3.zero, Quaternion.identity) as GameObject;	//Instantiate the prefab
	    
        prefab.transform.parent = GameObject.Find("Car").transform;	
		prefab.transform.localPosition = new Vector3(0, 0, 0); 
		
		prefab.GetComponent<AudioSource>().clip = Resources.Load ("Environment/" + TrackCarType.instance.trackCategory) as AudioClip;	//Set the corrent ambient audio based on TrackCarType information
		prefab.GetComponent<AudioSource>().spatialBlend = 0f;	//Set 2D sound
		
		// Rain is checked before wind, so rain sets the level when both are present. A strength of
		// 2 gives 0.33 / 3 = 0.11 times the multiplier.
		if(TrackCarType.instance.rainStrength > 0)	//Is raining
		{
			prefab.GetComponent<AudioSource>().volume = (0.33f / (TrackCarType.instance.rainStrength+1)) * GameManager.audioMultiplier;

		}
		else if(TrackCarType.instance.windStrength > 0)	//Is windy
		{
			prefab.GetComponent<AudioSource>().volume = (0.33f / (TrackCarType.instance.windStrength+1)) * GameManager.audioMultiplier;
		}
		else	//Base ambient sound
		{
			prefab.GetComponent<AudioSource>().volume = GameManager.audioMultiplier;	//Set the emission volume
		} 
		
		// The clip must have loaded, because its length bounds the random start offset.
		prefab.GetComponent<AudioSource>().time = UnityEngine.Random.Range(0f, prefab.GetComponent<AudioSource>().clip.length);	//Start ambient sound at a random time in the clip
		prefab.GetComponent<AudioSource>().Play();	//Play the sound
		CreateWeatherSound();
	}
	
	// Create the weather sounds
	public void CreateWeatherSound() 
	{
		// Sunny tracks get no weather sound. Otherwise the propriety value is itself the clip
		// name.
		if (TrackCarType.instance.trackPropriety != "Sunny")
		{
			prefab = Instantiate(audioPrefab, Vector3.zero, Quaternion.identity) as GameObject;	//Instantiate the prefab
			prefab.transform.parent = GameObject.Find("WeatherCompass").transform;
			if (TrackCarType.instance.trackPropriety == "Windy1" || TrackCarType.instance.trackPropriety == "Windy2")
			{ 
				// A windy sound sits ten units opposite the wind direction around the compass. It
				// plays as a 3D source at twice the multiplier and can be heard up to 100 units
				// away.
				prefab.transform.localPosition = -TrackCarType.instance.windDirection*10;
				prefab.GetComponent<AudioSource>().spatialBlend = 1f;	//Set 3D sound
				prefab.GetComponent<AudioSource>().volume = (1f) * (GameManager.audioMultiplier*2);
				prefab.GetComponent<AudioSource>().maxDistance = 100f;

			}
			else
			{ 
				prefab.transform.localPosition = new Vector3(0, 0, 0);
				prefab.GetComponent<AudioSource>().spatialBlend = 0f;	//Set 2D sound
				prefab.GetComponent<AudioSource>().volume = (1f) * GameManager.audioMultiplier;
			}
			
			prefab.GetComponent<AudioSource>().clip = Resources.Load ("Environment/" + TrackCarType.instance.trackPropriety) as AudioClip;	//Set the weather audio
			prefab.GetComponent<AudioSource>().time = UnityEngine.Random.Range(0f, prefab.GetComponent<AudioSource>().clip.length);	//Start the current weather sound at a random time in the clip
			prefab.GetComponent<AudioSource>().Play();	//Play the sound
		}
	}
	
	void Awake ()
	{
		// LoadFile reads TrackCarType.instance.trackNum, so TrackCarType must set its instance
		// before this Awake runs.
		LoadFile();
		instance = this;
	}
	
	void Start ()
	{
		// TrackGenerator has named the road pieces in its own Start, which runs first.
		CreateSounds();
		CreateAmbientSound();
	}

}
