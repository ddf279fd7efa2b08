/*
 * Controls two DoozyUI overlays. The instance methods show and hide the UIElement on this
 * GameObject. The static methods reach the BlackVeil and QueryBlocker elements in the
 * UserInterfaces category through UINavigation, so callers need no reference to this component.
 */
using System.Collections.Generic;
using DoozyUI;
using UnityEngine;

namespace QuadeRex {

    public class VeilManager : MonoBehaviour {
        /// <summary>
        /// Stays null if the GameObject has no UIElement, and ShowVeil and HideVeil need it.
        /// </summary>
        UIElement veil;

        void Awake() {
            veil = GetComponent< UIElement >();
            if (veil != null)
                Debug.Log("VEIL: Got UIElement reference");
            else
                Debug.Log("VEIL: UIElement == NULL");

        }

        public void ShowVeil() {
            Debug.Log("$$$ SHOW VEIL");
            veil.Show(false);
        }

        public void HideVeil() {
            Debug.Log("??? HIDE VEIL");
            veil.Hide(false);
        }


        public static void ShowVeilForced() {
            
            // Only the show list is filled, and UINavigation.Show receives that list directly.
            DoozyUI.NavigationPointerData _npd = new NavigationPointerData();
            _npd.show = new List<NavigationPointer>();
            _npd.show.Add(new NavigationPointer("UserInterfaces", "BlackVeil"));

            UINavigation.Show(_npd.show);
        }

        /// <summary>
        /// Animates out unless instant is true.
        /// </summary>
        public static void HideVeilForced(bool instant = false) {
            NavigationPointerData _npd = new NavigationPointerData();
			_npd.hide = new List<NavigationPointer>();
			_npd.hide.Add(new NavigationPointer("UserInterfaces", "BlackVeil"));

            UINavigation.Hide(_npd.hide, instant);
            
        }

        public static void ShowQueryBlocker() {
            
            DoozyUI.NavigationPointerData _npd = new NavigationPointerData();
            _npd.show = new List<NavigationPointer>();
            _npd.show.Add(new NavigationPointer("UserInterfaces", "QueryBlocker"));

            UINavigation.Show(_npd.show);
        }

        public static void HideQueryBlocker() {

            NavigationPointerData _npd = new NavigationPointerData();
			_npd.hide = new List<NavigationPointer>();
			_npd.hide.Add(new NavigationPointer("UserInterfaces", "QueryBlocker"));

            // Always hidden instantly, unlike the veil.
            UINavigation.Hide(_npd.hide, true);
        }

    }

}
