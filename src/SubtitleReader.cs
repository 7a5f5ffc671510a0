using UnityEngine;

/// <summary>
/// Unity creates this component itself, so setup belongs in Awake or Start, not here.
/// </summary>
public class SubtitleReader : MonoBehaviour
{
    public SubtitleReader()
    {

    }
}
