using UnityEngine;

/// <summary>
/// Shows the chosen scenery's objects and hides the others' objects, moves the seats to that
/// scenery and gives the sphere sceneries their sphere settings.
/// </summary>
public class SceneryManager : MonoBehaviour
{
	public enum ESceneryType
	{
		ESCENERY_CINEMA,
		ESCENERY_VOID,
		ESCENERY_BATMAN,
		ESCENERY_POOL,
		ESCENERY_MORGUE,
		ESCENERY_360,
		ESCENERY_180
	}

	public GameObject[] cinemaObjects = new GameObject[0];
	public GameObject[] voidObjects = new GameObject[0];
	public GameObject[] batmanObjects = new GameObject[0];
	public GameObject[] poolObjects = new GameObject[0];
	public GameObject[] morgueObjects = new GameObject[0];
	public GameObject[] sphere360Objects = new GameObject[0];
	public GameObject[] sphere180Objects = new GameObject[0];

	public CinemaPosManager cinemaPosManager;
	public SphereConfigurationManager sphereConfigurationManager;

	ESceneryType eCurrentScenery = ESceneryType.ESCENERY_CINEMA;
	/// <summary>
	/// The scenery to go back to when the 360 or 180 sphere is left.
	/// </summary>
	ESceneryType eLastNoSphereScenery = ESceneryType.ESCENERY_CINEMA;

	void Awake()
	{
		// CinemaPosManager.Start needs the scenery's seat positions set before it.
		ShowScenery(eCurrentScenery);
	}

	public ESceneryType GetCurrentScenery()
	{
		return eCurrentScenery;
	}

	public void ShowLastNoSphereSceney()
	{
		ShowScenery(eLastNoSphereScenery);
	}

	public void ShowScenery(ESceneryType eSceneryType)
	{
		eCurrentScenery = eSceneryType;

		// All are hidden first, so an object shared with the chosen scenery ends up shown.
		foreach (ESceneryType eType in System.Enum.GetValues(typeof(ESceneryType)))
		{
			if (eType != eSceneryType)
			{
				SetObjectsActive(GetSceneryObjects(eType), false);
			}
		}
		SetObjectsActive(GetSceneryObjects(eSceneryType), true);

		// The void scenery has no seats of its own: the seats stay where they were.
		switch (eSceneryType)
		{
			case ESceneryType.ESCENERY_CINEMA:	cinemaPosManager.SwitchScenery(CinemaPosManager.EScenery.ECINEMA); break;
			case ESceneryType.ESCENERY_BATMAN:	cinemaPosManager.SwitchScenery(CinemaPosManager.EScenery.EHOME); break;
			case ESceneryType.ESCENERY_POOL:	cinemaPosManager.SwitchScenery(CinemaPosManager.EScenery.EPOOL); break;
			case ESceneryType.ESCENERY_MORGUE:	cinemaPosManager.SwitchScenery(CinemaPosManager.EScenery.EMORGUE); break;
		}

		if (eSceneryType == ESceneryType.ESCENERY_360)
		{
			sphereConfigurationManager.SetCurrentSphereType(SphereConfigurationManager.ESphereType.ESPHERETYPE_360);
		}
		else if (eSceneryType == ESceneryType.ESCENERY_180)
		{
			sphereConfigurationManager.SetCurrentSphereType(SphereConfigurationManager.ESphereType.ESPHERETYPE_180);
		}
		else
		{
			eLastNoSphereScenery = eSceneryType;
			sphereConfigurationManager.SetCurrentSphereType(SphereConfigurationManager.ESphereType.ESPHERETYPE_NONE);
		}
	}

	GameObject[] GetSceneryObjects(ESceneryType eSceneryType)
	{
		switch (eSceneryType)
		{
			case ESceneryType.ESCENERY_CINEMA:	return cinemaObjects;
			case ESceneryType.ESCENERY_VOID:	return voidObjects;
			case ESceneryType.ESCENERY_BATMAN:	return batmanObjects;
			case ESceneryType.ESCENERY_POOL:	return poolObjects;
			case ESceneryType.ESCENERY_MORGUE:	return morgueObjects;
			case ESceneryType.ESCENERY_360:		return sphere360Objects;
			default:							return sphere180Objects;
		}
	}

	void SetObjectsActive(GameObject[] objects, bool bActive)
	{
		foreach (GameObject go in objects)
		{
			go.SetActive(bActive);
		}
	}
}
