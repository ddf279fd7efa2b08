using System; //action
using UnityEngine;
using TMPro; //tmp
using UnityEngine.UI; //hover actions

namespace QuadeRex
{
    // Component needed to dictate the Terms of Service URLs (Terms and Privacy Policy)
    public class TermsOfServiceUI : BaseUI
    {
        public string URL_Terms = "https://support.gamestudio.example/";
        public string URL_PrivacyPolicy = "https://www.gamestudio.example/legal/privacy";

        [Header("URL Handling: Components")]
        [SerializeField] protected TextMeshProUGUI URL_Terms_Text;
        [SerializeField] protected TextMeshProUGUI URL_PrivacyPolicy_Text;

        [SerializeField] protected Color HoverColor;
        [SerializeField] protected Color DefaultColor;

        /// <summary>
        /// A plain Action field: assigning it replaces any earlier handler rather than adding
        /// another one.
        /// </summary>
        public Action OnAcceptEvent;


        #region Hover Actions For URL linking

        /***
         * Function for handling hover action against the Privacy Policy shortcut
         * @ hover boolean
         */
        public void OnHoverEvent_Url(bool hover)
        {
            // Only the text colour changes on hover; the link target is untouched.
            URL_PrivacyPolicy_Text.color = hover ? HoverColor : DefaultColor;
        }



        /***
         * Function for handling hover action against the Terms shortcut
         * @ hover boolean
         */
        public void OnHoverEvent_Terms(bool hover)
        {
            URL_Terms_Text.color = hover ? HoverColor : DefaultColor;
        }

        #endregion



        #region Buttons for handling URL bound clicks
        /***
         * Opens the Privacy Policy URL on the default browser
         */
        public void OnClick_View_PrivacyPolicy() { Application.OpenURL(URL_PrivacyPolicy); }

        /***
         * Opens the Terms of Service URL on the default browser
         */
        public void OnClick_View_Terms() { Application.OpenURL(URL_Terms); }

        /***
         * Accepts the Terms and Privacy agreement
         */
        public void OnClick_AcceptTerms()
        {
            // The flag is set before the callback runs, so a handler already sees the terms as
            // accepted.
            PlayerManager.Instance.IsAcceptedTerms = true;
            OnAcceptEvent?.Invoke();
        }

        #endregion
    }
}
