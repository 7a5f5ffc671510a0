/*
 * Draws a sample control panel for a media player, rebuilt each frame by OnGUI. Top buttons load a
 * fixed clip, play, stop, pause, start a speech search, and show the video size. Below them, two
 * side-by-side columns browse the local and network discoverers through one shared file browser,
 * and a chosen file is loaded into the player. The player's end event, subscribed in Start, sets a
 * finish flag that Load and Play clear.
 */
using UnityEngine;

public class MedaiPlayerSampleGUI : MonoBehaviour 
{
	public Ant_Discoverer localDiscoverer;
	public Ant_Discoverer networkDiscoverer;
	public Ant_Discoverer favouriteDiscoverer;

	public EasyMovieMediaPlayerCtrl mediaPlayer;

	public MediaPlayerCtrl_FileBrowser mediaFileBrowser;

	public MediaFileBrowserManager mediaBrowserManager;



	/// <summary>
	/// Set true by OnEnd when playback ends; the Load and Play buttons reset it to false.
	/// </summary>
	public bool m_bFinish = false;
	public TextMesh fpsTextMesh;
	void Start () 
	{
		// Without this subscription m_bFinish never becomes true.
		mediaPlayer.OnEnd += OnEnd;
	}
	void Update()
	{
		// With XR enabled, a mouse click loads a fixed sdcard path in place of the GUI buttons.
		if (UnityEngine.XR.XRSettings.enabled && Input.GetMouseButtonDown(0))
		{
		

			mediaPlayer.Load ("file:///sdcard/a.mkv", string.Empty);
		}
	}

	void OnGUI()
	{
		if (GUILayout.Button ("Load", GUILayout.Width (300), GUILayout.Height (100))) 
		{
            

            mediaPlayer.Load("EasyMovieTexture.mp4", string.Empty);

            m_bFinish = false;

		}

		if (GUILayout.Button ("Play", GUILayout.Width (300), GUILayout.Height (100))) 
		{
            
            
            
            mediaPlayer.Play ();

			m_bFinish = false;
		}

		if (GUILayout.Button ("stop", GUILayout.Width (300), GUILayout.Height (100))) 
		{
			mediaPlayer.Stop ();
		}

		if (GUILayout.Button ("pause", GUILayout.Width (300), GUILayout.Height (100))) 
		{
			mediaPlayer.Pause ();
		}

        if (GUILayout.Button("Speach Search", GUILayout.Width(300), GUILayout.Height(100)))
        {
            mediaFileBrowser.SpeachSearch();
        }

		// The button only displays the size: clicking it does nothing.
		if(GUILayout.Button("Width: "+mediaPlayer.GetVideoWidth().ToString()+ " Height: " + mediaPlayer.GetVideoHeight().ToString(), GUILayout.Height(100)))
		{
		}
        
        

        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal ();

		GUILayout.BeginVertical ();
		BrowserGUI (mediaFileBrowser,localDiscoverer);
		GUILayout.EndVertical ();

		GUILayout.BeginVertical ();
		BrowserGUI (mediaFileBrowser,networkDiscoverer);
		GUILayout.EndVertical ();

		GUILayout.EndHorizontal ();


    }

	/// <summary>
	/// Draws one column for the given discoverer; each column passes its own discoverer but uses
	/// the same browser.
	/// </summary>
	void BrowserGUI(MediaPlayerCtrl_FileBrowser browser , Ant_Discoverer _discoverer)
	{

		if (GUILayout.Button ("Browse Empty Dir", GUILayout.Width (300), GUILayout.Height (100))) 
		{
			browser.BrowseDirectory ("file:///sdcard/",_discoverer);
		}

		if (GUILayout.Button ("Browse Network Dirs", GUILayout.Width (300), GUILayout.Height (100))) 
		{
			browser.DiscoverNetworkShares (_discoverer);
		}

		// The && stops evaluation on a null, so the parent button is drawn only when a parent
		// exists.
		if (_discoverer.currentDirectory != null && _discoverer.currentDirectory.parentMedia != null && 
			GUILayout.Button (_discoverer.currentDirectory.parentMedia.strTitle)) 
		{
			browser.BrowseDirectory (_discoverer.currentDirectory.parentMedia, _discoverer);
		}

		if(_discoverer.GetMedias() != null)
		{
			for(int i=0;i< _discoverer.GetMedias().Count ; i++)
			{
				// Files get tall buttons that load into the player; every other type is browsed
				// into as a folder.
				if(_discoverer.GetMedias()[i].eType == Ant_Discoverer.Ant_DiscoveredMedia.EType.EFILE)
				{
					if (GUILayout.Button (_discoverer.GetMedias()[i].strTitle, GUILayout.Width (300), GUILayout.Height (100))) 
					{
						mediaPlayer.Load(_discoverer.GetMedias()[i].strUriPath, string.Empty);
					}
				}
				else
				{
					if (GUILayout.Button (_discoverer.GetMedias()[i].strTitle, GUILayout.Width (300), GUILayout.Height (50))) 
					{
						browser.BrowseDirectory(_discoverer.GetMedias()[i], _discoverer);
					}
				}
			}
		}
	}

	void OnEnd()
	{
		m_bFinish = true;
	}
}
