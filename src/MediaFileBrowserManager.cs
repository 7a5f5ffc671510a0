/*
 * An empty MonoBehaviour that holds no fields or behaviour.
 */
using UnityEngine;


public class MediaFileBrowserManager : MonoBehaviour
{
}
