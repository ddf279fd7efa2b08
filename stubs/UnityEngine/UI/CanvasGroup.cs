// Stand-in for UnityEngine.CanvasGroup: the alpha a UI group is drawn with (DOFade tweens it).
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }
}
