/*
 * Draws a playback progress bar both in edit mode and in play. Each frame it clamps fProgress to
 * the range 0 to 1, passes it to the bar material's _DiffTakeColor, slides the dot and time label
 * along local x, and writes a time label.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DotMove : MonoBehaviour {

    public float fProgress;
    public float fStartDotPos;
    public float fEndDotPos;

    public Renderer loadingBar;
    public GameObject loadingDot;
    public TextMesh loadingTime;
    public float fMovieLength = 120.0f;
	// Use this for initialization
	void Start () {

	}

    // Update is called once per frame
    void Update()
    {

        // A zero length skips the whole update, so the bar and dot also stay where they are.
        if (fMovieLength == 0)
        {
            return;
        }

        if (fProgress < 0.0f)
        {
            fProgress = 0.0f;
        }

        if (fProgress > 1.0f)
        {
            fProgress = 1.0f;
        }

        loadingBar.material.SetFloat("_DiffTakeColor", fProgress);

        // Position runs from 0 at no progress to fEndDotPos at full progress.
        float fLoadingPos = fEndDotPos * fProgress;

        loadingDot.transform.localPosition = new Vector3(fLoadingPos, loadingDot.transform.localPosition.y, loadingDot.transform.localPosition.z);
        loadingTime.transform.localPosition = new Vector3(fLoadingPos, loadingTime.transform.localPosition.y, loadingTime.transform.localPosition.z);

        string strResult;

        float fTimeResult = fMovieLength * fProgress;
        strResult = fTimeResult.ToString("F2");

        // Length 120 and progress 0.51 give "61.20". Its last two digits, 20, become 20*60/100 =
        // 12, padded to "12", and replace the separator and digits, so the label reads "61:12".
        string strSecondsPart = strResult.Substring(strResult.Length - 2, 2);
        int iMinutesPart = System.Convert.ToInt32(strSecondsPart) * 60 / 100;
        string strMinutesPart = iMinutesPart.ToString();

        if (iMinutesPart < 10)
        {
            strMinutesPart = "0" + strMinutesPart;
        }
        strResult = strResult.Substring(0, strResult.Length - 3) + ":" + strMinutesPart;

        loadingTime.text = strResult;

    }
}
