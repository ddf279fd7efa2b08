using System.Collections.Generic;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QuadeRex
{
    /// <summary>
    /// The HUD's drop-down menu. Its buttons open the system screens that UserInterfaceController
    /// instantiated, through DoozyUI navigation by category and name, with the veil behind them.
    /// </summary>
    public class HUD : MonoBehaviour
    {
        [SerializeField]
        private UIElement DropMenu;

        [SerializeField]
        private GameObject BackToLobby;

        private static HUD instance;

        private void Awake()
        {
            instance = this;
        }

        public static void ShowDropMenu()
        {
            // Back to Lobby leaves a table (ConfirmUI.ConfirmQuit), so it is offered only there.
            instance.BackToLobby.SetActive(SceneManager.GetActiveScene().buildIndex == (int)GameScenes.Gameplay);
            instance.DropMenu.Show(false);
        }

        public void HideDropMenu()
        {
            DropMenu.Hide(false);
        }

        public void ShowSettings()
        {
            ShowScreen(nameof(SettingsUI));
        }

        public void ShowHowToPlay()
        {
            ShowScreen("HowToPlayUI");
        }

        public void ShowMoreGames()
        {
            ShowScreen(nameof(MoreGamesUI));
        }

        public void ShowProfile()
        {
            ShowScreen(nameof(ProfileUI));
        }

        public void ShowBackToLobby()
        {
            ShowScreen(nameof(ConfirmUI));
        }

        private void ShowScreen(string screenName)
        {
            HideDropMenu();

            NavigationPointerData data = new NavigationPointerData();
            data.show = new List<NavigationPointer>();
            data.show.Add(new NavigationPointer("UserInterfaces", screenName));

            UINavigation.Show(data.show, false);
            VeilManager.ShowVeilForced();
        }
    }
}
