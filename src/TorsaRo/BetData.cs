/*
 * Pairs a bet's total with its chips; the constructor stores the given list itself, not a copy.
 */
using System.Collections.Generic;

namespace TorsaRo
{
    public class BetData
    {
        public int value;
        public List<int> chips = new List<int>();

        public BetData(int value, List<int> chips)
        {
            this.chips = chips;
            this.value = value;
        }
    }
}
