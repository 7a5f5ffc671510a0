// Stands in for the Cardboard SDK's Cardboard object (Cardboard.SDK: HeadPose, Triggered, UpdateState).
// Plain: the host turns the head with SetHeadOrientation and pulls the viewer's trigger with
// PullTrigger; UpdateState takes them once a frame, as the SDK reads the device. ResetHostState
// forgets them.
using UnityEngine;

public class Cardboard
{
	public class Pose3D
	{
		public Quaternion Orientation = Quaternion.identity;
	}

	static Cardboard sdk;

	public static Cardboard SDK
	{
		get
		{
			if (sdk == null)
			{
				sdk = new Cardboard();
			}
			return sdk;
		}
	}

	Pose3D headPose = new Pose3D();
	Quaternion hostOrientation = Quaternion.identity;
	bool bTriggerPulled = false;
	bool bTriggered = false;
	int iUpdatedFrame = -1;

	public Pose3D HeadPose
	{
		get
		{
			UpdateState();
			return headPose;
		}
	}

	/// <summary>
	/// True during the one frame after the host pulled the trigger.
	/// </summary>
	public bool Triggered
	{
		get
		{
			UpdateState();
			return bTriggered;
		}
	}

	public void UpdateState()
	{
		if (iUpdatedFrame == Time.frameCount)
		{
			return;
		}
		iUpdatedFrame = Time.frameCount;
		headPose.Orientation = hostOrientation;
		bTriggered = bTriggerPulled;
		bTriggerPulled = false;
	}

	public void SetHeadOrientation(Quaternion orientation)
	{
		hostOrientation = orientation;
	}

	public void PullTrigger()
	{
		bTriggerPulled = true;
	}

	public static void ResetHostState()
	{
		sdk = null;
	}
}
