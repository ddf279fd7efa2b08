using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QuadeRex
{
    /// <summary>
    /// The loading screen: shown right before a scene load starts, hidden once the next scene has
    /// loaded.
    /// </summary>
    public class LoadingScreenUI : BaseUI
    {
        /// <summary>
        /// Assigned from the start, so callers can call it before any loading screen exists; it
        /// then shows nothing.
        /// </summary>
        public static Action ShowLoadingScreenOnLoadingStartEvent = ShowLoadingScreen;

        private static LoadingScreenUI instance;

        protected override void Awake()
        {
            base.Awake();
            instance = this;
        }

        private void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        private static void ShowLoadingScreen()
        {
            if (instance != null)
                instance.myUIElement.Show(true);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            myUIElement.Hide(false);
        }
    }
}
