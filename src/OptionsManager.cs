/*
 * Reads the options text resource at start-up and enables or disables the main camera's DebugMenu
 * from the file's first line.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class OptionsManager : MonoBehaviour 
{
	public static float audioMultiplier = 0.33f;
	public static OptionsManager instance { get; private set; }
	
	string txtFile;
	public bool cheatMenuActive = false;

	public void LoadFile()
	{
		TextAsset txtDataFile = (TextAsset)Resources.Load("_OptionsTxt/options", typeof(TextAsset));	//Read the file.	
		txtFile = txtDataFile.text;
		
		string[] lineArray = txtFile.Split("\n"[0]);
		
		// The first line is read as "name:value". Only "on" after the colon, its line end aside,
		// enables the menu, and anything else disables it.
		string[] categoryIndex = lineArray[0].Split(":"[0]);

		
		if (categoryIndex[1].TrimEnd() == "on")
		{
			Camera.main.GetComponent<DebugMenu>().enabled = true;

		}
		else
		{
			Camera.main.GetComponent<DebugMenu>().enabled = false;

		}
		
	}

	void Awake ()
	{
		LoadFile();
		instance = this;
	}
}
