using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Este script gestiona el scroll de la parte del menú
/// </summary>
public class ScrollRectScrolling : MonoBehaviour {

    public ScrollRect myScrollRect;


    // POSICION ACTUAL DEL TOUCHPAD DEL VIVE
    Vector2 currentTouchpad;

    /// <summary>
    /// Nos indica si en ese momento el usuario está tocando el panel (ViveController) del menú.
    /// De esta forma, se puede deshabilitar el scrollbar y dejar que solo el controlador funcione
    /// </summary>
    bool bIsTouchpadTouching;


    /// <summary>
    /// Nos indica si el usuario puede o no usar el scrollbar.
    /// Entre touch y touch hay que restablecer la posición actual corregida del scrollbar
    /// que había resultado del anterior scroll
    /// </summary>
    bool bCanUseScrollbar;

    bool bIsWindowActive;

    float fStartTouchpadTouchValue;

    float fContentHeight;

    [SerializeField]
    float fScrollSensitivity;

    const float fMinScrollValue = 0.2f;

    const float fOutsideWindowValueAccepted = 0.0f;

    float fDragValueCorrected;

    float fSavedScrollbarValue = 1.0f;

    // Use this for initialization
    void Start()
    {
        fSavedScrollbarValue = 1.0f;
        fContentHeight = myScrollRect.content.sizeDelta.y;
    }

    // Update is called once per frame
    void Update()
    {
        fContentHeight = myScrollRect.content.sizeDelta.y;

        // PROBAR ESTO SI SE QUIERE SCROLL PARA GAMEPAD CLASICO
        float axis = Input.GetAxis("ScrollingAnaloglAxis") * 10.0f +
                     Input.GetAxis("ScrollingMouseWheel") * 100.0f +
                     Input.GetAxis("ScrollingButtons") * 10.0f;

        // MANDOS OCULUS
        if (VR_System_Type.eStaticSystemType == VR_System_Type.ESystemType.OCULUS)
        {
            if (OVRInput.Get(OVRInput.Button.DpadUp, OVRInput.Controller.Remote))
            {
                axis = 10.0f;
            }
            else if (OVRInput.Get(OVRInput.Button.DpadDown, OVRInput.Controller.Remote))
            {
                axis = -10.0f;
            }
        }
        else
        {
            // On other headset systems this script returns here; SteamVR goes on, as the smoothing
            // below applies its touchpad drag (UpdateOnTouch).
            if (VR_System_Type.eStaticSystemType != VR_System_Type.ESystemType.NONE && VR_System_Type.eStaticSystemType != VR_System_Type.ESystemType.STEAM_VR)
                return;
        }

        
        // Anything weaker than 9.5 is dropped, so analog sticks and the wheel count only near full
        // deflection; the D-pad's fixed ±10 always passes.
        if (Mathf.Abs(axis) < 9.5f )
        {
            axis = 0;
        }

        if (bIsWindowActive && Mathf.Abs(axis) > fMinScrollValue)
        {
            GamePadScrollingUpdate(axis);
        }

        // SE COGE EL VALOR EN BRUTO Y SE LE SUMA EL VALOR DEL DRAG AL VALOR DE REFERENCIA
        float fCorrectedTotalDragValue = Mathf.Clamp(fSavedScrollbarValue + fDragValueCorrected, -fOutsideWindowValueAccepted, 1.0f + fOutsideWindowValueAccepted);

        // Within 0.01 of the target the list counts as settled and the scrollbar may be handed
        // back to the user.
        if (Mathf.Abs(myScrollRect.verticalNormalizedPosition - fCorrectedTotalDragValue) < 0.01f)
        {
            if (!bIsTouchpadTouching)
                bCanUseScrollbar = true;
        }
        else
        {
            bCanUseScrollbar = false;
            // Eases a fraction Time.deltaTime * 3 of the remaining gap each frame, e.g. about 5%
            // at 60 fps, so the list glides toward the target.
            myScrollRect.verticalNormalizedPosition = Mathf.Lerp(myScrollRect.verticalNormalizedPosition, fCorrectedTotalDragValue, Time.deltaTime * 3.0f);
        }



        // While the touchpad is held, the scrollbar's interactable state is left as it is.
        if (!bIsTouchpadTouching)
        {
            myScrollRect.verticalScrollbar.interactable = bCanUseScrollbar;
        }
    }


    public void StoppedTouching()
    {
        bIsTouchpadTouching = false;
    }

    /// <summary>
    /// Jumps straight to fPosition and drops any pending drag, so Update does not ease back toward
    /// an old target.
    /// </summary>
    public void SetScrollRectPosition(float fPosition)
    {
        fSavedScrollbarValue = fPosition;
        fDragValueCorrected = 0;
        myScrollRect.verticalScrollbar.value = fSavedScrollbarValue;
        myScrollRect.verticalNormalizedPosition = fSavedScrollbarValue;
    }


    private void GamePadScrollingUpdate(float fAxisValue)
    {
        float fAuxValue = 0;
        fAxisValue *= fScrollSensitivity;

        // Dividing by content height keeps the pixel step constant: axis 10, sensitivity 5, height
        // 1000 moves the bar by 0.05.
        float fWorkValue = fAxisValue / fContentHeight;
        fAuxValue = myScrollRect.verticalScrollbar.value;
        fAuxValue += fWorkValue;
        fAuxValue = Mathf.Clamp01(fAuxValue);
        myScrollRect.verticalScrollbar.value = fAuxValue;
    }

    //***********************************************************************
    /// <summary>
    /// Gestiona el scroll automatico teniendo en cuenta la variación que genera la posición del panel.
    /// <param name="currentTouchpad">Posición actual del touchpad del Vive Controller, en el eje y</param>
    /// </summary>
    //***********************************************************************
    public void UpdateOnTouch(Vector2 currentTouchpad)
    {
        if (!bIsTouchpadTouching)
        {
            bIsTouchpadTouching = true;

            // On the first touch, the previous drag is folded into the saved value, so each new
            // drag starts from where the last one ended.
            fStartTouchpadTouchValue = currentTouchpad.y;
            fSavedScrollbarValue += fDragValueCorrected;
            fSavedScrollbarValue = Mathf.Clamp(fSavedScrollbarValue, 0, 1.0f);
        }

        // Touchpad y runs from -1 to 1, so halving turns a full swipe into 1; times 900 over the
        // content height gives a normalized offset, e.g. a full swipe on 1800 units of content
        // moves 0.5.
        fDragValueCorrected = currentTouchpad.y - fStartTouchpadTouchValue;
        fDragValueCorrected /= 2.0f; // la vuelta es de dos, ya que el touchpad te devuelve valores de -1 a 1
        fDragValueCorrected /= fContentHeight;
        float fPanelUnitUsed = 900.0f;
        fDragValueCorrected *= fPanelUnitUsed;
    }


    public void ScrollBarChangeValue()
    {
        // Changes made while the code is easing the list are ignored, so the script's own writes
        // do not overwrite the saved target.
        if(bCanUseScrollbar)
        {
            fSavedScrollbarValue = myScrollRect.verticalScrollbar.value;
            fDragValueCorrected = 0;
        }    
    }


    //***********************************************************************
    /// <summary>
    /// Para cuando se desenfoca el controller del menú de la ventana
    /// </summary>
    //***********************************************************************
    public void OnViveControllerPointerExit()
    {
        bIsTouchpadTouching = false;
    }

    public void SetWindowActiveForScroll(bool _bIsWindowActive)
    {
        bIsWindowActive = _bIsWindowActive;
    }
}
