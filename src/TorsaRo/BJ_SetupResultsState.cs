/*
 * Starts result handling through GameData.InitateResultState, then moves at once to BJ_ResetState,
 * finishing within OnEnter. Its update, input and exit handlers do nothing.
 */
using QuadeRex;
using UnityEngine;

namespace TorsaRo
{
    public class BJ_SetupResultsState : aBJGameState
    {
        public override string Name { get { return "Setup Results"; } }

        public override BJ_INPUT[] Inputs { get { return null; } }

        public BJ_SetupResultsState(BJGameStateController controller) : base(controller) 
        {}

        public override void ProcessInput(BJ_INPUT input)
        {}

        public override void OnUpdate()
        {}

        public override void OnExit(aBJGameState destinationState)
        {}

        public override void OnEnter(aBJGameState originState)
        {
            _controller.GameData.InitateResultState();
            // This state adds no delay: the transition happens in the same call that starts the
            // results.
            _controller.TransitionState(new BJ_ResetState(_controller));
            this.Complete = true;
        }
    }
}
