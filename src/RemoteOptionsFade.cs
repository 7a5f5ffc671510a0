/*
 * Lights each of four remote option icons on request and, every frame, unlights any whose window
 * is not the one GUIWindowManager reports as open. Each option counts as open for one or two
 * window types, checked against GUIWindowManager.instance.
 */
using UnityEngine;

/// <summary>
/// The remote's option panels: each shows on its icon whether its window is open.
/// </summary>
public class RemoteOptionsFade : MonoBehaviour
{
	public IconActiveState chooseMovieOption;
	public IconActiveState playbackOption;
	public IconActiveState settingsOption;
	public IconActiveState chooseSceneryOption;

	void SetOptionActive(IconActiveState option, bool bActive)
	{
		if (bActive)
		{
			option.SetActive();
		}
		else
		{
			option.SetUnactive();
		}
	}

	/// <summary>
	/// Returns true when the current window is any of the given types. For example, settings stays
	/// lit in ECINEMAOPTIONSADVANCED_WINDOW, because both cinema options types are passed.
	/// </summary>
	bool IsWindowOpen(params GUIWindowManager.EWindowType[] windowTypes)
	{
		return System.Array.IndexOf(windowTypes, GUIWindowManager.instance.GetCurrentWindowType()) >= 0;
	}

	void UnlightClosed(IconActiveState option, bool bIsOpen)
	{
		// Only unlights: lighting an icon is left to the Set...Active calls.
		if (!bIsOpen && option.IsActive())
		{
			option.SetUnactive();
		}
	}

	// Back, Exit and the other panels close a window without a click on its option.
	void Update()
	{
		UnlightClosed(chooseMovieOption, IsChooseMovieOptionActive());
		UnlightClosed(playbackOption, IsPlaybackOptionActive());
		UnlightClosed(settingsOption, IsSettingsOptionActive());
		UnlightClosed(chooseSceneryOption, IsChooseSceneryOptionActive());
	}

	public void SetChooseMovieOptionActive(bool bActive) { SetOptionActive(chooseMovieOption, bActive); }
	public bool IsChooseMovieOptionActive() { return IsWindowOpen(GUIWindowManager.EWindowType.EPOSTER_WINDOW, GUIWindowManager.EWindowType.EYOUTUBE_WINDOW); }

	public void SetPlaybackOptionActive(bool bActive) { SetOptionActive(playbackOption, bActive); }
	public bool IsPlaybackOptionActive() { return IsWindowOpen(GUIWindowManager.EWindowType.EMOVIEPLAYOPTIONS_WINDOW); }

	public void SetSettingsOptionActive(bool bActive) { SetOptionActive(settingsOption, bActive); }
	public bool IsSettingsOptionActive() { return IsWindowOpen(GUIWindowManager.EWindowType.ECINEMAOPTIONS_WINDOW, GUIWindowManager.EWindowType.ECINEMAOPTIONSADVANCED_WINDOW); }

	public void SetChooseSceneryOptionActive(bool bActive) { SetOptionActive(chooseSceneryOption, bActive); }
	public bool IsChooseSceneryOptionActive() { return IsWindowOpen(GUIWindowManager.EWindowType.ESCENERYTYPE_WINDOW); }
}
