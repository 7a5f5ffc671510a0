/*
 * Keeps the subtitle and audio chooser windows in step with their icons: showing a window
 * activates its icon and hiding it deactivates the icon. The subtitle chooser opens and closes
 * together with its encoding chooser. HideWindowsDontChangeIcons, run at Start, hides all three
 * windows but leaves icon states untouched. ShowIfWindowsAreEnabled can then reopen whichever
 * windows still have their icon active.
 */
using UnityEngine;

public class SubtitleAudioWindowManager : MonoBehaviour
{
	public IconActiveState subtitleIcon;
	public IconActiveState audioIcon;
	public AntUI_Hider subtitleChooseWindow;
	public AntUI_Hider subtitleEncodingChooseWindow;
	public AntUI_Hider audioChooseWindow;

	// Use this for initialization
	void Start()
	{
		HideWindowsDontChangeIcons();
	}

	public void ShowIfWindowsAreEnabled()
	{
		if (subtitleIcon.IsActive())
		{
			ShowSubtitleWindow(true);
		}

		if (audioIcon.IsActive())
		{
			ShowAudioWindow(true);
		}
	}

	public bool IsSubtitileWindowActive()
	{
		return subtitleChooseWindow.IsVisible();
	}

	public bool IsAudioWindowActive()
	{
		return audioChooseWindow.IsVisible();
	}

	public void HideWindowsDontChangeIcons()
	{
		subtitleChooseWindow.SetVisible(false);
		subtitleEncodingChooseWindow.SetVisible(false);
		audioChooseWindow.SetVisible(false);
	}

	public void ShowSubtitleWindow(bool bShow)
	{
		if (bShow)
		{
			subtitleIcon.SetActive();
			subtitleChooseWindow.SetVisible(true);
			subtitleEncodingChooseWindow.SetVisible(true);
		}
		else
		{
			subtitleIcon.SetUnactive();
			subtitleChooseWindow.SetVisible(false);
			subtitleEncodingChooseWindow.SetVisible(false);
		}
	}

	public void ShowAudioWindow(bool bShow)
	{
		if (bShow)
		{
			audioIcon.SetActive();
			audioChooseWindow.SetVisible(true);
		}
		else
		{
			audioIcon.SetUnactive();
			audioChooseWindow.SetVisible(false);
		}
	}

	// Update is called once per frame
	void Update()
	{
	}
}
