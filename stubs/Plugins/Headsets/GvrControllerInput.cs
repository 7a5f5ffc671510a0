// Stands in for Google VR's GvrControllerInput (the Daydream controller). Plain: the host presses the
// touchpad click and app buttons with SetClickButton/SetAppButton; ResetHostState releases them.
public static class GvrControllerInput
{
	static HostButton clickButton = new HostButton();
	static HostButton appButton = new HostButton();

	public static bool ClickButtonDown
	{
		get { return clickButton.GetDown(); }
	}

	public static bool ClickButtonUp
	{
		get { return clickButton.GetUp(); }
	}

	public static bool AppButtonDown
	{
		get { return appButton.GetDown(); }
	}

	public static void SetClickButton(bool bDown)
	{
		clickButton.Set(bDown);
	}

	public static void SetAppButton(bool bDown)
	{
		appButton.Set(bDown);
	}

	public static void ResetHostState()
	{
		clickButton = new HostButton();
		appButton = new HostButton();
	}
}
