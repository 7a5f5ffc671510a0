/*
 * Draws Time.time twice on each GUI pass, at the left edge and 1000 pixels to the right, in
 * textStyle.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class time : MonoBehaviour {
    public GUIStyle textStyle;
    void Start () {}
    void OnGUI() { double fTime = Time.time; GUI.Label(new Rect(0, 0, 400, 400), fTime.ToString(), textStyle); GUI.Label(new Rect(1000, 0, 400, 400), fTime.ToString(), textStyle); }
    void Update () {}
}
