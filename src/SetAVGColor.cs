using UnityEngine;

public class SetAVGColor : MonoBehaviour
{
	/// <summary>
	/// Set by the gamma option; 1.0 is neutral.
	/// </summary>
	public static float fGammaLevel = 1.0f;
}
