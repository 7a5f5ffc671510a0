/*
 * Hides the object by shifting its local position 60000 units down on every axis and shows it by
 * shifting it back. The bIsHided flag stops a second shift in the same direction, and the object
 * starts hidden.
 */
using UnityEngine;

public class AntUI_Hider : MonoBehaviour
{
    // Start is called before the first frame update

    public bool bIsHided = false;
    private float fDist = 60000.0f;

    void Start()
    {
        Hide();
    }

    // Update is called once per frame

    void Update()
    {
        
    }

    public void Show()
    {
        if (!bIsHided)
        {
            return;
        }
        bIsHided = false;
        // The shift is relative, so any move made to the object while it is hidden is kept when it
        // is shown again.
        transform.localPosition += new Vector3(fDist, fDist, fDist);
    }

    public void Hide()
    {
        if (bIsHided)
        {
            return;
        }
        bIsHided = true;
        transform.localPosition += new Vector3(-fDist, -fDist, -fDist);

    }

    public bool IsVisible()
    {
        return !bIsHided;
    }

    public  void SetVisible(bool bShow)
    {
        if (bShow)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
}
