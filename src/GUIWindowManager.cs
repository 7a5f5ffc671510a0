using UnityEngine;

/// <summary>
/// Keeps which menu window is open: showing one window shows its objects and hides every other
/// window's objects. An object may belong to more than one window (the keyboard).
/// </summary>
public class GUIWindowManager : MonoBehaviour
{
	public enum EWindowType
	{
		ENONE_WINDOW,
		EPOSTER_WINDOW,
		EMOVIETYPE_WINDOW,
		EUSERDIALOG_WINDOW,
		ESEARCH_WINDOW,
		EYOUTUBE_WINDOW,
		EMOVIEPLAYOPTIONS_WINDOW,
		ECINEMAOPTIONS_WINDOW,
		ECINEMAOPTIONSADVANCED_WINDOW,
		ESCENERYTYPE_WINDOW
	}

	public static GUIWindowManager instance;

	/// <summary>
	/// The Plex purchase; nothing here sets it.
	/// </summary>
	public bool bIsPlexPurchuased = false;

	public GameObject[] posterWindowObjects = new GameObject[0];
	public GameObject[] movieTypeWindowObjects = new GameObject[0];
	public GameObject[] userDialogWindowObjects = new GameObject[0];
	public GameObject[] searchWindowObjects = new GameObject[0];
	public GameObject[] youtubeWindowObjects = new GameObject[0];
	public GameObject[] moviePlayOptionsWindowObjects = new GameObject[0];
	public GameObject[] sceneryTypeWindowObjects = new GameObject[0];

	public CinemaOptionsManager cinemaOptionsManager;
	public SubtitleAudioWindowManager subAudioManager;

	EWindowType eCurrentWindowType = EWindowType.ENONE_WINDOW;
	EWindowType ePreviousWindowType = EWindowType.ENONE_WINDOW;

	void Awake()
	{
		instance = this;
	}

	public EWindowType GetCurrentWindowType()
	{
		return eCurrentWindowType;
	}

	public void ShowWindow(EWindowType eWindowType)
	{
		if (eWindowType != eCurrentWindowType)
		{
			ePreviousWindowType = eCurrentWindowType;
			eCurrentWindowType = eWindowType;
		}

		// All are hidden first, so an object shared with the chosen window ends up shown.
		foreach (EWindowType eType in System.Enum.GetValues(typeof(EWindowType)))
		{
			if (eType != eWindowType)
			{
				SetObjectsActive(GetWindowObjects(eType), false);
			}
		}
		SetObjectsActive(GetWindowObjects(eWindowType), true);

		if (eWindowType == EWindowType.ECINEMAOPTIONS_WINDOW)
		{
			cinemaOptionsManager.ShowOptions();
		}
		else if (eWindowType == EWindowType.ECINEMAOPTIONSADVANCED_WINDOW)
		{
			cinemaOptionsManager.ShowAdvancedOptions();
		}
		else
		{
			cinemaOptionsManager.HideOptions();
		}

		if (eWindowType == EWindowType.EMOVIEPLAYOPTIONS_WINDOW)
		{
			subAudioManager.ShowIfWindowsAreEnabled();
		}
		else
		{
			subAudioManager.HideWindowsDontChangeIcons();
		}

	}

	/// <summary>
	/// The search window goes back to the window it was opened from; other windows stay.
	/// </summary>
	public void WindowBackAction()
	{
		if (eCurrentWindowType == EWindowType.ESEARCH_WINDOW)
		{
			ShowWindow(ePreviousWindowType);
		}
	}

	GameObject[] GetWindowObjects(EWindowType eWindowType)
	{
		switch (eWindowType)
		{
			case EWindowType.EPOSTER_WINDOW:			return posterWindowObjects;
			case EWindowType.EMOVIETYPE_WINDOW:			return movieTypeWindowObjects;
			case EWindowType.EUSERDIALOG_WINDOW:		return userDialogWindowObjects;
			case EWindowType.ESEARCH_WINDOW:			return searchWindowObjects;
			case EWindowType.EYOUTUBE_WINDOW:			return youtubeWindowObjects;
			case EWindowType.EMOVIEPLAYOPTIONS_WINDOW:	return moviePlayOptionsWindowObjects;
			case EWindowType.ESCENERYTYPE_WINDOW:		return sceneryTypeWindowObjects;
		}
		// No objects of its own: none, and the cinema options shown by their manager.
		return new GameObject[0];
	}

	void SetObjectsActive(GameObject[] objects, bool bActive)
	{
		foreach (GameObject go in objects)
		{
			go.SetActive(bActive);
		}
	}
}
