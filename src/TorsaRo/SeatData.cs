/*
 * Tracks a seat's hands and pending bet. Money is backed by BalanceManager for human seats and is
 * unlimited for AI seats.
 */
using System.Collections.Generic;
using UnityEngine;
using QuadeRex;

namespace TorsaRo
{

    public class SeatData
    {
        private bool _isAI;

        private BetChipController chipController;
        private BetChipController insuranceChipController;

        public int money
        {
            get
            {
                if (_isAI)
                    return int.MaxValue;
                else
                    return BalanceManager.CurrentBalance;
            }
            // A human seat turns the assignment into a balance change: with 1000 held, setting
            // 1200 calls ModifyBalance(200, false). AI seats ignore it and always read
            // int.MaxValue.
            set
            {
                if (_isAI)
                    return;
                BalanceManager.ModifyBalance(value - this.money, false);
            }
        }

        public bool IsAI { get { return _isAI; } }

        public List<HandData> hands = new List<HandData>();

        public BetData currentBet = new BetData(0, new List<int>());

        public SeatData(bool isAI = false)
        {
            _isAI = isAI;
        }

        public HandData GetHand(int index)
        {
            return hands[index];
        }

        public void PlaceBet()
        {
        }

        public void ResetBet()
        {
        }

        public void AddHand()
        {
        }

        public void AddHand(HandData hand)
        {
            hands.Add(hand);
        }

        /// <summary>
        /// Detaches each hand from this seat before clearing the list; the default total reset also
        /// refunds the pending bet.
        /// </summary>
        public void Reset(bool isTotalReset = true)
        {
            for (int i = 0; i < hands.Count; i++)
            {
                hands[i].parentSeat = null;
            }

            hands.Clear();

            if (isTotalReset)
                ResetCurrentBet();
        }

        /// <summary>
        /// Adds the bet back through money, so 300 staked on a balance of 700 gives 1000, then
        /// empties the bet in place.
        /// </summary>
        public void ResetCurrentBet()
        {
            this.money += currentBet.value;
            currentBet.chips.Clear();
            currentBet.value = 0;
        }
    }
}
