// Stand-in for UnityEngine.UI's graphics: Graphic (colour, rect transform, the canvas alpha that
// CrossFadeAlpha fades over time), MaskableGraphic, Image (a sprite) and RawImage (a texture).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        float canvasAlpha = 1f, fadeFrom, fadeTo, fadeTime, fadeDuration;
        bool fadeUnscaled, fading;

        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>Fades the alpha the canvas draws this graphic with (apart from its colour).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasAlpha; fadeTo = alpha; fadeTime = 0f; fadeDuration = duration; fadeUnscaled = ignoreTimeScale;
            if (duration <= 0f) { canvasAlpha = alpha; Fade(false); return; }
            Fade(true);
        }

        void Fade(bool on)
        {
            if (on == fading) return;
            fading = on;
            if (on) EngineLoop.Tick += FadeStep; else EngineLoop.Tick -= FadeStep;
        }

        void FadeStep(float dt, float unscaledDt)
        {
            fadeTime += fadeUnscaled ? unscaledDt : dt;
            canvasAlpha = Mathf.Lerp(fadeFrom, fadeTo, fadeTime / fadeDuration);
            if (this == null || fadeTime >= fadeDuration) Fade(false);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }
}
