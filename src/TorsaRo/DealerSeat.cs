/*
 * Specialises Seat for the dealer. Awake fixes handsNum at 1, attaches an AnimationBlackjackCheck
 * to the hand, and instantiates an optional debug circle and a single fanfare. PlayFanfare plays
 * either the hand's result or the no-blackjack fanfare, and CheckForBlackjackAnimation passes the
 * blackjack flag and both callbacks to the check component and returns its float.
 */
using UnityEngine;
using QuadeRex;
using TMPro;
using System;

namespace TorsaRo
{
    public class DealerSeat : Seat
    {
        [SerializeField] private GameObject SpriteDebugCircleRef;

        [SerializeField] private AnimationBlackjackCheck DealerHandBJCheckHandler;

        protected override void Awake()
        {
            // Set before base.Awake runs so the value is in place during base setup. The fanfare
            // array below is also sized from it.
            this.handsNum = 1; // dealer has only 1 hand
            base.Awake();

            // Added at runtime, replacing any serialized reference in this field.
            DealerHandBJCheckHandler = PlayerHand.gameObject.AddComponent<AnimationBlackjackCheck>();

            #region Instantiate Debug Circles
            if (SpriteDebugCircleRef)
            {
                GameObject g = Instantiate(SpriteDebugCircleRef, myTransform, false);
                g.name = SpriteDebugCircleRef.name;
                // As first sibling the circle renders behind the seat's other children.
                g.transform.SetAsFirstSibling();
            }
            #endregion
            #region Instantiate Player Hand Fanfares
            if (PlayerHandFanfareRef)
            {
                playerHandFanfare = new PlayerHandFanfare[this.handsNum];

                for (int i = 0; i < this.handsNum; i++)
                {
                    playerHandFanfare[i] = Instantiate<PlayerHandFanfare>(PlayerHandFanfareRef, myTransform, false);
                    playerHandFanfare[i].gameObject.name = PlayerHandFanfareRef.name;
                }
            }
            #endregion
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Uses fanfare index 0, which exists only when PlayerHandFanfareRef was assigned at Awake.
        /// </summary>
        public override void PlayFanfare(bool isBJCheckFailed = false)
        {
            if (!isBJCheckFailed)
            {
                playerHandFanfare[0].PlayFanfare(this.PlayerHand._handData.result);
            }
            else
            {
                playerHandFanfare[0].PlayFanfareNoBlackjack();
            }
        }

        /// <summary>
        /// The HandData overload does nothing for the dealer.
        /// </summary>
        public override void PlayFanfare(HandData H)
        {
        }


        public float CheckForBlackjackAnimation(bool isBlackjack, Action BlackjackCallback, Action NonBlackjackCallback)
        {
            // The flag is stored on the component before the call, and the call's float is
            // returned unchanged.
            this.DealerHandBJCheckHandler.isBlackjack = isBlackjack;
            return this.DealerHandBJCheckHandler.AnimationCheckForBlackjack(BlackjackCallback, NonBlackjackCallback);
        }
    }
}
