/*
 * Holds one blackjack hand's cards, bet and flags, and caches every distinct total the cards can
 * make. AddCard and RemoveCard rebuild that cache from visible cards only, while
 * UpdateValues(false) also counts hidden cards. IsBust, GetBestValue, Is21, IsSoft17 and
 * GetValuesText read the cache, so it must be rebuilt after any card changes. The player's balance
 * is captured when the hand is built, and the split and double checks compare it with the bet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using QuadeRex;

namespace TorsaRo
{
    public class HandData
    {
        public const int INITIAL_HAND_CARDS = 2;
        public const int SPLIT_AVAILABLE = 2;
        public const int HAND_17 = 17, HAND_20 = 20, HAND_21 = 21;

        public HandResult result;
        public int payout = 0;
        public BetData bet = null;
        public GameSeat parentSeat = null;
        public PlayerHand parentHand = null;
        public bool isInsured = false;
        public bool isDoubled = false;
        public List<CardData> cards = new List<CardData>();
        public bool isSplitAvailable = true;

        private int money;

        private List<int> _values = new List<int>();

        public HandData(BetData bet, GameSeat seat, PlayerHand ph)
        {
            this.bet = bet;
            this.parentSeat = seat;
            this.parentHand = ph;
            this.money = GenericSingleton<PlayerManager>.Instance.PlayerBalance;
            isSplitAvailable = true;
            isDoubled = false;
        }

        public void AddCard(CardData card)
        {
            cards.Add(card);
            UpdateValues(true);
        }

        public void RemoveCard(CardData card)
        {
            cards.Remove(card);
            UpdateValues(true);
        }

        public void UpdateValues(bool onlyVisibleCards)
        {
            _values.Clear();
            AddValuesRecursively(0, 0, onlyVisibleCards);
        }

        /// <summary>
        /// Walks every combination of each card's values depth first; when onlyVisibleCards is
        /// true, hidden cards add nothing. If an ace's values are 1 and 11, an ace and a 6 give 7
        /// and 17, and two aces give 2, 12 and 22, with the duplicate 12 skipped. A null card stops
        /// the walk and records the total so far.
        /// </summary>
        private void AddValuesRecursively(int currentCardIndex, int currentValue, bool onlyVisibleCards)
        {
            if (currentCardIndex < cards.Count)
            {
                CardData cardData = cards[currentCardIndex];
                if (cardData != null)
                {
                    for (int e = 0; e < cardData.values.Count; e++)
                    {
                        int newValue = cardData.values[e];
                        int currentValue2 = ((cardData.isVisible || !onlyVisibleCards) ? (currentValue + newValue) : currentValue);
                        AddValuesRecursively(currentCardIndex + 1, currentValue2, onlyVisibleCards);
                    }
                }
                else if (!_values.Contains(currentValue))
                {
                    _values.Add(currentValue);
                }
            }
            else if (!_values.Contains(currentValue))
            {
                _values.Add(currentValue);
            }
        }

        public bool IsBlackjack()
        {
            return cards.Count == 2 && Is21();
        }
        /// <summary>
        /// Sums both cards, hidden ones included, and takes the second entry of values for a
        /// multi-valued card. An ace whose second value is 11 plus a ten-value card therefore gives
        /// 21. It does not read the cached totals.
        /// </summary>
        public bool isDealerBlackjack()
        {
            int sum = 0;
            if (cards.Count == 2)
            {
                foreach (var card in cards)
                {
                    if (card.values.Count > 1)
                        sum += card.values[1];
                    else
                        sum += card.values[0];
                }
            }

            return sum == 21;
        }

        public bool Is21()
        {
            return GetBestValue() == HAND_21;
        }

        /// <summary>
        /// The hand is bust only if even its lowest total is over 21, so totals of 12 and 22 are
        /// not bust.
        /// </summary>
        public bool IsBust()
        {
            int minValue = int.MaxValue;

            for (int i = 0; i < _values.Count; i++)
            {
                minValue = Mathf.Min(minValue, _values[i]);
            }

            return minValue > HAND_21;
        }

        /// <summary>
        /// True only with a visible ace, a total of 7 and a best total of 17. A+6 and A+A+5 (7/17)
        /// qualify; A+6+10 (17/27) does not.
        /// </summary>
        public bool IsSoft17()
        {
            if (IsCardInHand(Symbols.Sym_A))
            {
                return _values.Contains(7) && GetBestValue() == 17;
            }

            return false;
        }

        /// <summary>
        /// Both checks look at the second card, cards[1], and return false when the hand has fewer
        /// than two cards.
        /// </summary>
        public bool IsShowingATenValueCard()
        {
            return cards.Count > 1 && cards[1].HasValue(10);
        }

        public bool IsShowingAnAce()
        {
            return cards.Count > 1 && cards[1].symbol == Symbols.Sym_A;
        }

        public bool IsCardInHand(Symbols cardValue)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].symbol == cardValue && cards[i].isVisible)
                    return true;
            }

            return false;
        }

        public bool CanBeSplit()
        {
            // Compares the first entry of each card's values, so any two cards whose first values
            // match count as a pair.
            return money >= bet.value && cards.Count == 2 && isSplitAvailable && cards[0].values[0] == cards[1].values[0];
        }

        public bool CanBeDoubled()
        {
            return money >= bet.value && cards.Count == 2;
        }
        /// <summary>
        /// Highest total not over 21, or 0 when every total busts; 7 and 17 give 17, and 12 and 22
        /// give 12.
        /// </summary>
        public int GetBestValue()
        {
            int bestValue = 0;

            for (int i = 0; i < _values.Count; i++)
            {
                int value = _values[i];
                if (value > bestValue && value <= HAND_21)
                {
                    bestValue = value;
                }
            }

            return bestValue;
        }

        /// <summary>
        /// A total of 21 is returned on its own. Otherwise the first total is shown and later ones
        /// are appended with slashes: a player drops totals over 21, while the dealer (no
        /// parentSeat) appends totals up to 17 and lets a total of 18 to 21 replace the whole text,
        /// so 8 and 18 show as "18". Returns null when there are no totals.
        /// </summary>
        public string GetValuesText()
        {
            foreach (int value in _values)
            {
                if (value == HAND_21)
                {
                    return HAND_21.ToString();
                }
            }

            if (_values.Count > 0)
            {
                string valuesText = _values[0].ToString();

                for (int i = 1; i < _values.Count; i++)
                {
                    int currentValue = _values[i];

                    if (parentSeat == null)
                    {
                        // This is the dealer so we want to split all values up until 17
                        if (currentValue <= HAND_17)
                        {
                            valuesText += "/" + _values[i];
                        }
                        else if (currentValue <= HAND_21)
                        {
                            valuesText = currentValue.ToString();
                        }
                    }
                    else
                    {
                        // This is a player so we just want to see the potential values of their hand
                        if (currentValue <= HAND_21)
                        {
                            valuesText += "/" + _values[i];
                        }
                    }
                }

                return valuesText;
            }

            return null;
        }

        /// <summary>
        /// Each card is cloned, but the copy shares the same bet object, has no seat or hand, and
        /// reads the balance from PlayerManager again.
        /// </summary>
        public HandData Clone()
        {
            HandData data = new HandData(bet, null, null);
            foreach (var c in cards)
            {
                data.AddCard(c.Clone());
            }
            return data;
        }

        /// <summary>
        /// Clears result, bet, insurance and cards; payout, isDoubled, isSplitAvailable and the
        /// cached totals are left unchanged.
        /// </summary>
        public void Reset()
        {
            result = HandResult.None;
            bet = null;
            isInsured = false;
            cards.Clear();
        }
    }
}
