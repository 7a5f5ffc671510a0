// Stands in for the SteamVR plug-in's controller input (SteamVR_Controller: Input(index) devices,
// ButtonMask) and OpenVR's button ids (Valve.VR.EVRButtonId, with OpenVR's numbers). Plain: the host
// sets each device's state with SteamVR_Controller.Input(index).SetPress / SetTouch / SetAxis; the
// haptic pulses the scripts send are dropped. ResetHostState forgets all devices.
using System.Collections.Generic;
using UnityEngine;

namespace Valve.VR
{
	/// <summary>
	/// Keeps each device's host-set presses, touches and axes, with devices keyed by index and
	/// controls by button id; presses give one-frame down and up edges.
	/// </summary>
	public enum EVRButtonId
	{
		k_EButton_System = 0,
		k_EButton_ApplicationMenu = 1,
		k_EButton_Grip = 2,
		k_EButton_DPad_Left = 3,
		k_EButton_DPad_Up = 4,
		k_EButton_DPad_Right = 5,
		k_EButton_DPad_Down = 6,
		k_EButton_Axis0 = 32,
		k_EButton_Axis1 = 33,
		k_EButton_SteamVR_Touchpad = 32,
		k_EButton_SteamVR_Trigger = 33
	}
}

public class SteamVR_Controller
{
	public class ButtonMask
	{
		public const ulong Touchpad = 1ul << (int)Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad;
	}

	public class Device
	{
		Dictionary<Valve.VR.EVRButtonId, HostButton> pressed = new Dictionary<Valve.VR.EVRButtonId, HostButton>();
		HashSet<Valve.VR.EVRButtonId> touched = new HashSet<Valve.VR.EVRButtonId>();
		Dictionary<Valve.VR.EVRButtonId, Vector2> axes = new Dictionary<Valve.VR.EVRButtonId, Vector2>();

		public void SetPress(Valve.VR.EVRButtonId eButton, bool bDown)
		{
			GetButton(eButton).Set(bDown);
		}

		public void SetTouch(Valve.VR.EVRButtonId eButton, bool bTouched)
		{
			if (bTouched)
			{
				touched.Add(eButton);
			}
			else
			{
				touched.Remove(eButton);
			}
		}

		public void SetAxis(Valve.VR.EVRButtonId eAxis, Vector2 vValue)
		{
			axes[eAxis] = vValue;
		}

		public bool GetPress(Valve.VR.EVRButtonId eButton)
		{
			return GetButton(eButton).Get();
		}

		public bool GetPressDown(Valve.VR.EVRButtonId eButton)
		{
			return GetButton(eButton).GetDown();
		}

		public bool GetPressUp(Valve.VR.EVRButtonId eButton)
		{
			return GetButton(eButton).GetUp();
		}

		public bool GetTouch(ulong buttonMask)
		{
			foreach (Valve.VR.EVRButtonId eButton in touched)
			{
				if ((buttonMask & (1ul << (int)eButton)) != 0)
				{
					return true;
				}
			}
			return false;
		}

		public Vector2 GetAxis(Valve.VR.EVRButtonId eAxis)
		{
			Vector2 vValue;
			return axes.TryGetValue(eAxis, out vValue) ? vValue : Vector2.zero;
		}

		public void TriggerHapticPulse(ushort durationMicroSec, Valve.VR.EVRButtonId eAxis)
		{
		}

		HostButton GetButton(Valve.VR.EVRButtonId eButton)
		{
			HostButton button;
			if (!pressed.TryGetValue(eButton, out button))
			{
				button = new HostButton();
				pressed[eButton] = button;
			}
			return button;
		}
	}

	static Dictionary<int, Device> devices = new Dictionary<int, Device>();

	/// <summary>
	/// Any int index, even a negative one, gets its own device here. In the SteamVR plug-in, Input
	/// indexes a fixed array sized to OpenVR's tracked-device count, so an index outside it throws.
	/// </summary>
	public static Device Input(int iDeviceIndex)
	{
		Device device;
		if (!devices.TryGetValue(iDeviceIndex, out device))
		{
			device = new Device();
			devices[iDeviceIndex] = device;
		}
		return device;
	}

	public static void ResetHostState()
	{
		devices.Clear();
	}
}
