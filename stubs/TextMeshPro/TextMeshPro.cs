// Stand-in for TextMeshPro: text and colour, and a textInfo that is kept up to date when the text
// changes (one character per char, four vertices each, all in mesh 0). Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TMP_VertexDataUpdateFlags { Colors32 = 16 }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int vertexIndex, materialReferenceIndex;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = { new TMP_MeshInfo { colors32 = new Color32[0] } };
    }

    public class TMP_Text : MonoBehaviour
    {
        string _text = "";
        public Color color = new Color(1, 1, 1);
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        public string text
        {
            get => _text;
            set { _text = value ?? ""; ForceMeshUpdate(); }
        }

        public void ForceMeshUpdate()
        {
            textInfo.characterCount = _text.Length;
            textInfo.characterInfo = new TMP_CharacterInfo[_text.Length];
            textInfo.meshInfo[0].colors32 = new Color32[_text.Length * 4];
            for (int i = 0; i < _text.Length; i++)
            {
                textInfo.characterInfo[i] = new TMP_CharacterInfo { isVisible = !char.IsWhiteSpace(_text[i]), vertexIndex = i * 4 };
                for (int v = 0; v < 4; v++) textInfo.meshInfo[0].colors32[i * 4 + v] = color;
            }
        }

        public void UpdateVertexData(TMP_VertexDataUpdateFlags flags) { }
    }

    public class TextMeshPro : TMP_Text { }
}
