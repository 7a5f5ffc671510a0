using UnityEngine;
using UnityEngine.UI;

public class Scenery360Manager : MonoBehaviour
{
	/// <summary>
	/// Icons reflecting whether 360 or 180 viewing is active.
	/// </summary>
	public IconActiveState activeState360Icon;
	public IconActiveState activeState180Icon;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
