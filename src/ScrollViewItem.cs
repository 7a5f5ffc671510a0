using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script que gestiona un elemento de la lista
/// </summary>
public class ScrollViewItem : MonoBehaviour
{
    public Collider itemCollider;
    public Collider favCollider;
    public int iMaxPosYToDisableCollider;
    public int iMinPosYToDisableCollider;
    public float iYPosAtParent;

    public Sprite favOn;
    public Sprite favOff;

    //dato para el boton de borrar
    public MenuFileDirPC fileDirPC;

    public enum EItemType
    {
        EMOVIE,
        EDIRECTORY,
        ESUBTITLE
    };

    public EItemType eItemType;

    public Image tItemImage;

    public Text tItemText;

    public Image tItemFavouriteText;

    public Image tItemSRTIcon;

    public Image tDirQuadImage;

    public string strObjectPath;

    Transform ViewportParent;

    void Start()
    {
        // Assumes the item sits two levels below the viewport, as in content under viewport.
        ViewportParent = transform.parent.parent;
    }

    //***********************************************************************
    /// <summary>
    /// Cambia la imagen del icono sobre el ratio de favorito segun el estado de la variable
    /// </summary>
    //***********************************************************************
    public void SetIsFavourite(bool bIsFav)
    {
        tItemFavouriteText.sprite = (bIsFav == false ? favOff : favOn);
    }

    //***********************************************************************
    /// <summary>
    /// Devuelve la ruta completa del objeto en el panel
    /// </summary>
    //***********************************************************************
    public string GetObjectPath()
    {
        return strObjectPath;
    }

    int iUpdatesFromEnable;
    void OnEnable()
    {
        iUpdatesFromEnable = 0;
    }


    void Update()
    {

        // Uses the older active property, which reads only this object's own flag, not its
        // parents'.
        if (!ViewportParent.gameObject.active)
            return;

        iUpdatesFromEnable++;

        // SI ES NAN DEJAMOS DE HACERLE UPDATE, ES LA AGONIA HASTA QUE SE DESACTIVE…
        if (float.IsNaN(transform.position.y))
            return;

        // SI ESTA FUERA DEL RANGO PARA QUE SE VEA EN EL VIEWPORT, DESACTIVAMOS LOS COLLIDERS
        iYPosAtParent = ViewportParent.InverseTransformPoint(transform.position).y;

        // Items above the maximum or below the minimum lose both colliders, so hidden rows cannot
        // be hit through the mask.
        if (iYPosAtParent > iMaxPosYToDisableCollider)
        {
            // Each enabled flag is written only when it changes, to avoid redundant collider
            // toggling every frame.
            if (itemCollider.enabled)
                itemCollider.enabled = false;


            if (favCollider.enabled)
                favCollider.enabled = false;
        }
        else if (iYPosAtParent < iMinPosYToDisableCollider)
        {
            if (itemCollider.enabled)
                itemCollider.enabled = false;


            if (favCollider.enabled)
                favCollider.enabled = false;
        }
        else
        {
            if (!itemCollider.enabled)
                itemCollider.enabled = true;


            if (!favCollider.enabled)
                favCollider.enabled = true;
        }
    }
}
