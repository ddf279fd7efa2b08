/*
 * Runs the blackjack round as a queue of aBJGameState objects. Each frame, Update lets the current
 * state work until it reports Complete. It then takes the head of GameStateQueue, raises the
 * transition, exit and enter events, calls OnExit on the old state and OnEnter on the new one, and
 * makes the new one current. States feed the queue through PushState and the Transition methods,
 * and UI input reaches the current state through ProcessInput.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QuadeRex;

namespace TorsaRo
{
    public class BJGameStateController : MonoBehaviour
    {
        /// <summary>
        /// The events are static, so all controller instances share them. On each change they fire
        /// in the order OnStateTransition, OnStateExited, OnStateEntered.
        /// </summary>
        public static event Action<aBJGameState> OnStateExited;
        public static event Action<aBJGameState> OnStateEntered;
        public static event Action<aBJGameState, aBJGameState> OnStateTransition;

        [SerializeField]
        private BlackjackGameplay _gameData;

        public BlackjackGameplay GameData => _gameData;

        /// <summary>
        /// Null before the first state is entered, and again after a completed state when the queue
        /// was empty.
        /// </summary>
        private aBJGameState currentState;
        /// <summary>
        /// Index 0 is the state Update enters next.
        /// </summary>
        private List<aBJGameState> GameStateQueue = new List<aBJGameState>();

        private void Start()
        {
            // This only queues the state; it is entered on the first Update, because currentState
            // is still null then.
            TransitionStateImmediate(new BJ_CheckBustoutState(this));
        }

        private void Update()
        {
            if (currentState != null && !currentState.Complete)
                currentState.OnUpdate();

            else
            {
                PrintStateQueue();

                // If the queue is empty, nextState stays null: the finished state still exits, and
                // currentState becomes null.
                aBJGameState nextState = null;
                if (GameStateQueue != null && GameStateQueue.Count > 0)
                {
                    nextState = GameStateQueue[0];
                    GameStateQueue.RemoveAt(0);
                }

                // When both are null, as on every frame with no state and an empty queue, no event
                // fires and only the queue is logged.
                if (currentState != null || nextState != null)
                {
                    if(OnStateTransition != null)
                    {
                        OnStateTransition.Invoke(currentState, nextState);
                    }
                }


                if (currentState != null)
                {
                    Debug.LogFormat("BJGameStateController: Exiting State {0}", currentState.Name);
                    if(OnStateExited != null)
                    {
                        OnStateExited(currentState);
                    }
                    // OnExit gets the destination and OnEnter gets the origin, both before
                    // currentState is reassigned. A state that completes inside OnEnter is left on
                    // the following frame.
                    currentState.OnExit(nextState);
                }

                if (nextState != null)
                {
                    Debug.LogFormat("BJGameStateController: Entering State {0}", nextState.Name);
                    if(OnStateEntered != null)
                    {
                        OnStateEntered(nextState);
                    }
                    nextState.OnEnter(currentState);


                }

                currentState = nextState;

                PrintStateQueue();
            }
        }

        /// <summary>
        /// nextState runs first and currentState right after it, both ahead of anything already
        /// queued. For example, a queue [A] becomes [next, current, A].
        /// </summary>
        public void PushState(aBJGameState currentState, aBJGameState nextState)
        {
            GameStateQueue.Insert(0, nextState);
            GameStateQueue.Insert(1, currentState);
        }

        public void TransitionState(aBJGameState nextState)
        {
            GameStateQueue.Add(nextState);
        }

        /// <summary>
        /// Unlike TransitionState, which appends, this puts the state in front of everything
        /// already queued.
        /// </summary>
        public void TransitionStateImmediate(aBJGameState nextState)
        {
            GameStateQueue.Insert(0, nextState);
        }

        /// <summary>
        /// Only queued states are compared, by exact runtime type, so a state of the same type as
        /// the current one is still added. BJ_DoublingState and BJ_HittingState count as different
        /// types.
        /// </summary>
        public void TransitionStateUnique(aBJGameState nextState)
        {
            for (int i = 0; i < GameStateQueue.Count; ++i)
            {
                if(GameStateQueue[i].GetType() == nextState.GetType())
                {
                    return;
                }
            }

            TransitionState(nextState);
        }

        public void ProcessInput(BJ_INPUT input)
        {
            if (currentState != null)
                currentState.ProcessInput(input);
            else
                Debug.LogError("No active state to process input");
        }

        /// <summary>
        /// The int is cast without a range check; values with no matching case reach the states'
        /// default error branch.
        /// </summary>
        public void TestProcessInput(int input)
        {
            ProcessInput((BJ_INPUT)input);
        }

        /// <summary>
        /// Only states that handle CLEAR act on this; the others log an error.
        /// </summary>
        public void ExitGame()
        {
            ProcessInput(BJ_INPUT.CLEAR);
        }

        public bool NeedExitPrompt()
        {
            return currentState != null && currentState.NeedExitPrompt;
        }


        /// <summary>
        /// Halves the amount with integer division, then rounds down to a multiple of the Chip50
        /// value, with that value as the floor. For example, with a chip value of 25, an amount of
        /// 325 and a denominator of 2 give d = 162 and left = 12, so the result is 150. A
        /// denominator of 0 throws DivideByZeroException.
        /// </summary>
        public int ReturnEvenBet(int amount, int denominator)
        {
            int d = amount / denominator;
            int minChip = BetChipsData.GetChipValue(ChipValues.Chip50);
            if (d <= minChip)
                return minChip;

            int left = d % minChip;

            Debug.Log("left = " + left);

            if (left == 0)
                return d;

            return d - left;
        }

        /// <summary>
        /// Builds one line such as "Current State Queue: Deal (current), Post_Deal" from the
        /// current state and the queued states in order.
        /// </summary>
        public void PrintStateQueue()
        {
            string debugText = "Current State Queue:";

            if (currentState != null)
            {
                debugText = string.Format("{0} {1} (current)", debugText, currentState.Name);
            }

            foreach (var state in GameStateQueue)
            {
                debugText = string.Format("{0}, {1}", debugText, state.Name);
            }

            Debug.Log(debugText);
        }
    }


}
