/*
 * Decides what the main menu shows a player: the terms dialog, the welcome dialog with free chips,
 * or the out-of-chips flow. Start sets the offer from the starting balance and runs the terms
 * check, which runs again whenever the active scene becomes MainMenu. Once terms are accepted or
 * no terms screen exists, the FirstTimeUser preference picks between the welcome and bust-out
 * paths; for logged-in players, the online first-time flag also takes part. AwardFreeChips credits
 * the chips and clears FirstTimeUser, so later checks take the bust-out path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DoozyUI;

namespace QuadeRex
{
    public class WelcomeUI : BaseUI
    {
        public TextMeshProUGUI TextChipAmtObj;

        public int FreeChipsAmount { get; set; }

        protected override void Awake()
        {
            base.Awake();
        }

        private void OnEnable()
        {
            SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        }

        private void OnDisable()
        {
            SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        }

        private void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
        {
            // arg1 is the newly active scene; its build index is compared with MainMenu, which is
            // 1.
            if (arg1.buildIndex == (int)GameScenes.MainMenu) CheckForTermsService();
        }

        private void Start()
        {
            FreeChipsAmount = GameConstants.StartingBalance;
            // The amount is appended to the text already in the label; Start runs once, so it is
            // added once.
            TextChipAmtObj.text += FreeChipsAmount.ToScoringFormatNoK();
            CheckForTermsService();
        }

        /// <summary>
        /// On the user's first login the Terms of Service agreement is shown
        /// before firing up the welcome and sign up dialog
        /// </summary>
        protected void CheckForTermsService()
        {
            if (PlayerManager.Instance.IsAcceptedTerms)
            {
                CheckForWelcomeOrBustOut(); //by-pass
                return;
            }

            TermsOfServiceUI ui = FindObjectOfType<TermsOfServiceUI>();
            if (ui == null)
            {
                CheckForWelcomeOrBustOut();
                return;
            }


            // Assignment replaces any earlier handler, so repeated checks never queue more than
            // one callback.
            ui.OnAcceptEvent = ActionEventAfterToS; //assign event
            ui.Show(0.1f); //present in-game
            VeilManager.ShowVeilForced();
        }

        public void ActionEventAfterToS()
        {
            Invoke(nameof(CheckForWelcomeOrBustOut), 0.75f);
        }

        protected void CheckForWelcomeOrBustOut()
        {
            // The default of 1 makes a missing key count as a first-time user.
            if (PlayerPrefsManager.GetInt("FirstTimeUser", 1) == 1)
            {
                if (PlayerManager.Instance.IsLoggedIn)
                {
                    StartCoroutine(WaitingForOnlineDataResponse());
                }
                else
                {
                    DisplayWelcomeDialog();
                }
            }
            else
            {
                DisplayBustOutDialog();
            }
        }

        public void AwardFreeChips()
        {
            BalanceManager.ModifyBalance(FreeChipsAmount, false);
            BalanceWidget.GetActiveBalanceWidget().OnPlayerAwardedChips(FreeChipsAmount, transform, null);
            PlayerPrefsManager.SetInt("FirstTimeUser", 0);
            PlayerPrefsManager.Save();

            RefreshMenu();
            AnalyticsController.instance.LogAchievementEvent("Collect First Chips");
        }

        private void RefreshMenu()
        {
            FindObjectOfType<MainMenu>().RefreshMenu();
        }

        IEnumerator WaitingForOnlineDataResponse()
        {
            // Checked once per frame until log-in and sync report done.
            yield return new WaitWhile(() => !SocialProfileManager.Instance.IsDoneLogAndSync);

            if (!PlayerManager.Instance.IsFirstTimeUserOnline)
            {
                PlayerPrefsManager.SetInt("FirstTimeUser", 0);
                PlayerPrefsManager.Save();

                DisplayBustOutDialog();
            }
            else
            {
                DisplayWelcomeDialog();
            }
            // Clearing the flag means a later check for a player who did not collect the chips
            // finds it false, writes FirstTimeUser 0 and goes to bust-out.
            PlayerManager.Instance.IsFirstTimeUserOnline = false;
            RefreshMenu();
        }

        private void DisplayWelcomeDialog()
        {
            // Tweens the position to its own value, so nothing moves and the 0.5 second tween only
            // delays showing the veil and dialog.
            DOTween.To(() => transform.localPosition, x => transform.localPosition = x, transform.localPosition, 0.5f).OnComplete(() =>
            {
                VeilManager.ShowVeilForced();
                ShowElement();
            });
            
        }

        private void DisplayTermsOfService()
        {

            NavigationPointerData data = new NavigationPointerData();
            data.show = new List<NavigationPointer>();

            data.show.Add(new NavigationPointer("UserInterfaces", nameof(TermsOfServiceUI)));

            UINavigation.Show(data.show, false);
        }

        private void DisplayBustOutDialog()
        {
            // Nothing is shown unless the balance is below the bust-out minimum.
            if (PlayerManager.Instance.PlayerBalance < GameConstants.BustOutMinBalance)
            {
                DOTween.To(() => transform.localPosition, x => transform.localPosition = x, transform.localPosition, 1f).OnComplete(() =>
                {
                    BustOutManager.PlayerOutOfChips();
                });
            }
        }
    }
}
