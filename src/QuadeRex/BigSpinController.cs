using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace QuadeRex
{
    /// <summary>
    /// The prize wheel's screen and its spin button. At the table the spin's result goes to
    /// whoever listens on BonusWheel.OnSpinComplete (BustOutManager); in the Big Spin scene the
    /// wheel shows on start and the result goes to the DailyReturnUI dialog.
    /// </summary>
    public class BigSpinController : BaseUI
    {
        [SerializeField] private WheelSpinner Spinner;
        [SerializeField] private UIButton ButtonSpin;

        private void OnEnable()
        {
            ButtonSpin.OnClick.AddListener(Spin);
        }

        private void OnDisable()
        {
            ButtonSpin.OnClick.RemoveListener(Spin);
        }

        private void Start()
        {
            if (SceneManager.GetActiveScene().buildIndex == (int)GameScenes.BigSpin)
                ShowWheel();
        }

        public void ShowWheel()
        {
            ButtonSpin.EnableButton();
            myUIElement.Show(false);
        }

        public void HideWheel()
        {
            myUIElement.Hide(false);
        }

        /// <summary>
        /// One spin per showing: the button stays off until the wheel is shown again.
        /// </summary>
        public void Spin()
        {
            ButtonSpin.DisableButton();
            Spinner.Spin(OnSpinDone);
        }

        private void OnSpinDone(WheelSpinner.SpinResultData result)
        {
            if (SceneManager.GetActiveScene().buildIndex != (int)GameScenes.BigSpin)
                return;

            DailyReturnUI dailyReturn = FindObjectOfType<DailyReturnUI>();
            dailyReturn.SetWinAmount(result.WinAmount);
            VeilManager.ShowVeilForced();
            dailyReturn.Show(1f);
        }
    }
}
