// OptionsManager only switches this on and off; nothing calls a member, and what it does is not in this code.
using UnityEngine;

public class DebugMenu : MonoBehaviour 
{
}
