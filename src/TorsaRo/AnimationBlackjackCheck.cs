/*
 * Plays a peek animation on this object's two card children. Both cards slide apart, tilt, hold,
 * straighten and slide back, after which one of two callbacks runs depending on isBlackjack. The
 * caller sets isBlackjack and then calls AnimationCheckForBlackjack, which returns the animation's
 * length so the caller can schedule what follows.
 */
using DG.Tweening;
using UnityEngine;

namespace TorsaRo
{
    public class AnimationBlackjackCheck : MonoBehaviour
    {
        protected Transform myTransform;
        protected Transform[] Cards;

        public float GeneralAnimationTime = 0.1875469f;
        public float CheckCardTime = 0.26256564f;
        public float PauseBeforeCheckCardTime = 0.3750938f;
        public float PauseAfterCheckCardTime = 0.1875469f;

        /// <summary>
        /// Set by the caller before the check; not saved with the scene.
        /// </summary>
        [System.NonSerialized]
        public bool isBlackjack;

        Sequence cardcheck1;
        Sequence cardcheck2;
        void Awake()
        {
            myTransform = transform;
        }

        /// <param name="BlackjackAction">action to be called if cards sums is 21</param>
        /// <param name="NonBlackjackAction">action to be called if cards sums is not 21</param>
        /// <returns>full animation length</returns>
        public float AnimationCheckForBlackjack(System.Action BlackjackAction, System.Action NonBlackjackAction)
        {
            // Card children are read again on each call. The method needs at least two PlayingCard
            // children, and the first two found are animated.
            GetCardsTransforms();

            // One sequence per card so both run side by side; each plays once and is killed when
            // done.
            cardcheck1 = DOTween.Sequence().SetLoops(1).SetAutoKill(true);
            cardcheck2 = DOTween.Sequence().SetLoops(1).SetAutoKill(true);
            cardcheck1.AppendInterval(PauseBeforeCheckCardTime);
            cardcheck2.AppendInterval(PauseBeforeCheckCardTime);

            cardcheck1.Append(Cards[0].DOLocalMove(new Vector3(-15f, 0f, 0f), GeneralAnimationTime, true).SetRelative(true));
            cardcheck2.Append(Cards[1].DOLocalMove(new Vector3(15f, 0f, 0f), GeneralAnimationTime, true).SetRelative(true));

            cardcheck1.Append(Cards[0].DOLocalRotate(new Vector3(0f, 0f, 15f), GeneralAnimationTime, RotateMode.LocalAxisAdd));
            cardcheck2.Append(Cards[1].DOLocalRotate(new Vector3(0f, 0f, -15f), GeneralAnimationTime, RotateMode.LocalAxisAdd));

            cardcheck1.AppendInterval(CheckCardTime);
            cardcheck2.AppendInterval(CheckCardTime);

            // Rotation goes back to zero local rotation, not to whatever angle the card started
            // at.
            cardcheck1.Append(Cards[0].DOLocalRotate(new Vector3(0f, 0f, 0f), GeneralAnimationTime / 1f, RotateMode.Fast));
            cardcheck2.Append(Cards[1].DOLocalRotate(new Vector3(0f, 0f, 0f), GeneralAnimationTime / 1f, RotateMode.Fast));

            if (isBlackjack)
            {
                cardcheck1.Append(Cards[0].DOLocalMove(new Vector3(15f, 0f, 0f), GeneralAnimationTime, true).SetRelative(true));
                cardcheck2.Append(Cards[1].DOLocalMove(new Vector3(-15f, 0f, 0f), GeneralAnimationTime, true).SetRelative(true));

                cardcheck1.AppendInterval(PauseAfterCheckCardTime);
                cardcheck2.AppendInterval(PauseAfterCheckCardTime);

                // The callback sits on the second card's sequence after the final pause, so it
                // runs when the returned time has passed.
                cardcheck2.AppendCallback(() =>
                {
                    BlackjackAction?.Invoke();
                    Debug.Log("Insurance isBlackjack Check Callback!");
                });
            }
            else
            {
                cardcheck1.Append(Cards[0].DOLocalMove(new Vector3(15f, 0f, 0f), GeneralAnimationTime, true).SetRelative(true));
                cardcheck2.Append(Cards[1].DOLocalMove(new Vector3(-15f, 0f, 0f), GeneralAnimationTime, true).SetRelative(true));

                cardcheck1.AppendInterval(PauseAfterCheckCardTime);
                cardcheck2.AppendInterval(PauseAfterCheckCardTime);

                cardcheck2.AppendCallback(() =>
                {
                    NonBlackjackAction?.Invoke();
                    Debug.Log("Insurance isNNOTBlackjack Check Callback!");
                    // After a 2-second delay, the second card's scale is set to one in a single
                    // instant step.
                    Cards[1].DOScale(Vector3.one, 0f).SetDelay(2f).OnStart(() => { });
                });

            }
            cardcheck1.Play();
            cardcheck2.Play();

            // Four moves plus the three pauses. With the default fields, 4 × 0.1875469 +
            // 0.26256564 + 0.1875469 + 0.3750938 ≈ 1.575 s.
            float totalanimationtime = (GeneralAnimationTime * 4f) + CheckCardTime + PauseAfterCheckCardTime + PauseBeforeCheckCardTime;
            return totalanimationtime;
        }

        void GetCardsTransforms()
        {
            PlayingCard[] cards = myTransform.GetComponentsInChildren<PlayingCard>();
            Cards = new Transform[cards.Length];
            for (int i = 0; i < Cards.Length; i++)
            {
                Cards[i] = cards[i].myTransform;
            }
        }
    }
}
