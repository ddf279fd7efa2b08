/*
 * Deals a freshly created deck onto the screen as an animation. Awake builds a pool of 52 card
 * objects and a new deck; Start launches a coroutine that, after 3 s, takes the top card every 0.1
 * s until the deck is empty, pulls a pooled card at this object's position and tweens it face up
 * into a row.
 */
using DG.Tweening;
using EZObjectPools;
using System.Collections;
using UnityEngine;

namespace TorsaRo
{
    public class DeckOfCards: MonoBehaviour
    {
        private const int POOL_SIZE = 52;

        private Vector3 dealRotation = new Vector3(0, 0, 360);
        public GameObject PlayingCardRef;

        private Transform myTransform;

        private EZObjectPool cardPool;
        private DeckData _deck;

        private void Awake()
        {
            myTransform = this.transform;
            this.cardPool = EZObjectPool.CreateObjectPool(this.PlayingCardRef, "Cards", POOL_SIZE, true, true,false);

            _deck = new DeckData();
            _deck.CreateDeck();

        }

        private void Start()
        {
            StartCoroutine(DealEntireDeck());
        }


        public IEnumerator DealEntireDeck()
        {
            yield return new WaitForSeconds(3);

            // Cards land left to right 30 units apart from x = -775; the tenth card (i = 9) lands
            // at x = -505.
            Vector3 startPos = new Vector3(-775,0,0);

            int i = 0;
            // The loop ends only once the deck's Cards count reaches zero.
            while(_deck.Cards.Count > 0)
            {
                DealTopCard(myTransform.position, startPos + new Vector3(i * 30,0,0));
                i++;
                yield return new WaitForSeconds(0.1f);
            }
        }

        public void DealTopCard(Vector3 startPos, Vector3 endPos)
        {
            CardData topCard = _deck.DealTopCard();
            Debug.Log("Top Card = " + topCard);

            GameObject card;

            // Nothing is shown when the deck is empty or the pool has no free object; in the
            // latter case the drawn card is still gone from the deck.
            if(topCard != null && cardPool.TryGetNextObject(startPos, myTransform.localRotation, out card))
            {
                PlayingCard pc = card.GetComponent<PlayingCard>();
                pc.SetupCard(topCard, true);

                // Animate the card to the endPosition
                pc.transform.DOMove(endPos, 0.2f)
                    .SetEase(Ease.OutCubic);

                // FastBeyond360 makes the 360-degree target spin a full turn instead of leaving
                // the card where it is.
                pc.transform.DORotate(dealRotation, 0.2f, RotateMode.FastBeyond360);
            }
        }
    }
}
