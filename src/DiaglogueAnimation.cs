using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using Random = UnityEngine.Random;
using System;

/// <summary>
/// Loops over characters in shuffled order, fading each one's alpha while the text slowly pulses in
/// scale.
/// </summary>
public class DiaglogueAnimation : MonoBehaviour
{
    private TMP_Text m_TextComponent;
    private float alpha;
    int a = 0;
    // Start is called before the first frame update
    void Start()
    {
        m_TextComponent = this.GetComponent<TMP_Text>();
        // Scales to 1.05 over 5 seconds and back, without end.
        GetComponent<TextMeshPro>().transform.DOScale(1.05f, 5).SetLoops(-1, LoopType.Yoyo);
        StartCoroutine(AnimateTextSizeAndAlpha());
    }

    IEnumerator AnimateTextSizeAndAlpha()
    {
        m_TextComponent.ForceMeshUpdate();
        var textInfo = m_TextComponent.textInfo;
        int currentCharacter = 0;
        Color32[] newVertexColors;

        
        var c0 = m_TextComponent.color;
        Color32 c = c0;

        var numbers = SpawnUnduplicatedNumbers(textInfo.characterCount);

        // Runs for the life of this object, one character every 0.04 seconds.
        while (true)
        {
            int characterCount = textInfo.characterCount;

            // The order is rebuilt when the character count changes, e.g. after the localized text
            // is swapped, and the walk starts again at its beginning.
            if(numbers.Length != textInfo.characterCount)
            {
                numbers = SpawnUnduplicatedNumbers(textInfo.characterCount);
                currentCharacter = a = 0;
            }

            // a steps through the shuffled order and wraps back to 0 after the last index.
            if (a < numbers.Length-1)
            {
                a = a + 1;
            }
            else
            {
                a = 0;
            } 

            // Empty text is polled again instead of indexing characterInfo.
            if (characterCount == 0)
            {
                yield return new WaitForSeconds(0.001f);
                continue;
            }

            int meshIndex = textInfo.characterInfo[currentCharacter].materialReferenceIndex;
            newVertexColors = textInfo.meshInfo[meshIndex].colors32;

            int vertexIndex = textInfo.characterInfo[currentCharacter].vertexIndex;
            TMP_CharacterInfo charInfo = textInfo.characterInfo[currentCharacter];
            if (textInfo.characterInfo[currentCharacter].isVisible)
            {
                // Alpha stays between 100 and 200 as alpha advances by 0.02 per visible character.
                c = new Color32(255, 255, 255, (byte)(150 + 50 * Mathf.Cos(alpha)));

                // Each visible character has four vertices, so all four get the same colour.
                newVertexColors[vertexIndex] = c;
                newVertexColors[vertexIndex + 1] = c;
                newVertexColors[vertexIndex + 2] = c;
                newVertexColors[vertexIndex + 3] = c;

                alpha += 0.02f;

                m_TextComponent.UpdateVertexData(TMP_VertexDataUpdateFlags.Colors32);
            }

            //Random select num in method
            currentCharacter = numbers[a];

            yield return new WaitForSeconds(0.04f);
        }
    }

    /// <summary>
    /// Returns 0..numbers-1 in random order by retrying repeats; an input of 0 gives an empty
    /// array.
    /// </summary>
    int[] SpawnUnduplicatedNumbers(int numbers)
    {
        List<int> a = new List<int> { };
        for (int i = 0; i < numbers; i++)
        {
            int val = Random.Range(0, numbers);

            if (a.Contains(val))
            {
                i--;
                continue;
            }

            a.Add(val);
        }

        return a.ToArray();
    }
}
