// Helper of the headset and controller stand-ins (OVRInput, SteamVR_Controller, GvrControllerInput):
// a button whose state the host sets, read with Unity's one-frame edges: a press or release reads as
// "down"/"up" during the first frame that looks at it after the host's change (Time.frameCount).
using UnityEngine;

public class HostButton
{
	bool bPressed = false;
	bool bChangeSeen = true;
	int iChangeFrame = -1;

	public void Set(bool bDown)
	{
		if (bPressed == bDown)
		{
			return;
		}
		bPressed = bDown;
		bChangeSeen = false;
	}

	public bool Get()
	{
		return bPressed;
	}

	public bool GetDown()
	{
		return IsChangeFrame() && bPressed;
	}

	public bool GetUp()
	{
		return IsChangeFrame() && !bPressed;
	}

	bool IsChangeFrame()
	{
		if (!bChangeSeen)
		{
			bChangeSeen = true;
			iChangeFrame = Time.frameCount;
		}
		return iChangeFrame == Time.frameCount;
	}
}
