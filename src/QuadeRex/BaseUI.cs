/*
 * Base for panels driven by a DoozyUI UIElement on the same GameObject. Awake caches that element,
 * so subclasses that override Awake call base.Awake first to have myUIElement set before use. Show
 * can be delayed, while Hide acts at once.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using QuadeRex;

namespace QuadeRex
{
    public class BaseUI : MonoBehaviour
    {

        protected Transform myTransform;
        protected UIElement myUIElement;


        #region MonoBehaviours
        protected virtual void Awake()
        {
            myTransform = transform;
            myUIElement = GetComponent<UIElement>();
        }
        #endregion

        public void Show(float delay)
        {
            // Invoke finds the method by name, so renaming ShowElement silently breaks delayed
            // showing.
            Invoke("ShowElement", delay);
        }


        protected void ShowElement()
        {
            myUIElement.Show();
        }

        public void Hide()
        {
            myUIElement.Hide();
        }
    }

}
