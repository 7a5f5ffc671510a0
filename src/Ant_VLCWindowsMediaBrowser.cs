/*
 * Lists network shares and local devices through libVLC media discoverers, and browses directories
 * by playing them as media, forwarding each entry to the file browser as one marker-delimited
 * string. DiscoverNetworkShares creates discoverers, gives each one a media list, and starts it.
 * New entries then arrive through OnDiscovererListAdded. BrowseDir swaps in a directory media
 * whose sub-items arrive through BrowserMediaSubItemAdded. Both handlers format entries with
 * MediaToString and pass them to mediaFileBrowser, so SetMediaBrowser must be called before
 * discovery or browsing begins. DisposeMediaLists and DisposeMediaDiscoverers release the native
 * objects in the shared lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Vlc.DotNet.Unity;

using Vlc.DotNet.Core;
using Vlc.DotNet.Core.Interops;
using Vlc.DotNet.Core.Medias;

using Vlc.DotNet.Wpf;
using VLCMediaBrowser;
using static Ant_Discoverer;

using Vlc.DotNet.Core.Interops.Signatures;

public class Ant_VLCWindowsMediaBrowser
{
    /// <summary>
    /// Receives every formatted entry from both event paths; it is dereferenced without a null
    /// check.
    /// </summary>
    public MediaPlayerCtrl_FileBrowser mediaFileBrowser = null;

    VlcVideoSourceProvider parentVLC = null;

    /// <summary>
    /// Set to false when a rediscovery is forced and set to true once a discovery pass has started
    /// its discoverers.
    /// </summary>
    bool bIsDiscoveringNetworkShares = false;

    /// <summary>
    /// The directory currently being browsed; kept so its sub-item handler can be detached before
    /// it is replaced.
    /// </summary>
    VlcMedia browsingMedia; //Browses Directories..

    /// <summary>
    /// libVLC media option that makes directory parsing skip files with the listed extensions; the
    /// extension list is appended right after it.
    /// </summary>
    private static string IGNORE_LIST_OPTION = ":ignore-filetypes=";
    /// <summary>
    /// Comma-separated extensions. Entries such as "sub,idx" and "dks,stl" carry their own comma,
    /// so each of those adds two extensions.
    /// </summary>
    private string mIgnoreList = "dll" + ",exe" + ",sys" + ",db" + ",nfo" + ",ini" + ",jpg" + ",jpeg" + ",ljpg" + ",gif" + ",png" + ",pgm" + ",pgmyuv" + ",pbm" + ",pam" + ",tga" + ",bmp" + ",pnm" + ",xpm" + ",xcf" + ",pcx" + ",tif" + ",tiff" + ",lbm" + 
                                 ",sfv" + ",txt" + ",sub,idx" + ",srt" + ",ssa" + ",ass" + ",smi" + ",utf" + ",utf-8" + ",rt" + ",aqt" + ",txt" + ",usf" + ",jss" + ",cdg" + ",psb" + ",mpsub" + ",mpl2" + ",pjs" + ",dks,stl" + ",vtt" + ",ttml";

    
    public Ant_VLCWindowsMediaBrowser(VlcVideoSourceProvider _parentVLC)
    {
        parentVLC = _parentVLC;
    }

    public void SetMediaBrowser(MediaPlayerCtrl_FileBrowser _mediaFileBrowser)
    {
        mediaFileBrowser = _mediaFileBrowser;
    }

    /// <summary>
    /// The two lists below are always appended together in one loop, so index i pairs a native list
    /// with its wrapper; DisposeMediaLists relies on that pairing.
    /// </summary>
    List<MediaListInstance> mediaListDiscoverer = new List<MediaListInstance>();
    List<VlcMediaList> mediaListsInstances = new List<VlcMediaList>();
    List<MediaDiscoverInstance> mediaDiscInstance = new List<MediaDiscoverInstance>();
    /// <summary>
    /// bForce only resets the in-progress flag; discovery runs on every call whatever its value.
    /// </summary>
    public void DiscoverNetworkShares(bool bForce)
    {
        if (bForce)
        {
            bIsDiscoveringNetworkShares = false;
        }

        // Asks libVLC for discoverer descriptions in two categories, network services and local
        // devices; each description's Name is used to create a discoverer.
        VlcManager.Description[] lanNetworkMedias = parentVLC.MediaPlayer.Manager.MediaDiscoverers(VlcManager.DiscoverersLanNetwork);
        VlcManager.Description[] devicesLanMedias = parentVLC.MediaPlayer.Manager.MediaDiscoverers(VlcManager.DiscoverersLocalDevices);


        Debug.LogError("Lan Media Disvoerers size : " + lanNetworkMedias.Length);
        for (int i = 0; i < lanNetworkMedias.Length; i++)
        {
            Debug.LogError("Lan Disvoerers name : " + lanNetworkMedias[i].Name);
        }
        Debug.LogError("Devices Media Disvoerers size : " + devicesLanMedias.Length);
        for (int i = 0; i < devicesLanMedias.Length; i++)
        {
            Debug.LogError("Devices Disvoerers name : " + devicesLanMedias[i].Name);
        }

        

        // Old media lists are released first, but existing discoverers stay in mediaDiscInstance
        // until DisposeMediaDiscoverers is called.
        DisposeMediaLists();

        // Marks where this pass's discoverers begin, so the loop below builds lists and starts
        // only the new ones. Example: 2 kept from before plus 3 new gives a loop over indices 2 to
        // 4.
        int counter = mediaDiscInstance.Count;

        for (int i = 0; i < lanNetworkMedias.Length; i++)
        {
            MediaDiscoverInstance discovererInstance = parentVLC.MediaPlayer.Manager.MediaDiscovererNewFunc(lanNetworkMedias[i].Name);
            mediaDiscInstance.Add(discovererInstance);
        }

        for (int i = 0; i < devicesLanMedias.Length; i++)
        {
            MediaDiscoverInstance discovererInstance = parentVLC.MediaPlayer.Manager.MediaDiscovererNewFunc(devicesLanMedias[i].Name);
            mediaDiscInstance.Add(discovererInstance);
        }

        for (int i = counter; i < mediaDiscInstance.Count; i ++)
        {
            //Create List for each mediaDisc inst..
            VlcMediaList mediaList = new VlcMediaList(parentVLC.MediaPlayer.Manager);
            MediaListInstance instance = parentVLC.MediaPlayer.Manager.GetMediaListFromDiscoverer(mediaDiscInstance[i]);

            mediaListDiscoverer.Add(instance);

            // The handler is attached before native events are registered, so no entry raised
            // right after registration is missed.
            mediaList.ListAdded += OnDiscovererListAdded;
            mediaList.RegisterMediaListEvents(instance);
            mediaListsInstances.Add(mediaList);


            // The start status is only logged; a discoverer that fails to start is still kept in
            // the lists.
            int discStartStatus = parentVLC.MediaPlayer.Manager.MediaDiscovererStartFunc(mediaDiscInstance[i]);
            Debug.LogError("Media Disc Start Status " + discStartStatus);
        }

        bIsDiscoveringNetworkShares =  true ;
    }

    /// <summary>
    /// Formatted entries seen from discoverers, each kept once; duplicates are still forwarded to
    /// the browser below.
    /// </summary>
    List<string> networkDiscovererDevicesUris = new List<string>();
    //Called when media appears on the list...
    void OnDiscovererListAdded(object sender, IntPtr mediaPtr)
    {
        // Runs for each item a started discoverer adds to its media list; mediaPtr is that item's
        // native media.
        string strMrl = parentVLC.MediaPlayer.Manager.GetMediaMrl(mediaPtr);
        string mediaTitlle = GetTitle(mediaPtr);
        Debug.LogError("DISCOVERER media added " + mediaTitlle + " " + strMrl);

        string discovObj = MediaToString(mediaPtr);
        if (!networkDiscovererDevicesUris.Contains(discovObj))
        {
            networkDiscovererDevicesUris.Add(discovObj);
        }

        mediaFileBrowser.OnMediaAddedFromJava(discovObj);
    }

    /// <summary>
    /// Raised for each child the browsed directory reports while it is being opened.
    /// </summary>
    void BrowserMediaSubItemAdded(object sender, VlcMediaSubItemAddedEventArgs e)
    {
        string strMrl = parentVLC.MediaPlayer.Manager.GetMediaMrl(e.SubItemAdded);
        string mediaTitlle = GetTitle(e.SubItemAdded);
        Debug.LogError("BROWSER BrowserMediaSubItemAdded " + mediaTitlle + " " + strMrl);

        string discovObj = MediaToString(e.SubItemAdded);

        mediaFileBrowser.OnMediaAddedFromJava(discovObj);
    }

    public string MediaToString(IntPtr media)
    {
        string type = string.Empty;
        bool bAddButton = false;
        // Only EFILE is labelled "File"; EDIRECTORY and any other media type are labelled
        // "Directory".
        Ant_DiscoveredMedia.EType discoveredType = GetType(media);
        switch (discoveredType)
        {
            case Ant_DiscoveredMedia.EType.EFILE:
                type = "File";
                bAddButton = true;  //bCanAdd
                break;
            case Ant_DiscoveredMedia.EType.EDIRECTORY:
                type = "Directory";
                break;
            default:

                type = "Directory";
                break;
        }

        string title = GetTitle(media);
        string strArtUrl = GetArtURL(media);
        string mrl = parentVLC.MediaPlayer.Manager.GetMediaMrl(media);
        Debug.LogError("Media " + title + " type: " + type);
        string allData = "_Path_" + mrl + "_Path__Title_" + title + "_Title__Type_" + type + "_Type__Art_" + strArtUrl + "_Art_";


        return allData;
    }

    /// <summary>
    /// Opening a directory as media makes libVLC list its contents as sub-items, and the ignore
    /// option drops the listed extensions from that listing.
    /// </summary>
    public void BrowseDir(string strPath)
    {
        // Detaches the old directory's handler so late sub-items from it are not sent to the
        // browser as part of the new directory.
        if (browsingMedia != null)
            browsingMedia.SubItemAdded -= BrowserMediaSubItemAdded;
        browsingMedia = new VlcMedia(parentVLC.MediaPlayer, strPath, IGNORE_LIST_OPTION + mIgnoreList);
        parentVLC.MediaPlayer.SetMedia(browsingMedia);

        browsingMedia.SubItemAdded += BrowserMediaSubItemAdded;
        // The handler is attached before Play, because sub-items are reported once playback opens
        // the directory.
        parentVLC.MediaPlayer.Play();
        Debug.LogError("Windows Browsing Directory From path czy from location?? : " + strPath);
    }

    Ant_DiscoveredMedia.EType GetType(IntPtr media)
    {
        int typeInt = parentVLC.MediaPlayer.Manager.GetInteropDelegate<Signatures.GetMediaType>()(media);
        // A direct cast, so EType values must match libVLC's media type numbers.
        Ant_DiscoveredMedia.EType toRet = (Ant_DiscoveredMedia.EType)(typeInt);
        return toRet;
    }

    /// <summary>
    /// Reads the title metadata as a native UTF-8 string and converts it; GetArtURL does the same
    /// for the artwork URL.
    /// </summary>
    string GetTitle(IntPtr media)
    {
        IntPtr stringIntPtr = parentVLC.MediaPlayer.Manager.GetInteropDelegate<Signatures.GetMediaMetadata>()(media, Signatures.MediaMetadatas.Title);

        string str = Utf8InteropStringConverter.Utf8InteropToString(stringIntPtr);
        string strTitle = str;

        return strTitle;
    }

    string GetArtURL(IntPtr media)
    {
        IntPtr stringIntPtr = parentVLC.MediaPlayer.Manager.GetInteropDelegate<Signatures.GetMediaMetadata>()(media, Signatures.MediaMetadatas.ArtworkURL);

        string strUrl = Utf8InteropStringConverter.Utf8InteropToString(stringIntPtr);

        return strUrl;
    }

    /// <summary>
    /// Entries that are null, have a zero pointer or are already disposing are skipped, but both
    /// lists are still cleared afterwards.
    /// </summary>
    public void DisposeMediaLists()
    {
        for (int i = 0; i < mediaListDiscoverer.Count; i++)
        {
            if (mediaListDiscoverer[i] != null && mediaListDiscoverer[i].Pointer != IntPtr.Zero && !mediaListDiscoverer[i].myIsDisposing)
            {
                // Order matters: detach the managed handler, unregister native events, release the
                // list, then dispose the wrapper, so no event fires into a released list.
                mediaListsInstances[i].ListAdded -= OnDiscovererListAdded;
                mediaListsInstances[i].UnregisterMediaListEvents(mediaListDiscoverer[i]);
                mediaListsInstances[i].ReleaseMediaList(mediaListDiscoverer[i]);
                mediaListsInstances[i] = null;
                mediaListDiscoverer[i].Dispose();
                mediaListDiscoverer[i] = null;

            }
        }
        mediaListsInstances.Clear();
        mediaListDiscoverer.Clear();
    }

    public void DisposeMediaDiscoverers()
    {
        for (int i = 0; i < mediaDiscInstance.Count; i++)
        {
            if (mediaDiscInstance[i] != null && mediaDiscInstance[i].Pointer != IntPtr.Zero && !mediaDiscInstance[i].myIsDisposing)
            {
                
                // Releases the native discoverer before disposing its wrapper; skipped entries are
                // still dropped by the Clear below.
                parentVLC.MediaPlayer.Manager.MediaDiscovererReleaseFunc(mediaDiscInstance[i]);
                mediaDiscInstance[i].Dispose();
                Debug.LogError("Disposing media discoverer! :)");
                mediaDiscInstance[i] = null;

                
            }
        }
        mediaDiscInstance.Clear();
    }

    
}
