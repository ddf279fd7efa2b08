/*
 * Defines the blackjack round as states that BJGameStateController runs one at a time. A state
 * starts its work in OnEnter, usually by asking GameData to start a step that either returns a
 * delay or takes a callback. It sets Complete from OnUpdate or from that callback once the work is
 * done. Before or as it completes, it queues its successor: TransitionStateImmediate puts it at
 * the front, TransitionState at the back, and TransitionStateUnique at the back unless that type
 * is already queued. The shown transitions lead from shuffle to betting, deal, post-deal checks
 * with optional insurance, and player turns with hit, double and split, ending at the dealer
 * reveal.
 */
using System.Collections.Generic;
using UnityEngine;
using QuadeRex;

namespace TorsaRo
{
    /// <summary>
    /// The controller reads Complete every frame and, once it is true, exits this state and enters
    /// the next queued one. Complete has a protected setter, so only the state itself can finish
    /// it. Several states return null from Inputs to offer no inputs.
    /// </summary>
    public abstract class aBJGameState
    {
        public abstract string Name { get; }
        public abstract BJ_INPUT[] Inputs { get; }
        public abstract void ProcessInput(BJ_INPUT input);
        public abstract void OnUpdate();
        public abstract void OnExit(aBJGameState destinationState);
        public abstract void OnEnter(aBJGameState originState);

        public bool Complete { get; protected set; }
        public virtual bool NeedExitPrompt { get { return true; } }

        protected BJGameStateController _controller;

        public aBJGameState(BJGameStateController controller)
        {
            _controller = controller;
        }
    }

    /// <summary>
    /// Adds the hand and seat a state acts on. The copy constructor takes the controller, hand and
    /// seat from another hand state.
    /// </summary>
    public abstract class aBJHandState : aBJGameState
    {
        protected HandData _hand;
        protected Seat _seat;

        public HandData Hand => _hand;
        public Seat Seat => _seat;

        public aBJHandState(BJGameStateController controller, HandData hand, Seat seat)
            : base(controller)
        {
            _hand = hand;
            _seat = seat;
        }

        public aBJHandState(aBJHandState state)
            : base(state._controller)
        {
            _hand = state.Hand;
            _seat = state.Seat;
        }

        
    }

    public class BJ_ShuffleState : aBJGameState
    {
        /// <summary>
        /// Set in OnEnter to three seconds after entry; OnUpdate finishes the state once Time.time
        /// reaches it.
        /// </summary>
        private float shufflecompleteTime = -1f;

        public override string Name { get { return "Shuffle"; } }
        public override bool NeedExitPrompt { get { return false; } }

        public override BJ_INPUT[] Inputs
        {
            get
            {
                return null;
            }
        }



        public BJ_ShuffleState(BJGameStateController controller) : base(controller)
        {

        }

        /// <summary>
        /// CLEAR is the only input accepted here, so ExitGame can still clear the bet during the
        /// shuffle.
        /// </summary>
        public override void ProcessInput(BJ_INPUT input)
        {
            if(input == BJ_INPUT.CLEAR)
            {
                _controller.GameData.ClearBet();
            }

            else
            {
                Debug.LogErrorFormat("{0} state is not meant to process input", Name);
            }
        }

        public override void OnUpdate()
        {
            if(Time.time >= shufflecompleteTime)
            {
                // Betting goes to the front of the queue, so it runs next, ahead of anything
                // already queued.
                _controller.TransitionStateImmediate(new BJ_BettingState(_controller));
                Complete = true;
            }
        }

        public override void OnExit(aBJGameState destinationState)
        {
            return;
        }

        public override void OnEnter(aBJGameState originState)
        {
            shufflecompleteTime = Time.time + 3f;

            _controller.GameData.InitiateGameState_Shuffle();
        }
    }

    public class BJ_BettingState : aBJGameState
    {
        private BJ_INPUT[] _inputs = new BJ_INPUT[] {
            BJ_INPUT.BET_1, BJ_INPUT.BET_2, BJ_INPUT.BET_3, BJ_INPUT.BET_4, BJ_INPUT.BET_5,
            BJ_INPUT.DEAL, BJ_INPUT.CLEAR,
            BJ_INPUT.SELECT_HAND_1, BJ_INPUT.SELECT_HAND_2, BJ_INPUT.SELECT_HAND_3
        };

        public override string Name { get { return "Betting"; } }
        public override bool NeedExitPrompt { get { return false; } }

        /// <summary>
        /// Builds a new array on every read, so the caller cannot change the state's list. Once the
        /// state is complete it returns null, so no inputs are offered after DEAL.
        /// </summary>
        public override BJ_INPUT[] Inputs
        {
            get
            {
                if (Complete)
                    return null;
                return new List<BJ_INPUT>{
                    BJ_INPUT.DEAL,
                    BJ_INPUT.CLEAR,
                    BJ_INPUT.ALL_IN,
                    BJ_INPUT.SELECT_HAND_1,
                    BJ_INPUT.SELECT_HAND_2,
                    BJ_INPUT.SELECT_HAND_3
                }.ToArray();
            }
        }

        public BJ_BettingState(BJGameStateController controller) : base(controller)
        {

        }

        public override void ProcessInput(BJ_INPUT input)
        {
            switch (input)
            {
                case BJ_INPUT.DEAL:
                    // The deal is appended rather than inserted, so any states already queued run
                    // before it.
                    _controller.TransitionState(new BJ_DealState(_controller));
                    Complete = true;
                    break;

                case BJ_INPUT.CLEAR:
                    // Clearing leaves the state active, so the player can place bets again before
                    // dealing.
                    _controller.GameData.ClearAllBets();
                    break;

                // The select inputs map to zero-based seat indexes, so SELECT_HAND_1 activates
                // seat 0.
                case BJ_INPUT.SELECT_HAND_1: _controller.GameData.ActivateSeat(0); break;
                case BJ_INPUT.SELECT_HAND_2: _controller.GameData.ActivateSeat(1); break;
                case BJ_INPUT.SELECT_HAND_3: _controller.GameData.ActivateSeat(2); break;

                // ALL_IN is offered by Inputs; this empty case keeps it from reaching the error
                // log.
                case BJ_INPUT.ALL_IN: break;

                default:Debug.LogErrorFormat("state '{0}' unknown input '{1}'", Name, input.ToString()); break;
            }
        }

        public override void OnUpdate()
        {
        }

        public override void OnExit(aBJGameState destinationState)
        {
        }

        public override void OnEnter(aBJGameState originState)
        {
            _controller.GameData.InitiateGameState_Bet();
        }
    }

    public class BJ_DealState : aBJGameState
    {
        /// <summary>
        /// Set to the entry time plus the delay InitiateDeal returns. For example, a delay of 2.5
        /// at time 10 ends the state once Time.time reaches 12.5.
        /// </summary>
        private float ExitTime;

        public override string Name { get { return "Deal"; } }

        public override BJ_INPUT[] Inputs
        {
            get { return null; }
        }

        public BJ_DealState(BJGameStateController controller) : base(controller)
        {

        }

        public override void ProcessInput(BJ_INPUT input)
        {
            Debug.LogErrorFormat("{0} state is not meant to process input", Name);
        }

        public override void OnUpdate()
        {
            if (Time.time >= ExitTime)
            {
                // The post-deal checks run on the dealer's hand and seat and go to the front of
                // the queue.
                _controller.TransitionStateImmediate(new BJ_PostDealState(_controller,
                                                                          _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                          _controller.GameData.DealerSeat));
                Complete = true;
            }
        }

        public override void OnExit(aBJGameState destinationState)
        {
        }

        public override void OnEnter(aBJGameState originState)
        {
            float DealDelay = _controller.GameData.InitiateDeal();

            ExitTime = Time.time + DealDelay;
        }
    }

    /// <summary>
    /// Runs the post-deal checks on the dealer's hand. Side bets are resolved first. Then either
    /// insurance is offered when the dealer shows an ace, or a timed blackjack check runs. After
    /// that, play passes to the current seat's turn or to the dealer reveal.
    /// </summary>
    public class BJ_PostDealState : aBJHandState
    {
        /// <summary>
        /// OnUpdate acts only after OnEnter_AfterSideBetResolving has set doneBjCheck and the
        /// blackjack check's delay in waittime has passed.
        /// </summary>
        float waittime;
        bool doneBjCheck;

        public override string Name { get { return "Post_Deal"; } }

        public override BJ_INPUT[] Inputs
        {
            get { return null; }
        }

        public BJ_PostDealState(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat)
        {

        }

        public override void ProcessInput(BJ_INPUT input)
        {
            Debug.LogErrorFormat("{0} state is not meant to process input", Name);
        }

        public override void OnUpdate()
        {
            if(Time.time >= waittime && doneBjCheck)
            {
                // The flag is cleared first because the ten-value branch sets Complete only later,
                // in a callback. Without clearing it, OnUpdate would start the animation again on
                // every frame.
                doneBjCheck = false;
                // When FindNextAvailableHand returns true, the dealer reveal is queued and no
                // player turn is queued from here.
                if (_controller.GameData.FindNextAvailableHand())
                {                       
                    _controller.TransitionStateUnique(new BJ_RevealHandState(_controller,
                                                                                _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                _controller.GameData.DealerSeat));
                    Complete = true;
                    return;
                }

                // With a ten-value card showing, the dealer's hand is enlarged and the blackjack
                // animation plays. Which callback runs depends on isDealerBlackjack, and only that
                // callback queues the next state and sets Complete.
                if (Hand.IsShowingATenValueCard())
                {
                    _controller.GameData.DealerSeat.PlayerHand.ScaleHand(true);
                    _controller.GameData.DealerSeat.CheckForBlackjackAnimation(_controller.GameData.DealerSeat.PlayerHand._handData.isDealerBlackjack(), 
                        new System.Action(() =>   //is blackjack
                        {
                            // Dealer blackjack: the hand is shrunk back and the reveal is queued
                            // only if no reveal is already waiting.
                            _controller.GameData.DealerSeat.PlayerHand.ScaleHand(false);
                            _controller.TransitionStateUnique(new BJ_RevealHandState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                     _controller.GameData.DealerSeat));
                            Complete = true;
                        }), 
                        
                        new System.Action(() =>   //is not blackjack
                        {
                            // No dealer blackjack: the dealer's hand shrinks, and the current
                            // seat's hand grows before the dealer's result is shown and that
                            // seat's turn goes to the front.
                            _controller.GameData.DealerSeat.PlayerHand.ScaleHand(false);
                            _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand.ScaleHand(true);
                            _controller.GameData.InitiateShowResultForDealerHand();
                            _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller, _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                          _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                            Complete = true;
                        })
                    );

                }
                else
                {
                    // No ten-value card, so the blackjack animation is skipped and the turn for
                    // the seat at CurrSeatIndex starts next.
                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand.ScaleHand(true);
                    _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller, _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                  _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                    Complete = true;
                }
            }
        }

        public override void OnExit(aBJGameState destinationState)
        {
        }

        public override void OnEnter(aBJGameState originState)
        {
            // waittime first holds the value returned here; OnEnter_AfterSideBetResolving
            // overwrites it when the callback runs.
            waittime = _controller.GameData.InitiateSideBetResolve(new System.Action(OnEnter_AfterSideBetResolving)); //always check sidebet
        }

        void OnEnter_AfterSideBetResolving() //check insurance
        {
            // With an ace showing, the offer is started and this state completes without queuing a
            // successor itself. doneBjCheck stays false, so OnUpdate never runs its branch.
            if (Hand.IsShowingAnAce())
            {
                _controller.GameData.InitiateInsuranceOffer();
                Complete = true;
            }
            else
            {
                // For example, if the check returns 1.5 at time 20, OnUpdate continues once
                // Time.time reaches 21.5.
                waittime = Time.time + _controller.GameData.InitiateBlackjackCheck(0.33333334f);//Checking blackjack
                doneBjCheck = true;
            }
        }

        
    }

    /// <summary>
    /// Offers insurance on the seat's bet. The cost is half of Seat.TotalBet as rounded by
    /// ReturnEvenBet, and a player whose balance is below it goes straight to the insurance check.
    /// </summary>
    public class BJ_OfferInsurance_State : aBJHandState
    {
        private BJ_INPUT[] _inputs = new BJ_INPUT[] { BJ_INPUT.ACCEPT_INSURANCE, BJ_INPUT.REJECT_INSURANCE };
        /// <summary>
        /// Set in OnEnter and passed to InitiateInsurance when the player accepts.
        /// </summary>
        private int bet;

        public override string Name { get { return "Offer Insurance"; } }

        public override BJ_INPUT[] Inputs
        {
            get {
                // Recomputed on every read, so the offer disappears if the balance drops below the
                // cost.
                if (GenericSingleton<PlayerManager>.Instance.PlayerBalance < _controller.ReturnEvenBet(this.Seat.TotalBet, 2))
                    return null;

                return _inputs;
            }
        }

        public BJ_OfferInsurance_State(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat)
        {
        }

        public override void ProcessInput(BJ_INPUT input)
        {
            switch (input)
            {
                case BJ_INPUT.ACCEPT_INSURANCE:
                    // Only acceptance charges insurance. The `as` cast passes null if the seat is
                    // not a GameSeat.
                    _controller.GameData.InitiateInsurance(bet, this.Seat as GameSeat);
                    // Both answers lead to the same check state; TransitionStateUnique keeps it
                    // from being queued twice.
                    _controller.TransitionStateUnique(new BJ_CheckInsurance_State(_controller));
                    Complete = true;
                    break;

                case BJ_INPUT.REJECT_INSURANCE:
                    _controller.TransitionStateUnique(new BJ_CheckInsurance_State(_controller));
                    Complete = true;
                    break;

                default:
                    Debug.LogErrorFormat("state '{0}' unknown input '{1}'", Name, input.ToString());
                    break;
            }
        }

        public override void OnUpdate()
        {
        }

        public override void OnExit(aBJGameState destinationState)
        {
            // Undoes the enlargement made in OnEnter, whichever answer ended the offer.
            Hand.parentHand.ScaleHand(false);
        }

        public override void OnEnter(aBJGameState originState)
        {
            Hand.parentHand.ScaleHand(true);

            // For example, a total bet of 300 halves to 150, which ReturnEvenBet then rounds to a
            // chip multiple.
            bet = _controller.ReturnEvenBet(this.Seat.TotalBet, 2);

            if (GenericSingleton<PlayerManager>.Instance.PlayerBalance < bet) //if not sufficient bet
            {
                // The buttons are never shown: the check is queued and the state completes in the
                // same frame it was entered, so the controller moves on in the next frame.
                _controller.TransitionStateUnique(new BJ_CheckInsurance_State(_controller));
                Complete = true;
            }
            else
            {
                _controller.GameData.ShowInsuranceButtons(true);
            }
        }
    }

    /// <summary>
    /// Resolves insurance after the offer. It hides the insurance and play buttons and plays the
    /// dealer blackjack animation. If the dealer has no blackjack, it runs two timed steps from
    /// OnUpdate, first the insurance check and then a blackjack check, before moving on to a player
    /// turn or the dealer reveal.
    /// </summary>
    public class BJ_CheckInsurance_State : aBJGameState
    {
        /// <summary>
        /// Both start at float.MaxValue, so OnUpdate does nothing until a callback sets them. Each
        /// is reset to MaxValue when it fires, so its step runs once.
        /// </summary>
        private float invoketime = float.MaxValue;
        private float invoketimebj = float.MaxValue;

        public override string Name { get { return "Check Insurance"; } }

        public override BJ_INPUT[] Inputs
        {
            get { return null; }
        }

        public BJ_CheckInsurance_State(BJGameStateController controller) : base(controller)
        {
        }

        public override void ProcessInput(BJ_INPUT input)
        {
            Debug.LogErrorFormat("{0} state is not meant to process input", Name);
        }

        public override void OnUpdate() //delay between insurance check and blackjack check, then delay before the next step
        {
            // The insurance step always comes first, because invoketimebj is only set inside
            // InsuranceLose.
            if(Time.time > invoketime)
            {
                invoketime = float.MaxValue;
                InsuranceLose();
            }

            if (Time.time > invoketimebj)
            {
                invoketimebj = float.MaxValue;
                ContinueGame();
            }
        }

        public override void OnExit(aBJGameState destinationState)
        {
        }

        public override void OnEnter(aBJGameState originState)
        {
            _controller.GameData.ShowInsuranceButtons(false);
            _controller.GameData.ShowPlayButtons(false);

            _controller.GameData.DealerSeat.PlayerHand.ScaleHand(true);
            _controller.GameData.DealerSeat.CheckForBlackjackAnimation(_controller.GameData.DealerSeat.PlayerHand._handData.isDealerBlackjack(), 
                new System.Action(() => {
                    _controller.GameData.DealerSeat.PlayerHand.ScaleHand(false);
                    // Dealer blackjack ends the insurance phase at once with the reveal; neither
                    // timed step is set.
                    _controller.TransitionStateUnique(new BJ_RevealHandState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData, _controller.GameData.DealerSeat));
                    Complete = true;
                }),

                new System.Action(() =>//is not blackjack
                {
                    _controller.GameData.DealerSeat.PlayerHand.ScaleHand(false);
                    // For example, if InitiateInsuranceCheck returns 1.0 at time 30, InsuranceLose
                    // runs after 31.5.
                    invoketime = Time.time + (0.5f + _controller.GameData.InitiateInsuranceCheck());
                })
            );

        }

        void InsuranceLose()
        {
            // The blackjack check starts here, and ContinueGame runs half a second after the delay
            // it returns.
            invoketimebj = Time.time + (0.5f + _controller.GameData.InitiateBlackjackCheck(0f));
        }

        /// <summary>
        /// Follows the same rule as the post-deal state: FindNextAvailableHand returning false
        /// starts the current seat's turn at the front, and true queues the dealer reveal.
        /// </summary>
        void ContinueGame()
        {
            if (!_controller.GameData.FindNextAvailableHand())
            {
                _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand.ScaleHand(true);
                _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller, _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                        _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                Complete = true;
            }
            else
            {
                               _controller.TransitionStateUnique(new BJ_RevealHandState(_controller,
                                                                                _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                _controller.GameData.DealerSeat));
                Complete = true;
            }

            
        }
    }

    /// <summary>
    /// One decision on one hand. HIT queues a hitting state followed by a fresh turn for the same
    /// hand, so the hand is judged again after the card. STAND moves on to the next hand, the next
    /// seat or the dealer reveal, and DOUBLE hands over to BJ_DoublingState. SPLIT stays in this
    /// state until a timed check restarts the turn. OnEnter also settles hands that need no
    /// decision: a null hand, a bust or 21.
    /// </summary>
    public class BJ_PlayerTurnState : aBJHandState
    {
        /// <summary>
        /// Shared deadline for the split and bust branches; each flag enables one timed branch in
        /// OnUpdate.
        /// </summary>
        float waittime;
        bool bjcheckaftersplit;
        bool bjcheckafterbust;

        public override string Name { get { return "Player Turn"; } }

        public override BJ_INPUT[] Inputs
        {
            get
            {
                // Both lists apply the same rule as the buttons in OnEnter: double and split are
                // offered only when the hand allows them and the balance is at least
                // Seat.TotalBet.
                if (Complete)
                    return null;

                List<BJ_INPUT> inputs = new List<BJ_INPUT>();

                inputs.Add(BJ_INPUT.STAND);
                inputs.Add(BJ_INPUT.HIT);

                if (Hand.CanBeDoubled() && GenericSingleton<PlayerManager>.Instance.PlayerBalance >= this.Seat.TotalBet)
                    inputs.Add(BJ_INPUT.DOUBLE);

                if (Hand.CanBeSplit() && GenericSingleton<PlayerManager>.Instance.PlayerBalance >= this.Seat.TotalBet)
                    inputs.Add(BJ_INPUT.SPLIT);

                return inputs.ToArray();
            }
        }

        public BJ_PlayerTurnState(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat)
        {
        }

        public override void ProcessInput(BJ_INPUT input)
        {
            switch (input)
            {
                default:
                    Debug.LogErrorFormat("state '{0}' unknown input '{1}'", Name, input.ToString());
                    break;

                case BJ_INPUT.HIT:

                    // PushState puts the hitting state at the head and the new turn right behind
                    // it, so the turn resumes after the card.
                    _controller.PushState(new BJ_PlayerTurnState(_controller, Hand, this.Seat), new BJ_HittingState(_controller, Hand, this.Seat));
                    Complete = true;
                    break;


                case BJ_INPUT.SPLIT:

                    // SPLIT leaves Complete false. OnUpdate restarts the turn once the delay
                    // returned by InitiateBlackjackCheck(2f) has passed.
                    _controller.GameData.InitiateSplit();
                    _controller.GameData.ShowPlayButtons(false);

                    waittime = Time.time + _controller.GameData.InitiateBlackjackCheck(2f);
                    bjcheckaftersplit = true;


                    break;

                case BJ_INPUT.STAND:

                    // The order matters: the next hand is tried first, then the next seat, then
                    // the reveal. The new turn reads CurrSeatIndex only after these calls return.
                    if (!(_controller.GameData.InitiateNextHand()))
                    {
                        if (!(_controller.GameData.InitiateNextSeat())) // dealer turn
                        {
                            _controller.TransitionStateUnique(new BJ_RevealHandState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                        _controller.GameData.DealerSeat));
                        }
                        else
                        {
                            _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller,
                                                                                        _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                        _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                        }
                    }

                    else
                    {
                        _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                    }

                    Complete = true;
                    break;

                case BJ_INPUT.DOUBLE:
                    // BJ_DoublingState derives from BJ_HittingState and goes ahead of everything
                    // queued.
                    _controller.TransitionStateImmediate(new BJ_DoublingState(_controller, Hand, this.Seat));
                    Complete = true;
                    break;
            }
        }

        public override void OnUpdate()
        {
            if(bjcheckaftersplit && Time.time > waittime)
            {
                bjcheckaftersplit = false;
                this.Seat.PlayerHand.ScaleHand(true);
                // Entering a fresh turn for the same hand rebuilds its buttons and inputs after
                // the split.
                _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller, Hand, this.Seat));
                Complete = true;
            }

            // After a bust's delay, play moves on with the same next hand, next seat, dealer order
            // as STAND, but every step here is queued only if no state of that type is already
            // queued.
            if(bjcheckafterbust && Time.time > waittime)
            {
                bjcheckafterbust = false;

                if (!(_controller.GameData.InitiateNextHand()))
                {
                    if (!(_controller.GameData.InitiateNextSeat()))
                    {
                        _controller.TransitionStateUnique(new BJ_RevealHandState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                    _controller.GameData.DealerSeat));
                    }
                    else
                    {
                        _controller.TransitionStateUnique(new BJ_PlayerTurnState(_controller,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                    }
                }

                else
                {
                    _controller.TransitionStateUnique(new BJ_PlayerTurnState(_controller,
                                                                                _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                }

                Complete = true;
            }
        }

        public override void OnExit(aBJGameState destinationState)
        {
            // Runs on every way out of a turn, so the buttons are off during the next state.
            _controller.GameData.EnableButtons(false);
        }

        public override void OnEnter(aBJGameState originState)
        {
            // A null hand cannot be played, so play moves on to the next hand, seat, or dealer
            // and this state completes.
            if(Hand == null)
            {
                if (!(_controller.GameData.InitiateNextHand()))
                {
                    if (!(_controller.GameData.InitiateNextSeat()))
                    {
                        _controller.TransitionStateUnique(new BJ_RevealHandState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                    _controller.GameData.DealerSeat));
                    }
                    else
                    {
                        _controller.TransitionStateUnique(new BJ_PlayerTurnState(_controller,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                    }
                }

                else
                {
                    _controller.TransitionStateUnique(new BJ_PlayerTurnState(_controller,
                                                                                _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                }

                Complete = true;
                return;
            }
            // A bust offers no decision. The hand shrinks, the bust event's returned delay is
            // stored, and OnUpdate moves on once it has passed. additionaldelay is 0.5 after a
            // bust and 0 for any other non-null hand.
            if (Hand.IsBust())
            {
                Hand.parentSeat.PlayerHand.ScaleHand(false);
                waittime = Time.time + _controller.GameData.InitiateImmediateEvent(Hand, HandResult.Bust, Hand.parentSeat);
                bjcheckafterbust = true;
                _controller.GameData.additionaldelay = 0.5f;
                return;
            }

            _controller.GameData.additionaldelay = 0f;
            // 21 offers no decision: play moves on at once in the same order as STAND, and the
            // state completes in OnEnter.
            if (Hand.Is21())
            {
                Hand.parentSeat.PlayerHand.ScaleHand(false);
                if (!(_controller.GameData.InitiateNextHand()))
                {
                    if(!(_controller.GameData.InitiateNextSeat()))
                    {
                        _controller.TransitionStateUnique(new BJ_RevealHandState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                    _controller.GameData.DealerSeat));
                    }
                    else
                    {
                        _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData ,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                    }
                }

                else
                {
                    _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                }

                Complete = true;
            }

            else
            {
                _controller.GameData.ShowPlayButtons(true); // play button
                _controller.GameData.EnableButtons(true);
                // Double and split follow the same balance rule as Inputs, so the visible buttons
                // match the accepted inputs.
                _controller.GameData.ShowDoubleButton(Hand.CanBeDoubled() && !(GenericSingleton<PlayerManager>.Instance.PlayerBalance < this.Seat.TotalBet));
                _controller.GameData.ShowSplitButton(Hand.CanBeSplit() && !(GenericSingleton<PlayerManager>.Instance.PlayerBalance < this.Seat.TotalBet));
                _controller.GameData.ShowInsuranceButtons(false);
            }
        }
    }

    /// <summary>
    /// Waits for one card. The callback given to InitiateHit only sets Complete, so the next state
    /// is whatever is at the head of the queue, such as the turn queued behind it by PushState.
    /// </summary>
    public class BJ_HittingState : aBJHandState
    {
        public override string Name { get { return "Hit"; } }

        public override BJ_INPUT[] Inputs
        {
            get { return null; }
        }

        public BJ_HittingState(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat)
        {

        }

        public override void ProcessInput(BJ_INPUT input)
        {
            Debug.LogErrorFormat("{0} state is not meant to process input", Name);

        }

        public override void OnUpdate()
        {
        }

        public override void OnExit(aBJGameState destinationState)
        {
        }

        public override void OnEnter(aBJGameState originState)
        {
            _controller.GameData.InitiateHit(new System.Action(() => {

                Complete = true;

            }));
        }


    }

    /// <summary>
    /// Doubles, then hits once. InitiateDouble's callback starts InitiateHit, and the hit's
    /// callback judges the hand. A bust defers the move to the next hand to OnUpdate. Otherwise any
    /// blackjack event is raised and play moves on at once. Input handling is inherited from
    /// BJ_HittingState.
    /// </summary>
    public class BJ_DoublingState : BJ_HittingState
    {
        float waitime;
        bool bjcheckbust;

        public override string Name { get { return "Double"; } }

        public BJ_DoublingState(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat)
        {

        }

        public override void OnUpdate()
        {
            // Runs only after a bust. The flag is cleared first so the handoff happens once.
            if(bjcheckbust && Time.time > waitime)
            {
                bjcheckbust = false;
                if (!(_controller.GameData.InitiateNextHand()))
                {
                    if (!(_controller.GameData.InitiateNextSeat()))
                    {
                        _controller.TransitionStateUnique(new BJ_RevealHandState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                    _controller.GameData.DealerSeat));
                    }
                    else
                    {
                        _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                    }
                }

                else
                {
                    _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                    _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                }

                Complete = true;
            }
        }

        public override void OnEnter(aBJGameState originState)
        {
            _controller.GameData.InitiateDouble(this.Seat, Hand, new System.Action(() =>
            {
                _controller.GameData.InitiateHit(new System.Action(() => {

                    if (Hand.IsBust())
                    {
                        // The bust event's delay decides when OnUpdate moves on.
                        waitime = Time.time + _controller.GameData.InitiateImmediateEvent(Hand, HandResult.Bust, Hand.parentSeat);
                        bjcheckbust = true;
                        _controller.GameData.additionaldelay = 0.5f;
                       
                    }
                    else
                    {
                        _controller.GameData.additionaldelay = 0f;
                        if (Hand.IsBlackjack())
                        {
                            // The delay this call returns is not waited on; play moves on in the
                            // same callback.
                            _controller.GameData.InitiateImmediateEvent(Hand, HandResult.Blackjack, Hand.parentSeat);
                        }

                        if (!(_controller.GameData.InitiateNextHand()))
                        {
                            if (!(_controller.GameData.InitiateNextSeat()))
                            {
                                _controller.TransitionStateUnique(new BJ_RevealHandState(_controller, _controller.GameData.DealerSeat.PlayerHand._handData,
                                                                                            _controller.GameData.DealerSeat));
                            }
                            else
                            {
                                _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller,
                                                                                            _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                            _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                            }
                        }

                        else
                        {
                            _controller.TransitionStateImmediate(new BJ_PlayerTurnState(_controller,
                                                                                            _controller.GameData.seats[_controller.GameData.CurrSeatIndex].PlayerHand._handData,
                                                                                            _controller.GameData.seats[_controller.GameData.CurrSeatIndex]));
                        }


                        Complete = true;
                    }
                
                }));
            }));
        }
    }

    /// <summary>
    /// Draws one dealer card through InitiateHitDealer and completes in its callback. This state
    /// queues no successor of its own.
    /// </summary>
    public class BJ_DealerHittingState : aBJHandState
    {
        public override string Name { get { return "Dealer Hit"; } }

        public override BJ_INPUT[] Inputs
        {
            get { return null; }
        }

        public BJ_DealerHittingState(BJGameStateController controller, HandData hand, Seat seat) : base(controller, hand, seat)
        {

        }

        public override void ProcessInput(BJ_INPUT input)
        {
            Debug.LogErrorFormat("{0} state is not meant to process input", Name);

        }

        public override void OnUpdate()
        {
        }

        public override void OnExit(aBJGameState destinationState)
        {
        }

        public override void OnEnter(aBJGameState originState)
        {
            _controller.GameData.InitiateHitDealer(new System.Action(() => {

                Complete = true;

            }));
        }

    }
}
