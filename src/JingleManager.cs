/*
 * Builds the two looping jingles for the current track. It reads TrackCarType.instance.trackNum
 * and derives a nation index and a region index from its two digits. It then loads the matching
 * clips from Resources and spawns two copies of jinglePrefab as children of the object named Car,
 * started silently at volume 0. Awake does this before setting instance, so TrackCarType.instance
 * and Car must already exist when it runs.
 */
using UnityEngine;
using System.Xml.Serialization;

public class JingleManager : MonoBehaviour {
    public static JingleManager instance { get; private set; }
    public GameObject jinglePrefab;

    AudioClip nationJingle;
    AudioClip regionJingle;

    int trackNum;

    public void InstantiateJingle()
    {
        trackNum = TrackCarType.instance.trackNum;
        GameObject car = GameObject.Find("Car");

        // Two-digit formatting splits the track number. For 23, nation is 2 and region is 3, so
        // Loop3 and Arm4 load. For 7, the string is "07", giving Loop1 and Arm8.
        int nationNum = int.Parse(trackNum.ToString("00").Substring(0, 1));
        int regionNum = int.Parse(trackNum.ToString("00").Substring(1, 1));

        nationJingle = Resources.Load("Loops/Loop" + (nationNum + 1)) as AudioClip;
        regionJingle = Resources.Load("Loops/Arm" + (regionNum + 1)) as AudioClip;

        GameObject nationJingleGo = Instantiate(jinglePrefab, car.transform.position, Quaternion.identity) as GameObject;
        // GameManager.YouWin looks up these names to mute the jingles.
        nationJingleGo.name = "JingleNation";
        nationJingleGo.transform.parent = car.transform;
        nationJingleGo.GetComponent<AudioSource>().volume = 0;
        nationJingleGo.GetComponent<AudioSource>().clip = nationJingle;
        nationJingleGo.GetComponent<AudioSource>().Play();

        GameObject regionJingleGo = Instantiate(jinglePrefab, car.transform.position, Quaternion.identity) as GameObject;
        regionJingleGo.name = "JingleRegion";
        regionJingleGo.transform.parent = car.transform;
        regionJingleGo.GetComponent<AudioSource>().volume = 0;
        regionJingleGo.GetComponent<AudioSource>().clip = regionJingle;
        regionJingleGo.GetComponent<AudioSource>().Play();
    }

    void Awake()
    {
        InstantiateJingle();
        instance = this;
    }
}
