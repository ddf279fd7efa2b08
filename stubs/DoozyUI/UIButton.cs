// Stand-in for DoozyUI's UIButton, UIToggle and UIEffect. A UIButton sits over a UnityEngine.UI
// Button on its GameObject: a click of that Button invokes OnClick and then shows and hides the
// UI elements named in its navigation data, as the inspector sets them up.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace DoozyUI
{
    public class UIButton : MonoBehaviour
    {
        public UnityEvent OnClick = new UnityEvent();
        public NavigationPointerData navigationPointerData = new NavigationPointerData();
        [SerializeField] TextMeshProUGUI label;
        Button button;

        public Button Button => button != null ? button : (button = GetComponent<Button>() ?? gameObject.AddComponent<Button>());
        public RectTransform RectTransform => transform as RectTransform;
        /// <summary>The label set in the inspector, else the first text under the button.</summary>
        public TextMeshProUGUI ButtonLabel => label != null ? label : GetComponentInChildren<TextMeshProUGUI>(true);
        public bool Interactable { get => Button.interactable; set => Button.interactable = value; }

        public void EnableButton() => Interactable = true;
        public void DisableButton() => Interactable = false;

        void Awake() => Button.onClick.AddListener(Click);

        void Click()
        {
            OnClick.Invoke();
            UINavigation.Show(navigationPointerData?.show);
            UINavigation.Hide(navigationPointerData?.hide);
        }
    }

    public class UIToggle : MonoBehaviour
    {
        Toggle toggle;

        public Toggle Toggle => toggle != null ? toggle : (toggle = GetComponent<Toggle>() ?? gameObject.AddComponent<Toggle>());
        /// <summary>Shows a state set from code; only a click fires the Toggle's onValueChanged.</summary>
        public bool IsOn { get => Toggle.isOn; set => Toggle.SetIsOnWithoutNotify(value); }
    }

    public class UIEffect : MonoBehaviour
    {
        public ParticleSystem targetParticleSystem;
    }
}
