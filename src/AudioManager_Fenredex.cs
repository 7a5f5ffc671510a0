/*
 * Builds a scroll-view list of a movie's audio tracks and switches the player's track by index.
 * SetMovieAvailableAudioChannels stores the track names, cancels any rebuild still running and
 * starts a coroutine that clears the list, then adds one entry per track over successive frames.
 * Each entry is tagged with its array index. LoadAudio passes an index straight to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager_Fenredex : MonoBehaviour
{
	public MediaPlayerCtrl mediaPlayerCtrl;
	public ScrollViewObjectManager scrollViewObjectManagerScript;

	static bool bCanChangeAudio = true;

	string[] movieAvailableAudioChannels = null;

	Coroutine refreshedScrollViewListCoroutine;

	int iCurrentAudioChannel;

	const float fNextAudioChangeDelay = 1.0f;
	
	public void LoadAudio(int iAudioIndex)
	{
		mediaPlayerCtrl.SetAudioTrack(iAudioIndex);
	}

	public void SetMovieAvailableAudioChannels(string[] _currentMovieAvailableAudioChannels)
	{
		movieAvailableAudioChannels = _currentMovieAvailableAudioChannels;

		iCurrentAudioChannel = 0;
	
		// Stopping the earlier rebuild keeps two coroutines from adding entries to the same list
		// at once.
		if(refreshedScrollViewListCoroutine != null)
		{
			StopCoroutine(refreshedScrollViewListCoroutine);
		}

		// An empty array only clears the old movie's list, since the rebuild never starts.
		if(movieAvailableAudioChannels.Length > 0)
		{
			refreshedScrollViewListCoroutine = StartCoroutine(RefreshScrollViewList());
		}
		else
		{
			scrollViewObjectManagerScript.ClearAllObjects();
		}
	}

	IEnumerator RefreshScrollViewList()
	{
		yield return new WaitForEndOfFrame();
	
		scrollViewObjectManagerScript.ClearAllObjects();

		yield return new WaitForEndOfFrame();

		for (int i = 0; i < movieAvailableAudioChannels.Length; i++)
		{
			GameObject addedObject = null;

			// A single track is labelled "default" instead of its own name; two or more tracks use
			// their names.
			if(movieAvailableAudioChannels.Length > 1)
			{
				addedObject = scrollViewObjectManagerScript.AddObject(movieAvailableAudioChannels[i]);
			}
			else
			{
				addedObject = scrollViewObjectManagerScript.AddObject("default");
			}

			MovieEmbededResource _script = addedObject.GetComponent<MovieEmbededResource>();
						
			_script.eResourceType = MovieEmbededResource.EResourceType.AUDIO;
			_script.iAudioIndex = i;

			// One entry per frame, so three tracks finish three frames after the two opening
			// waits.
			yield return new WaitForEndOfFrame();
		}
	
		ScrollRect uiScrollRect = scrollViewObjectManagerScript.GetComponent<ScrollRectScrolling>().myScrollRect;
		// In Unity's ScrollRect, 0 is the bottom of the content.
		uiScrollRect.verticalNormalizedPosition = 0f;
	
		// Each rebuild flips between the two auto-hide modes.
		if(uiScrollRect.verticalScrollbarVisibility == ScrollRect.ScrollbarVisibility.AutoHide)
		{
			uiScrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHideAndExpandViewport;
		}
		else
		{
			uiScrollRect.verticalScrollbarVisibility = ScrollRect.ScrollbarVisibility.AutoHide;
		}
	}

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

}
