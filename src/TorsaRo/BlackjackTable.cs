/*
 * Dresses the table for the current blackjack variant when it starts: the felt layers take their
 * colours from the variant data, with the main and right felt sharing one graphic colour, and the
 * minimum-bet label, discard pile and card shoe sprites are picked from arrays by the variant's
 * integer value.
 */
using UnityEngine;
using UnityEngine.UI;
using QuadeRex;

namespace TorsaRo
{
    public class BlackjackTable : MonoBehaviour
    {
        [SerializeField] Image SpriteFelt;
        [SerializeField] Image SpriteFeltMain;
        [SerializeField] Image SpriteFeltRight;
        [SerializeField] Image SpriteFeltWords;
        [SerializeField] Image SpriteFeltSymbols;
        [SerializeField] Image SpriteFeltMinBet;
        /// <summary>
        /// This array and the two below must be ordered by BJ_VARIANT and hold an entry for every
        /// variant in use, or Start indexes past their end.
        /// </summary>
        [SerializeField] Sprite[] SpriteMinBetRef;

        [Header("More extended sprite options")]
        [SerializeField] Image SpriteCardDiscard;
        [SerializeField] Image SpriteCardShoe;

        [SerializeField] Sprite[] SpriteDiscards;
        [SerializeField] Sprite[] SpriteCardShoes;

        public Vector3 CardShoePosition;
        public Vector3 DiscardPilePosition;

        public void Start()
        {
            BlackjackVariantsData CurrVariantInfo = QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.GetCurrVariant();
            SpriteFelt.color = CurrVariantInfo.FeltColor;
            SpriteFeltMain.color = SpriteFeltRight.color = CurrVariantInfo.FeltGraphicColor;
            SpriteFeltWords.color = CurrVariantInfo.FeltWordsColor;
            SpriteFeltSymbols.color = CurrVariantInfo.FeltSymbolsColor;
            SpriteFeltMinBet.color = CurrVariantInfo.FeltBetColor;
            SpriteFeltMinBet.sprite = SpriteMinBetRef[(int)CurrVariantInfo.variant];

            SpriteCardDiscard.sprite = SpriteDiscards[(int)CurrVariantInfo.variant];
            SpriteCardShoe.sprite = SpriteCardShoes[(int)CurrVariantInfo.variant];
        }
    }
}
