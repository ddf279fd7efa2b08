// Stand-in for TextMesh Pro (TMPro): text components holding their text, colour (Graphic's),
// font material, visible-character count and text info; characterCount counts the text without
// its rich-text tags, an inline <sprite> counting as one character.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        static readonly Regex Tags = new Regex(@"<(/?(b|i|u|s|color|size|alpha|font|material|mark|sup|sub|link|align|cspace|indent|line-height|margin|mspace|noparse|nobr|pos|rotate|smallcaps|space|style|voffset|width|lowercase|uppercase|allcaps|gradient)(=[^<>]*)?|#[0-9a-fA-F]{3,8}|/?sprite[^<>]*)>");

        [SerializeField] string m_text = "";
        [SerializeField] int m_maxVisibleCharacters = 99999;
        [SerializeField] Material m_fontMaterial;
        TMP_TextInfo info;

        public string text { get => m_text; set { m_text = value ?? ""; info = null; } }
        public void SetText(string sourceText) => text = sourceText;
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
        public Material fontMaterial { get => m_fontMaterial; set => m_fontMaterial = value; }

        public TMP_TextInfo textInfo => info ??= Layout();

        /// <summary>Lays the text out now, refreshing textInfo.</summary>
        public void ForceMeshUpdate() => info = Layout();

        TMP_TextInfo Layout() => new TMP_TextInfo
        {
            characterCount = Tags.Replace(m_text, m => m.Value.StartsWith("<sprite") ? "\u25A1" : "").Length
        };
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
