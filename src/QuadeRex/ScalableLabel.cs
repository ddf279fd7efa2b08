/*
 * Sets a TextMeshPro label's text and picks its scale from the text length, using length
 * thresholds paired with scale vectors. The colour is stored and applied the same way.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace QuadeRex
{
public class ScalableLabel : MonoBehaviour
{
    [System.Serializable]
    public class TextScalableSettings
    {
        /// <summary>
        /// Ascending lengths, paired by index with textScaleVector. The first must be 0, because
        /// text shorter than it makes SetValue read index -1.
        /// </summary>
        public int[] symbolLength;

        public Vector3[] textScaleVector;
    }
    

    public bool isTextMeshPro;
    public TextScalableSettings TextSizes;
    private string text;
    private Color color;
    private Vector3 scale;

    private TextMeshPro m_textMeshPro;

    protected TextMeshPro textMeshPro
    {
        get
        {
            if (m_textMeshPro == null)
            {
                // Cached on first use, so later reads skip GetComponent.
                m_textMeshPro = GetComponent<TextMeshPro>();
            }
            return m_textMeshPro;
        }
    }

    public string Text
    {
        get { return text; }
        set
        {
            text = value;
            SetValue();
        }
    }

    public Color Color
    {
        get { return color; }
        set
        {
            color = value;
            SetColor();
        }
    }

    public Vector3 Scale { get { return textMeshPro.transform.localScale; } }

    void Start()
    {
    }

    protected void SetValue()
    {
        // A null text throws here.
        int numOfStringCharacters = text.Length;

        // Applies the scale of the last threshold at or below the length: with thresholds {0, 6,
        // 10} and 8 characters, index 1 is used.
        // Text at least as long as the last threshold takes the last scale.
        for (int i = 0; i <= TextSizes.symbolLength.Length; i++)
        {
            if (i == TextSizes.symbolLength.Length || TextSizes.symbolLength[i] > numOfStringCharacters)
            {
                // With isTextMeshPro false, neither the text nor the scale is applied, though Text
                // still stores the value.
                if (isTextMeshPro)
                {
                    textMeshPro.SetText(text);
                    textMeshPro.rectTransform.localScale = TextSizes.textScaleVector[i - 1];
                }
                break;
            }
        }
    }

    protected void SetColor()
    {
        if (isTextMeshPro)
        {
            textMeshPro.color = color;
        }
    }
}
}
