using UnityEngine;

/// <summary>
/// Pairs one playback option kind with its integer value.
/// </summary>
public class OptionValue : MonoBehaviour
{
    public enum EType
    {
        EDRIFT_CORRECTION,
        EGAMMA,
        EVOLUME,
        EDISTORTION,
        EIPD,
        EFOV,
        EASPECT_RATIO
    }

    public EType eOptionType;
    public int iValue;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
