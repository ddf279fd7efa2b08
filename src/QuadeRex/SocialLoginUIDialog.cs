/*
 * Dialog form of the social login screen that hides itself and the veil before running the base
 * login, and tags its analytics as an upsell. A static counter goes up on each login attempt that
 * passes the online check. The impression event, sent when the dialog's show animation finishes,
 * reports that counter.
 */
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;

namespace QuadeRex
{
    public class SocialLoginUIDialog : SocialLoginUI
    {
        #region Components and Dataswitch
        protected static int socialLoginImpressions;

        #endregion

        #region Controls
        public override void Login()
        {

            // These run before base.Login, so the dialog closes even when online features are off
            // and base.Login returns early.
            myUIElement.Hide(true);
            VeilManager.HideVeilForced(true);
            base.Login();
            
        }
        protected override void LogLoginEvent()
        {
            socialLoginImpressions++;
            AnalyticsController.instance.LogMenuEvent("FB Login", "Upsell");
            AnalyticsController.instance.LogLoginEvent("FB_SOCIAL_UPSELL");
        }
        #endregion

        #region Builtin Unity Methods
        protected override void Awake ()
        {
            base.Awake();

            myUIElement.OnInAnimationsFinish.AddListener(LogUpsellImpression);
        }

        protected void LogUpsellImpression(){

            AnalyticsController.instance.LogEventWithCustomMetrics("Menu", "Social Upsell", "Impressions", new Dictionary<string, string>() {
                {
                    "DIMENSION_GAMEVERSION",
                    UnityEngine.Application.version
                },
                {
                    "DIMENSION_UPSELLIMPRESSIONS",
                    socialLoginImpressions.ToString()
                }
            }, new Dictionary<string, float>());

        }
        #endregion

    }
}
