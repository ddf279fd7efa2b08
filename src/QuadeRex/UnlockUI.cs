/*
 * Presents an unlock fanfare and starts play at the unlocked table. Awake copies the serialized
 * fanfare entries into a list and hides every root. UpdateParams then hides them again, records
 * the table, marks the screen Ready, activates the root whose type matches and copies its scale
 * settings onto the shared grid before rescaling. SwitchTable logs the mode, saves the table as
 * the current variant and loads a scene, while the static ShowUnlock and HideUnlock open and close
 * the screen through UINavigation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;
using QuickEngine.Common;
using UnityEngine.SceneManagement;
using TMPro;

namespace QuadeRex
{
    /// <summary>
    /// Looks up the unlock graphics by unlock type.
    /// This class also handles the unlock UI's resize.
    /// </summary>
    public class UnlockUI : BaseUI
    {
        /// <summary>
        /// False after Awake and set true by UpdateParams, so it tells whether parameters have been
        /// applied.
        /// </summary>
        public bool Ready { get; set; }
        public DoozyUI.UIElement UIElement
        {
            get
            {
                return myUIElement;
            }
        }

        [Serializable]
        public class UnlockFanfareBaseElements
        {
            public GameObject UnlockElementRoot;
            public UnlockablesController.UNLOCKTYPES UnlockType;
            public ScaleListGrid ScaleListGridParam;
        }

        #region variables
        [SerializeField]
        protected TextMeshProUGUI UnlockHeaderText;
        [SerializeField]
        protected TextMeshProUGUI UnlockHeaderShadow;

        [SerializeField]
        protected ScaleListGrid ScaleListGridRoot;

        [SerializeField]
        private int table = -1; //-1 if unknown, 1 if 1 deck, 2 if high roller, 100 if big spin

        [SerializeField]
        protected UnlockFanfareBaseElements[] fanfareUIElements;
        protected List<UnlockFanfareBaseElements> fanfareUIElementsList;
        #endregion

        protected override void Awake()
        {
            base.Awake();

            fanfareUIElementsList = new List<UnlockFanfareBaseElements>(fanfareUIElements);
            UpdateElementsVisibleState();
            Ready = false;
        }

        protected void UpdateElementsVisibleState()
        {
            fanfareUIElementsList.ForEach(el => el.UnlockElementRoot.SetActive(false));
        }

        public void UpdateText(string text)
        {
            UnlockHeaderText.text = UnlockHeaderShadow.text = text;

        }
        public void UpdateParams(int table, UnlockablesController.UNLOCKTYPES unlocktype)
        {
            // Hiding all roots first leaves at most the matched root active after each call.
            UpdateElementsVisibleState();

            this.table = table;
            Ready = true;

            // Find returns null when no entry has this type, so every type passed in needs a
            // configured entry in fanfareUIElements.
            var matchedFanfareElement = fanfareUIElementsList.Find(el => el.UnlockType == unlocktype);

            matchedFanfareElement.UnlockElementRoot.SetActive(true);
            ScaleListGridRoot.ScaleSettings = matchedFanfareElement.ScaleListGridParam.ScaleSettings;

            ScaleListGridRoot.Scale();
        }

        protected void UpdateScale()
        {
            // Sets table to -1, so a later SwitchTable logs an empty mode and loads the Gameplay
            // scene.
            UpdateParams(-1, UnlockablesController.UNLOCKTYPES.leftseat);
        }

        public void SwitchTable()
        {
            AnalyticsController.instance.LogMenuEvent("Play Now", "Unlock");
            // Values other than 1, 2 and 100 leave the label empty; for example, -1 logs an empty
            // game mode.
            string unlocktype = string.Empty;
            switch (table)
            {
                case 1:
                    unlocktype = "SingleDeck";
                    break;
                case 2:
                    unlocktype = "HighRoller";
                    break;
                case 100:
                    unlocktype = "BigSpin";
                    break;
            }
            AnalyticsController.instance.LogMenuEvent("Game Mode", unlocktype);

            LoadingScreenUI.ShowLoadingScreenOnLoadingStartEvent();

            // If PlayerPrefsManager is not ready, the table is kept on PlayerManager instead of
            // being saved.
            if (PlayerPrefsManager.Ready)
            {
                PlayerPrefsManager.SetInt("BlackjackGameplay.CurrVariant", table);
                PlayerPrefsManager.Save();
            }
            else
            {
                PlayerManager.BlackjackGameplay_CurrVariant = table;
            }

            // Only 100 loads BigSpin; 1, 2, -1 and any other value load Gameplay.
            switch(table){ 
                case 100:
                    SceneLoader.Instance.LoadSceneAsync((int)GameScenes.BigSpin);
                    break;
                default:
                    SceneLoader.Instance.LoadSceneAsync((int)GameScenes.Gameplay);
                    break;
            }
        }

        public static void ShowUnlock()
        {
            NavigationPointerData data = new NavigationPointerData();
            data.show = new List<NavigationPointer>();

            data.show.Add(new NavigationPointer("UserInterfaces", nameof(UnlockUI)));

            UINavigation.Show(data.show, false);
            // The forced veil is raised here, but HideUnlock does not lower it.
            VeilManager.ShowVeilForced();
        }

        public static void HideUnlock(bool instant = false)
        {
            NavigationPointerData data = new NavigationPointerData();
            data.hide = new List<NavigationPointer>();

            data.hide.Add(new NavigationPointer("UserInterfaces", nameof(UnlockUI)));

            UINavigation.Hide(data.hide, instant, false);
        }

        public void Close()
        {
            AnalyticsController.instance.LogMenuEvent("Close Menu", "Unlock");
        }

       
    }
}
