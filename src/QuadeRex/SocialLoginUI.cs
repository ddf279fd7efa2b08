/*
 * Drives a social login button: Awake wires the button to Login, which logs analytics, raises the
 * query blocker and asks PlayerManager to log in. While enabled, the component subscribes the
 * blocker's hide method to both the login and cancel callbacks, so the blocker comes down however
 * the login ends.
 */
using UnityEngine;
using DoozyUI;


namespace QuadeRex
{
    public class SocialLoginUI : BaseUI
    {
        public UIButton loginButton;
        /// <summary>
        /// Awakes this instance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            loginButton.OnClick.AddListener(Login);
        }

        protected void OnEnable()
        {
            SocialProfileManager.loginCancelCallbackEvent += VeilManager.HideQueryBlocker;
            SocialProfileManager.LoginCallbackEvent += VeilManager.HideQueryBlocker;

        }

        protected void OnDisable()
        {
            SocialProfileManager.loginCancelCallbackEvent -= VeilManager.HideQueryBlocker;
            SocialProfileManager.LoginCallbackEvent -= VeilManager.HideQueryBlocker;

        }

        public virtual void Login()
        {
            // When online features are off, nothing is logged and no blocker is raised.
            if (!GameConstants.OnlineFeaturesOn) return;
            LogLoginEvent();
            VeilManager.ShowQueryBlocker();
            Debug.Log("SocialLoginUI::Login");
            PlayerManager.Instance.SocialLogin();
        }

        protected virtual void LogLoginEvent()
        {
            AnalyticsController.instance.LogMenuEvent("FB Login", "HUD");
            AnalyticsController.instance.LogLoginEvent("FB_HUD");
        }
    }

}
