/*
 * Shows a faded rebet control for one seat that carries an earlier bet amount. IsRebetAvailableFor
 * shows it only when rebet is flagged available and the amount is positive, and Rebet activates
 * Seat and places rebetAmount again through BlackjackGameplay.
 */
using UnityEngine;
using TMPro;
using QuadeRex;
using DoozyUI;

namespace TorsaRo
{
    public class ChipRebetArea : MonoBehaviour
    {
        private bool isRebetAvailable = false;
        public bool IsRebetAvailable { get => this.isRebetAvailable; set => this.isRebetAvailable = value; }
        private int rebetAmount = 0;
        public int RebetAmount { get => this.rebetAmount; set => this.rebetAmount = value; }
        public int Seat { get; set; }

        [SerializeField] protected TextMeshProUGUI _betAmountText;
        [SerializeField] protected CanvasGroup _betCanvas;
        [SerializeField] protected UIButton _rebetBtn;

        public bool isBetFromRebet { get; set; }

        protected void Start()
        {
            this.isRebetAvailable = false;
            ShowHideRebet(false);
        }

        public void Rebet()
        {
            // Seat must be a valid index into BlackjackGameplay.Instance.seats, which the
            // following call reads.
            BlackjackGameplay.Instance.ActivateSeat(this.Seat);
            BlackjackGameplay.Instance.RebetByValue(this.rebetAmount,
              BlackjackGameplay.Instance.seats[this.Seat],
              0
              );
        }

        public void ShowHideRebet(bool show)
        {
            if (show)
            {
                this._betAmountText.text = this.rebetAmount.ToScoringFormatShort();
                // Shown at about two-thirds opacity. Hiding sets alpha to 0 and also disables the
                // button, so the invisible control cannot be clicked.
                _betCanvas.alpha = 0.6666667f;
                _rebetBtn.Interactable = true;
            }
            else
            {
                this._betAmountText.text = string.Empty;
                _betCanvas.alpha = 0f;
                _rebetBtn.Interactable = false;
            }
        }

        public void IsRebetAvailableFor()
        {
            ShowHideRebet(IsRebetAvailable && rebetAmount > 0);
        }
    }
}
