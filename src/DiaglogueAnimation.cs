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
    int orderIndex = 0;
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

        
        Color32 c = m_TextComponent.color;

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
                currentCharacter = orderIndex = 0;
            }

            // orderIndex steps through the shuffled order and wraps back to 0 after the last index.
            if (orderIndex < numbers.Length-1)
            {
                orderIndex = orderIndex + 1;
            }
            else
            {
                orderIndex = 0;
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
            currentCharacter = numbers[orderIndex];

            yield return new WaitForSeconds(0.04f);
        }
    }

    /// <summary>
    /// Returns 0..count-1 in random order by retrying repeats; an input of 0 gives an empty
    /// array.
    /// </summary>
    int[] SpawnUnduplicatedNumbers(int count)
    {
        List<int> order = new List<int> { };
        for (int i = 0; i < count; i++)
        {
            int val = Random.Range(0, count);

            if (order.Contains(val))
            {
                i--;
                continue;
            }

            order.Add(val);
        }

        return order.ToArray();
    }
}
