/*
 * Keeps the bet chip buttons in step with the player's balance and turns chip presses into bets.
 * RefreshChips walks the ChipValues members in enum order, pairs each with the button at the same
 * index, and enables that button only when the balance covers the chip's value. Each PressBet
 * method sends one fixed chip to the gameplay singleton's PlaceBet for bet area 0.
 * PlaceBetMultiple breaks an amount into chips greedily, largest first, and reports each chip
 * through a callback instead of placing the bet itself.
 */
using UnityEngine;

namespace TorsaRo
{
    public class BetChipController : MonoBehaviour
    {
        /// <summary>
        /// Must be ordered like the ChipValues enum and hold at least one button per member, since
        /// RefreshChips indexes it by enum position.
        /// </summary>
        [SerializeField] private ButtonDeal[] BetButtons;

        public void RefreshChips()
        {
            QuadeRex.PlayerManager _player_mgr = QuadeRex.GenericSingleton<QuadeRex.PlayerManager>.Instance;
            int i = 0;
            foreach (ChipValues b in System.Enum.GetValues(typeof(ChipValues)))
            {
                int betValue = BetChipsData.GetChipValue(b);
                // The test is greater-or-equal, so a chip whose value equals the balance stays
                // enabled.
                BetButtons[i].isInteractable = _player_mgr.PlayerBalance >= betValue;
                i++;
            }
        }

        public void PressBet50()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip50, 0);
        }

        public void PressBet250()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip250, 0);
        }

        public void PressBet500()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip500, 0);
        }

        public void PressBet1k()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip1k, 0);
        }

        public void PressBet5k()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip5k, 0);
        }

        public void PressBet10k()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip10k, 0);
        }

        public void PressBet50k()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip50k, 0);
        }

        public void PressBet100k()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip100k, 0);
        }

        public void PressBet500k()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip500k, 0);
        }

        public void PressBet1m()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.PlaceBet(ChipValues.Chip1m, 0);
        }

        /// <summary>
        /// Example, if the chip values were 500, 250 and 50: an amount of 820 yields 500, 250 and
        /// 50 with one callback each, and the remaining 20 is dropped because no chip fits it. An
        /// amount of zero or less makes no calls.
        /// </summary>
        public void PlaceBetMultiple(int betValue, int betareaindex, System.Action<ChipValues, int> betPlaceAction)
        {
            // Create ChipValue dictionary
            System.Collections.Generic.SortedDictionary<ChipValues, int> chipvalues = new System.Collections.Generic.SortedDictionary<ChipValues, int>();
            System.Array enumvalues = System.Enum.GetValues(typeof(ChipValues));
            int totCheckValue = 0;

            foreach (ChipValues cv in enumvalues)
            {
                int chipvalue = BetChipsData.GetChipValue(cv);
                // Zero-valued chips are left out, so they can never be picked.
                if (chipvalue > 0)
                    chipvalues.Add(cv, chipvalue);
            }
            while (betValue > 0)
            {
                int closestValue = 0;
                ChipValues tempenum = ChipValues.Chip50;

                // Need to move from the highest value chip to the lowest value chip
                foreach (System.Collections.Generic.KeyValuePair<ChipValues, int> kvp in System.Linq.Enumerable.OrderByDescending(chipvalues, kvp => kvp.Value))
                {
                    if (betValue >= kvp.Value)
                    {
                        closestValue = kvp.Value;
                        tempenum = kvp.Key;
                        break;
                    }
                }
                // closestValue stays 0 only when even the smallest chip exceeds the remainder,
                // which ends the loop; the placeholder Chip50 in tempenum is never passed on in
                // that case.
                if (closestValue > 0)
                {
                    totCheckValue += closestValue;
                    betValue -= closestValue;
                    betPlaceAction.Invoke(tempenum, betareaindex);
                }
                else
                {
                    break;
                }
            }
        }
    }
}
