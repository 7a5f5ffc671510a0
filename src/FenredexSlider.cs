/*
 * Sets a UI Slider's range, starting value and labels from inspector fields. After refreshing the
 * value label, it passes each value change to the subscribers of onSliderValueChange, and
 * ResetSliderValue returns the slider to fDevaultValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class FenredexSlider : MonoBehaviour
{
    public string sOptionName;
    public float fMinValue;
    public float fMaxValue;
    public Slider mySlider;
    public Text sliderValueText;
    public Text sliderNameText;
    // Start is called before the first frame update

    public Transform sphereTransform;

    public delegate void SliderValueEventHandler(float fValue);
    public event SliderValueEventHandler onSliderValueChange;

    public float fDevaultValue;
    void Start()
    {
        mySlider.minValue = fMinValue;
        mySlider.maxValue = fMaxValue;
        mySlider.value = fDevaultValue;
        // Start writes the label with plain ToString, while SliderValueChanged formats non-whole
        // values with F2.
        sliderValueText.text = mySlider.value.ToString();
        sliderNameText.text = sOptionName;
    }

    public void ResetSliderValue()
    {
        mySlider.value = fDevaultValue;
    }

    /// <summary>
    /// Whole-number sliders show the plain value and others show two decimals, so 0.5 shows as
    /// "0.50".
    /// </summary>
    public void SliderValueChanged()
    {
        if (mySlider.wholeNumbers)
        {
            sliderValueText.text = mySlider.value.ToString();
        }
        else
        {
            sliderValueText.text = mySlider.value.ToString("F2");
        }
        // Raising a C# event that has no subscribers would throw, so the null check is required.
        if (onSliderValueChange != null)
        {
            onSliderValueChange(mySlider.value);
        }
    }
}
