/*
 * Lets the user resize a screen with the VR pointer. A scale icon grows as the controller points
 * near it. Entering the scaling state makes each frame rescale the screen from where the icon sits
 * relative to the controller, and releasing a confirm key or button returns to idle. The grab
 * state reparents the screen under the controller until release, while the rotating and tilting
 * states do nothing per frame. Transitions go through SetDragState, which undoes the old state's
 * texture or parent change before the new state applies.
 */
using UnityEngine;

public class VoidScreenConfigurationManager : MonoBehaviour {

    public enum EVoidScreenChangeState
    {
        ESTATE_ROTATING,
        ESTATE_SCALING,
        ESTATE_TILTING,
        ESTATE_GRAB,
        ESTATE_NONE
    };
    private EVoidScreenChangeState eCurrentVoidScreenState;

    private Vector3 vScreenOriginalScale;

    [System.Serializable]
    private struct ScreenIconTextures
    {
        public Texture activeTexture;
        public Texture inactiveTexture;
    }

    private Vector3 vResizeStartPos;
    private Vector3 vScaleIconOriginalScale;
    private const float fMinDistanceToIconToScale = 8f;
    private const float fMinIconScaleFactor = 0.4f;

    private Transform originalScreenparent = null;

    // Use this for initialization
    void Awake () {

        // Saved so that releasing a grab can restore the parent and scaling can be measured
        // against the starting size.
        originalScreenparent = this.transform.parent;
        vScreenOriginalScale = this.transform.localScale;


        vScaleIconOriginalScale = scaleScreenIcon.localScale;
        // The icon starts at its minimum size, 0.4 of its authored scale; CountIconDistance
        // enlarges it as the pointer approaches.
        scaleScreenIcon.localScale = scaleScreenIcon.localScale * fMinIconScaleFactor;

        scaleScreenIconMaterial = scaleScreenIcon.GetComponent<MeshRenderer>().material;
        scaleScreenIconMaterial.mainTexture = scaleScreenIconTextures.inactiveTexture;

        SetCurrentVoidScreenState(EVoidScreenChangeState.ESTATE_NONE);
    }
	
	// Update is called once per frame
	void Update () {

        CountIconDistance();

        if ( eCurrentVoidScreenState == EVoidScreenChangeState.ESTATE_NONE )
        {
            return;
        }

        // Any of these releases ends the current state through SetDragState, so its texture or
        // parent change is undone.
        if ( Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.KeypadEnter)  || Input.GetMouseButtonUp(0) || OVRInput.GetUp(OVRInput.Button.One, OVRInput.Controller.Remote ))
        {
            SetDragState(EVoidScreenChangeState.ESTATE_NONE);
            return;
        }

        switch ( eCurrentVoidScreenState )
        {
            case EVoidScreenChangeState.ESTATE_ROTATING:
                break;
            case EVoidScreenChangeState.ESTATE_SCALING:
                ScaleScreen();
                break;
            case EVoidScreenChangeState.ESTATE_TILTING:
                break;
            case EVoidScreenChangeState.ESTATE_GRAB:
                break;
            default:
                Debug.LogError(eCurrentVoidScreenState.ToString() + " is not yet implemented!");
                break;
        }
    }
    private void CountIconDistance()
    {
        // Distance is measured in the controller's local XY plane, i.e. how far the icon lies off
        // the pointing axis, ignoring depth.
        Transform vrController = raycastEyeController.cameraRigController.vrController.transform;
        Vector3 v3Difference = vrController.InverseTransformPoint(scaleScreenIcon.position);
        float fDistance = new Vector2(v3Difference.x, v3Difference.y).magnitude;

        float fActualScale;
        {
            
            fActualScale = this.transform.localScale.magnitude / vScreenOriginalScale.magnitude;
        }

        // The trigger test uses the fixed 8 units, but the ramp uses that distance scaled by the
        // screen's current size ratio.
        float fScalingDistance = fMinDistanceToIconToScale * fActualScale;
        if ( fDistance <= fMinDistanceToIconToScale || bScalingIcon == true )
        {
            if ( eCurrentVoidScreenState == EVoidScreenChangeState.ESTATE_NONE)
            {
                // Once set, this stays true in the shown code, so later frames skip the distance
                // test and keep resizing the icon while idle.
                bScalingIcon = true;

                // Linear ramp plus floor, clamped to [0.4, 1]. At ratio 1, distance 2 gives 0.75 +
                // 0.4 = 1.15, clamped to 1; distance 6 gives 0.65; distance 8 gives 0.4. A greater
                // distance gives a negative ramp, which is clamped to 0.4.
                float fScale = (fScalingDistance - fDistance) / fScalingDistance;
                fScale += fMinIconScaleFactor;
                fScale = Mathf.Clamp(fScale, fMinIconScaleFactor, 1f);

                scaleScreenIcon.localScale = vScaleIconOriginalScale * fScale;
            }
            
        }
    }

    private void ScaleScreen()
    {
        Transform vrController = raycastEyeController.cameraRigController.vrController.transform;
        float imgY = vrController.InverseTransformPoint(scaleScreenIcon.position).y;
        float startY = -this.transform.lossyScale.y;

        int sign3 = (int)(Mathf.Sign(imgY));

        float imgX = vrController.InverseTransformPoint(scaleScreenIcon.position).x;
        float startX = this.transform.lossyScale.x;

        int sign4 = (int)(Mathf.Sign(imgX));

        float scaleY = 0;
        float scaleX = 0;

        // With the Oculus object active, the horizontal offset drives scaling; otherwise the
        // vertical offset does, measured against the negated height.
        if (oculusObject.activeInHierarchy)
        {
            scaleY = imgX;
            scaleX = startX;
        }
        else
        {
            scaleY = imgY;
            scaleX = startY;
        }




        // The factor is s/(s + offset). In the Oculus case with width 2, offset 0.5 gives 2/2.5 =
        // 0.8 (shrink) and offset -0.5 gives 2/1.5 ≈ 1.33 (grow). In the other case, with s = -2,
        // offset 0.5 gives 1.33 and -0.5 gives 0.8. The factor is reapplied every frame, so the
        // change compounds.
        scaleY = (scaleX / (scaleX + scaleY));

        Vector3 vScale = (this.transform.localScale * scaleY);


        float fMagnitude = vScale.magnitude / vScreenOriginalScale.magnitude;

        // Frames that would leave the size outside 0.2 to 1.8 times the original are skipped, so
        // the screen stops at those limits.
        if (fMagnitude < 0.2f || fMagnitude > 1.8f)
            return;

        this.transform.localScale = vScale;
    }

    public void SetCurrentVoidScreenState(EVoidScreenChangeState _eCurrentVoidScreenState)
    {
        eCurrentVoidScreenState = _eCurrentVoidScreenState;

        if ( eCurrentVoidScreenState == EVoidScreenChangeState.ESTATE_NONE )
        {
            return;
        }

        switch (eCurrentVoidScreenState)
        {
            case EVoidScreenChangeState.ESTATE_ROTATING:
                break;
            case EVoidScreenChangeState.ESTATE_SCALING:
                scaleScreenIconMaterial.mainTexture = scaleScreenIconTextures.activeTexture;
                vResizeStartPos = raycastEyeController.cameraRigController.vrController.transform.position;
                break;
            case EVoidScreenChangeState.ESTATE_TILTING:
                break;
            case EVoidScreenChangeState.ESTATE_GRAB:
                // Reparenting makes the screen follow the controller until SetDragState restores
                // originalScreenparent.
                this.transform.parent = raycastEyeController.cameraRigController.vrController.transform;
                break;
            default:
                Debug.LogError(eCurrentVoidScreenState.ToString() + " is not yet implemented!");
                break;
        }
    }

    public void SetDragState(EVoidScreenChangeState _eCurrentState)
    {
        // Undoes only the effects of the state being left; calling SetCurrentVoidScreenState
        // directly would leave the grab parent or the active texture in place.
        if (eCurrentVoidScreenState != EVoidScreenChangeState.ESTATE_NONE)
        {
            switch (eCurrentVoidScreenState)
            {
                case EVoidScreenChangeState.ESTATE_ROTATING:
                    break;
                case EVoidScreenChangeState.ESTATE_SCALING:
                    scaleScreenIconMaterial.mainTexture = scaleScreenIconTextures.inactiveTexture;
                    break;
                case EVoidScreenChangeState.ESTATE_TILTING:
                    break;
                case EVoidScreenChangeState.ESTATE_GRAB:
                    this.transform.parent = originalScreenparent;
                    break;
                default:
                    Debug.LogError(eCurrentVoidScreenState.ToString() + " is not yet implemented!");
                    break;
            }
        }

        SetCurrentVoidScreenState(_eCurrentState);
    }

	public Transform rotateScreenIcon;
	public Transform scaleScreenIcon;
	public Transform tiltScreenIcon;

	private Material rotateScreenIconMaterial;
	private Material scaleScreenIconMaterial;
	private Material tiltScreenIconMaterial;

	[SerializeField]
	private ScreenIconTextures rotateScreenIconTextures;
	[SerializeField]
	private ScreenIconTextures scaleScreenIconTextures;
	[SerializeField]
	private ScreenIconTextures tiltScreenIconTextures;

	public RaycastEyeController raycastEyeController;

    public GameObject oculusObject;

    private bool bScalingIcon = false;

}
