using UnityEngine;

/// <summary>
/// An icon's on/off state, shown on the icon by its texture.
/// </summary>
public class IconActiveState : MonoBehaviour
{
	public Texture2D activeTexture;
	public Texture2D unactiveTexture;

	bool bIsActive = false;

	public void SetActive()
	{
		bIsActive = true;
		GetComponent<Renderer>().material.mainTexture = activeTexture;
	}

	public void SetUnactive()
	{
		bIsActive = false;
		GetComponent<Renderer>().material.mainTexture = unactiveTexture;
	}

	public bool IsActive()
	{
		return bIsActive;
	}
}
