/*
 * Holds the text typed on an on-screen keyboard, where each key is a GameObject whose name is its
 * action or character. The dialogs read the text with GetText and seed or clear it with SetText
 * and ResetKeyboard.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class VirtualKeyboard : MonoBehaviour {
    string strKeyboardText; public GameObject keyboardNormal; public GameObject keyboardShift; public Texture2D keyboardNormalTex; public Texture2D keyboardShiftTex;
    public GameObject keyboardObject;
    public SearchTextDialog searchTextDialog; public UserNameDialog userNameDialog;
    void Start() {}
    bool bIsNormal = true;
    public void KeyClicked(GameObject key) {
        key.GetComponent<KeyboardKeyAnim>().AnimKey();
        // Shift toggles between the two key layouts and swaps its own texture, and backspace does
        // nothing on empty text. Accept calls both dialogs, and UserNameDialog ignores it while
        // hidden. Any other key appends its name.
        if (key.name == "shift") { bIsNormal = !bIsNormal; if (bIsNormal) { key.GetComponent<Renderer>().material.mainTexture = keyboardNormalTex; keyboardNormal.active = true; keyboardShift.active = false; } else { keyboardShift.active = true; keyboardNormal.active = false; key.GetComponent<Renderer>().material.mainTexture = keyboardShiftTex; } } else if (key.name == "backspace") { if (strKeyboardText.Length > 0) { strKeyboardText = strKeyboardText.Substring(0, strKeyboardText.Length - 1); } } else if (key.name == "space") { strKeyboardText += " "; } else if (key.name == "accept") { userNameDialog.AcceptKeyboard(); searchTextDialog.AcceptKeyboard(); } else { strKeyboardText += key.name; }
    }
    public string GetText() { return strKeyboardText; }
    public void SetText(string strText) { strKeyboardText = strText; }
    public void ResetKeyboard() { strKeyboardText = string.Empty; }
    void Update() {}
}
