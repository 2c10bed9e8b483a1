using UnityEngine;
using TMPro;
using DG.Tweening;
using Lean.Localization;

public class Translator1_1 : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so DiaglogueTrigger and Triggert1_1 can only use it after this Start has run.
    /// </summary>
    public static Translator1_1 _trans1_1;
    public TextMeshPro diaglogue;
    internal LeanLocalizedTextMeshPro translator;
    public GameObject Maincamera;
    public Transform[] targetDialoguePosition;



    // Start is called before the first frame update
    void Start()
    {
        _trans1_1 = this;
        // The dialogue text needs a LeanLocalizedTextMeshPro component.
        translator = diaglogue.GetComponent<LeanLocalizedTextMeshPro>();        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
