/*
 * Decides after a round whether the player can keep playing. If the chips still bet on the seats
 * plus the balance fall below the table minimum, it fires BustOutManager.PlayerOutOfChips and
 * waits; otherwise it moves on to a shuffle or to betting. While the state is active it listens on
 * BustOutManager.CollectFreeChips, subscribing in OnEnter and unsubscribing in OnExit. When free
 * chips arrive, AwardChips runs the bust check again and picks the next state the same way.
 */
using QuadeRex;
using UnityEngine;

namespace TorsaRo
{
    public class BJ_CheckBustoutState : aBJGameState
    {
        public override string Name { get { return "Check Bustout"; } }

        public override bool NeedExitPrompt
		{
			get
			{
				return false;
			}
		}

        public override BJ_INPUT[] Inputs { get { return null; } }

        public BJ_CheckBustoutState(BJGameStateController controller) : base(controller) 
        {}

        public override void ProcessInput(BJ_INPUT input)
        {}

        public override void OnUpdate()
        {}

        /// <summary>
        /// Callback for CollectFreeChips. A zero amount leaves the state waiting. If the player is
        /// still busted after the award, the state is marked complete with no transition.
        /// </summary>
        private void AwardChips(Transform source, int chips)
        {
            if (chips == 0)
            {// player does not qualify for busted assistance
                return;
            }

            if (!IsBusted())
            {
                if (_controller.GameData.IsShuffleRequiredState())
                {
                    _controller.TransitionState(new BJ_ShuffleState(_controller));
                }
                else
                {// shuffle not required -> back to bet
                    _controller.TransitionState(new BJ_BettingState(_controller));
                }
            }
            Complete = true;
        }

        public override void OnExit(aBJGameState destinationState)
        {
            BustOutManager.CollectFreeChips -= AwardChips;
        }

        private bool IsBusted()
        {
            int totalBet = 0;
            for (int i = 0; i < _controller.GameData.seats.Length; i++)
            {
                totalBet += _controller.GameData.seats[i].TotalBet;
            }
            // Example: seat bets totalling 0 and a balance of 5 against a minimum bet of 10 give 5
            // < 10, so the player is busted; a total of exactly 10 is not.
            return (((totalBet + PlayerManager.Instance.PlayerBalance) < ConstantsData.minbet));
        }

        public override void OnEnter(aBJGameState originState)
        {
            BustOutManager.CollectFreeChips += AwardChips;

            if (IsBusted())
            {
                BustOutManager.PlayerOutOfChips.Invoke();
            }
            else
            {
                if (_controller.GameData.IsShuffleRequiredState())
                {
                    _controller.TransitionState(new BJ_ShuffleState(_controller));
                }
                else
                {// shuffle not required -> back to bet
                    _controller.TransitionState(new BJ_BettingState(_controller));
                }
                Complete = true;
            }
        }
    }
}
