/*
 * Hides the first side-by-side camera's object two seconds after start, through a coroutine that
 * calls ShowMenu. ShowScenery and ShowMenu switch that same object on and off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuSceneryManager : MonoBehaviour
{
    public GameObject menuObject;
    public GameObject sceneryObject;

    public Camera cameraSBS1;
    public Camera cameraSBS2;
    public Camera cameraSBS3;
    public Camera cameraNormal;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(ShowKurwa());
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowScenery()
    {
        cameraSBS1.gameObject.active = true;
    }

    IEnumerator ShowKurwa()
    {
        yield return new WaitForSeconds(2.0f);
        ShowMenu();
    }

    public void ShowMenu()
    {
        cameraSBS1.gameObject.active = false;
    }
}
