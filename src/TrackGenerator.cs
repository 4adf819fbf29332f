/*
 * Randomizes part of the road layout held in GameManager, then builds it from road prefabs,
 * chaining each piece onto the previous piece's "Joint" child. The build pass also writes each
 * piece's heading into GameManager.roadActualDegree. It names pieces "Track" plus their index so
 * other scripts can find them. It also collects their CarCheck children so that RefreshCheck can
 * enable the one at the current track position.
 */
using UnityEngine;

public class TrackGenerator : MonoBehaviour 
{
	public static TrackGenerator instance { get; private set; }
	
	int randomTrackType;
	int randomTrackDegrees;
	int lastRandomNumber;
	
	/// <summary>
	/// Both arrays are sized by GameManager.roadNum and indexed by track piece, so trackType must
	/// not be longer than roadNum.
	/// </summary>
	GameObject[] roadPrefab = new GameObject[GameManager.roadNum];
	/// <summary>
	/// This is the running heading, in degrees, given to the next piece placed; each turn piece
	/// shifts it by its own angle.
	/// </summary>
	int rotation = 180;
	
	bool cycleRandom = true;
	
	GameObject[] roadCarCheck = new GameObject[GameManager.roadNum]; 
	

	void Awake ()
	{
		instance = this;	
	}
	
	void Start () 
	{	
		// The extra increment makes the loop set only even indices from 2. With 10 pieces it sets
		// 2, 4, 6 and 8, while piece 0, the odd pieces and the last piece keep the values already
		// in GameManager.
		for (int i=1; i < GameManager.instance.trackType.Length-2; i++)	// RANDOMIZE
		{
			i++;
			// Set for every even block of roadway.	
			while(cycleRandom)
			{
				randomTrackType = UnityEngine.Random.Range(0, 3);
				randomTrackDegrees = UnityEngine.Random.Range(0, 3);
				// Re-rolls until the type differs from the previous randomized piece's type, so no
				// two randomized pieces in a row share a type. Because lastRandomNumber starts at
				// 0, the first randomized piece is never straight.
				if(randomTrackType != lastRandomNumber)
				{
					cycleRandom = false;
				}
			}
			
			cycleRandom = true;
			lastRandomNumber = randomTrackType;		

			switch(randomTrackType)
			{   
				case 0:		
					GameManager.instance.trackType[i] =  GameManager.RoadType.GoStraight;					
					break;
				case 1:		
					GameManager.instance.trackType[i] =  GameManager.RoadType.TurnLeft;
					break;
				case 2:		
					GameManager.instance.trackType[i] =  GameManager.RoadType.TurnRight;
					break;	
				default:
					GameManager.instance.trackType[i] =  GameManager.RoadType.GoStraight;					
					break;
			}
			
			switch(randomTrackDegrees)
			{
				case 0:
					GameManager.instance.trackDegree[i] =  GameManager.RoadDegree.Hard;
					break;
				case 1:
					GameManager.instance.trackDegree[i] =  GameManager.RoadDegree.Medium;
					break;
				case 2:
					GameManager.instance.trackDegree[i] =  GameManager.RoadDegree.Low;
					break;
				default:
					GameManager.instance.trackDegree[i] =  GameManager.RoadDegree.Hard;
					break;
			}
			 
		}	
				
		for( int i=0; i<GameManager.instance.trackType.Length; i++)	// BUILD	
		{
			string prefabName;
			
			switch ( GameManager.instance.trackType[i])	
			{
				case GameManager.RoadType.GoStraight:
					prefabName = "RoadStraight";
					break;
				case GameManager.RoadType.TurnLeft:
					switch ( GameManager.instance.trackDegree[i])	
					{
						case GameManager.RoadDegree.Hard:
							prefabName = "RoadTurnLeft90";
							break;
						case GameManager.RoadDegree.Medium:
							prefabName = "RoadTurnLeft60";
							break;
						case GameManager.RoadDegree.Low:
							prefabName = "RoadTurnLeft30";
							break;
						default:
							prefabName = "RoadTurnLeft90";
							break;
					}
					break;
				case GameManager.RoadType.TurnRight:
					switch ( GameManager.instance.trackDegree[i])	
					{
						case GameManager.RoadDegree.Hard:
							prefabName = "RoadTurnRight90";
							break;
						case GameManager.RoadDegree.Medium:
							prefabName = "RoadTurnRight60";
							break;
						case GameManager.RoadDegree.Low:
							prefabName = "RoadTurnRight30";
							break;
						default:
							prefabName = "RoadTurnRight90";
							break;
					}
					break;
				default:
					prefabName = "RoadStraight";
					break;
			}
			
			// The prefab names must exist under Resources/Prefabs. A straight piece ignores its
			// degree.
			GameObject roadPiecePrefab = Resources.Load("Prefabs/" + prefabName) as GameObject;		
			roadPrefab[i] = GameObject.Instantiate(roadPiecePrefab);		
			
			if(i > 0)
			{
				// Piece 0 keeps the prefab's own transform. Each later piece starts at the
				// previous piece's joint, takes the heading reached so far, and then applies its
				// own turn for the piece after it. For example, starting at 180, a Hard left is
				// itself placed at 180 and leaves 90 for the following piece.
				roadPrefab[i].transform.position = roadPrefab[i-1].transform.FindChild("Joint").transform.position;	
				roadPrefab[i].transform.rotation = Quaternion.Euler (0, rotation, 0);	
				
				if(GameManager.instance.trackType[i] == GameManager.RoadType.TurnLeft)		
				{
					if(GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Hard)
					{
						rotation -= 90;					
					}
					else if(GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Medium)
					{
						rotation -= 60 ;					
					}
					else if(GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Low)
					{
						rotation -= 30;					
					}
				}		
				
				if(GameManager.instance.trackType[i] == GameManager.RoadType.TurnRight)		
				{
					if(GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Hard)
					{
						rotation += 90;					
					}
					else if(GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Medium)
					{
						rotation += 60 ;					
					}
					else if(GameManager.instance.trackDegree[i] == GameManager.RoadDegree.Low)
					{
						rotation += 30;					
					}
				}		
				
				GameManager.instance.roadActualDegree[i] = rotation;
			}
			
			roadPrefab[i].name = "Track" + i;
			roadPrefab[i].transform.parent = this.gameObject.transform;	// parent car container
			
			// Pieces with more than two children are taken to carry a "CarCheck" child; other
			// pieces leave their slot null.
			if(roadPrefab[i].transform.childCount > 2)	// if have carcheck
			{
				roadCarCheck[i] = roadPrefab[i].transform.FindChild("CarCheck").gameObject;	//  register carcheck gameobjects
			}
		}	
		
		RefreshCheck ();
	}
	
	public void RefreshCheck () 
	{
		// Only the CarCheck at actualTrackPos is enabled here, and positions at or past roadNum
		// are skipped.
		if ( GameManager.instance.actualTrackPos < GameManager.roadNum)	// Verify trackPos range
		{
			roadCarCheck[GameManager.instance.actualTrackPos].GetComponent<CarCheck>().enabled = true;// Active the carcheck scanners
		}
	}
}
