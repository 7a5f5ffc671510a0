/*
 * Collects a user name and password for a path through the shared VirtualKeyboard. Show stores the
 * path and clears the keyboard, and each frame Update copies the keyboard text into the field
 * being edited, adding a blinking cursor. SetEditType switches between the fields. AcceptKeyboard
 * strips the cursor, raises OnUserNamePassAccepted with the path, name and password, and hides the
 * dialog.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class UserNameDialog : MonoBehaviour {
    public VirtualKeyboard virtualKeyboard; public TextMesh usernameText; public TextMesh passwordText;
    string strPath = string.Empty;
    public LanBrowser lanBrowser;
    public delegate void UserNamePassAccepted(string strPath, string strUser, string strPass); public event UserNamePassAccepted OnUserNamePassAccepted;
    void Start() { invalidUserNamePassword.active = false; }
    bool bIsActive = false; string strKeyboardText; float fDotAnimTime = 0.0f; bool bShowDotAnim = false;
    public void AcceptKeyboard() {
        // Ignores accept while hidden, since the keyboard calls this for both dialogs. The cursor
        // is removed first so it is not sent.
        if (!bIsActive) { return; } RemoveAnimCharacter(); string strUsername = usernameText.text; string strPassword = passwordText.text; Debug.Log("rennelor dialogUser: " + strUsername); bool validUserNamePassword = true;
        if (!validUserNamePassword) { ShowInvalidUserNamePassword(); } else { Debug.Log("rennelor OnUserNamePassAccepted sending"); if (OnUserNamePassAccepted != null) { OnUserNamePassAccepted(strPath, strUsername, strPassword); } Hide(); bIsActive = false; }
    }
    public enum EEditType { EDIT_USERNAME, EDIT_PASSWORD, }; EEditType eEditType;
    /// <summary>
    /// Strips the cursor from the field being left, then loads the new field's text into the
    /// keyboard so typing continues where it stopped.
    /// </summary>
    public void SetEditType(EEditType _eEditType) { if (eEditType == _eEditType) { return; } RemoveAnimCharacter(); eEditType = _eEditType; if (eEditType == EEditType.EDIT_USERNAME) { virtualKeyboard.SetText(usernameText.text); } else if (eEditType == EEditType.EDIT_PASSWORD) { virtualKeyboard.SetText(passwordText.text); } }
    /// <summary>
    /// The cursor is "_" or " .", so one or two characters are removed: "bob ." becomes "bob". The
    /// length checks keep Substring in range.
    /// </summary>
    void RemoveAnimCharacter() { if (eEditType == EEditType.EDIT_USERNAME) { if (usernameText.text.Length > 0 && usernameText.text[usernameText.text.Length - 1] == '_') { usernameText.text = usernameText.text.Substring(0, usernameText.text.Length - 1); } else if (usernameText.text.Length > 1 && usernameText.text[usernameText.text.Length - 1] == '.') { usernameText.text = usernameText.text.Substring(0, usernameText.text.Length - 2); } } else if (eEditType == EEditType.EDIT_PASSWORD) { if (passwordText.text.Length > 0 && passwordText.text[passwordText.text.Length - 1] == '_') { passwordText.text = passwordText.text.Substring(0, passwordText.text.Length - 1); } else if (passwordText.text.Length > 1 && passwordText.text[passwordText.text.Length - 1] == '.') { passwordText.text = passwordText.text.Substring(0, passwordText.text.Length - 2); } } }
    /// <summary>
    /// Restarts the two-second timer that Update uses to hide the notice again.
    /// </summary>
    public void ShowInvalidUserNamePassword() { fInvalidShowCurrTime = 0; bShowInvalid = true; invalidUserNamePassword.active = true; }
    public GameObject invalidUserNamePassword;
    bool bShowInvalid = false; float fInvalidShowCurrTime = 0.0f;
    /// <summary>
    /// The error notice hides after two seconds. fDotAnimTime grows three times faster than real
    /// time, so the cursor switches about every third of a second, and the edited field is
    /// rewritten from the keyboard text each frame.
    /// </summary>
    void Update() { if (bShowInvalid) { fInvalidShowCurrTime += Time.deltaTime; if (fInvalidShowCurrTime > 2) { fInvalidShowCurrTime = 0; bShowInvalid = false; invalidUserNamePassword.active = false; } } if (!bIsActive) { return; } strKeyboardText = virtualKeyboard.GetText(); fDotAnimTime += Time.deltaTime * 3.0f; if (fDotAnimTime > 1.0f) { bShowDotAnim = !bShowDotAnim; fDotAnimTime = 0.0f; } if (bShowDotAnim) { strKeyboardText += "_"; } else { strKeyboardText += " ."; } if (eEditType == EEditType.EDIT_USERNAME) { usernameText.text = strKeyboardText; } else if (eEditType == EEditType.EDIT_PASSWORD) { passwordText.text = strKeyboardText; } }
    public bool IsVisible() { return bIsActive; }
    public void Show(string _strPath) { strPath = _strPath; bIsActive = true; GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EUSERDIALOG_WINDOW); virtualKeyboard.ResetKeyboard(); }
    /// <summary>
    /// Switches to the poster window only when the dialog was open.
    /// </summary>
    public void Hide() { if (bIsActive) { bIsActive = false; GUIWindowManager.instance.ShowWindow(GUIWindowManager.EWindowType.EPOSTER_WINDOW); } }
}
