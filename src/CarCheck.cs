// TrackGenerator.RefreshCheck only switches this on; nothing calls a member, and what it does is not in this code.
using UnityEngine;

public class CarCheck : MonoBehaviour 
{
}
