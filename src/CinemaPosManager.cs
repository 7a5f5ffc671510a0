/*
 * Moves a shared menu-and-camera object to one of three height markers for the current scenery and
 * keeps three position icons in step. SwitchScenery picks the marker array, shows or hides the
 * icons, then reapplies the stored height through SetPosition, which calls one of three setters.
 */
using UnityEngine;

public class CinemaPosManager : MonoBehaviour {
    
    public enum EScenery {
        ECINEMA,
        EHOME,
        EPOOL,
        EMORGUE
    }

    public enum ESceneryPos {
        LOW,
        MEDIUM,
        HIGH
    }

    public GameObject menuAndCameras;

    /// <summary>
    /// Each array is read at index 0, 1 and 2 for low, medium and high, so each needs at least
    /// three entries.
    /// </summary>
    public GameObject[] cinemaPositions;
    public GameObject[] theaterPositions;
    public GameObject[] boatPositions;
    public GameObject[] morguePositions;

    public IconActiveState lowIconActiveState;
    public IconActiveState middleIconActiveState;
    public IconActiveState highIconActiveState;

    private EScenery eCurrentScenery;
    private GameObject[] currentSceneryPositions;
    /// <summary>
    /// Starts at MEDIUM and is kept across scenery changes, so a new scenery opens at the last
    /// chosen height.
    /// </summary>
    private ESceneryPos eSceneryPos = ESceneryPos.MEDIUM;

    public void SwitchScenery (EScenery _eScenery) {
        eCurrentScenery = _eScenery;

        // Display all possible position button
        lowIconActiveState.gameObject.active = true;
        middleIconActiveState.gameObject.active = true;
        highIconActiveState.gameObject.active = true;

        switch (eCurrentScenery) {
            case EScenery.ECINEMA:
                currentSceneryPositions = cinemaPositions;
                break;
            case EScenery.EHOME:
                currentSceneryPositions = theaterPositions;
                break;
            case EScenery.EPOOL:
                currentSceneryPositions = boatPositions;
                break;
            case EScenery.EMORGUE:
                currentSceneryPositions = morguePositions;

                // Hide morgue unused button positions
                lowIconActiveState.gameObject.active = false;
                middleIconActiveState.gameObject.active = false;
                highIconActiveState.gameObject.active = false;

                break;
        }

        SetPosition(eSceneryPos);
    }
    
    public void SetPosition(ESceneryPos _eSceneryPos) {
        eSceneryPos = _eSceneryPos;

        switch (eSceneryPos) {
            case ESceneryPos.LOW:
                SetLowPosition();
            break;
            
            case ESceneryPos.MEDIUM:
                SetMiddlePosition();
            break;

            case ESceneryPos.HIGH:
                SetHighPosition();
            break;
        }
    }

    private void SetLowPosition () {
        // Each setter marks one icon active and the other two unactive; for the low position it is
        // the high icon that is marked active.
        highIconActiveState.SetActive();
        middleIconActiveState.SetUnactive();
        lowIconActiveState.SetUnactive();

        // The container is moved opposite to the marker: a marker at (2, 1, -3) puts it at (-2,
        // -1, 3).
        menuAndCameras.transform.localPosition = -currentSceneryPositions[0].transform.localPosition;
    }

    private void SetMiddlePosition () {
        lowIconActiveState.SetUnactive();
        middleIconActiveState.SetActive();
        highIconActiveState.SetUnactive();
        
        menuAndCameras.transform.localPosition = -currentSceneryPositions[1].transform.localPosition;
    }

    private void SetHighPosition () {
        highIconActiveState.SetUnactive();
        middleIconActiveState.SetUnactive();
        lowIconActiveState.SetActive();

        menuAndCameras.transform.localPosition = -currentSceneryPositions[2].transform.localPosition;
    }

    void Start () {
        // Matches the initial MEDIUM value of eSceneryPos.
        SetMiddlePosition();
    }

    void Update() {
        
    }
}
