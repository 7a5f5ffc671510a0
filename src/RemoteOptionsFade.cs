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

	public void SetChooseMovieOptionActive(bool bActive) { SetOptionActive(chooseMovieOption, bActive); }
	public bool IsChooseMovieOptionActive() { return chooseMovieOption.IsActive(); }

	public void SetPlaybackOptionActive(bool bActive) { SetOptionActive(playbackOption, bActive); }
	public bool IsPlaybackOptionActive() { return playbackOption.IsActive(); }

	public void SetSettingsOptionActive(bool bActive) { SetOptionActive(settingsOption, bActive); }
	public bool IsSettingsOptionActive() { return settingsOption.IsActive(); }

	public void SetChooseSceneryOptionActive(bool bActive) { SetOptionActive(chooseSceneryOption, bActive); }
	public bool IsChooseSceneryOptionActive() { return chooseSceneryOption.IsActive(); }
}
