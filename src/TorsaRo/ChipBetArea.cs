/*
 * Extends BetArea into a seat's chip pile. BetSingleChip takes a chip from the shared pool in
 * BlackjackGameplay, parents it here and tweens it from below (player) or above (dealer) to a
 * random spot near the area's centre, adding its value to totalBet at once. ClearBet and LoseBet
 * tween every child chip back down or up, deactivate each one when its tween ends, and reset the
 * total through ResetBet. The islocked flag, set by LockInBet and cleared by UnlockBet, keeps the
 * clear-bet button hidden and blocks ActivateThisSeat, which Awake wires to the click only for
 * areas that are not side bets.
 */
using UnityEngine;
using TMPro;
using QuadeRex;
using DG.Tweening;
using DoozyUI;

namespace TorsaRo
{
    public class ChipBetArea : BetArea
    {
        /// <summary>
        /// Awake instantiates this prefab as a child of the area. ResetBet, which Awake itself
        /// calls, and the lock methods then use the instance directly, so they rely on this
        /// reference being assigned.
        /// </summary>
        [SerializeField] private GameObject ButtonClearBetRef;
        private GameObject buttonClearBet;
        private ButtonClearBet buttonClearBetComp;
        public ButtonClearBet buttonClearBetCompGetter
        {
            get => this.buttonClearBetComp;
        }

        [SerializeField] protected bool isSideBetArea = false;

        private bool islocked;

        #region UI Components

        /// <summary>
        /// Anchored positions below and above the area, used both as the spawn point of a new chip
        /// and as the target when chips leave on clear (down) or loss (up).
        /// </summary>
        private Vector3 startPos = new Vector3(0, -600f, 0);
        private Vector3 startPosDealer = new Vector3(0, 600f, 0);
        private UIButton buttonChipBetAreaSwitchSeat;
        public UIButton ButtonChipBetAreaSwitchSeat => this.buttonChipBetAreaSwitchSeat;
        #endregion UI Components
        public bool isUnBlocked { get; set; }

        protected override void Awake()
        {
            base.Awake();

            #region Instantiate Button Clear Bet
            if (ButtonClearBetRef)
            {
                buttonClearBet = Instantiate(ButtonClearBetRef, myTransform, false);
                buttonClearBet.name = ButtonClearBetRef.name;
                buttonClearBetComp = buttonClearBet.GetComponent<ButtonClearBet>();
            }
            #endregion

            buttonChipBetAreaSwitchSeat = this.GetComponent<UIButton>();
            if (buttonChipBetAreaSwitchSeat && !isSideBetArea)
            {
                buttonChipBetAreaSwitchSeat.OnClick.AddListener(ActivateThisSeat);
            }

            ResetBet();
            this.isUnBlocked = true;
        }

        /// <summary>
        /// Spread of the random landing spot, which grows by MULT per chip up to MAX. Chip 1 uses 0
        /// and lands on the centre, chip 2 uses 25, chip 3 uses 50, and chip 4 onward use 75,
        /// because Random.Next(-x, x) gives -x to x-1.
        /// </summary>
        private int chipOffset = 0; // used for random chip offset
        private const int MULT = 25;
        private const int MAX = 75;

        public void BetSingleChip(int chipIndex, int chipValue, bool isFromDealer = false)
        {
            //spawn bet chips
            GameObject temp;
            var pos = isFromDealer ? startPosDealer : startPos;
            if (BlackjackGameplay.Instance.ChipPool.TryGetNextObject(pos, Quaternion.identity, out temp))
            {
                BetChip betChip = temp.GetComponent<BetChip>();
                betChip.SetupChip(chipIndex);
                betChip.transform.SetParent(myTransform, false);
                // Puts the chip before the area's last four children, so those later siblings keep
                // rendering on top of the pile.
                betChip.transform.SetSiblingIndex(betChip.transform.parent.childCount - 4);
                // The parent is set without keeping the world position, so the anchored position
                // is set here to start the chip off the area before it tweens in.
                betChip.GetComponent<RectTransform>().anchoredPosition = pos;
                // The first chip of a bet reveals the sprite and total text. The clear button
                // appears only for a player chip while the bet is not locked.
                if (totalBet == 0)
                {
                    spriteContainer.SetActive(true);
                    textDisplay.gameObject.SetActive(true);
                    if(!isFromDealer)
                    {
                        if(!islocked)
                        {
                            buttonClearBet.SetActive(true);
                        }
                    }
                }
                var newPos = new Vector3(myTransform.position.x + BlackjackGameplay.Instance.RandomNumber.Next(-chipOffset, chipOffset),
                    myTransform.position.y + BlackjackGameplay.Instance.RandomNumber.Next(-chipOffset, chipOffset),
                    0f);
                // Adds a random z tilt of -90 to 89 degrees so stacked chips do not all look
                // aligned.
                var randomRotation = new Vector3(myTransform.localRotation.x, myTransform.localRotation.y, myTransform.localRotation.z + BlackjackGameplay.Instance.RandomNumber.Next(-90, 90));

                betChip.transform.DOMove(newPos, 0.45f).SetEase(Ease.InQuint);
                betChip.transform.DORotate(randomRotation, 0.45f);

                // The total and its text change immediately, before the 0.45 s tween has finished.
                totalBet += chipValue;
                textDisplay.SetText(totalBet.ToScoringFormatShort());

                if (chipOffset < MAX)
                {
                    chipOffset += MULT;
                }
            }
            else
            {
                Debug.LogWarning("ChipPool.TryGetNextObject returned no object!");
            }
        }

        public void ClearBet()
        {
            // With no bet nothing is tweened and ResetBet is not called. Otherwise ResetBet runs
            // at once while the chips are still moving down.
            if (TotalBet > 0)
            {
                var chips = myTransform.GetComponentsInChildren<BetChip>();
                for (int i = 0; i < chips.Length; i++)
                {
                    var chip = chips[i];
                    chip.GetComponent<RectTransform>().DOAnchorPos(startPos, 0.35f, false)
                        .OnComplete(() => chip.gameObject.SetActive(false));
                }

                ResetBet();
            }
        }

        public override void ResetBet()
        {
            base.ResetBet();
            chipOffset = 0;
            this.buttonClearBet.SetActive(false);
        }

        /// <summary>
        /// Works like ClearBet but sends the chips toward the dealer side before deactivating them.
        /// </summary>
        public void LoseBet()
        {
            if (TotalBet > 0)
            {
                var chips = myTransform.GetComponentsInChildren<BetChip>();
                for (int i = 0; i < chips.Length; i++)
                {
                    var chip = chips[i];
                    chip.GetComponent<RectTransform>().DOAnchorPos(startPosDealer, 0.35f, false)
                        .OnComplete(() => chip.gameObject.SetActive(false));
                }

                ResetBet();
            }
        }

        public void LockInBet()
        {
            this.islocked = true;
            this.buttonClearBet.SetActive(false);
        }

        public void UnlockBet()
        {
            // The clear button comes back only if chips are still on the area.
            if(TotalBet > 0)
            {
                this.buttonClearBet.SetActive(true);
            }
            this.islocked = false;
        }

        public void ActivateThisSeat()
        {
            if (!islocked && isUnBlocked)
            {
                // The seat index comes from the clear-bet button component, so the click does
                // nothing while the bet is locked or the area is blocked.
                BlackjackGameplay.Instance.ActivateSeatUI(buttonClearBetCompGetter.SeatIndex);
            }
        }
    }

}
