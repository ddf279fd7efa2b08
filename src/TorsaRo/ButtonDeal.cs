/*
 * Wraps a UI button and its label so that one flag sets both clickability and text colour.
 */
using DoozyUI;
using TMPro;
using UnityEngine;
using QuadeRex;

namespace TorsaRo
{
    public class ButtonDeal : MonoBehaviour
    {
        [SerializeField] protected UIButton _button;
        [SerializeField] protected TextMeshProUGUI _buttontext;
        [SerializeField] protected Color activeColor;
        [SerializeField] protected Color disableColor;

        protected bool isinteractable = false;

        /// <summary>
        /// Setting it pushes the value to the button and swaps the label between activeColor and
        /// disableColor.
        /// </summary>
        public bool isInteractable
        {
            get
            {
                return isinteractable;
            }
            set
            {
                isinteractable = value;
                _button.Interactable = isinteractable;
                _buttontext.color = isinteractable ? activeColor : disableColor;
            }
        }

        public string ButtonText
        {
            get { return _buttontext.text; }
            set { _buttontext.text = value; }
        }

        private void Awake()
        {
            // Copies the button's starting state without touching the label colour, which keeps
            // its inspector value until isInteractable is first set.
            isinteractable = _button.Interactable;
        }

        /// <summary>
        /// Runs when the component is reset in the editor; the label is taken from the first child,
        /// so that child needs a TextMeshProUGUI. The disabled colour is a semi-transparent grey.
        /// </summary>
        private void Reset()
        {
            _button = GetComponent<UIButton>();
            _buttontext = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            activeColor = Color.white;
            disableColor = new Color(0.6117647f, 0.6117647f, 0.6117647f, 0.6117647f);
        }
    }
}
