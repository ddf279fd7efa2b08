/*
 * Displays one pooled playing card. SetupCard stores the card data, makes the card opaque, picks
 * front and symbol sprites from suit and symbol, and shows either the face or the back. FlipCard
 * toggles between the two faces, writes the new state into the card data's isVisible and can play
 * a flip sound, while ForceFlipToCardBack only swaps the visuals to the back. Awake caches the
 * Image components that every later call uses, so setup and flips need Awake to have run.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using QuadeRex;
using DoozyUI;

namespace TorsaRo
{
    public class PlayingCard : MonoBehaviour
    {
        [SerializeField] public  Sprite CardBackRef;
        [SerializeField] public Sprite[] CardFrontsNumbersRef;
        [SerializeField] public Sprite[] CardFrontsJacksRef;
        [SerializeField] public Sprite[] CardFrontsQueensRef;
        [SerializeField] public Sprite[] CardFrontsKingsRef;
        [SerializeField] public Sprite[] SymbolsRedRef;
        [SerializeField] public Sprite[] SymbolsBlackRef;
        [SerializeField] public CanvasGroup ThisCanvasGroup;
        [SerializeField] public AudioClip PlayingCardFlipSFX;


        [SerializeField] protected Transform cardBack;
        [SerializeField] protected Transform cardFront;
        [SerializeField] protected Transform cardSymbol;
        protected Image spriteBack;
        protected Image spriteFront;
        protected Image spriteSymbol;

        [HideInInspector]
        public Transform myTransform;
        protected bool isTurnedOver = false;
        /// <summary>
        /// Placeholder until SetupCard replaces it with the caller's object; later flips then write
        /// isVisible on that shared object.
        /// </summary>
        protected CardData myData = new CardData();

        private void Awake()
        {
            myTransform = transform;
            spriteBack = cardBack.GetComponent<Image>();
            spriteFront = cardFront.GetComponent<Image>();
            spriteSymbol = cardSymbol.GetComponent<Image>();
        }

        public void SetupCard(CardData _data, bool flipped)
        {
            this.myData = _data;
            this.isTurnedOver = flipped;

            // alpha starts at 0 to mask out the visibility of the card on awake/enable
            // we only need to fade it in once as the cards are pooled and get re-enabled. We don't need to animate the alpha each time
            ThisCanvasGroup.DOFade(1, 0f);

            // assign card front image
            switch (_data.symbol)
            {
                case Symbols.Sym_A:
                case Symbols.Sym_2:
                case Symbols.Sym_3:
                case Symbols.Sym_4:
                case Symbols.Sym_5:
                case Symbols.Sym_6:
                case Symbols.Sym_7:
                case Symbols.Sym_8:
                case Symbols.Sym_9:
                case Symbols.Sym_10:
                    // Number cards and aces share one front per suit and draw their value on the
                    // separate symbol image, indexed by the symbol's integer value.
                    this.spriteFront.sprite = CardFrontsNumbersRef[(int)_data.suit];
                    this.spriteSymbol.gameObject.SetActive(true);
                  
                    // Suit value 0 or Spade takes the black symbol set; any other suit takes red.
                    if ((int)_data.suit == 0 || _data.suit == Suits.Spade)
                    {
                        this.spriteSymbol.sprite = SymbolsBlackRef[(int)_data.symbol];
                    }
                    else
                    {
                        this.spriteSymbol.sprite = SymbolsRedRef[(int)_data.symbol];
                    }
                    break;
                case Symbols.Sym_J:
                    this.spriteFront.sprite = CardFrontsJacksRef[(int)_data.suit];
                    this.spriteSymbol.gameObject.SetActive(false);
                    break;
                case Symbols.Sym_Q:
                    this.spriteFront.sprite = CardFrontsQueensRef[(int)_data.suit];
                    this.spriteSymbol.gameObject.SetActive(false);
                    break;
                case Symbols.Sym_K:
                    this.spriteFront.sprite = CardFrontsKingsRef[(int)_data.suit];
                    this.spriteSymbol.gameObject.SetActive(false);
                    break;
                // For any other symbol, the front and symbol sprites keep whatever this pooled
                // object showed before.
                default:
                    break;
            }

            // Overrides the symbol visibility set in the switch above, so the symbol image follows
            // the side actually shown.
            if (isTurnedOver)
            {
                spriteBack.gameObject.SetActive(false);
                spriteFront.gameObject.SetActive(true);

                switch (_data.symbol)
                {
                    case Symbols.Sym_J:
                    case Symbols.Sym_Q:
                    case Symbols.Sym_K:
                        spriteSymbol.gameObject.SetActive(false);
                        break;
                    default:
                        spriteSymbol.gameObject.SetActive(true);
                        break;
                }

            }
            else
            {
                spriteBack.gameObject.SetActive(true);
                spriteFront.gameObject.SetActive(false);
                spriteSymbol.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// nosound defaults to true, so the flip is silent unless false is passed.
        /// </summary>
        public void FlipCard(bool nosound = true)
        {
            
            // Face-down to face-up shows the front and, except for J, Q and K, the symbol; face-up
            // to face-down shows only the back.
            if (isTurnedOver == false)
            {
                spriteBack.gameObject.SetActive(false);
                spriteFront.gameObject.SetActive(true);

                switch (myData.symbol)
                {
                    case Symbols.Sym_J:
                    case Symbols.Sym_Q:
                    case Symbols.Sym_K:
                        spriteSymbol.gameObject.SetActive(false);
                        break;
                    default:
                        spriteSymbol.gameObject.SetActive(true);
                        break;
                }


            }
            else
            {
                ForceFlipToCardBack();
            }

            isTurnedOver = !isTurnedOver;
            // After the toggle, isVisible is true exactly when the face is showing.
            myData.isVisible = isTurnedOver;

            if (!nosound)
            {
                UIManager.PlaySound(PlayingCardFlipSFX);
            }
            
        }
        /// <summary>
        /// Changes only what is shown, not isTurnedOver or isVisible, so a FlipCard after a direct
        /// call still acts on the old state: a card marked face-up is turned to its back again and
        /// marked face-down.
        /// </summary>
        public void ForceFlipToCardBack()
        {
            spriteBack.gameObject.SetActive(true);
            spriteFront.gameObject.SetActive(false);
            spriteSymbol.gameObject.SetActive(false);
        }
    }
}
