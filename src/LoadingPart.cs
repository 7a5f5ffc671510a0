using UnityEngine;

/// <summary>
/// One of the 74 parts of the time bar; its index gives the seek position.
/// </summary>
public class LoadingPart : MonoBehaviour
{
	public int iIndex;
}
