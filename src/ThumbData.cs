/*
 * Stores a thumbnail path plus a video name and path on an object.
 */
using UnityEngine;

public class ThumbData : MonoBehaviour
{
    public string thumbPath;
    public string thumbVideoName;
    public string thumbVideoPath;

    void Start()
    {
  
    }

    void Update()
    {
        
    }
}
