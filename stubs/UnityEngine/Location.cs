// Stand-in for the Unity engine (LocationServiceStatus, the states of Input.location).
namespace UnityEngine
{
	public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }
}
