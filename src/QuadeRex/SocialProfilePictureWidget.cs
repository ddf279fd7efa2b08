/*
 * Profile badge that shows either a login button with a default picture, or the player's profile
 * picture and name. RefreshWidget checks the login state one second after Start and again when
 * login is cancelled. A successful login calls ShowWidget directly. ShowWidget switches the
 * visible objects at once and fills in the picture and name when SocialProfileManager's queries
 * return through callbacks.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using QuadeRex;

namespace QuadeRex
{
    public class SocialProfilePictureWidget : MonoBehaviour {
        
        [SerializeField] RawImage ImageProfilePic = null;
        [SerializeField] GameObject SpriteDefaultPic = null;
        [SerializeField] GameObject ButtonLogin = null;
        [SerializeField] TextMeshProUGUI TextProfileName = null;

        protected void Start()
        {
            // Delayed by name through Invoke, so renaming RefreshWidget silently breaks it.
            Invoke("RefreshWidget", 1);
            // These static events let go of this widget in OnDestroy.
            SocialProfileManager.LoginCallbackEvent += ShowWidget;
            SocialProfileManager.loginCancelCallbackEvent += RefreshWidget;
        }

        private void OnDestroy()
        {
            SocialProfileManager.LoginCallbackEvent -= ShowWidget;
            SocialProfileManager.loginCancelCallbackEvent -= RefreshWidget;
        }

        /// <summary>
        /// Does the same as RefreshWidget.
        /// </summary>
        private void RefreshWidgetForced()
        {
            RefreshWidget();
        }

        private void RefreshWidget()
        {
            // Logged-in players get the full widget, which also starts fresh picture and name
            // queries.
            if(PlayerManager.Instance.IsLoggedIn)
            {
                ShowWidget();
                return;
            }
            else
            {   
                // Logged out: the name and picture are hidden, and the login button and default
                // picture are shown.
                TextProfileName.gameObject.SetActive(false);
                ImageProfilePic.gameObject.SetActive(false);
                ButtonLogin.SetActive(true);
                SpriteDefaultPic.SetActive(true);
            }
        }


        public void ShowWidget()
        {
            // The objects switch before the queries run. Until the callbacks arrive, the picture
            // and name show whatever they held before.
            ButtonLogin.SetActive(false);
            SpriteDefaultPic.SetActive(false);
            ImageProfilePic.gameObject.SetActive(true);
            TextProfileName.gameObject.SetActive(true);

            SocialProfileManager.Instance.GetProfileImageQuery(
                (Texture2D tx) =>
                {
                    UpdateProfilePic(tx);
                }
            );

            SocialProfileManager.Instance.GetUserNameQuery(
                (string _name) =>
                {
                    UpdateProfileName(_name);
                }
            );
        }


        public void UpdateProfilePic(Texture2D tx)
        {
            this.ImageProfilePic.texture = tx;
        }

        public void UpdateProfileName(string _name)
        {
            TextProfileName.text = _name;
        }

        public void ShowProfileUI()
        {
            // Only logs the tap.
            AnalyticsController.instance.LogMenuEvent("Profile Icon", "HUD");
        }
    }
}
