/*
 * Breaks bet amounts into chips, using a denomination list that is expected in ascending order.
 */
using System.Collections.Generic;

namespace TorsaRo
{
    public class CasherData
    {
        public List<int> chips;

        public CasherData(List<int> chips)
        {
            this.chips = chips;
        }

        public BetData GetBet(int value)
        {
            var chips = ConvertBetValueToChips(value);
            return new BetData(value, chips);
        }

        /// <summary>
        /// Splits the amount greedily, largest chip first, working on a reversed copy so the stored
        /// list keeps its order. With chips 50, 250 and 500 and a value of 820, it takes 500 (320
        /// left), then 250 (70 left), then 50, giving 500, 250 and 50; the remaining 20 is dropped.
        /// Every chip must be nonzero or the division throws.
        /// </summary>
        public List<int> ConvertBetValueToChips(int value)
        {
            var chipsList = new List<int>();
            var chipCopy = new List<int>(chips);
            chipCopy.Reverse();
            foreach (var chip in chipCopy)
            {
                chipsList.AddRange(GetChipsOfOneDenomination(value, chip));
                value %= chip;
                if (value <= 0)
                {
                    break;
                }
            }
            return chipsList;
        }

        private List<int> GetChipsOfOneDenomination(int value, int chip)
        {
            List<int> chips = new List<int>();
            int ammount = value / chip;
            for (int i = 0; i < ammount; i++)
            {
                chips.Add(chip);
            }
            return chips;
        }

        /// <summary>
        /// Same greedy walk, but it sums the chips instead of listing them, so 820 with the chips
        /// above gives 800.
        /// </summary>
        public int ConvertBetValueToValidBetValue(int value)
        {
            int calculatedBetValue = 0;
            var chipCopy = new List<int>(chips);
            chipCopy.Reverse();
            foreach (var chip in chipCopy)
            {
                calculatedBetValue += GetBetChipOfOneDenomination(value, chip);
                value %= chip;
                if (value <= 0)
                {
                    break;
                }
            }
            return calculatedBetValue;
        }

        private int GetBetChipOfOneDenomination(int value, int chip)
        {
            int calculateBetValue = 0;
            int ammount = value / chip;
            for (int i = 0; i < ammount; i++)
            {
                calculateBetValue += chip;
            }
            return calculateBetValue;
        }

        /// <summary>
        /// Returns the first entry, which is the smallest only if chips is ascending; an empty list
        /// throws.
        /// </summary>
        public int GetMinChipValue()
        {
            return chips[0];
        }
    }
}
