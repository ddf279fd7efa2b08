/*
 * Turns over the dealer's hidden card with the play buttons hidden, then waits until the time
 * returned by the reveal. After that it either goes straight to result setup or starts the
 * dealer's turn with the dealer seat's hand.
 */
using QuadeRex;
using UnityEngine;
using DG.Tweening;

namespace TorsaRo
{
    public class BJ_RevealHandState : aBJHandState
    {
        public override string Name { get { return "Reveal Hand"; } }

        /// <summary>
        /// This is an empty array rather than null, unlike Inputs in the other states.
        /// </summary>
        private BJ_INPUT[] _inputs = new BJ_INPUT[0];
        public override BJ_INPUT[] Inputs 
        { 
            get 
            { 
                return _inputs; 
            } 
        }
        
        private float ExitTime;

        public BJ_RevealHandState(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat) 
        {}

        public override void ProcessInput(BJ_INPUT input)
        {}

        public override void OnUpdate()
        {
            if (Time.time >= ExitTime)
            {
                // When every hand has busted or hit blackjack, the dealer does not need to draw.
                if (_controller.GameData.AreAllHandBustOrBlackJack())
                {
                    _controller.TransitionState(new BJ_SetupResultsState(_controller));
                }
                else
                {
                    _controller.TransitionState(new BJ_DealerTurnState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData, _controller.GameData.DealerSeat));
                }

                this.Complete = true;
            }
        }

        public override void OnExit(aBJGameState destinationState)
        {
            // empty
        }

        public override void OnEnter(aBJGameState originState)
        {
            _controller.GameData.ShowPlayButtons(false, false);
            // The returned value is used as an absolute Time.time moment, not as a duration.
            ExitTime = _controller.GameData.RevealHiddenCard();
        }
    }
}
