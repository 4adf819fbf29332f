using UnityEngine;

public class Intro : MonoBehaviour {
    bool hasPlayed = false;
	// Update is called once per frame
	void Update () {
        // The first frame only arms the check, so the scene cannot leave before the clip has
        // started. After that, the Loading scene is loaded once the clip stops.
        if (!GetComponent<AudioSource>().isPlaying && hasPlayed)
            Application.LoadLevel("Loading");

        else
            hasPlayed = true;
    }
}
