/*
 * Plays the dealer's hand, standing on hard 17. While the hand is neither bust nor 21 and is a
 * soft 17 or under 17, it pushes a hitting state together with a fresh dealer-turn state so the
 * check runs again; otherwise it moves to result setup.
 */
using QuadeRex;
using UnityEngine;

namespace TorsaRo
{
    public class BJ_DealerTurnState : aBJHandState
    {
        public override string Name { get { return "Dealer Turn"; } }

        public override BJ_INPUT[] Inputs { get { return null; } }

        public BJ_DealerTurnState(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat) 
        {}

        public override void ProcessInput(BJ_INPUT input)
        {}

        public override void OnUpdate()
        {}

        public override void OnExit(aBJGameState destinationState)
        {//empty
        }

        public override void OnEnter(aBJGameState originState)
        {
            if (!Hand.IsBust() && !Hand.Is21())
            {
                // Example: an ace and a 6 make a soft 17 and hit; a 10 and a 7 make a hard 17 and
                // stand.
                if (Hand.IsSoft17() || Hand.GetBestValue() < 17)
                {
                    _controller.PushState(new BJ_DealerTurnState(_controller, _hand, _seat), new BJ_DealerHittingState(_controller, _hand, _seat));
                    this.Complete = true;
                    return;
                }
            }

            _controller.TransitionState(new BJ_SetupResultsState(_controller));
            this.Complete = true;
        }
    }
}
