// Stands in for the Oculus Utilities' OVRManager (headset state) and its OVRDisplay. Plain: the host
// sets hasVrFocus (false while the system menu has the focus) and the display's refresh rates.
public class OVRManager
{
	public static bool hasVrFocus = true;
	public static OVRDisplay display = new OVRDisplay();
}

public class OVRDisplay
{
	public float[] displayFrequenciesAvailable = new float[0];
	public float displayFrequency = 0;
}
