/*
 * When the SinglePlayer enters, points the shared dialogue at the localization entry named after
 * triggeredPhrase and moves it to triggeredTransfrom at z -5.
 */
using UnityEngine;
using Lean.Localization;

public class DiaglogueTrigger : MonoBehaviour
{
    public int triggeredPhrase;
    public Transform triggeredTransfrom;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("SinglePlayer"))
        {
            // For example, phrase 3 selects the entry "3".
            Translator1_1._trans1_1.translator.TranslationName = string.Format("{0}", triggeredPhrase);
            Translator1_1._trans1_1.translator.transform.position = new Vector3(triggeredTransfrom.position.x, triggeredTransfrom.position.y, -5);
        }
    }
}
