/*
 * Keeps three settings toggles in step with the values PlayerManager holds for music, sound and
 * notifications. Awake reads each stored value into its toggle, so the screen is correct before it
 * is first shown; for sound it also applies the value to the DoozyUI master volume. Each on or off
 * handler writes back the value returned by the matching PlayerManager toggle call. It then
 * applies the side effect for that setting and logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuadeRex
{
    /// <summary>
    /// This class holds the behavior of the Settings Menu Screen
    /// </summary>
    public class SettingsUI : BaseUI
    {
        #region Components and Data Members

        [SerializeField]
        private DoozyUI.UIToggle ToggleMusic;

        [SerializeField]
        private DoozyUI.UIToggle ToggleSound;

        [SerializeField]
        private DoozyUI.UIToggle ToggleNotifs;

        #endregion

        #region void Start

        protected override void Awake()
        {
            base.Awake();
            RefreshMusicSetting();
            RefreshSoundSetting();
            RefreshNotifsSetting();
        }

        protected void Start()
        {
        }

        #endregion

        #region Music ON/OFF

        /// <summary>
        /// This is how you refresh the UI to reflect the setting
        /// </summary>
        private void RefreshMusicSetting()
        {
            ToggleMusic.IsOn = QuadeRex.GenericSingleton<PlayerManager>.Instance.IsMusicOn;
        }

        public void ToggleMusicOn()
        {
            // Both this and ToggleMusicOff call the same ToggleMusic, so the toggle shows whatever
            // PlayerManager returns; the handler chosen only decides whether music is started or
            // stopped.
            ToggleMusic.IsOn = PlayerManager.Instance.ToggleMusic();
            GenericSingleton<MusicPlayerWeb>.Instance.PlayMusic();
            AnalyticsController.instance.LogMenuEvent("Music On", "Settings");
        }

        public void ToggleMusicOff()
        {
            ToggleMusic.IsOn = PlayerManager.Instance.ToggleMusic();
            GenericSingleton<MusicPlayerWeb>.Instance.StopMusic();
            AnalyticsController.instance.LogMenuEvent("Music Off", "Settings");
        }
        #endregion

        #region Sound On/OFF

        /// <summary>
        /// This is how you refresh the UI to reflect the setting
        /// </summary>
        private void RefreshSoundSetting()
        {
            ToggleSound.IsOn = QuadeRex.GenericSingleton<PlayerManager>.Instance.IsSoundOn;
            // Volume is 1 when sound is on and 0 when off, so a saved off setting mutes DoozyUI
            // sounds from Awake onward.
            DoozyUI.UIManager.Soundy.masterVolume = ToggleSound.IsOn ? 1 : 0;
        }

        public void ToggleSoundOn()
        {
            ToggleSound.IsOn = PlayerManager.Instance.ToggleSound();
            DoozyUI.UIManager.Soundy.masterVolume = 1;
            AnalyticsController.instance.LogMenuEvent("Sound On", "Settings");
        }

        public void ToggleSoundOff()
        {
            ToggleSound.IsOn = PlayerManager.Instance.ToggleSound();
            DoozyUI.UIManager.Soundy.masterVolume = 0;
            AnalyticsController.instance.LogMenuEvent("Sound Off", "Settings");
        }
        #endregion

        #region Notifs On/Off
        /// <summary>
        /// This is how you refresh the UI to reflect the setting
        /// </summary>
        private void RefreshNotifsSetting()
        {
            ToggleNotifs.IsOn = PlayerManager.Instance.IsNotifsOn;
        }

        public void ToggleNotifsOn()
        {
            // Notifications only change the stored setting and the toggle; no other system is
            // started or stopped here.
            ToggleNotifs.IsOn = PlayerManager.Instance.ToggleNotifs();
        }
        public void ToggleNotifsOff()
        {
            ToggleNotifs.IsOn = PlayerManager.Instance.ToggleNotifs();
        }
        #endregion

        #region Menu Actions
        public void OnButtonClick_Close()
        {
            // Only logs the event; nothing in this method hides the screen.
            AnalyticsController.instance.LogMenuEvent("Close Menu", "Settings");
        }
        #endregion

    }

}
