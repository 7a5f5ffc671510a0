using UnityEngine;
using MovieEnums;


public class MediaFileBrowserManager : MonoBehaviour
{
}
