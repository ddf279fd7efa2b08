using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace TorsaRo {
    /// <summary>
    /// Shows one HandData as a row of card views with a result label and an active glow; _handData
    /// stays null until AddHand is called, so most members need a hand assigned first.
    /// </summary>
    public class PlayerHand : MonoBehaviour {

// VARIABLES ■■■■■■■■■■■■■■■■■■■■■■■■■

        // Inspector Components
        [Header("Hand Panel Reference")]
        public HandData _handData;

        /// <summary>
        /// Refilled from the child PlayingCard components on every layout update, so its order is
        /// the child order, not the deal order.
        /// </summary>
        public PlayingCard[] _cards;

        public TextMeshProUGUI _resultLabel;

        public Color _activeGlowSpriteColor = Color.white;
        public Image _activeGlowSprite;
        public float _deltaRight = -45f;
        public float _initRight = -110f;

        // References
        protected RectTransform _resultTransform;

        // Data
        private Vector3 _resultOriginalPos;
        protected List<PlayingCard> _cardsToDiscard = new List<PlayingCard>();
        protected float handScaleMultiplier = 1f;

// FUNCTIONS ■■■■■■■■■■■■■■■■■■■■■■■■■

        void Awake() {
            // Starts with no hand even if one was set in the Inspector; callers must go through
            // AddHand.
            _handData = null;

            // The label's parent is what gets moved and shown, so the label must sit under a
            // RectTransform parent.
            _resultTransform = _resultLabel.transform.parent.GetComponent<RectTransform>();
            _resultTransform.gameObject.SetActive(false);
            // Captured after hiding so later offsets are always measured from the prefab's layout
            // position.
            _resultOriginalPos = _resultTransform.anchoredPosition;

            _activeGlowSprite.gameObject.SetActive(false);
            _activeGlowSprite.color = _activeGlowSpriteColor;
        }

        /////////////////////////////
        // MANAGE SPRITES AND ART
        /////////////////////////////

        // add a hand to the hand variable
        public void AddHand(HandData hand, bool showResult = true) {
            _handData = hand;
            UpdateCardsPosition();
            if (showResult)
            {
                UpdateCardResult();
            }

            // A hand with no parent seat gets a transparent glow, so later SetActive(true) calls
            // show nothing for it until ClearHands restores the colour.
            if (_handData.parentSeat == null)
            {
                _activeGlowSprite.color = Color.clear;
			}
        }

        // called if a player wants to clean the two variables but not discard the cards
        public void ClearHands() {
            // Undoes the widening done by UpdateCardsPosition, putting the glow's right edge back
            // at -_initRight (110 with the default).
            _activeGlowSprite.rectTransform.offsetMax = new Vector2(-_initRight, _activeGlowSprite.rectTransform.offsetMax.y);
            _activeGlowSprite.gameObject.SetActive(false);
            _activeGlowSprite.color = _activeGlowSpriteColor;
            // Resets the shared HandData before dropping the reference, so the data object is
            // emptied, not just detached.
            _handData.Reset();
            _handData = null;
        }

        // refreshes the result of the current cards
        public void RefreshHand() {
            UpdateCardResult();
        }

        // called if a new card is given to the current hand
        public void AddCard(CardData card) {
            _handData.AddCard(card);
            UpdateCardsPosition();
            UpdateCardResult();
        }

        //called if a hand is blackjack for example
        public void ForceCardResult(bool show = true) {
            _resultTransform.gameObject.SetActive(show);
            _resultLabel.text = _handData.GetValuesText();
        }

        // called internally to update the cards position on the panel when new cards are added
        protected void UpdateCardsPosition() {
            _cards = transform.GetComponentsInChildren<PlayingCard>();

            // The result label slides right 42 units for each card past the second; with 5 cards
            // it moves 3 * 42 = 126.
            _resultTransform.anchoredPosition = new Vector2(_resultOriginalPos.x +
                (_handData.cards.Count > 2 ? (_handData.cards.Count - 2) * 42f : 0f), _resultOriginalPos.y);

            // The glow goes first so it draws behind the cards, and the result goes last so it
            // draws on top of them.
            _activeGlowSprite.rectTransform.SetAsFirstSibling();
            // Each call with more than two cards adds -_deltaRight (45 by default) to the current
            // right offset, so the growth adds up per call, not per card count.
            DOTween.To(() => _activeGlowSprite.rectTransform.offsetMax,
                        x => _activeGlowSprite.rectTransform.offsetMax = x,
                        new Vector2( _activeGlowSprite.rectTransform.offsetMax.x +
                        (_handData.cards.Count > 2 ? -_deltaRight : 0f), _activeGlowSprite.rectTransform.offsetMax.y),
                        0.33333334f);
            _resultTransform.SetAsLastSibling();
        }

        // called internally to update the result of the current cards
        protected void UpdateCardResult() {
            _resultTransform.gameObject.SetActive(true);
            _resultLabel.text = _handData.GetValuesText();
        }

        // called if the hand is moved
        protected void UpdateLastCardPos()
        {
            // Hands without a seat keep their cards where they are.
            if(_handData.parentSeat == null) return;

            for(int i = 0; i < _cards.Length; i++)
            {
                if(i == _cards.Length - 1){
                    // The last card lifts 50 units relative to its current spot after a third of a
                    // second; the others snap back to 0.
                    _cards[i].myTransform.DOLocalMoveY(50f, 0f).SetDelay(0.33333334f).SetRelative();
				}
				else
				{
                    _cards[i].myTransform.DOLocalMoveY(0f, 0f).SetDelay(Time.fixedDeltaTime);
				}
            }
        }

        /////////////////////////////
        // ANIMATE / MODIFY SPRITES
        /////////////////////////////

        // move the elements into the pot
        public void Move(Transform target, Transform distance) {
			// Reparent first so the local move to zero lands the target on the new parent's
			// origin.
			target.SetParent(distance);
			target.DOLocalMove(Vector3.zero, 1f).OnComplete(()=>{
				_activeGlowSprite.gameObject.SetActive(true);
				UpdateCardsPosition();
			});
            target.SetAsFirstSibling();
        }

        // remove a card from the hand
        public void Remove(int index) {
            _handData.RemoveCard(_handData.cards[index]);
			_activeGlowSprite.gameObject.SetActive(false);
        }

        // discard all elements and delete them
        public void Discard(Transform discardTransform) {

			float curDelay = 0.0f;
			float loopDelay = 0.1f;

			foreach(var card in _cards)
            {
					Debug.Log(curDelay);
					// Each card starts 0.1 s after the previous one; curDelay is raised before
					// use, so the first card waits 0.1 s too.
					var fade = card.ThisCanvasGroup.DOFade(0, 0.75f).SetDelay(curDelay += loopDelay);
					card.myTransform.DOMove(discardTransform.position, 0.5f).SetDelay(curDelay).OnComplete(() => {
						// Completing the fade on arrival leaves the card fully transparent even if
						// the fade was still running.
						fade.Kill(true);
					});

					// The tilt uses only loopDelay, so every card tilts at about the same time
					// whatever its place in the deal.
					card.myTransform.DORotate(new Vector3(0f, 0f, 12f), 0.25f, RotateMode.LocalAxisAdd).SetDelay(loopDelay).OnComplete(() => {
						card.ForceFlipToCardBack();
					});

					_cardsToDiscard.Add(card);
			}

			//After card exit animation is done with asigned delays, this is called
            transform.DOScale(Vector3.one, 0).SetDelay(curDelay*3).SetAutoKill(true).OnComplete(()=> {
                foreach(var card in _cardsToDiscard)
                {
                    card.gameObject.SetActive(false);
                }
                _cardsToDiscard.Clear();
                _cards = new PlayingCard[0];
            });
        }

        // reveal the elements on the pot
        public void Reveal(int cardindex, System.Action onCompleteAction, float adddelay) {
            PlayingCard refCard = _cards[cardindex];
            // Yoyo over two loops pushes the card 100 units left and back, ending where it started
            // after 0.5 s.
            refCard.myTransform.DOLocalMove(new Vector3(-100f, 0f, 0f), 0.25f, true).SetRelative().SetDelay(0.25f + adddelay).SetLoops(2, LoopType.Yoyo).SetAutoKill(true).SetUpdate(UpdateType.Late);
            // Zero-length tween as a timer, so the flip and callback fire once the slide returns.
            refCard.myTransform.DOScale(Vector3.one, 0f).SetDelay(0.5f + adddelay).SetAutoKill(true).OnComplete(()=>{
                refCard.FlipCard(false);
                _handData.UpdateValues(true);
                onCompleteAction?.Invoke();
			}).SetUpdate(UpdateType.Late);
        }

        public void UpdateHandPosition(Vector3 newpos, Vector3 newscale) {
            transform.localPosition = newpos;
            transform.localScale = newscale;
        }

        /// <summary>
        /// for animating hand scale when player use hotkeys or hovers on hand
        /// </summary>
        /// <param name="activate"></param>
        /// <param name="immediate"></param>
        public void ScaleHand(bool activate, bool immediate = false) {
            // Relative scaling: activate adds 0.2 on x and y, deactivate takes it away, so
            // unmatched calls make the scale drift.
            transform.DOScale(activate ? new Vector3(0.2f,0.2f,0f) : new Vector3(-0.2f,-0.2f,0f),
                                                                immediate ? 0f : 0.45f).SetAutoKill().SetRelative().SetUpdate(UpdateType.Fixed).OnComplete(()=> 
            {
                //Player can control to stand a hand only when it gets more than 2 cards
                //To control this thing, the outline graphics which is overwrapped in the 2-cards image needs to be set withdrawn
                //so that it behaves as same as standing a hand. 
                if (_handData.cards.Count >= 2)
                {
                    _activeGlowSprite.gameObject.SetActive(activate);
                }
            });
        }
    }
} // namespace TorsaRo
