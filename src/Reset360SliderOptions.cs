using UnityEngine;

public class Reset360SliderOptions : MonoBehaviour {

    public FenredexSlider[] sphereOptions;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }
    /// <summary>
    /// Returns every listed slider to its own default value. An empty array does nothing.
    /// </summary>
    public void Reset360SliderOptionsFunc() {
        for (int iCurrentOption = 0; iCurrentOption < sphereOptions.Length; ++iCurrentOption) {
            sphereOptions[iCurrentOption].ResetSliderValue();
        }
    }
}
