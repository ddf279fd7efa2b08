/*
 * Runs a short warning before an ad. When AdManager raises its ad-break event, the panel is shown
 * and its text is typed out one character at a time. The ad is requested WarningTime seconds
 * later, and the panel hides WarningTime/2 seconds after that. ShowAdWarning starts the two
 * coroutines side by side, both timed from WarningTime, so the text is fully shown about halfway
 * through the wait before the ad. The static WarningText is copied into the label each time the
 * object is enabled, so it must be set before then.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using QuadeRex;

namespace QuadeRex
{

    public class AdWarningUI : BaseUI
    {

        #region Serializable Fields

        /// <summary>
        /// Seconds between showing the panel and requesting the ad. Half of it is the hide delay,
        /// and it also sets the pace of the text reveal.
        /// </summary>
        public float WarningTime = 1.75f;

        #endregion


        #region Main Interface

        public static System.Action ShowAdBreak;
        public static string WarningText = "Not set yet...";

        #endregion

        public TextMeshProUGUI WarningTextComp;

        #region MonoBehaviours
        protected void OnEnable()
        {
            // Subscribed on enable and removed on disable, so only an active panel reacts to ad
            // breaks.
            AdManager.ShowAdBreak += ShowAdWarning;
            WarningTextComp.text = WarningText;
        }

        protected void OnDisable()
        {
            AdManager.ShowAdBreak -= ShowAdWarning;
        }
        #endregion

        private void RevealTextTest()
        {
            ShowAdWarning();
        }

        #region Protected Methods

        protected void ShowAdWarning()
        {
            // Both coroutines run at once on this component, and deactivating the GameObject stops
            // both.
            StartCoroutine(ShowAdWarningSeq());
            StartCoroutine(RevealText());
        }

        protected IEnumerator ShowAdWarningSeq()
        {
            
            myUIElement.Show(false);
            yield return new WaitForSeconds(WarningTime);
            
            // Null-conditional, so nothing is requested when no handler is attached.
            AdManager.ShowAd?.Invoke();

            yield return new WaitForSeconds(WarningTime / 2);
            myUIElement.Hide(false);
        }


        protected IEnumerator RevealText()
        {
            // Rebuilds the text mesh now, so characterCount reflects the text assigned in OnEnable
            // rather than a stale layout.
            WarningTextComp.ForceMeshUpdate();
            int totalVisibleCharacters = WarningTextComp.textInfo.characterCount; // Get # of Visible Character in text object
            int counter = 0;
            int visibleCount = 0;

            bool isProcessing = true;

            while (isProcessing)
            {

                // The counter never exceeds the character count before the loop ends, so the
                // modulo never wraps and visibleCount simply steps 0, 1, … N.
                visibleCount = counter % (totalVisibleCharacters + 1);
                WarningTextComp.maxVisibleCharacters = visibleCount; // How many characters should TextMeshPro display?

                // Once the last character has been revealed, stop.
                if (visibleCount >= totalVisibleCharacters)
                {
                    isProcessing = false;
                }

                counter += 1;

                // Each step waits WarningTime/N/2. With the default 1.75 s and 35 characters that
                // is 0.025 s, and the 36 steps take about 0.9 s, roughly half of WarningTime.
                yield return new WaitForSeconds(WarningTime / totalVisibleCharacters / 2);
            }
        }

        #endregion

    }

}
