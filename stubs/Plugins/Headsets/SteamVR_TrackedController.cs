// Stands in for the SteamVR plug-in's SteamVR_TrackedController component on a controller object.
// Plain: the host sets controllerIndex, the device index SteamVR_Controller.Input answers for.
using UnityEngine;

public class SteamVR_TrackedController : MonoBehaviour
{
	public uint controllerIndex;
}
