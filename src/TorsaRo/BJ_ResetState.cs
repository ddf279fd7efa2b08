/*
 * Resets the dealer's hand, waits one second of game time, then passes control to the bustout
 * check, and on leaving may show an interval ad.
 */
using QuadeRex;
using UnityEngine;

namespace TorsaRo
{
    public class BJ_ResetState : aBJGameState
    {
        public override string Name { get { return "Reset Game"; } }

        public override BJ_INPUT[] Inputs { get { return null; } }

        private float ExitTime;
        private bool handsReset;

        public BJ_ResetState(BJGameStateController controller) : base(controller) 
        {}

        public override void ProcessInput(BJ_INPUT input)
        {}

        public override void OnUpdate()
        {
            if (Time.time >= ExitTime)
            {
                _controller.TransitionState(new BJ_CheckBustoutState(_controller));
                this.Complete = true;
            }
        }

        public override void OnExit(aBJGameState destinationState)
        {
            // The loop returns on the first seat with a positive bet, so the ad is shown only when
            // no seat has a bet and the player's balance is zero or below.
            int totalBet = 0;
            for (int i = 0; i < _controller.GameData.seats.Length; i++)
            {
                totalBet += _controller.GameData.seats[i].TotalBet;
                if (_controller.GameData.seats[i].TotalBet > 0)
                    return;
            }
            if (totalBet + PlayerManager.Instance.PlayerBalance <= 0)
                IntervalAdController.ShowIntervalAd();
        }

        public override void OnEnter(aBJGameState originState)
        {
            handsReset = false;
            handsReset = _controller.GameData.ResetDealerHand();
            // ExitTime is an absolute game time, which OnUpdate compares against Time.time.
            ExitTime = Time.time + 1.0f;
        }
    }
}
