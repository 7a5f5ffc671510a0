/*
 * Binds a MenuFileDirPC to a 3D tile. Awake finds the child name text and subtitle icon.
 * SetFileDirPC shows a shortened name and refreshes the icon, which is visible only when the entry
 * has a subtitle path.
 */
using UnityEngine;

public class FileDirIcon3D : MonoBehaviour {

    public string strIconName;

    [HideInInspector]
    public MenuFileDirPC fileDirPC;

    TextMesh texMesh;

    GameObject srtIconObject;
	
    public MenuFileDirPC GetFileDirPC()
    {
        return fileDirPC;
    }

    public void SetFileDirPC(MenuFileDirPC fileDir)
    {
        fileDirPC = fileDir;

        if (texMesh != null)
        {
            // Names over 16 characters keep the first 16 plus "...", so a 20-character name shows
            // as 19 characters.
            if (fileDir.strName.Length > 16)
            {
                texMesh.text = fileDir.strName.Substring(0, 16) + "...";
            }
            else
            {
                texMesh.text = fileDir.strName;
            } 
        }

        RefreshSrtIconObject();
    }

    public void ShowText(bool bShow)
    {
        if (texMesh != null)
        {
            TextMesh textMesh = texMesh.GetComponent<TextMesh>();
            textMesh.GetComponent<MeshRenderer>().enabled = bShow;
        }
    }

    void Awake()
    {
        // Either child may be absent; the matching field then stays null and its updates are
        // skipped.
        Transform srtTr = transform.Find("SrtIcon");
        Transform nameTr = transform.Find("MovieNameText3D");
	    
        if (nameTr != null)
        {
            texMesh = nameTr.GetComponent<TextMesh>();
        }

        if (srtTr != null)
        {
            srtIconObject = srtTr.gameObject;
            // The icon starts hidden until a bound entry has a subtitle path.
            srtIconObject.SetActive(false);
        }
    }

    public void RefreshSrtIconObject() {
        if (fileDirPC != null && srtIconObject != null)
        {
            // Only an empty subtitle path hides the icon; any other value shows it.
            if (fileDirPC.strSubtitlePath != string.Empty)
            {
                srtIconObject.SetActive(true);
            }
            else
            {
                srtIconObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
