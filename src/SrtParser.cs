using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain class, not a MonoBehaviour, so it cannot attach to objects.
/// </summary>
public class SrtParser
{
}
