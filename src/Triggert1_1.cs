/*
 * Runs the opening tutorial script. After four seconds it shows dialogue entry "1" and enables
 * player interaction, five seconds later it shows entry "2", and three seconds after that it turns
 * on the bottle and arrow lights.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TMPro;
using Lean.Localization;

public class Triggert1_1 : MonoBehaviour
{
    public GameObject Maincamera;
    public GameObject Dialogue;
    public GameObject playerBottleLight;
    public GameObject arrowLight;

    public Transform[] cameraTransforms;

    private GameObject player;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("SinglePlayer");
        StartCoroutine(DisplaySentences());
    }

    IEnumerator DisplaySentences()
    {
        yield return new WaitForSeconds(4f);
        // By the end of the four-second wait, Translator1_1.Start has set its static instance.
        Translator1_1._trans1_1.translator.TranslationName = "1";
        player.GetComponent<PlayerControlSingle>().isInteractivity = true;

        yield return new WaitForSeconds(5f);
        Translator1_1._trans1_1.translator.TranslationName = "2";

        yield return new WaitForSeconds(3f);
        playerBottleLight.SetActive(true);
        arrowLight.SetActive(true);
    }
}
