/*
 * Loads the vehicles' settings text resource. Each line is one vehicle, vehicle 1 first, with three
 * comma-separated values: top speed, acceleration and maneuverability. Each value names a
 * VehicleType clip (high, medium or low).
 */
using UnityEngine;

public class CarLoader : MonoBehaviour 
{
	public static CarLoader instance { get; private set; }
	
	public string[] carTopSpeed;
	public string[] carAcceleration;
	public string[] carManeuverability;

	void Awake ()
	{
		TextAsset txtDataFile = (TextAsset)Resources.Load("_CarsTxt/cars", typeof(TextAsset));	//Read the file.
		string[] lineArray = txtDataFile.text.TrimEnd().Split("\n"[0]);
		
		carTopSpeed = new string[lineArray.Length];
		carAcceleration = new string[lineArray.Length];
		carManeuverability = new string[lineArray.Length];
		
		for(int i=0;i < lineArray.Length;i++)
		{
			string[] categoryIndex = lineArray[i].Split(","[0]);
			carTopSpeed[i] = categoryIndex[0];
			carAcceleration[i] = categoryIndex[1];
			carManeuverability[i] = categoryIndex[2];
		}
		instance = this;
	}
}
