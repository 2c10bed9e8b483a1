using UnityEngine;

public class ChooseLanguage : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Every time this starts it resets the language to English, overriding any earlier choice.
        Lean.Localization.LeanLocalization.CurrentLanguage = "English";
        
    }
}
