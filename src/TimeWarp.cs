/*
 * Shows, to nine decimals, the gap between the Time.time stored after a camera renders and the
 * copy taken before its next render. The render callbacks run only on a camera's object.
 */
using System; using System.Collections; using System.Collections.Generic; using System.Threading; using UnityEngine;
public class TimeWarp : MonoBehaviour {
    public GUIStyle textStyle;
    bool bEnableA = true, bEnableB = true;
    void Awake() {}
    double fDiffrenceTime, fTime;
    void OnGUI() { GUI.Label(new Rect(0, 0, 500, 500), (fDiffrenceTime - fTime).ToString("F9"), textStyle); if (bEnableA == false && bEnableB == false) { } }
    IEnumerator TimeTest() { while (true) { yield return new WaitForEndOfFrame(); } }
    void OnPreRender() { if (bEnableA) { fTime = fDiffrenceTime; } }
    void OnPostRender() { if (bEnableB) { fDiffrenceTime = Time.time; } }
}
