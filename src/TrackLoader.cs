/*
 * Loads the current track's settings text resource. The first line gives five comma-separated
 * settings, and each later line is split on ':' with the part after the colon stored in tracks.
 */
using UnityEngine;
using System; 

public class TrackLoader : MonoBehaviour 
{
	public static TrackLoader instance { get; private set; }
	
	void Awake ()
	{
		// Reads TrackCarType.instance, so TrackCarType's Awake must run first.
		LoadFile();
		instance = this;
	}
	
	public string[] tracks; 
	string txtFile;
	
	public string trackLenght;
	public string trackGroundLevel;	
	public string trackMudPresence;
	public string trackPropriety;
	public string trackCategory;

	public void LoadFile()
	{
		TextAsset txtDataFile = (TextAsset)Resources.Load("_TracksTxt/track" + TrackCarType.instance.trackNum, typeof(TextAsset));	//Read the file.	
		txtFile = txtDataFile.text;
		
		string[] lineArray = txtFile.TrimEnd().Split("\n"[0]);
		tracks = new string[lineArray.Length - 1];

		//Get configuration parameters
		string[] categoryIndex = lineArray[0].Split(","[0]);
		
		// The file order is length, mud, ground level, propriety, category, which differs from the
		// order the fields are declared in.
		trackLenght = categoryIndex[0];
		trackMudPresence = categoryIndex[1];
		trackGroundLevel = categoryIndex[2];
		trackPropriety = categoryIndex[3];
		trackCategory = categoryIndex[4];
		
		for(int i=0;i < lineArray.Length - 1;i++)
		{
			string[] arrayIndex = lineArray[i + 1].Split(":"[0]);
			tracks[i] = arrayIndex[1];
		}
		
	}	
}
