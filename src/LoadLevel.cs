/*
 * Immediately replaces the current scene with the Game scene when it starts.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {

    void Start()
    {
        Application.LoadLevel("Game");
    }
}
