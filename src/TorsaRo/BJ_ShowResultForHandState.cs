/*
 * Shows the result for one seat's hand. OnEnter asks GameData to start the display and gets back
 * the time when it ends, and OnUpdate marks the state complete once Time.time reaches that moment.
 */
using QuadeRex;
using UnityEngine;

namespace TorsaRo
{
    public class BJ_ShowResultForHandState : aBJHandState
    {
        public override string Name { get { return "Show Result"; } }

        public override BJ_INPUT[] Inputs { get { return null; } }

        private float ExitTime;

        public BJ_ShowResultForHandState(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat) 
        {}

        public override void ProcessInput(BJ_INPUT input)
        {}

        public override void OnUpdate()
        {
            if (Time.time >= ExitTime)
            {
                // No next state is chosen here; only the Complete flag is set.
                Complete = true;
            }
        }

        public override void OnExit(aBJGameState destinationState)
        {//empty
        }

        public override void OnEnter(aBJGameState originState)
        {
            ExitTime = _controller.GameData.InitiateShowResultForHandState(Seat, Hand);
        }
    }
}
