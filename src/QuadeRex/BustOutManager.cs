/*
 * Runs the flow when the player runs out of chips. PlayerOutOfChips loads the stored bust count
 * and shows the bust-out UI. CollectFreeChips then pays out according to that count: free chips at
 * count 0, the bonus wheel after a short delay at count 1, and a bust-out ad followed by the wheel
 * from count 2 on. Wheel winnings are added to PlayerManager's balance. OnBustOutComplete is
 * raised when either path finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TorsaRo;

namespace QuadeRex
{
    public class BustOutManager : MonoBehaviour
    {
        public static Action<Transform, int> CollectFreeChips;

        public static Action PlayerOutOfChips;
        public static Action OnBustOutComplete;
        
        /// <summary>
        /// Number of earlier bust-outs, read from PlayerPrefs by OnPlayerOutOfChips;
        /// OnCollectFreeChips relies on that read having happened first.
        /// </summary>
        protected int bustCount;

        private BigSpinController bgSpin;

        void OnEnable()
        {
            CollectFreeChips += OnCollectFreeChips;
            PlayerOutOfChips += OnPlayerOutOfChips;
        }

        void OnDisable()
        {
            CollectFreeChips -= OnCollectFreeChips;
            PlayerOutOfChips -= OnPlayerOutOfChips;
        }

        public void OnCollectFreeChips(Transform source, int NoSpinAward = 0)
        {
            // A negative award returns before the stored bust count is increased.
            if (NoSpinAward < 0)
                return;

            if (bustCount < 1)
            {
                BalanceManager.ModifyBalance(NoSpinAward);
                BalanceWidget.GetActiveBalanceWidget().OnPlayerAwardedChips(NoSpinAward, source, null);

                // Event complete
                OnBustOutComplete();
                
                AnalyticsController.instance.LogEventWithCustomMetrics(GameConstants.EVENT_GAME, GameConstants.ACTION_BUSTOUT,
                    GameConstants.LABEL_FREECHIPS,
                    new Dictionary<string, string>()
                    {{"DIMENSION_GAMEVERSION", Application.version},
                        {"DIMENSION_DECK", BlackjackGameplay.Instance.GetDeckString()}},
                    new Dictionary<string, float>() {{"METRIC_BUSTOUTFREE",1}}
                );
                
            }
            else if (bustCount < GameConstants.BustCountBeforeVideo)
            {
                StartCoroutine(DisplayBustOutWheelInSeconds(0.6666667f));
            }
            else
            {
                if (AdManager.ShowBustOutAd != null)
                    AdManager.ShowBustOutAd();

                StartCoroutine(DisplayBustOutWheelInSeconds(0.6666667f));
            }

            // The stored count becomes bustCount + 1 whichever branch ran, so the next bust-out
            // moves one step along: 0 free chips, 1 wheel, 2 or more ad and wheel.
            PlayerPrefsManager.SetInt(GameConstants.BustCountKey, bustCount + 1);

        }

        private void OnPlayerOutOfChips()
        {
            bustCount = PlayerPrefsManager.GetInt(GameConstants.BustCountKey, 0);
            BustOutUI.ShowBustOutUIEvent(bustCount);
        }

        IEnumerator DisplayBustOutWheelInSeconds(float sec)
        {
            yield return new WaitForSeconds(sec);
            // Subscribed just before the wheel shows and removed in the handler, so only the first
            // completed spin after this is handled.
            BonusWheel.OnSpinComplete += BonusWheel_OnSpinComplete;
            bgSpin = FindObjectOfType<BigSpinController>();
            bgSpin.ShowWheel();
        }

        private void BonusWheel_OnSpinComplete(WheelSpinner.SpinResultData obj)
        {
            BonusWheel.OnSpinComplete -= BonusWheel_OnSpinComplete;
            StartCoroutine(BonusWheel_OnSpinCompleteSeq((int)obj.WinAmount));
        }

        IEnumerator BonusWheel_OnSpinCompleteSeq(int winamount)
        {
            // The wheel stays up 2.5 s after the spin, and the winnings are applied 0.5 s after it
            // is hidden; bgSpin is kept from DisplayBustOutWheelInSeconds so the same controller
            // is hidden.
            yield return new WaitForSeconds(2.5f);
            bgSpin.HideWheel();
            yield return new WaitForSeconds(0.5f);
            PlayerManager.Instance.PlayerBalance += winamount;

            // The all-in bet is placed and the spin logged only in the scene with build index 3;
            // OnBustOutComplete is raised in every scene.
            if (SceneManager.GetActiveScene().buildIndex == 3)
            {
                //Do More Hands or All In
                BlackjackGameplay.Instance.PlaceAllInBet();

                AnalyticsController.instance.LogEventWithCustomMetrics(GameConstants.EVENT_GAME, GameConstants.ACTION_BUSTOUT,
                    GameConstants.LABEL_WHEELSPIN,
                    new Dictionary<string, string>()
                    {{"DIMENSION_GAMEVERSION", Application.version},
                        {"DIMENSION_DECK", BlackjackGameplay.Instance.GetDeckString()},
                        {"DIMENSION_BUSTOUTSPIN", winamount.ToString()}},
                    new Dictionary<string, float>() {{"METRIC_BUSTOUTSPIN",1}}
                );
            }

            // Event complete
            OnBustOutComplete();
        }

        bool Busted()
        {
            return PlayerManager.Instance.PlayerBalance < GameConstants.BustOutMinBalance;
        }
    }
}
