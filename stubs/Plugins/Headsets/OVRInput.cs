// Stands in for the Oculus Utilities' OVRInput (Touch, Gear VR and remote controllers). Plain: the
// host sets the state; Controller.Active reads the controller the host names in eActiveController.
// Host API: SetButton, SetRawButton, SetAxis2D, SetControllerConnected, eActiveController, ResetHostState.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps host-set buttons, axes and connections in static tables keyed by control and controller;
/// Controller.Active resolves to eActiveController on every set and read.
/// </summary>
public static class OVRInput
{
	/// <summary>
	/// Members here are numbered 0, 1, 2 and so on. In Oculus's OVRInput, Button and Controller
	/// values are bit flags that can be joined with |, but a joined value here matches no key.
	/// </summary>
	public enum Controller
	{
		None = 0,
		LTouch,
		RTouch,
		Remote,
		LTrackedRemote,
		RTrackedRemote,
		Active
	}

	public enum Button
	{
		One,
		PrimaryIndexTrigger,
		PrimaryTouchpad,
		DpadUp,
		DpadDown
	}

	public enum RawButton
	{
		A,
		B,
		X,
		Y
	}

	public enum Axis2D
	{
		PrimaryThumbstick,
		SecondaryThumbstick,
		PrimaryTouchpad
	}

	/// <summary>
	/// The controller that Controller.Active stands for (the one last used on a real headset).
	/// </summary>
	public static Controller eActiveController = Controller.None;

	static Dictionary<string, HostButton> buttons = new Dictionary<string, HostButton>();
	static Dictionary<string, Vector2> axes = new Dictionary<string, Vector2>();
	static HashSet<Controller> connected = new HashSet<Controller>();

	public static void SetButton(Button eButton, Controller eController, bool bDown)
	{
		GetButton("B" + eButton, eController).Set(bDown);
	}

	public static void SetRawButton(RawButton eButton, Controller eController, bool bDown)
	{
		GetButton("R" + eButton, eController).Set(bDown);
	}

	public static void SetAxis2D(Axis2D eAxis, Controller eController, Vector2 vValue)
	{
		axes[eAxis + "/" + Resolve(eController)] = vValue;
	}

	public static void SetControllerConnected(Controller eController, bool bConnected)
	{
		if (bConnected)
		{
			connected.Add(Resolve(eController));
		}
		else
		{
			connected.Remove(Resolve(eController));
		}
	}

	public static void ResetHostState()
	{
		eActiveController = Controller.None;
		buttons.Clear();
		axes.Clear();
		connected.Clear();
	}

	public static bool Get(Button eButton, Controller eController)
	{
		return GetButton("B" + eButton, eController).Get();
	}

	public static bool GetDown(Button eButton, Controller eController)
	{
		return GetButton("B" + eButton, eController).GetDown();
	}

	public static bool GetUp(Button eButton, Controller eController)
	{
		return GetButton("B" + eButton, eController).GetUp();
	}

	public static bool GetDown(RawButton eButton, Controller eController)
	{
		return GetButton("R" + eButton, eController).GetDown();
	}

	public static Vector2 Get(Axis2D eAxis, Controller eController)
	{
		Vector2 vValue;
		return axes.TryGetValue(eAxis + "/" + Resolve(eController), out vValue) ? vValue : Vector2.zero;
	}

	public static bool IsControllerConnected(Controller eController)
	{
		return connected.Contains(Resolve(eController));
	}

	static Controller Resolve(Controller eController)
	{
		return eController == Controller.Active ? eActiveController : eController;
	}

	static HostButton GetButton(string strButton, Controller eController)
	{
		string strKey = strButton + "/" + Resolve(eController);
		HostButton button;
		if (!buttons.TryGetValue(strKey, out button))
		{
			button = new HostButton();
			buttons[strKey] = button;
		}
		return button;
	}
}
