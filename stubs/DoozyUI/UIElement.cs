// Stand-in for DoozyUI's UIElement: a panel known by category and name that shows and hides with
// an animation time of game time, firing its in/out events in order. A hidden element keeps its
// GameObject active and its scripts listening; it is only not drawn (isVisible false).
using System;
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementCategory = "";
        public string elementName = "";
        /// <summary>Hidden from the start, as "hide at start" in the inspector.</summary>
        public bool startHidden;
        public float inAnimationsDuration = 0.5f;
        public float outAnimationsDuration = 0.5f;
        public string inAnimationsSoundAtStart = "";

        public UnityEvent OnInAnimationsStart = new UnityEvent();
        public UnityEvent OnInAnimationsFinish = new UnityEvent();
        public UnityEvent OnOutAnimationsStart = new UnityEvent();
        public UnityEvent OnOutAnimationsFinish = new UnityEvent();

        bool? visible;
        Vector3? customStart;
        UnityEvent pendingFinish;
        float pendingTime;

        public bool isVisible => visible ?? !startHidden;

        /// <summary>Where the element is placed (anchored position) when it next shows.</summary>
        public Vector3 customStartAnchoredPosition
        {
            get => customStart ?? (Vector3)((RectTransform)transform).anchoredPosition;
            set => customStart = value;
        }

        public void Show() => Show(false);
        public void Show(bool instantAction)
        {
            if (isVisible) return;
            visible = true;
            if (customStart.HasValue && transform is RectTransform rt) rt.anchoredPosition = customStart.Value;
            if (!string.IsNullOrEmpty(inAnimationsSoundAtStart)) UIManager.PlaySound(inAnimationsSoundAtStart);
            Animate(OnInAnimationsStart, OnInAnimationsFinish, instantAction ? 0f : inAnimationsDuration);
        }

        public void Hide() => Hide(false);
        public void Hide(bool instantAction)
        {
            if (!isVisible) return;
            visible = false;
            Animate(OnOutAnimationsStart, OnOutAnimationsFinish, instantAction ? 0f : outAnimationsDuration);
        }

        // A new animation replaces one still running, whose finish event then never fires.
        void Animate(UnityEvent start, UnityEvent finish, float duration)
        {
            if (pendingFinish != null) { EngineLoop.Tick -= Step; pendingFinish = null; }
            start.Invoke();
            if (duration <= 0f) { finish.Invoke(); return; }
            pendingFinish = finish;
            pendingTime = duration;
            EngineLoop.Tick += Step;
        }

        void Step(float deltaTime, float unscaledDeltaTime)
        {
            if (this == null) { EngineLoop.Tick -= Step; return; }
            pendingTime -= deltaTime;
            if (pendingTime > 0f) return;
            EngineLoop.Tick -= Step;
            UnityEvent finish = pendingFinish;
            pendingFinish = null;
            try { finish.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
