/*
 * Holds the settings for one blackjack variant: deck count, bet limits and chip values, table
 * colors and text materials, and a named wheel configuration asset. Serializable lets Unity store
 * it and edit it in the inspector.
 */
using UnityEngine;

namespace TorsaRo
{
    [System.Serializable]
    public class BlackjackVariantsData
    {
        public BJ_VARIANT variant;
        public string name;
        public string detail;
        public int numDecks;
        public int minBet;
        public int maxBet;
        public ChipValues[] betAmtData;
        public Color FeltColor;
        public Color SpotlightColor;
        public Color FeltGraphicColor;
        public Color FeltWordsColor;
        public Color FeltSymbolsColor;
        public Color FeltBetColor;
        public Color PlayerSeatColor;
        public Material SeatFontTextMaterial;
        public Material BetFontTextMaterial;
        public string configWheelName;
        public TextAsset wheelConfig;
    }
}
