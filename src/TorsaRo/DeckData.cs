/*
 * Builds a 52-card deck of card data and deals from its front, returning null once it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorsaRo {
    public class DeckData {

        public static int DECK_SIZE = 52;
        protected List<CardData> _cards;
        public List<CardData> Cards { get { return _cards; } }
        public void CreateDeck() {
			_cards = new List<CardData>(DECK_SIZE);

            // Suit-major order: suit values 0-3, each with symbol values 0-12, so a card's index
            // is suit × 13 + symbol.
            for (int s = 0; s < 4; s++) {
                Suits suit = (Suits)s;
                for (int I = 0; I < 13; I++) {
                    Symbols symbol = (Symbols)I;
                    CardData card = new CardData( suit, symbol );
                    _cards.Add( card );
                }
            }
        }
        public CardData DealTopCard() {
            if (_cards.Count > 0) {
                CardData card = new CardData();
                card = _cards[0];
                _cards.RemoveAt(0);
                return card;
            }
            else {
                return null;
            }
        }
    }
} // namespace TorsaRo
