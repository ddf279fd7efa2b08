/*
 * Holds one playing card's suit, symbol, visibility and the blackjack values it can count as.
 */
using System.Collections.Generic;

namespace TorsaRo
{
    public class CardData
    {
        public const int TEN_VALUE = 10;
        public const int ELEVEN_VALUE = 11;

        public Suits suit;
        public Symbols symbol;
        public List<int> values = new List<int>();
        public bool isVisible = true;

        public CardData()
        {

        }

        public CardData(Suits suit, Symbols symbol)
        {
            this.suit = suit;
            this.symbol = symbol;

            // Jacks, queens and kings count 10, numbered cards count their symbol's integer value
            // plus one, and an ace gets that same value plus 11, so only an ace has two entries in
            // values.
            switch (symbol)
            {
                case Symbols.Sym_J:
                case Symbols.Sym_Q:
                case Symbols.Sym_K:
                    values.Add(TEN_VALUE);
                    break;
                case Symbols.Sym_A:
                    values.Add((int)symbol + 1);
                    values.Add(ELEVEN_VALUE);
                    break;
                default:
                    values.Add((int)symbol + 1);
                    break;
            }
        }

        /// <summary>
        /// The clone shares the same values list rather than a copy, and isVisible is not copied,
        /// so the clone starts as true.
        /// </summary>
        public CardData Clone()
        {
            return new CardData()
            {
                suit = this.suit,
                symbol = this.symbol,
                values = this.values
            };
        }

        public bool HasValue(int value)
        {
            return values.Contains(value);
        }

        /// <summary>
        /// Packs suit and symbol into one number in blocks of 13 per suit, counting suits from 1;
        /// for example, suit 2 and symbol 5 give 13 + 5 = 18.
        /// </summary>
        public int GetIntRepresentation()
        {
            return (((int)suit - 1) * 13) + (int)symbol;
        }

        public override string ToString()
        {
            return "" + symbol + " of " + suit;
        }

    }
}
