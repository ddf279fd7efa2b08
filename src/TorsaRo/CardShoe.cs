/*
 * Keeps a multi-deck shoe of card data, shuffles and deals from it, and turns each dealt card into
 * a pooled, animated card object. ShoeData builds the shoe by appending the source deck's cards
 * once per deck and deals from the front. Its Shuffle rebuilds the full set, reorders it with
 * Shuffler and raises OnShuffleAction. CardShoe owns one ShoeData and sizes it in Awake from the
 * current game variant. It routes OnShuffleAction to its shuffle animation. Callers check
 * IsShuffleRequired, call ShuffleDeck when it is true, then deal with DealTopCard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DoozyUI;
using EZObjectPools;
using DG.Tweening;

namespace TorsaRo {

    #region ShoeData
    
    public class ShoeData {
        /// <summary>
        /// Shuffle is wanted once fewer than this many cards remain; with one deck that happens
        /// after 39 of 52 cards are dealt.
        /// </summary>
        private const int SHUFFLE_TRIGGER = 14;
        private int _numDecks = 0;
        private int _totalCards = 0;
        private int _cutCardPos;      // Card at which shuffle will occur once reached
        private DeckData _sourceDeck;
        private List<CardData> _cards;
        public List<CardData> Cards { get { return _cards; } }
        public Action OnShuffleAction;
        /// <summary>
        /// Fraction still undealt: 26 cards left of a one-deck shoe gives 26 / 52 = 0.5.
        /// </summary>
        public float Progress { get { return (float)_cards.Count / _totalCards; } }
        /// <summary>
        /// Reading this changes state: the first read after CreateShoe returns true and sets
        /// IsShuffledAtStart, and later reads only test the remaining count.
        /// </summary>
        public bool IsShuffleRequired {
            get {
                if(IsShuffledAtStart)
                {
                    return (_cards.Count < SHUFFLE_TRIGGER);
                }
                else
                {
                    //1st time gameplay
                    IsShuffledAtStart = true;
                    return true;
                }
            }
        }

        public bool IsShuffledAtStart { get; set; }

        public void CreateShoe(int _num) {
            _sourceDeck = new DeckData();
            _sourceDeck.CreateDeck();
            Debug.Log("CardShoe::CreateShoe, " + _num + " decks");
            _numDecks = _num;
            _totalCards = DeckData.DECK_SIZE * _numDecks;
            _cards = new List<CardData>(_totalCards);

            // Cards start in source-deck order; they are only put in random order by Shuffle.
            for (int i = 0; i < _numDecks; i++) {
                _cards.AddRange( _sourceDeck.Cards );
            }

            IsShuffledAtStart = false;
        }

        public void Shuffle() {
            // Rebuilding from the source deck brings back every dealt card, so each shuffle
            // restores the full shoe before reordering.
            _cards.Clear();
            for (int i = 0; i < _numDecks; i++) {
                _cards.AddRange( _sourceDeck.Cards );
            }
            
            // ShuffleList returns a new list, so Cards refers to a different list object after
            // this line.
            _cards = Shuffler.ShuffleList(_cards);

            if(OnShuffleAction != null){ 
                OnShuffleAction.Invoke();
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
    } // class ShoeData
    
    #endregion ShoeData

    #region Shuffler

    public static class Shuffler {
        //Try accurately Shuffle a list. Ok… a real shuffle is based on a true random…
        public static List<T> ShuffleList<T>(List<T> list) {
            // Picks a random index among the items left in a working copy and moves that item to
            // the output until the copy is empty; the input list is left as it was. Example:
            // [A,B,C] with picks 1, 0, 0 gives [B,A,C].
            List<T> list2 = new List<T>(list);
            List<T> shuffled = new List<T>();
            int inx;
            while (list2.Count > 0) {
                inx = UnityEngine.Random.Range(0, list2.Count);
                T temp = list2[inx];
                shuffled.Add(temp);
                list2.RemoveAt(inx);
            }
            return shuffled;
        }
    }
    #endregion

    public class CardShoe : MonoBehaviour {

        #region Variables

        // DATA Members
        ShoeData _shoe = new ShoeData();

        const int POOL_SIZE = 25;

        [Header("Card Shoe data Members")]
        public GameObject PlayingCardRef;
        Vector3 dealRotation = new Vector3(0, 0, 360);

        int numDecks = 1 ;

        public AudioClip PlayingCardDealSFX;
        public float DealCardTime = 0.33333334f;
        public Ease DealCardEaseType = Ease.OutCubic;

        Transform myTransform;
        EZObjectPool cardPool;

        AICardHandler _smartDeck;
                
        #region Animation Members
        [Header("Animation Members")]
        public Animator _ShuffleAnimator;
        public AudioClip _ShuffleSFX;
        #endregion

        #endregion
        #region MonoBehaviour Functions

        private void Awake(){
            
            myTransform = transform;
            numDecks = BlackjackGameplay.Instance.GetCurrVariant().numDecks;

            _shoe.CreateShoe(numDecks);
            _shoe.OnShuffleAction = ShowShuffleAnimation;

            _smartDeck = new AICardHandler();

            cardPool = EZObjectPool.CreateObjectPool(PlayingCardRef, "Cards", POOL_SIZE, true, true, false);

            // This replaces any inspector value, so every deal tween lasts one third of a second.
            DealCardTime = 0.33333334f;
        }

        #endregion MonoBehaviour
        #region PublicFunctions

		//CALLED BY TEST RECORDER
		public IEnumerator DealEntireDeck()
		{
            // After a 3 s wait, deals the whole remaining shoe into rows at one card every 0.05 s,
            // with no seat as parent.
            yield return new WaitForSeconds(3f);

            Vector3 startPos = new Vector3(-775f, 100f, 0f);

            int cardsDealt = 0;
            float yPos = 0;

            while (_shoe.Cards.Count > 0)
            {
                DealTopCard(myTransform.position, startPos + new Vector3((cardsDealt * 30), yPos, 0f));
                cardsDealt += 1;

                yield return new WaitForSeconds(0.05f);

                // Each deck gets its own row: the 52nd card sits at x = -775 + 51 × 30 = 755, and
                // the next starts again at x = -775, 100 units lower.
                if(cardsDealt == DeckData.DECK_SIZE) {
                    yPos -= 100f;
                    cardsDealt = 0;
                }

            }
        }

        /// <summary>
        /// Returns the clone it animates, or null when the shoe is empty or the pool gives no
        /// object; in the second case the card has still left the shoe.
        /// </summary>
        public CardData DealTopCard(Vector3 startPos, Vector3 endPos, float delay = 0, Transform seatTransform = null, bool isFlippedOnDeal = true) {
            
            CardData nextCard = _shoe.DealTopCard();
            if (nextCard != null) {
                // The shoe holds one CardData per card for all its decks: each dealt card gets its own face.
                nextCard = nextCard.Clone();
                nextCard.isVisible = isFlippedOnDeal;

                GameObject nextObj;
                if (cardPool.TryGetNextObject(startPos, myTransform.localRotation, out nextObj)) {
                    
                    var cardObj = nextObj.GetComponent<PlayingCard>();
                    cardObj.SetupCard(nextCard, false);

					cardObj.myTransform.SetParent(seatTransform);
					if (seatTransform != null) {
						// After SetParent the card is the last child, so childCount - 2 puts it
						// before the previously last child; with 4 children it goes to index 2.
						cardObj.myTransform.SetSiblingIndex(seatTransform.childCount - 2);
					}
                    // The card stays at zero scale until the delayed move starts, so nothing shows
                    // at startPos during the delay.
                    cardObj.myTransform.localScale = Vector3.zero;
                    cardObj.myTransform.position = startPos;
                    cardObj.myTransform.rotation = myTransform.localRotation;

					cardObj.myTransform.DOLocalMove(endPos, DealCardTime).OnStart(()=>{
                        UIManager.PlaySound(PlayingCardDealSFX);
                        cardObj.myTransform.localScale = Vector3.one;
                    }).OnComplete(()=>{
                        cardObj.myTransform.localPosition = new Vector3(endPos.x, endPos.y, 0f);
                    }).SetDelay(delay).SetEase(DealCardEaseType);

                    // The spin takes half the deal time, and only after it does the card turn
                    // face-up.
                    cardObj.myTransform.DORotate(dealRotation, DealCardTime * 0.5f, RotateMode.FastBeyond360).SetDelay(delay).OnComplete(()=>{
                        if(isFlippedOnDeal){
                            cardObj.FlipCard();
                        }
                    });

                    return nextCard;
                }
                else return null;
            }
            else {
                return null;
            }
        }

        public bool IsShuffleRequired() {
            return _shoe.IsShuffleRequired;
        }

        public void PrepareCardsForDeal(GameSeat[] seats) {
            _smartDeck.PrepareCardsForDeal(_shoe, seats);
        }

        public void ShuffleDeck(){
            // Shuffle calls OnShuffleAction, which runs the shuffle animation and sound.
            _shoe.Shuffle();
        }

        protected void ShowShuffleAnimation(){
            
            // The object is activated first so the animator reports its playing clip; index [0]
            // needs a clip on layer 0.
            _ShuffleAnimator.gameObject.SetActive(true);
            float animTime = (_ShuffleAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.length);

            // Tweening scale to its current value changes nothing visible. It acts as a timer that
            // plays the sound and then deactivates the object after one clip length.
            _ShuffleAnimator.transform.DOScale(_ShuffleAnimator.transform.localScale, animTime).SetUpdate(UpdateType.Late).OnStart(()=>{
                _ShuffleAnimator.gameObject.SetActive(true);
                UIManager.PlaySound(_ShuffleSFX);
            }).OnComplete(()=>{
                _ShuffleAnimator.gameObject.SetActive(false);
            });
        }

        #endregion
    } // class CardShoe
    
} // namespace TorsaRo
