/*
 * Reward dialog for a daily-return prize. SetWinAmount stores and displays the amount.
 * CollectReward then takes one of two paths. When IsDailyReturnReward is false, it credits the
 * chips itself, logs the spin, hides the dialog and veil, and reloads the scene at build index 1.
 * When the flag is true, it only hands the amount to DailyReturnRewardCallback. Awake resets the
 * flag, so callers set it after the object has woken.
 */
using System;
using System.Collections;
using DoozyUI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using QuadeRex;
using TorsaRo;


namespace QuadeRex
{
    public class DailyReturnUI : BaseUI
    {

        #region Private Fields

        [SerializeField] TextMeshProUGUI TextWinAmount;

        [SerializeField] UIButton ButtonCollect;
        [SerializeField] UIButton ButtonDouble;

        int WinAmount = 0;

        /// <summary>
        /// Chooses between crediting the chips here and passing the amount to the callback.
        /// </summary>
        bool isDailyReturnReward = false;
        #endregion

        public bool IsDailyReturnReward { get => isDailyReturnReward; set => isDailyReturnReward = value; }

        /// <summary>
        /// Must be assigned before CollectReward runs with the flag set, because it is invoked
        /// directly without a null check.
        /// </summary>
        public Action<int> DailyReturnRewardCallback;
        protected override void Awake()
        {
            base.Awake();

            isDailyReturnReward = false;
        }

        public void SetWinAmount(int winAmt)
        {
            Debug.Log("DailyReturnUI::SetWinAmount");
            WinAmount = winAmt;

            // The amount follows a TextMeshPro sprite tag and uses the project's scoring format.
            TextWinAmount.SetText("<sprite=0> " + WinAmount.ToScoringFormatNoK());
        }

        public void CollectReward()
        {
            Debug.Log("DailyReturnUI::CollectReward");

            if(!isDailyReturnReward) {
                StartCoroutine(CollectRewardSeq());    
            }
            else {
                
                DailyReturnRewardCallback(WinAmount);
                
            }
        }

        public void DoubleReward()
        {
            // Only logs; no doubling happens here.
            Debug.Log("DailyReturnUI::DoubleReward");
        }


        protected IEnumerator CollectRewardSeq()
        {
            // The balance changes first, then the balance widget animates the award from this
            // dialog's position.
            BalanceManager.ModifyBalance(WinAmount);
            BalanceWidget.GetActiveBalanceWidget().OnPlayerAwardedChips(WinAmount, transform, null);


            AnalyticsController.instance.LogEventWithCustomMetrics(
                "Game", 
                "Big Spin", 
                "Wheel Spin", 
                new System.Collections.Generic.Dictionary<string, string>(){ {"DIMENSION_GAMEVERSION", Application.version}, {"DIMENSION_BIGSPINWIN", WinAmount.ToString() } }, 
                new System.Collections.Generic.Dictionary<string, float>() { { "METRIC_BIGSPINPLAY", 1f} }
            );

            // There are two one-second pauses. The first leaves the award visible before the
            // dialog and veil hide. The second lets them finish hiding before the loading screen
            // and the scene load.
            yield return new WaitForSeconds(1f);

            Hide();
            VeilManager.HideVeilForced(false);

        
            yield return new WaitForSeconds(1f);

            LoadingScreenUI.ShowLoadingScreenOnLoadingStartEvent();
            SceneLoader.Instance.LoadSceneAsync(1);  
        }
    }

}
