using UnityEngine;

/// <summary>
/// Shows the virtual keyboard's text while the search window is open; accept searches the current
/// browser for it and leaves the search window.
/// </summary>
public class SearchTextDialog : MonoBehaviour {
    public VirtualKeyboard virtualKeyboard;
    public TextMesh searchText;
    public BrowserSearcherManager browserManager;

    bool bIsActive = false;

    public void SetDialogActive(bool bActive)
    {
        bIsActive = bActive;
        if (bIsActive)
        {
            virtualKeyboard.ResetKeyboard();
        }
    }

    public void AcceptKeyboard()
    {
        // The keyboard's accept reaches every dialog; the search takes it only while its window is
        // open.
        if (!bIsActive || GUIWindowManager.instance.GetCurrentWindowType() != GUIWindowManager.EWindowType.ESEARCH_WINDOW)
        {
            bIsActive = false;
            return;
        }
        bIsActive = false;
        browserManager.SearchInBrowser(virtualKeyboard.GetText());
        GUIWindowManager.instance.WindowBackAction();
    }

    void Update()
    {
        if (bIsActive)
        {
            searchText.text = virtualKeyboard.GetText();
        }
    }
}
