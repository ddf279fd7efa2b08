/*
 * Holds the insurance side wager for a seat. PlaceBet takes chips from the shared pool, flies them
 * in from below with a random scatter, and adds their value to the total. AddBet instead sets the
 * total directly, without spawning any chips. LoseBet sends the chips toward the dealer position,
 * while ReturnBet credits the player balance and sends them back down. Both hide the chips when
 * their move finishes and then reset the area.
 */
using UnityEngine;
using DG.Tweening;

namespace TorsaRo {
    public class InsuranceBetArea : BetArea {
        /// <summary>
        /// Maximum random scatter, in world units, for the next chip. It grows by MULT each time a
        /// chip is placed, up to MAX, so the first chip lands exactly at the area's position and
        /// later chips spread out: 0, 25, 50, 75, and then 75 for every chip after that.
        /// </summary>
        private int chipOffset;
        /// <summary>
        /// World positions used with DOMove: chips start from and return to the point below the
        /// table, and a lost bet travels to the point above it.
        /// </summary>
        private Vector3 startPos = new Vector3(0, -600, 0);
        private Vector3 startPosDealer = new Vector3(0, 600, 0);
        private const int MULT = 25;
        private const int MAX = 75;

        protected override void Awake () {
            base.Awake();
            // Resetting in Awake makes the first placed chip start with zero scatter.
            ResetBet();
        }

        public override void ResetBet () {
            base.ResetBet();
            chipOffset = 0;
        }

        public void AddBet (int amt) {
            // Overwrites rather than adds to the total, and only shows the display; no chip
            // objects are created.
            totalBet = amt;
            spriteContainer.SetActive(true);
            textDisplay.gameObject.SetActive(true);
        }

        public void PlaceBet (int chipIndex, int chipValue) {
            // If the pool is exhausted, no chip is placed and the total is left unchanged.
            if (BlackjackGameplay.Instance.ChipPool.TryGetNextObject(startPos, Quaternion.identity, out GameObject go)) {
                BetChip newChip = go.GetComponent<BetChip>();
                newChip.SetupChip(chipIndex);
                newChip.transform.SetParent(myTransform, false);
                // System.Random.Next excludes its upper bound, so with chipOffset 25 each axis
                // gets an offset from -25 to 24. With chipOffset 0, Next(0, 0) returns 0.
                Vector3 newPos = new Vector3(myTransform.position.x + BlackjackGameplay.Instance.RandomNumber.Next(-chipOffset, chipOffset), myTransform.position.y + BlackjackGameplay.Instance.RandomNumber.Next(-chipOffset, chipOffset), 0);
                // Adds a random z spin of -90 to 89 degrees so that stacked chips do not look
                // identical.
                Vector3 newPosR = new Vector3(myTransform.localRotation.x, myTransform.localRotation.y, myTransform.localRotation.z + BlackjackGameplay.Instance.RandomNumber.Next(-90, 90));
                newChip.transform.DOMove(newPos, 0.45f, false).SetEase(Ease.OutCubic);
                newChip.transform.DORotate(newPosR, 0.45f, RotateMode.Fast);
                totalBet += chipValue;
                textDisplay.SetText(totalBet.ToScoringFormatShort());
                if (chipOffset < MAX) {
                    chipOffset += MULT;
                }
            } else { Debug.LogWarning("ChipPool.TryGetNextObject returned no object!"); }
        }

        public void LoseBet () {
            if (TotalBet > 0) {
                BetChip[] chips = myTransform.GetComponentsInChildren<BetChip>();
                for (int i = 0; i < chips.Length; i++) {
                    BetChip chip = chips[i];
                    // Every BetChip child is moved and then deactivated once its tween completes.
                    // ResetBet runs right away, without waiting for the tweens.
                    chip.transform.DOMove(startPosDealer, 0.35f, false).OnComplete(() => chip.gameObject.SetActive(false));
                }
            }
            ResetBet();
        }

        public void ReturnBet () {
            if (TotalBet > 0) {
                // The balance is credited as soon as the call is made, before the chip animation
                // plays.
                QuadeRex.PlayerManager.Instance.PlayerBalance += TotalBet;
                BetChip[] chips = myTransform.GetComponentsInChildren<BetChip>();
                for (int i = 0; i < chips.Length; i++) {
                    BetChip chip = chips[i];
                    chip.transform.DOMove(startPos, 0.35f, false).OnComplete(() => chip.gameObject.SetActive(false));
                }
            }
            ResetBet();
        }
    }
}
