/*
 * Back-to-lobby confirmation dialog. Confirming leaves the blackjack game and loads the MainMenu
 * scene behind a loading screen. Opening and closing the dialog are each logged as analytics menu
 * events.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using QuadeRex;

namespace QuadeRex
{
    public class ConfirmUI : BaseUI
    {

        #region Serializable Fields
        public void ConfirmQuit()
        {
            // Logged before the game exit and the scene load begin.
            AnalyticsController.instance.LogMenuEvent("Lobby", "BackToLobby");
            
            TorsaRo.BlackjackGameplay.Instance.ExitGame();
            LoadingScreenUI.ShowLoadingScreenOnLoadingStartEvent();
            SceneLoader.Instance.LoadSceneAsync("MainMenu");
        }

        protected void OnEnable() {
            // Added on enable and removed on disable, so repeated enabling does not stack
            // listeners. It relies on myUIElement, cached in BaseUI.Awake, which runs first.
            myUIElement.OnInAnimationsFinish.AddListener(LogShowEvent);
        }

        protected void OnDisable() {
            myUIElement.OnInAnimationsFinish.RemoveListener(LogShowEvent);
        }

        protected void LogShowEvent() {
            AnalyticsController.instance.LogMenuEvent("Open Menu", "BackToLobby");
        }

        /// <summary>
        /// Only logs the close; it does not hide the dialog itself.
        /// </summary>
        public void OnButtonClick_Close() {
            AnalyticsController.instance.LogMenuEvent("Close Menu", "BackToLobby");
        }

        #endregion

    }
    
}
