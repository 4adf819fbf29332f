/*
 * Waits in real time, which goes on while Time.timeScale is 0 in the pause menu.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil 
{
	public static IEnumerator WaitForRealSeconds (float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}
	}
}
