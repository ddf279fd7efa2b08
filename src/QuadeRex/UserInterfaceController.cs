/*
 * Persistent singleton that builds the shared interface at startup. Awake runs the base singleton
 * setup, marks itself to survive scene loads and then instantiates each assigned prefab as a
 * child. The order is HUD, veil, how to play, settings, more games, welcome, confirm, social login
 * and profile. Unassigned references are skipped, and because the screens are children they
 * persist along with this object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuadeRex
{
    /// <summary>
    /// This singleton holds the references to all the system-level canvasses.
    /// </summary>
    public class UserInterfaceController : GenericSingleton<UserInterfaceController>
    {
        #region singleton stuffs

        [SerializeField]
        private GameObject HUDRef;

        [SerializeField]
        private GameObject VeilManagerRef;

        [SerializeField]
        private GameObject HowToPlayUIRef;

        [SerializeField]
        private GameObject SettingsUIRef;

        [SerializeField]
        private GameObject MoreGamesUIRef;

        [SerializeField]
        private GameObject WelcomeUIRef;

        [SerializeField]
        private GameObject ConfirmUIRef;

        [SerializeField]
        private GameObject SocialLoginUIRef;

        [SerializeField]
        private GameObject ProfileUIRef;

        /// <summary>
        /// Cached once in Awake and used as the parent for every instantiated screen.
        /// </summary>
        private Transform myTransform;

        public override void Awake()
        {
            base.Awake();
            // Passing the component marks its whole GameObject, which Unity only honors for a root
            // object.
            DontDestroyOnLoad(this);

            myTransform = transform;

            // Initialize HUD
            if (HUDRef)
            {
                // The false argument keeps the prefab's local position, rotation and scale
                // relative to this parent, and the instantiation order sets the sibling order.
                var hud = Instantiate(HUDRef, myTransform, false) as GameObject;
                // Renaming drops the (Clone) suffix Unity adds, so the instance carries the
                // prefab's exact name.
                hud.name = HUDRef.name;
            }

            // Initialize Veil Manager
            if (VeilManagerRef)
            {
                var veilManager = Instantiate(VeilManagerRef, myTransform, false) as GameObject;
                veilManager.name = VeilManagerRef.name;
            }

            // Initialize How to Play
            if (HowToPlayUIRef)
            {
                var howToPlayUI = Instantiate(HowToPlayUIRef, myTransform, false) as GameObject;
                howToPlayUI.name = HowToPlayUIRef.name;
            }

            // Initialize Settings Menu
            if (SettingsUIRef)
            {
                var settingsKey = Instantiate(SettingsUIRef, myTransform, false) as GameObject;
                settingsKey.name = SettingsUIRef.name;
            }

            // Initialize More Games Menu
            if (MoreGamesUIRef)
            {
                var moreGamesUI = Instantiate(MoreGamesUIRef, myTransform, false) as GameObject;
                moreGamesUI.name = MoreGamesUIRef.name;
            }


            // Welcome, confirm, social login and profile follow the same check, instantiate and
            // rename steps.
            if (WelcomeUIRef)
            {
                var welcomeUI = Instantiate(WelcomeUIRef, myTransform, false) as GameObject;
                welcomeUI.name = WelcomeUIRef.name;
            }
            if (ConfirmUIRef)
            {
                var confirmUI = Instantiate(ConfirmUIRef, myTransform, false) as GameObject;
                confirmUI.name = ConfirmUIRef.name;
            }
            if (SocialLoginUIRef)
            {
                var LoginUI = Instantiate(SocialLoginUIRef, myTransform, false) as GameObject;
                LoginUI.name = SocialLoginUIRef.name;
            }

            if (ProfileUIRef)
            {
                var ProfileUI = Instantiate(ProfileUIRef, myTransform, false) as GameObject;
                ProfileUI.name = ProfileUIRef.name;
            }

        }
        #endregion

    }

}
