/*
 * Runs the table side of a three-seat blackjack game. It takes bets against PlayerManager's
 * balance, deals from the card shoe on staggered timers, and handles hit, double, split and
 * insurance. It then settles each hand against the dealer and pays the Lucky Ladies side bet.
 * Button handlers forward BJ_INPUT values to BJGameStateController, and this class also pushes
 * insurance-offer and show-result states into it; many Initiate methods return a wait time or an
 * absolute Time.time for those states to wait on. Chip placement goes through the chip
 * controller's PlaceBetMultiple with a per-chip callback that reads the shared CurrSeatIndex or
 * seatforplacement, so those must be set before chips move.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DoozyUI;
using EZObjectPools;
using UnityEngine;
using UnityEngine.Events;
using QuadeRex;
using DG.Tweening;
namespace TorsaRo
{
    /// <summary>
    /// Table controller reached through GenericSingleton; several methods hardcode seat indexes 0,
    /// 1 and 2 and the middle seat as index 1, so playerSeats is expected to hold three seats in
    /// Right, Middle, Left order as GetSeatString names them.
    /// </summary>
    public class BlackjackGameplay : GenericSingleton<BlackjackGameplay>
    {
        #region Constants
        /// <summary>
        /// Horizontal spacing between cards in one hand: card n sits at x = n * 42 in the hand's
        /// local space, so a third card (n = 2) lands at 84.
        /// </summary>
        public const float CARDSXDELTA = 42f;
        /// <summary>
        /// Seconds FinishShuffle holds its coroutine after ShuffleDeck returns.
        /// </summary>
        public const float SHUFFLEWAITTIME = 3f;
        #endregion
        #region External References
        /// <summary>
        /// Receives every BJ_INPUT from the button handlers and the states built in
        /// InitiateInsuranceOffer and InitateResultState.
        /// </summary>
        [SerializeField]
        private BJGameStateController BJGameStateController;
        /// <summary>
        /// Indexed by the integer value of CurrVariant in GetCurrVariant, so the array order has to
        /// follow the BJ_VARIANT numbering.
        /// </summary>
        [SerializeField]
        private BlackjackVariantsData[] GameVariants;
        /// <summary>
        /// Chip prefab copied into ChipPool when Start builds the pool.
        /// </summary>
        [SerializeField]
        private GameObject BetChipRef;
        // Card shoe
        [SerializeField]
        private CardShoe cardShoe;
        /// <summary>
        /// Destination of every Discard call when a hand's cards are cleared.
        /// </summary>
        [SerializeField]
        private Transform cardDiscardPile;
        // Dealer Seat Script
        [SerializeField]
        private DealerSeat dealerSeat;
        // Player Seat
        [SerializeField]
        private GameSeat[] playerSeats;
        #endregion
        #region UI
        /// <summary>
        /// Betting panel, shown when the bet state starts and hidden at once for a shuffle.
        /// </summary>
        [SerializeField]
        private UIElement UI_Bet;
        /// <summary>
        /// Deal button; wherever its isInteractable is recomputed, its text is set to Deal when
        /// enabled and Need Min Bet when not.
        /// </summary>
        [SerializeField]
        private ButtonDeal UI_Bet_Deal;
        /// <summary>
        /// Chip tray panel; its BetChipController is fetched in Awake and refreshed after each
        /// balance change.
        /// </summary>
        [SerializeField]
        private UIElement UI_BetChips;
        /// <summary>
        /// Insurance panel, swapped with UI_Play by ShowInsuranceButtons.
        /// </summary>
        [SerializeField]
        private UIElement UI_Insurance;
        /// <summary>
        /// Action panel; its children 2 and 3 are toggled as the double and split buttons.
        /// </summary>
        [SerializeField]
        private UIElement UI_Play;
        /// <summary>
        /// All-In button, kept interactable only while PlayerBalance is above 0.
        /// </summary>
        [SerializeField]
        private ButtonDeal UI_AllIn;
        #endregion
        #region Bet Chips
        /// <summary>
        /// The serialized value is always replaced in Awake from saved prefs or PlayerManager, so
        /// the inspector setting does not survive into play.
        /// </summary>
        [SerializeField]
        private BJ_VARIANT CurrVariant = BJ_VARIANT.NONE;
        /// <summary>
        /// PlaceBetMultiple on this controller takes an amount, a bet area and a callback with
        /// PlaceBet's (ChipValues, int) shape, so the callback chosen decides which seat gets the
        /// chips and whether the balance is charged.
        /// </summary>
        BetChipController betChipController;
        /// <summary>
        /// A variant value outside the GameVariants range throws IndexOutOfRangeException here, and
        /// Awake calls this before anything else.
        /// </summary>
        public BlackjackVariantsData GetCurrVariant()
        {
            return GameVariants[(int)CurrVariant];
        }
        #endregion
        #region Player SeatHands
        /// <summary>
        /// Seat that bets, actions and side-bet calls go to; many methods index playerSeats with it
        /// directly, so it needs to stay within 0 to 2 when they run.
        /// </summary>
        public int CurrSeatIndex { get; protected set; }
        /// <summary>
        /// Returns the same array as playerSeats, so seats and playerSeats always name the same
        /// seat objects.
        /// </summary>
        public GameSeat[] seats { get { return playerSeats; } }
        public DealerSeat DealerSeat { get { return dealerSeat; } }
        #endregion
        #region Randomization, may not be used
        /// <summary>
        /// Seeded with a fixed value in Awake, so it produces the same sequence of numbers on every
        /// run.
        /// </summary>
        public System.Random RandomNumber;
        #endregion 
        #region Pools
        /// <summary>
        /// Pool of BetChipRef copies with POOL_SIZE entries, built in Start.
        /// </summary>
        public EZObjectPool ChipPool;
        /// <summary>
        /// Extra seconds added to the next RevealHiddenCard only; that method reads it and then
        /// sets it back to 0.
        /// </summary>
        [HideInInspector]
        public float additionaldelay = 0;
        private const int POOL_SIZE = 50;
        /// <summary>
        /// Target seat for the chip callbacks that carry no seat of their own:
        /// PlaceBet__IgnoreBalance and PlaceInsuranceBetSingle read it, so IncreaseBetByValue and
        /// InitiateInsurance set it just before calling PlaceBetMultiple.
        /// </summary>
        private GameSeat seatforplacement;
        #endregion
        #region UnityMessages
        /// <summary>
        /// Chooses the variant before anything reads it: from PlayerPrefsManager once it is ready,
        /// otherwise from the value held on PlayerManager, then derives the minimum bet from that
        /// variant and caches the chip controller.
        /// </summary>
        public override void Awake()
        {
            if (PlayerPrefsManager.Ready)
            {
                CurrVariant = (BJ_VARIANT)PlayerPrefsManager.GetInt("BlackjackGameplay.CurrVariant", 0);
            } 
            else 
            {
                CurrVariant = (BJ_VARIANT)PlayerManager.BlackjackGameplay_CurrVariant;
            }
            // ConstantsData.minbet is the threshold every Deal-button check below compares seat
            // totals against.
            ConstantsData.minbet = GetCurrVariant().minBet;
            betChipController = UI_BetChips.GetComponent<BetChipController>();
            // A fixed seed makes RandomNumber repeat the same sequence every session.
            RandomNumber = new System.Random(128);
        }
        /// <summary>
        /// Builds the chip pool and logs a screen view for three variants; Lucky Ladies has no case
        /// here, so nothing is logged for it.
        /// </summary>
        public void Start()
        {
            ChipPool = EZObjectPool.CreateObjectPool(BetChipRef, "BetChips", POOL_SIZE, true, true, true);

            switch(CurrVariant) 
            {
                case BJ_VARIANT.DECK_6DECKS:
                    AnalyticsController.instance.LogScreen("Six Deck");
                break;
                case BJ_VARIANT.DECK_1DECK:
                    AnalyticsController.instance.LogScreen("Single Deck");
                break;
                case BJ_VARIANT.DECK_HIGHROLLER:
                    AnalyticsController.instance.LogScreen("High Roller");
                break;
            }
        }
        /// <summary>
        /// Forwards to the state controller's exit when the table object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            ExitGame();
        }
        #endregion
        #region GameStates API
        /// <summary>
        /// Delegates the shuffle decision entirely to the shoe.
        /// </summary>
        public bool IsShuffleRequiredState()
        {
            return cardShoe.IsShuffleRequired();
        }
        /// <summary>
        /// Hides the betting UI immediately and starts FinishShuffle; this method returns at once,
        /// before the shuffle wait has run.
        /// </summary>
        public void InitiateGameState_Shuffle()
        {
            Debug.Log("***** Initiate Shuffle State");

            UI_Bet.Hide(true);
            UI_BetChips.Hide(true);
            StartCoroutine(FinishShuffle());
        }
        /// <summary>
        /// Shuffles the shoe at the start of the coroutine, then holds it for SHUFFLEWAITTIME
        /// seconds of scaled time.
        /// </summary>
        IEnumerator FinishShuffle()
        {
            cardShoe.ShuffleDeck();
            yield return new WaitForSeconds(SHUFFLEWAITTIME);
        }
        /// <summary>
        /// Opens a betting round: resets bet-area positions, folds split chips back into area 0,
        /// re-places last bets on unlocked empty seats, and makes the first seat holding chips the
        /// current one.
        /// </summary>
        public void InitiateGameState_Bet()
        {
            Debug.Log("***** Initiate Bet State");
            UI_Bet.Show(false);
            UI_BetChips.Show(false);

            // Deal starts disabled and is only re-enabled below when the chosen seat's total
            // reaches minbet.
            UI_Bet_Deal.isInteractable = false;
            UI_Bet_Deal.ButtonText = "Need Min Bet";
            // Refresh chip controller
            betChipController.RefreshChips();

            // Set the current seat to middle. Activate only the middle seat at first
            CurrSeatIndex = 1;
            // The loop below calls ActivateSeat then DeactivateSeat on every seat including this
            // one, so the middle seat ends deactivated and is activated again at the end unless a
            // seat with a bet takes over.
            playerSeats[CurrSeatIndex].ActivateSeat();
            playerSeats[CurrSeatIndex].UnlockSeat();
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                // Puts both bet areas back with a second argument of 0, against the 1 and -1 that
                // InitiateSplit passes when it spreads them.
                playerSeats[i].UpdatePositionForBetArea(0, 0, false);
                playerSeats[i].UpdatePositionForBetArea(1, 0, false);
                // Move any bet left in the second bet area back to the first
                
                var totalBet = playerSeats[i].GetTotalBet(1);
                // Chips left in area 1 were already paid for, so they are removed and re-placed
                // through IncreaseBetByValue, which never charges the balance; 30 left in area 1
                // becomes 30 more in area 0.
                if (totalBet > 0)
                {
                    playerSeats[i].LoseBet(1);
                    IncreaseBetByValue(totalBet, playerSeats[i], 0);
                }

                // Activating then deactivating means the last call every seat receives in this
                // loop is a deactivation.
                playerSeats[i].ActivateSeat();
                playerSeats[i].DeactivateSeat();

                // For seats that pass CheckForUnlock, an empty seat re-places its previous bet
                // through ExecuteRebet, while a seat already holding chips only refreshes its
                // rebet options.
                if (playerSeats[i].CheckForUnlock())
                {
                    playerSeats[i].UnlockSeat();
                    if (playerSeats[i].TotalBet == 0)
                    {
                        playerSeats[i].ExecuteRebet();
                    }
                    else
                    {
                        playerSeats[i].UpdateRebetOptions(false);
                    }
                }

                // Reset the AI Card UI for this seat
                AICardHelper.OnPlayerBoostApplied(i, "-");
                AICardHelper.OnPlayerStreakChange(i, "init");
                AICardHelper.OnPlayerLuckChange(i, "init");
            }
            // All-In is offered only with a positive balance.
            UI_AllIn.isInteractable = PlayerManager.Instance.PlayerBalance > 0;

            // Scans from index 0 upward; the first seat with chips becomes current and sets Deal
            // from its own total against minbet, and the return skips the middle-seat fallback
            // below.
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                if (playerSeats[i].TotalBet > 0)
                {
                    // The old current seat is deactivated before the index moves, leaving only the
                    // new seat active.
                    playerSeats[CurrSeatIndex].DeactivateSeat();
                    CurrSeatIndex = i;
                    playerSeats[i].ActivateSeat();
                    UI_Bet_Deal.isInteractable = playerSeats[i].TotalBet >= ConstantsData.minbet;
                    UI_Bet_Deal.ButtonText = UI_Bet_Deal.isInteractable  ? "Deal" : "Need Min Bet";
                    return;
                }
            }
            // No seat holds chips: fall back to the middle seat, which the first loop left
            // deactivated.
            CurrSeatIndex = 1;
            playerSeats[CurrSeatIndex].ActivateSeat();
            playerSeats[CurrSeatIndex].UnlockSeat();
        }
        /// <summary>
        /// Routes seat selection through the state controller by mapping seat 0, 1 and 2 to the
        /// three SELECT_HAND inputs; any other value sends nothing.
        /// </summary>
        public void ActivateSeatUI(int seat)
        {
            switch (seat)
            {
                case 0:
                    {
                        BJGameStateController.ProcessInput(BJ_INPUT.SELECT_HAND_1);
                    }
                    break;
                case 1:
                    {
                        BJGameStateController.ProcessInput(BJ_INPUT.SELECT_HAND_2);
                    }
                    break;
                case 2:
                    {
                        BJGameStateController.ProcessInput(BJ_INPUT.SELECT_HAND_3);
                    }
                    break;
            }
        }
        /// <summary>
        /// Activate seat based on index given
        /// </summary>
        /// <param name="newSeatIndex"> Must be within range of 0-2</param>
        public void ActivateSeat(int newSeatIndex)
        {
            // Moving to another seat passes the active and unlocked state to it and turns side-bet
            // interactivity off on the old seat, then on for the new one; choosing the current
            // seat again instead deactivates its side bet between the same off and on calls.
            if (newSeatIndex != CurrSeatIndex)
            {
                playerSeats[CurrSeatIndex].DeactivateSeat();
                playerSeats[newSeatIndex].ActivateSeat();
                playerSeats[newSeatIndex].UnlockSeat();
                // Must run before CurrSeatIndex changes, because UpdateSideBetState acts on
                // whatever seat the index names at that moment.
                UpdateSideBetState(false);
                CurrSeatIndex = newSeatIndex;
                UpdateSideBetState(true);
            }
            else
            {
                UpdateSideBetState(false);
                DeactivateSideBet();
                UpdateSideBetState(true);
            }
        }
        /// <summary>
        /// Places chips on the betting area
        /// </summary>
        /// <param name="chipAmt"></param>
        public void PlaceBet(ChipValues chipAmt, int betareaindex = 0)
        {
            // Turns the chip enum into its money value; the enum's integer is passed separately as
            // the chip type.
            int chipvalue = BetChipsData.GetChipValue(chipAmt);

            if (PlayerManager.Instance != null)
            {
                // A chip worth more than the balance is rejected, so this path never takes the
                // balance below 0; with a balance of 20 a 25 chip returns with nothing placed.
                if (PlayerManager.Instance.PlayerBalance - chipvalue < 0)
                {
                    return;
                }
                // Update button state to update user bet amount
                if (playerSeats[CurrSeatIndex].TotalBet == 0)
                {
                    // The first chip on an empty seat turns its rebet button state off.
                    playerSeats[CurrSeatIndex].UpdateRebetState(false);
                }

                // The balance is charged only when the seat accepts the chip; once the seat total
                // goes past its rebet amount, the rebet-bet option is switched off.
                if (playerSeats[CurrSeatIndex].PlaceBet((int)chipAmt, chipvalue, betareaindex))
                {
                    PlayerManager.Instance.PlayerBalance -= chipvalue;
                    if (playerSeats[CurrSeatIndex].TotalBet > playerSeats[CurrSeatIndex].GetRebetAmount())
                    {
                        playerSeats[CurrSeatIndex].UpdateRebetBetOption(false);
                    }
                }
                // Refreshes the chip tray after the balance may have changed.
                betChipController.RefreshChips();

                // Update Bet Deal button State
                // Deal stays disabled once a seat with a bet is below the min bet
                for (int i = 0; i < playerSeats.Length; ++i)
                {
                    // Each seat holding chips overwrites the Deal state in seat order until one
                    // falls short of minbet. With minbet 10, bets of 0, 50, 5 enable Deal at seat
                    // 1 then disable it at seat 2; bets of 5, 50, 0 disable it at seat 0 and stop.
                    // With no chips anywhere the previous state is kept.
                    if (playerSeats[i].TotalBet > 0)
                    {
                        UI_Bet_Deal.isInteractable = playerSeats[i].TotalBet >= ConstantsData.minbet;
                        UI_Bet_Deal.ButtonText = UI_Bet_Deal.isInteractable ? "Deal" : "Need Min Bet";
                        if (playerSeats[i].TotalBet < ConstantsData.minbet)
                        {
                            break;
                        }
                    }
                }
                // Recomputed after the charge so All-In turns off when the last of the balance has
                // been bet.
                UI_AllIn.isInteractable = PlayerManager.Instance.PlayerBalance > 0;
            }
            else
            {
                Debug.LogWarning("No Player Manager! Please define one, either you are in a dev scene");
            }
        }
        /// <summary>
        /// Per-chip callback for IncreaseBetByValue: puts the chip on seatforplacement with the
        /// final true argument and never touches PlayerBalance, for chips whose value is already
        /// accounted for, such as moved bets, winnings and side-bet payouts.
        /// </summary>
        private void PlaceBet__IgnoreBalance(ChipValues chipAmt, int betareaindex)
        {
            int chipvalue = BetChipsData.GetChipValue(chipAmt);

            seatforplacement.PlaceBet((int)chipAmt, chipvalue, betareaindex, true);
        }

        /// <summary>
        /// Clears the seat the player is currently on.
        /// </summary>
        public void ClearBet()
        {
            ClearBet(CurrSeatIndex);
        }
        /// <summary>
        /// Refunds the seat's whole TotalBet to the balance before its chips are cleared, then
        /// recomputes Deal from a disabled start, so clearing the only bet on the table leaves Deal
        /// off.
        /// </summary>
        public void ClearBet(int seatindex)
        {
            if (PlayerManager.Instance != null)
            {
                PlayerManager.Instance.PlayerBalance += playerSeats[seatindex].TotalBet;
                playerSeats[seatindex].ClearBet();
                betChipController.RefreshChips();
                // Disable Deal Button
                UI_Bet_Deal.isInteractable = false;
                UI_Bet_Deal.ButtonText = UI_Bet_Deal.isInteractable ? "Deal" : "Need Min Bet";
                // Same seat-order rule as in PlaceBet: the first seat with chips below minbet
                // leaves Deal disabled.
                for (int i = 0; i < playerSeats.Length; ++i)
                {
                    if (playerSeats[i].TotalBet > 0)
                    {
                        UI_Bet_Deal.isInteractable = playerSeats[i].TotalBet >= ConstantsData.minbet;
                        UI_Bet_Deal.ButtonText = UI_Bet_Deal.isInteractable ? "Deal" : "Need Min Bet";
                        if (playerSeats[i].TotalBet < ConstantsData.minbet)
                        {
                            break;
                        }
                    }
                }
                UI_AllIn.isInteractable = PlayerManager.Instance.PlayerBalance > 0;

                // Update button state to check for rebet
                if (playerSeats[seatindex].IsRebetBetAvailable())
                {
                    // Turns the rebet state back on for the cleared seat when IsRebetBetAvailable
                    // reports true.
                    playerSeats[seatindex].UpdateRebetState(true);
                }
            }
            else
            {
                Debug.LogWarning("No Player Manager! Please define one, either you are in a dev scene");
            }
        }
        /// <summary>
        /// Refunds the side bet to the balance before clearing it; unlike ClearBet it does not
        /// check for a PlayerManager first.
        /// </summary>
        public void ClearSideBet(int seatindex)
        {
            PlayerManager.Instance.PlayerBalance += playerSeats[seatindex].SideBet;
            playerSeats[seatindex].ClearSideBet();
            betChipController.RefreshChips();
        }
        /// <summary>
        /// Each ClearBet call refunds one seat and recomputes the Deal and All-In buttons, so the
        /// final state reflects all seats cleared.
        /// </summary>
        public void ClearAllBets()
        {
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                ClearBet(i);
            }
        }
        /// <summary>
        /// Hands the whole balance to the chip controller with PlaceBet as the per-chip callback,
        /// so the chips go to the current seat's area 0 and each one is charged and checked against
        /// the balance as it is placed.
        /// </summary>
        public void PlaceAllInBet()
        {
            if (PlayerManager.Instance != null)
            {
                betChipController.PlaceBetMultiple(PlayerManager.Instance.PlayerBalance, 0, PlaceBet);
            }
            else
            {
                Debug.LogWarning("No Player Manager! Please define one, either you are in a dev scene");
            }
        }
        /// <summary>
        /// Per-chip callback for InitiateInsurance: places the chip as insurance on
        /// seatforplacement and deducts its value without the balance check PlaceBet makes. The
        /// second parameter carries the bet area from the controller and is not read.
        /// </summary>
        public void PlaceInsuranceBetSingle(ChipValues chipAmt, int ignorethisparam)
        {
            int chipvalue = BetChipsData.GetChipValue(chipAmt);

            seatforplacement.PlaceInsuranceBet((int)chipAmt, chipvalue);

            PlayerManager.Instance.PlayerBalance -= chipvalue;
        }
        /// <summary>
        /// Adds chips worth amount to a seat's bet area without charging the balance; a zero or
        /// negative amount does nothing, not even the sound.
        /// </summary>
        public void IncreaseBetByValue(int amount, GameSeat seat, int betareaindex)
        {
            if (amount > 0)
            {
                seatforplacement = seat;
                betChipController.PlaceBetMultiple(amount, betareaindex, PlaceBet__IgnoreBalance);
                UIManager.PlaySound("chips collecting");
            }
        }
        /// <summary>
        /// Unlike IncreaseBetByValue this passes PlaceBet, so every chip is charged to the balance
        /// and lands on the seat at CurrSeatIndex; the seat argument sets seatforplacement and has
        /// its rebet-bet option turned on first.
        /// </summary>
        public void RebetByValue(int amount, GameSeat seat, int betareaindex)
        {
            if (amount > 0)
            {
                seatforplacement = seat;
                seatforplacement.UpdateRebetBetOption(true);
                betChipController.PlaceBetMultiple(amount, betareaindex, PlaceBet);
                UIManager.PlaySound("chips collecting");
            }
        }
        /// <summary>
        /// With no seat, the current seat's own LoseBet takes everything; with a seat, loseamount
        /// is taken out of one bet area and whatever remains is put back.
        /// </summary>
        public void LoseBet(GameSeat seat = null, int loseamount = 0, int betareaindex = 0)
        {
            if (seat == null)
            {
                playerSeats[CurrSeatIndex].LoseBet();
            }
            else
            {
                // if loseamount is not total bet, return the difference
                if (loseamount != seat.GetTotalBet(betareaindex))
                {
                    // With an area total of 40 and loseamount 25, returnamount is 15: the area is
                    // emptied, 15 in chips goes back without touching the balance, and the seat is
                    // locked.
                    int returnamount = seat.GetTotalBet(betareaindex) - loseamount;
                    seat.LoseBet(betareaindex);
                    // The lambda captures seat and betareaindex, so it does not depend on
                    // seatforplacement and ignores the area the controller passes in.
                    betChipController.PlaceBetMultiple(returnamount, betareaindex, (chipAmt, _betareaindex) =>
                     {
                         int chipvalue = BetChipsData.GetChipValue(chipAmt);

                         seat.PlaceBet((int)chipAmt, chipvalue, betareaindex, true);
                     });

                    // Lock in first
                    seat.LockInSeat();
                }
                else // just clear the return
                {
                    // The loss equals the whole area, so the area is cleared and nothing comes
                    // back.
                    seat.LoseBet(betareaindex);
                }
            }
        }
        /// <summary>
        /// Logs the insurance loss with deck and seat names, then calls LoseBet with area 0 and
        /// true on the seat.
        /// </summary>
        public void LoseInsuranceBet(GameSeat seat)
        {

            //--> Analytics  
            AnalyticsController.instance.LogEventWithCustomMetrics("Game", "Hand Action", "Insurance Lose"
                , new Dictionary<string, string>()
                {
                    { "DIMENSION_GAMEVERSION",  Application.version },
                    { "DIMENSION_DECK", GetDeckString() },
                    { "DIMENSION_SEAT", GetSeatString(Array.IndexOf(seats, seat)) }
                }
                , new Dictionary<string, float>()
                {
                    { "METRIC_INSURANCELOSE", 1 }
                }
                );
            //<-- End Analytics

            seat.LoseBet(0, true);
        }
        /// <summary>
        /// Logs the insurance win with deck and seat names, then lets the seat return its insurance
        /// chips.
        /// </summary>
        public void ReturnInsuranceBet(GameSeat seat)
        {
            //--> Analytics  
            AnalyticsController.instance.LogEventWithCustomMetrics("Game", "Hand Action", "Insurance Win"
                , new Dictionary<string, string>()
                {
                    { "DIMENSION_GAMEVERSION",  Application.version },
                    { "DIMENSION_DECK", GetDeckString() },
                    { "DIMENSION_SEAT", GetSeatString(Array.IndexOf(seats, seat)) }
                }
              , new Dictionary<string, float>()
                {
                    { "METRIC_INSURANCEWIN", 1 }
                }
                );
            //<-- End Analytics

            seat.ReturnInsuranceBet();
        }
        /// <summary>
        /// Call through BlackjackLuckyLadiesUI
        /// </summary>
        public void ActivateSideBet(int sidebetIndex)
        {
            // The side-bet index names a seat; a request for any seat other than the current one
            // is logged and ignored.
            if (CurrSeatIndex != sidebetIndex)
            {
                Debug.Log(" side bet index dont belong  to the seat");
                return;
            }

            playerSeats[CurrSeatIndex].ActivateSideBet();
        }
        /// <summary>
        /// Call through BlackjackLuckyLadiesUI
        /// </summary>
        public void DeactivateSideBet()
        {
            // Acts only on the seat at CurrSeatIndex, like UpdateSideBetState below.
            playerSeats[CurrSeatIndex].DeactivateSideBet();
        }
        public void UpdateSideBetState(bool interactable)
        {
            playerSeats[CurrSeatIndex].UpdateSideBetState(interactable);
        }
        #endregion
        #region Events
        /// <summary>
        /// Locks every seat, deals two cards to each seat holding chips and two to the dealer on
        /// staggered timers, marks empty seats resolved, makes the lowest-index seat with chips
        /// current and returns how long the states should wait.
        /// </summary>
        public float InitiateDeal()
        {
            Debug.Log("Initiate Deal");

            // First, deactivate all seats && Lock Them Up
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                // No seat can be changed or have bets edited once the deal starts.
                playerSeats[i].DeactivateSeat();
                playerSeats[i].LockInSeat();
            }
            
            // Of course, this is just for the sake of organization
            {
                // One HandData variable is reused, first for each seat's hand and then for the
                // dealer's.
                HandData hand = null;
                // delay is the gap between a seat's first and second card: 0.33333334 for each
                // seat with chips plus one more, so two betting seats give 1.0.
                float delay = 0f;
                // c is the start time of the next seat's first card, stepping 0.33333334 for each
                // seat dealt.
                float c = 0;
                // Starts at int.MaxValue so the first index with chips always replaces it.
                int firstseatindex = int.MaxValue;
                int activatedseats = 0;

                // Find first activated seat
                for (int i = 0; i < playerSeats.Length; ++i)
                {
                    if (playerSeats[i].TotalBet > 0)
                    {
                        activatedseats++;
                        delay += 0.33333334f;
                        if (firstseatindex > i)
                        {
                            firstseatindex = i;
                        }
                    }
                }

                // Add normal delay time for the last one
                delay += 0.33333334f;

                // Prepare Card Types needed for the dealing process
                cardShoe.PrepareCardsForDeal(playerSeats);

                // Every seat's hand is initialised, including empty ones, before deciding whether
                // to deal to it.
                for (int i = 0; i < playerSeats.Length; ++i)
                {
                    playerSeats[i].InitFirstHand();

                    // Resets position and scale of the first two hand slots, undoing the offsets
                    // and 0.8 scale InitiateSplit applies.
                    for (int j = 0; j < 2; ++j)
                    {
                        playerSeats[i].AllPlayerHands[j].UpdateHandPosition(Vector3.zero, Vector3.one);
                    }

                    // ignore empty seats during deal
                    if (playerSeats[i].TotalBet > 0)
                    {
                        // The hand's bet is the seat's whole TotalBet, and its BetData list is
                        // null rather than the empty list InitiateSplit passes.
                        hand = new HandData(
                            new BetData(
                                playerSeats[i].TotalBet,
                                null
                            ), playerSeats[i], (playerSeats[i]).AllPlayerHands[0]);

                        // Card k of a seat is dealt at c + k * delay. With two betting seats
                        // (delay 1.0) the first seat gets cards at 0 and 1.0, the second at 0.333
                        // and 1.333, and the dealer at 0.667 and 1.667, so cards go round the
                        // table in order.
                        for (int k = 0; k < 2; ++k)
                        {
                            hand.AddCard(
                                cardShoe.DealTopCard(cardShoe.transform.position,
                                        Vector3.zero + new Vector3(k * CARDSXDELTA, 0), c + (k * delay), playerSeats[i].PlayerHand.transform, true)
                        );
                        }
                        // Advances the start time so the next seat's first card follows this one.
                        c += 0.33333334f;


                        playerSeats[i].PlayerHand.AddHand(hand);
                        // Seats with chips must be played; empty seats are marked resolved in the
                        // else branch so the turn, check and insurance loops skip them.
                        playerSeats[i].isResolved = false;

                        // Each case captures a literal index because a lambda capturing the for
                        // variable i would read its final value by the time the delayed call runs;
                        // ForceCardResult fires at delay * 2, after the second round of cards.
                        switch (i)
                        {
                            case 0:
                                DelayedCall(() =>
                                {
                                    playerSeats[0].PlayerHand.ForceCardResult(true);
                                }
                                , delay * 2);
                                break;
                            case 1:
                                DelayedCall(() =>
                                {
                                    playerSeats[1].PlayerHand.ForceCardResult(true);
                                }
                                , delay * 2);

                                break;
                            case 2:
                                DelayedCall(() =>
                                {
                                    playerSeats[2].PlayerHand.ForceCardResult(true);
                                }
                                , delay * 2);
                                break;
                        }

                        // Array.IndexOf on the hand's parent seat gives the same value as i here.
                        Analytics_LogHandDealtEvent(Array.IndexOf(playerSeats, hand.parentSeat),
                            playerSeats[i].TotalBet,
                            playerSeats[i].SideBet,
                            1, playerSeats[i].IsRebetBetAvailable());
                    }
                    else
                    {
                        playerSeats[i].isResolved = true;
                    }
                    // Rebet options are reset and switched off on every seat, including empty
                    // ones, for the duration of play.
                    playerSeats[i].InitRebetOptions();
                    playerSeats[i].UpdateRebetOptions(false);
                    playerSeats[i].UpdateRebetState(false);
                }

                // The first seat with chips plays first.
                CurrSeatIndex = firstseatindex;

                // Deal to Dealer
                hand = new HandData(null, null, null);
                // Dealer card 0 gets false for the flip argument and stays face down until
                // RevealHiddenCard reveals index 0; card 1 is flipped on arrival.
                for (int i = 0; i < 2; ++i)
                {
                    hand.AddCard(
                        cardShoe.DealTopCard(cardShoe.transform.position,
                                Vector3.zero + new Vector3(i * CARDSXDELTA, 0), c + (i * delay), dealerSeat.PlayerHand.transform, i != 0)
                    );
                }
                dealerSeat.PlayerHand.AddHand(hand);
                // Returns three times delay, 3.0 seconds for two seats, which is past the dealer's
                // last card at c + delay.
                return delay * 3;
            }

        
        }
        /// <summary>
        /// Deals one face-up card to the current seat's hand, placed after the cards already there,
        /// and calls onHitFinish 0.6666667 seconds later.
        /// </summary>
        public void InitiateHit(Action onHitFinish)
        {
            playerSeats[CurrSeatIndex].PlayerHand.AddCard(
                        cardShoe.DealTopCard(cardShoe.transform.position,
                                Vector3.zero + new Vector3(playerSeats[CurrSeatIndex].PlayerHand._cards.Length * CARDSXDELTA, 0), 0, playerSeats[CurrSeatIndex].PlayerHand.transform, isFlippedOnDeal: true)
                    );

            DelayedCall(onHitFinish, 0.6666667f);
        }
        /// <summary>
        /// Doubling needs a balance of at least the seat's TotalBet; otherwise nothing happens and
        /// doublecallback is never called. Chips worth the hand's bet go into the active hand's
        /// area through PlaceBet, so they are charged and land on the seat at CurrSeatIndex.
        /// </summary>
        public void InitiateDouble(Seat seat, HandData hand, Action doublecallback)
        {
            if (PlayerManager.Instance.PlayerBalance >= seat.TotalBet)
            {
                betChipController.PlaceBetMultiple(hand.bet.value, seat.ActiveHandIndex, PlaceBet);
           

                betChipController.RefreshChips();
                // The stake is doubled after the chips are placed, 25 becoming 50;
                // ResolveHandPayouts later loses or pays on this doubled value.
                hand.bet.value += hand.bet.value;
                hand.isDoubled = true;
                // The 0.6666667-second scale tween on the chip tray is what times the callback.
                betChipController.transform.DOScaleZ(1, 0.6666667f).OnComplete(() =>
                {
                    doublecallback();
                });

                //--> Analytics  
                AnalyticsController.instance.LogEventWithCustomMetrics("Game", "Hand Action", "Double Down"
                    , new Dictionary<string, string>()
                    {
                    { "DIMENSION_GAMEVERSION",  Application.version },
                    { "DIMENSION_DECK", GetDeckString() },
                    { "DIMENSION_SEAT", GetSeatString(Array.IndexOf(seats, seat)) },
                    { "DIMENSION_BETAMOUNT", hand.bet.value.ToString() }

                    }
                    , new Dictionary<string, float>()
                    {
                        { "METRIC_DOUBLEDOWN", 1 }
                    }
                    );
                //<-- End Analytics
            }
        }
        public HandData InitiateSplit()
        {
            // Shrinks both hand slots to 0.8 and shifts slot 1 left by 200 and slot 0 right by 100
            // from where they stand; InitiateDeal and InitiateGameState_Bet put them back.
            seats[CurrSeatIndex].AllPlayerHands[1].UpdateHandPosition(seats[CurrSeatIndex].AllPlayerHands[1].transform.localPosition + new Vector3(-200, 0, 0)
                    , new Vector2(0.8f, 0.8f));
            seats[CurrSeatIndex].AllPlayerHands[0].UpdateHandPosition(seats[CurrSeatIndex].AllPlayerHands[0].transform.localPosition + new Vector3(100, 0, 0),
                        new Vector2(0.8f, 0.8f));
            seats[CurrSeatIndex].UpdatePositionForBetArea(0, 1, true);
            seats[CurrSeatIndex].UpdatePositionForBetArea(1, -1, true);

            // The second card leaves the first hand and seeds the second, and neither hand may be
            // split again.
            HandData firsthand = seats[CurrSeatIndex].PlayerHand._handData;
            firsthand.isSplitAvailable = false;
            CardData card = seats[CurrSeatIndex].PlayerHand._handData.cards[1];
            seats[CurrSeatIndex].PlayerHand.Remove(1);
            seats[CurrSeatIndex].PlayerHand.Move(seats[CurrSeatIndex].PlayerHand._cards[1].myTransform, seats[CurrSeatIndex].AllPlayerHands[1].transform);

            // The second hand's bet equals the seat's TotalBet at this point, which is also the
            // amount charged for its chips below.
            HandData secondhand = new HandData(
                                new BetData(
                                    seats[CurrSeatIndex].TotalBet,
                                    new List<int>()
                                )
                                , seats[CurrSeatIndex], seats[CurrSeatIndex].AllPlayerHands[1]);
            secondhand.isSplitAvailable = false;
            secondhand.AddCard(card);

            // Each hand gets one new face-up card at x = CARDSXDELTA, the first hand's at
            // 0.6666667 seconds and the second's at 1.3333334.
            firsthand.AddCard(
                    cardShoe.DealTopCard(cardShoe.transform.position,
                                    Vector3.zero + new Vector3(CARDSXDELTA, 0), 0.6666667f, playerSeats[CurrSeatIndex].AllPlayerHands[0].transform, true)
                );

            secondhand.AddCard(
                    cardShoe.DealTopCard(cardShoe.transform.position,
                                    Vector3.zero + new Vector3(CARDSXDELTA, 0), 1.3333334f, playerSeats[CurrSeatIndex].AllPlayerHands[1].transform, true)
                );

            seats[CurrSeatIndex].AllPlayerHands[0].RefreshHand();

            seats[CurrSeatIndex].AllPlayerHands[1].AddHand(secondhand, true);
            // Locks the seat after the second hand is attached so its bets cannot be edited
            // mid-play.
            seats[CurrSeatIndex].LockInSeat();

            //--> Betting for second hand
            betChipController.PlaceBetMultiple(secondhand.bet.value, 1, PlaceBet);
            //<-- Betting for second hand

            // Init rebetting options
            seats[CurrSeatIndex].InitRebetOptions();

            // The second hand is logged as a newly dealt hand with no side bet and no rebet.
            Analytics_LogHandDealtEvent(CurrSeatIndex, secondhand.bet.value, 0, 1, false);
            //--> Analytics   
            AnalyticsController.instance.LogEventWithCustomMetrics("Game", "Hand Action", "Split"
                        , new Dictionary<string, string>()
                    {
                    { "DIMENSION_GAMEVERSION",  Application.version },
                    { "DIMENSION_DECK", GetDeckString() },
                    { "DIMENSION_SEAT", GetSeatString(CurrSeatIndex) },
                    { "DIMENSION_BETAMOUNT", seats[CurrSeatIndex].TotalBet.ToString() }

                    }
                    , new Dictionary<string, float>()
                    {
                        { "METRIC_SPLIT", 1 }
                    }
                        );
            //<-- End Analytics

            return secondhand;
        }
        /// <summary>
        /// Returns total amount of waitttime
        /// </summary>
        /// <returns></returns>
        public float InitiateBlackjackCheck(float optionalwaittime = 0f)
        {
            // Only unresolved seats are checked. Each blackjack schedules InitiateImmediateEvent
            // at the current waittime, which grows by 1 after every seat with at least one
            // blackjack; optionalwaittime 0.5 with blackjacks on seats 0 and 2 fires them at 0.5
            // and 1.5 and returns 2.5.
            float waittime = optionalwaittime;
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                if (!playerSeats[i].isResolved)
                {
                    int checkedhands = 0;
                    int blackjacks = 0;
                    foreach (var hand in playerSeats[i].AllPlayerHands)
                    {
                        if (hand._handData == null)
                        {
                            continue;
                        }
                        checkedhands++;

                        if (hand._handData.IsBlackjack())
                        {
                            // Literal seat indexes keep each delayed lambda bound to its own seat,
                            // as in InitiateDeal.
                            switch (i)
                            {
                                case 0:
                                    DelayedCall(() =>
                                    {
                                        InitiateImmediateEvent(hand._handData, HandResult.Blackjack, playerSeats[0]);
                                    }, waittime);
                                    break;
                                case 1:
                                    DelayedCall(() =>
                                    {
                                        InitiateImmediateEvent(hand._handData, HandResult.Blackjack, playerSeats[1]);
                                    }, waittime);
                                    break;
                                case 2:
                                    DelayedCall(() =>
                                    {
                                        InitiateImmediateEvent(hand._handData, HandResult.Blackjack, playerSeats[2]);
                                    }, waittime);
                                    break;
                            }
                            blackjacks++;
                        }
                    }
                    if (blackjacks > 0)
                    {
                        waittime++;
                    }

                    // A seat is resolved only if it has at least one hand and every hand is
                    // blackjack; a mix leaves it to be played.
                    if (checkedhands != 0 && checkedhands == blackjacks)
                    {
                        playerSeats[i].isResolved = true;
                    }
                }
            }
            return waittime;
        }
        /// <summary>
        /// Creates one BJ_OfferInsurance_State per unresolved seat, with that seat's first-hand
        /// data, and passes each to TransitionState in seat order.
        /// </summary>
        public void InitiateInsuranceOffer()
        {
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                if (!playerSeats[i].isResolved)
                {
                    BJGameStateController.TransitionState(
                        new BJ_OfferInsurance_State(
                            BJGameStateController,
                            playerSeats[i].PlayerHand._handData,
                            playerSeats[i]
                        )
                    );
                }
            }
            // - wait for player to accept or decline offer
            // OnInputEvent_Insurance will handle this
        }
        /// <summary>
        /// Default value = 0.33333334f, callback is called after
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        public float InitiateSideBetResolve(Action callback)
        {
            // Base wait 0.33333334. In Lucky Ladies each seat with a side bet is checked at the
            // current wait, which then grows by 1; side bets on seats 0 and 1 check at 0.333 and
            // 1.333 and the callback runs at 2.333. Other variants call back at 0.333.
            var waittime = 0.33333334f;
            if (GetCurrVariant().variant == BJ_VARIANT.DECK_LUCKYLADIES)
            {
                for (int i = 0; i < playerSeats.Length; ++i)
                {
                    if (playerSeats[i].SideBet > 0)
                    {
                        // Literal seat indexes keep each delayed check bound to its own seat.
                        switch (i)
                        {
                            case 0:
                                DelayedCall(() =>
                                {
                                    CheckCardsInHandForLuckyLady(playerSeats[0]);
                                }
                                , waittime);
                                break;
                            case 1:
                                DelayedCall(() =>
                                {
                                    CheckCardsInHandForLuckyLady(playerSeats[1]);
                                }
                              , waittime);
                                break;
                            case 2:
                                DelayedCall(() =>
                                {
                                    CheckCardsInHandForLuckyLady(playerSeats[2]);
                                }
                               , waittime);
                                break;
                        }
                        waittime++;
                    }
                }
            }
            DelayedCall(() =>
            {
                callback?.Invoke();
            }
                                , waittime);
            return waittime;
        }
        /// <summary>
        /// Marks the seat's first hand insured before any chip moves and sets seatforplacement so
        /// PlaceInsuranceBetSingle knows the seat; the amount is charged chip by chip.
        /// </summary>
        public void InitiateInsurance(int bet, GameSeat seat)
        {
            seat.PlayerHand._handData.isInsured = true;
            seatforplacement = seat;
            betChipController.PlaceBetMultiple(bet, 0, PlaceInsuranceBetSingle);

            //--> Analytics   
            AnalyticsController.instance.LogEventWithCustomMetrics("Game", "Hand Action", "Insurance Bet"
                        , new Dictionary<string, string>()
                    {
                    { "DIMENSION_GAMEVERSION",  Application.version },
                    { "DIMENSION_DECK", GetDeckString() },
                    { "DIMENSION_SEAT", GetSeatString(Array.IndexOf(seats , seat)) }
                    }
                    , new Dictionary<string, float>()
                    {
                        { "METRIC_INSURANCEBET", 1 }
                    }
                        );
            //<-- End Analytics
        }

        /// <summary>
        /// Checks the insurance for each seat, does not utilize seat.isResolved
        /// So be aware
        /// </summary>
        public float InitiateInsuranceCheck()
        {
            // Plays the dealer fanfare, then schedules LoseInsuranceBet for each unresolved seat
            // whose first hand is insured, one second apart from 1: two insured seats lose at 1
            // and 2, and the return is 2, or 0 with none.
            InitiateShowResultForDealerHand();
            float waittime = 0;
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                if (!playerSeats[i].isResolved && playerSeats[i].PlayerHand._handData.isInsured)
                {
                    waittime++;
                    switch (i)
                    {
                        case 0:
                            DelayedCall(() =>
                            {
                                LoseInsuranceBet(playerSeats[0]);
                            }, waittime);
                            break;
                        case 1:
                            DelayedCall(() =>
                            {
                                LoseInsuranceBet(playerSeats[1]);
                            }, waittime);
                            break;
                        case 2:
                            DelayedCall(() =>
                            {
                                LoseInsuranceBet(playerSeats[2]);
                            }, waittime);
                            break;
                    }
                }
            }
            // Start the Result State
            return waittime;
        }
        /// <summary>
        /// Shrinks the current hand, then asks the seat to move on; true only when the seat moved
        /// and its new active hand has data, meaning the same seat keeps playing.
        /// </summary>
        public bool InitiateNextHand()
        {
            playerSeats[CurrSeatIndex].PlayerHand.ScaleHand(false, false);
            if (playerSeats[CurrSeatIndex].MoveToNextHand())
            {
                playerSeats[CurrSeatIndex].PlayerHand.ScaleHand(true, false);
                return (playerSeats[CurrSeatIndex].PlayerHand._handData != null);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Marks the current seat finished and moves to the lowest-index seat still unresolved,
        /// enlarging its hand; false means every seat is done.
        /// </summary>
        public bool InitiateNextSeat()
        {
            playerSeats[CurrSeatIndex].isResolved = true;

            for (int i = 0; i < playerSeats.Length; ++i)
            {
                if (!playerSeats[i].isResolved)
                {
                    CurrSeatIndex = i;
                    playerSeats[CurrSeatIndex].PlayerHand.ScaleHand(true, false);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Scans every hand with data on every seat; one hand that is neither bust nor blackjack
        /// gives false, and with no hands at all the result is true.
        /// </summary>
        public bool AreAllHandBustOrBlackJack()
        {
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                var playerSeat = seats[i];
                for (int j = 0; j < playerSeat.AllPlayerHands.Length; ++j)
                {
                    var currHand = playerSeat.AllPlayerHands[j]._handData;
                    if (currHand != null)
                    {
                        if (!currHand.IsBust() && !currHand.IsBlackjack())
                        {
                            //Game is not all bust or all blackjack
                            return false;
                        }
                    }
                }
            }
            //Game is all bust or all blackjack
            return true;
        }
        /// <summary>
        /// The result is inverted: false when an unresolved seat was found and made current, true
        /// when none is left.
        /// </summary>
        public bool FindNextAvailableHand()
        {
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                if (!playerSeats[i].isResolved)
                {
                    CurrSeatIndex = i;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Initiates and goes through each player to show their results 
        /// </summary>
        public void InitateResultState()
        {
            // STEP 1
            // Start from dealer hand
            if (dealerSeat.PlayerHand._handData.IsBlackjack())
            {
                // A dealer blackjack is marked and its fanfare played before any player hand is
                // shown.
                dealerSeat.PlayerHand._handData.result = HandResult.Blackjack;
                SetDealerHandResultPreResult(
                );
            }

            // Walks seats from index 2 down to 0 and, within each seat holding chips, hands from
            // last to first, starting one BJ_ShowResultForHandState through
            // TransitionStateImmediate per hand that has data.
            for (int i = playerSeats.Length - 1; i >= 0; --i)
            {
                var playerSeat = playerSeats[i];
                {
                    if (playerSeat.TotalBet > 0)
                    {
                        for (int j = playerSeat.AllPlayerHands.Length - 1; j >= 0; --j)
                        {
                            {
                                var Hand = playerSeat.AllPlayerHands[j];
                                // Skip this
                                if (Hand._handData != null)
                                {
                                    BJGameStateController.TransitionStateImmediate(
                                        new BJ_ShowResultForHandState(
                                            BJGameStateController,
                                            Hand._handData,
                                            playerSeat
                                        )
                                    );
                                }
                                else
                                {
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Decides the hand's result against the dealer, sets its payout and fanfare, and 0.6666667
        /// seconds later resolves and pays it; returns Time.time + 2, an absolute time rather than
        /// a duration.
        /// </summary>
        public float InitiateShowResultForHandState(Seat Seat, HandData Hand)
        {
            // Both dealer states are read once and decide which of the three branches applies.
            var dealerHandisBust = dealerSeat.PlayerHand._handData.IsBust();
            var dealerHandisBlackjack = dealerSeat.PlayerHand._handData.IsBlackjack();
            // Define all possible cases
            if (dealerHandisBust)
            {
                // Bust/push
                if (Hand.IsBust())
                {
                    Hand.result = HandResult.Bust;
                    // Bust
                }
                else if (Hand.IsBlackjack())
                {
                    Hand.result = HandResult.Blackjack;
                }
                else
                {
                    Hand.result = HandResult.Win;
                    //Win
                }
            }
            // Dealer's hand is Blackjack
            else if (dealerHandisBlackjack)
            {
                // Against a dealer blackjack only a player blackjack pushes; every other hand, a
                // bust included, is Lose.
                if (Hand.IsBlackjack())
                {
                    Hand.result = HandResult.Push;
                }
                else
                {
                    Hand.result = HandResult.Lose;
                }
            }
            // Bust/win/Push
            else
            {
                // With neither dealer bust nor dealer blackjack, a player bust loses before any
                // totals are compared.
                if (Hand.IsBust())
                {
                    // Bust
                    Hand.result = HandResult.Bust;
                }
                else
                {
                    var dealerhandbestvalue = dealerSeat.PlayerHand._handData.GetBestValue();
                    var playerhandbestvalue = Hand.GetBestValue();
                    // Best values are compared when neither side is bust: dealer 18 against player
                    // 18 is Push, player 20 is Win, player 17 is Lose.
                    if (playerhandbestvalue == dealerhandbestvalue)
                    {
                        Hand.result = HandResult.Push;
                        // push
                    }
                    else if (Hand.IsBlackjack())
                    {
                        Hand.result = HandResult.Blackjack;
                        //Blackjack
                    }
                    else if (playerhandbestvalue > dealerhandbestvalue)
                    {
                        Hand.result = HandResult.Win;
                        // win 
                    }
                    else
                    {
                        Hand.result = HandResult.Lose;
                        // lose
                    }
                }
            }
            // The payout is set before the fanfare plays, and chips only move after the delay
            // below.
            UpdateHandPayouts(Seat, Hand);
            SetPlayerHandResultPreResult(Seat, Hand);
            DelayedCall(() =>
            {
                // ResolveHandPayouts removes lost chips and returns the winnings, which ResetHands
                // then places before the hand is cleared.
                var totalwinnings = ResolveHandPayouts(Hand);
                ResetHands(totalwinnings, Hand, Seat as GameSeat);
            }, 0.6666667f);
            return Time.time + 2f;
        }
        /// <summary>
        /// InitiateBlackjackCheck calls this to settle a hand before the dealer plays. After 0.5
        /// seconds a Bust or Blackjack is settled, and 0.5 seconds after that the hand is cleared
        /// and reset; any other result is only cleared. Always returns 1.0.
        /// </summary>
        public float InitiateImmediateEvent(HandData hand, HandResult resevent, GameSeat seat)
        {
            hand.result = resevent;
            SetPlayerHandResultPreResult(seat, hand);
            DelayedCall(() =>
            {

                switch (resevent)
                {
                    case HandResult.Bust:
                        UpdateHandPayouts(seat, hand);
                        // Records the loss and removes the bet through ResolveHandPayouts.
                        ResolveHandPayouts(hand);
                        break;
                    case HandResult.Blackjack:
                        {
                            UpdateHandPayouts(seat, hand);
                            var totalwinnings = ResolveHandPayouts(hand);
                            // ResolveHandPayouts does not clear the bet, it only collects from it.
                            // Order of events: LoseBet > adds bet to chipstack > IncreaseBetByValue
                            // moves the chips from the delayed call into the bet area (returning it to the seat)
                            LoseBet(seat, seat.GetTotalBet(Array.IndexOf(seat.AllPlayerHands, hand.parentHand)), Array.IndexOf(seat.AllPlayerHands, hand.parentHand));
                            // Chips worth totalwinnings go into the hand's own area 1 second after
                            // the area was emptied, without charging the balance.
                            DelayedCall(() =>
                            {
                                IncreaseBetByValue(totalwinnings, seat, Array.IndexOf(seat.AllPlayerHands, hand.parentHand));
                            }, 1f);
                        }
                        break;
                }

                DelayedCall(() =>
                {
                    ClearHand(hand.parentHand);
                    ResetHand(hand.parentHand);
                }, 0.5f);
            }, 0.5f);
            return 1.0f;
        }
        public void InitiateShowResultForDealerHand()
        {
            dealerSeat.PlayFanfare(true);
        }
        /// <summary>
        /// The seat picks its fanfare from the hand passed in.
        /// </summary>
        protected void SetPlayerHandResultPreResult(Seat seat, HandData Hand)
        {
            seat.PlayFanfare(Hand);
        }
        protected void SetDealerHandResultPreResult()
        {
            dealerSeat.PlayFanfare(false);
        }
        /// <summary>
        /// Sets the payout from the result and updates win, loss and blackjack counters and AI card
        /// events; null hands are ignored. An insured Lose or Push becomes Insured when the dealer
        /// has blackjack, with payout ReturnEvenBet(bet, 2) * 2, and that path skips the loss
        /// counters.
        /// </summary>
        public void UpdateHandPayouts(Seat seat, HandData currentHand)
        {
            if (currentHand == null)
            {
                return;
            }
            switch (currentHand.result)
            {
                // Any result without a case below leaves the payout and counters untouched.
                default:
                    break;
                case HandResult.Lose:
                    {
                        if (currentHand.isInsured)
                        {
                            if (dealerSeat.PlayerHand._handData.IsBlackjack())
                            {
                                // Insurance payout
                                currentHand.payout = BJGameStateController.ReturnEvenBet(currentHand.bet.value, 2) * 2;
                                currentHand.result = HandResult.Insured;
                                break;
                            }
                        }
                        PlayerManager.Instance.TotalLosses++;
                        AICardHelper.OnPlayerLosevent(Array.IndexOf(seats, currentHand.parentSeat));
                        break;
                    }
                case HandResult.Bust:
                    {
                        PlayerManager.Instance.TotalLosses++;
                        AICardHelper.OnPlayerLosevent(Array.IndexOf(seats, currentHand.parentSeat));
                        break;
                    }
                case HandResult.Push:
                    {
                        if (currentHand.isInsured)
                        {
                            if (dealerSeat.PlayerHand._handData.IsBlackjack())
                            {
                                // Insurance
                                currentHand.payout = 0;
                                currentHand.payout += BJGameStateController.ReturnEvenBet(currentHand.bet.value, 2) * 2;
                                currentHand.result = HandResult.Insured;
                                break;
                            }
                        }
                        // A plain push pays 0, so only the bet already on the table is kept.
                        currentHand.payout = 0;
                        break;
                    }
                case HandResult.Win:
                    {
                        // A win pays an amount equal to the bet, 20 on a 20 bet; the bet chips
                        // stay and ResetHands adds the 20 beside them.
                        currentHand.payout = currentHand.bet.value;
                        PlayerManager.Instance.TotalWins++;
                        AICardHelper.OnPlayerWinEvent(Array.IndexOf(seats, currentHand.parentSeat));
                        break;
                    }
                case HandResult.Blackjack:
                    {
                        // Counts as both a win and a blackjack in the player totals.
                        currentHand.payout = BJGameStateController.ReturnEvenBet(currentHand.bet.value * 5, 2);
                        PlayerManager.Instance.TotalWins++;
                        PlayerManager.Instance.TotalBlackjacks++;
                        AICardHelper.OnPlayerWinEvent(Array.IndexOf(seats, currentHand.parentSeat));
                        break;
                    }
            }
            // Runs for every non-null hand; the rebet options that follow are told the hand lost
            // only for Lose or Bust, so an Insured result counts as not lost.
            AICardHelper.CheckForTutorialEnd();

            // Update rebet options
            currentHand.parentSeat.UpdateRebetOptions(currentHand.result == HandResult.Lose || currentHand.result == HandResult.Bust);
        }
        /// <summary>
        /// Win, Blackjack and Push add their payout; Insured adds its payout, takes bet.value out
        /// of area 0 and returns the insurance chips; anything else loses bet.value from the hand's
        /// own area. Winnings go to TotalWinnings and analytics and are returned for the caller to
        /// place as chips.
        /// </summary>
        public int ResolveHandPayouts(HandData hand)
        {
            int totalwinnings = 0;
            if (hand == null)
            {
                return 0;
            }
            if (hand.result == HandResult.Win || hand.result == HandResult.Blackjack || hand.result == HandResult.Push)
            {
                totalwinnings += hand.payout;
            }
            else if (hand.result == HandResult.Insured)
            {
                totalwinnings += hand.payout;
                // you are allowed to lose your bet here because player actually might have won
                // so we take back chips placed by function
                LoseBet(hand.parentSeat, hand.bet.value);
                ReturnInsuranceBet(hand.parentSeat);
            }
            else
            {
                // When bet.value equals the area total the whole area is cleared: a 25 hand
                // doubled to 50 with 50 in its area loses everything.
                LoseBet(hand.parentSeat, hand.bet.value, Array.IndexOf(hand.parentSeat.AllPlayerHands, hand.parentHand));
            }
            PlayerManager.Instance.TotalWinnings += totalwinnings;

            Analytics_LogHandResultsEvent(Array.IndexOf(playerSeats, hand.parentSeat), hand, totalwinnings);
            
            return totalwinnings;
        }
        /// <summary>
        /// Places the winnings as chips in the hand's area without charging the balance and makes
        /// the seat current, then clears and resets the hand after 0.6666667 seconds; always
        /// returns true.
        /// </summary>
        public bool ResetHands(int totalwinnings, HandData hand, GameSeat seat)
        {
            if (totalwinnings > 0)
            {
                CurrSeatIndex = Array.IndexOf(playerSeats, seat);
                int index = Array.IndexOf(seat.AllPlayerHands, hand.parentHand);

                IncreaseBetByValue(totalwinnings, seat, index);
            }

            DelayedCall(() =>
            {
                ClearHand(hand.parentHand);
                ResetHand(hand.parentHand);
            }, 0.6666667f);
            return true;
        }
        /// <summary>
        /// Clears the dealer's data, result display and cards at once and checks unlock events a
        /// second later; always returns true.
        /// </summary>
        public bool ResetDealerHand()
        {
            dealerSeat.PlayerHand._handData.Reset();
            dealerSeat.PlayerHand.ForceCardResult(false);
            ClearHand(dealerSeat.PlayerHand);

            DelayedCall(() =>
            {
                CheckForUnlockables();
            }, 1f);
            return true;
        }
        /// <summary>
        /// Clears all cards on the table
        /// Wait till they are all convered first
        /// </summary>
        protected void ClearCards()
        {
            // Discards every hand on every seat, then the dealer's hand.
            for (int i = 0; i < playerSeats.Length; ++i)
            {
                for (int j = 0; j < playerSeats[i].AllPlayerHands.Length; ++j)
                {
                    foreach (var hand in playerSeats[i].AllPlayerHands)
                    {
                        ClearHand(hand);
                    }
                }
            }
            dealerSeat.PlayerHand.Discard(cardDiscardPile);
        }
        /// <summary>
        /// Only a hand that still holds data is turned back and emptied; an empty slot is left as
        /// it is.
        /// </summary>
        public void ResetHand(PlayerHand p)
        {
            if (p._handData != null)
            {
                p.ForceCardResult(false);
                p.ClearHands();
            }
        }
        /// <summary>
        /// Discards whatever the hand holds to the discard pile, whether or not it has data.
        /// </summary>
        public void ClearHand(PlayerHand p)
        {
            p.Discard(cardDiscardPile);
        }
        /// <summary>
        /// leftseat shows the unlock button on index 2 and rightseat on index 0, matching the Left
        /// and Right names from GetSeatString; the next-unlock view is refreshed in every case.
        /// </summary>
        private void CheckForUnlockables()
        {
            switch (UnlockablesController.Instance.CheckForUnlockEvents())
            {
                default:
                    break;
                case UnlockablesController.UNLOCKTYPES.leftseat:
                    playerSeats[2].AcitvateUnlockButton();
                    break;
                case UnlockablesController.UNLOCKTYPES.rightseat:
                    playerSeats[0].AcitvateUnlockButton();
                    break;
            }
            UnlockableNextView.UnlockableNextViewUpdateEvent.Invoke();
        }
        /// <summary>
        /// Deals a face-up card after the dealer's existing cards and calls onHitFinish after 0.5
        /// seconds.
        /// </summary>
        public void InitiateHitDealer(Action onHitFinish)
        {
            dealerSeat.PlayerHand.AddCard(cardShoe.DealTopCard(cardShoe.transform.position,
                                    Vector3.zero + new Vector3(dealerSeat.PlayerHand._cards.Length * CARDSXDELTA, 0), 0, dealerSeat.PlayerHand.transform, isFlippedOnDeal: true)
                );
            DelayedCall(onHitFinish, 0.5f);
            
        }
        /// <summary>
        /// Reveals the hidden card in the dealer hand
        /// </summary>
        public float RevealHiddenCard()
        {
            // Reveals dealer card 0 after additionaldelay and shows the dealer total when the
            // reveal finishes. Returns the absolute time Time.time + 1.5 + additionaldelay, 12.5
            // at Time.time 10 with a delay of 1; the delay is then cleared so it applies to one
            // reveal only.
            Debug.Log("additionaldelay" + additionaldelay);
            float waittime = 1.5f;
            dealerSeat.PlayerHand.Reveal(0, () =>
            {
                dealerSeat.PlayerHand.ForceCardResult(true);
            }, additionaldelay);

            var t = Time.time + waittime + additionaldelay;
            additionaldelay = 0;
            return t;
        }

        /// <summary>
        /// Button handlers send an input to the state controller, which decides what it means in
        /// the current state; only All-In below acts directly.
        /// </summary>
        public void OnInputEvent_Deal()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.DEAL);
        }
        public void OnInputEvent_ClearBet()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.CLEAR);
        }
        public void OnInputEvent_ActivateSeat1()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.SELECT_HAND_1);
        }
        public void OnInputEvent_ActivateSeat2()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.SELECT_HAND_2);
        }
        public void OnInputEvent_ActivateSeat3()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.SELECT_HAND_3);
        }
        public void OnInputEvent_Hit()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.HIT);
        }
        public void OnInputEvent_Stand()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.STAND);
        }
        public void OnInputEvent_Split()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.SPLIT);
        }
        public void OnInputEvent_Insurance(bool yes)
        {
            BJGameStateController.ProcessInput(yes ? BJ_INPUT.ACCEPT_INSURANCE : BJ_INPUT.REJECT_INSURANCE);
        }
        public void OnInputEvent_Double()
        {
            BJGameStateController.ProcessInput(BJ_INPUT.DOUBLE);
        }
        public void OnInputEvent_AllIn()
        {
            PlaceAllInBet();
        }
        #endregion
        #region Buttons
        /// <summary>
        /// Showing is skipped while the panel is already visible; hiding always runs.
        /// </summary>
        public void ShowPlayButtons(bool show, bool immediate = false)
        {
            if (show)
            {
                if (!UI_Play.isVisible)
                {
                    UI_Play.Show(immediate);
                }
            }
            else
            {
                UI_Play.Hide(immediate);
            }
        }
        /// <summary>
        /// Sets every UIButton under UI_Play, including the double and split children.
        /// </summary>
        public void EnableButtons(bool enable)
        {
            foreach (UIButton button in UI_Play.GetComponentsInChildren<UIButton>())
            {
                button.Interactable = enable;
            }
        }
        /// <summary>
        /// Relies on the double button being child 2 of UI_Play in the hierarchy.
        /// </summary>
        public void ShowDoubleButton(bool show)
        {
            UI_Play.transform.GetChild(2).gameObject.SetActive(show);
        }
        /// <summary>
        /// Relies on the split button being child 3 of UI_Play in the hierarchy.
        /// </summary>
        public void ShowSplitButton(bool show)
        {
            UI_Play.transform.GetChild(3).gameObject.SetActive(show);
        }
        /// <summary>
        /// Swaps the two panels; the panel being hidden goes at once, and the insurance panel
        /// animates in while the play panel returns immediately.
        /// </summary>
        public void ShowInsuranceButtons(bool show)
        {
            if (show)
            {
                UI_Play.Hide(true);
                UI_Insurance.Show(false);
            }
            else
            {
                UI_Play.Show(true);
                UI_Insurance.Hide(true);
            }
        }
        #endregion
        #region Coroutines
        /// <summary>
        /// Runs the action on this component after delay seconds of scaled time; as with any
        /// coroutine it stops if this GameObject is deactivated or destroyed, and the action then
        /// never runs.
        /// </summary>
        public void DelayedCall(Action a, float delay)
        {
            StartCoroutine(DelayedCallCoroutine(a, delay));
        }
        protected IEnumerator DelayedCallCoroutine(Action a, float delay)
        {
            yield return new WaitForSeconds(delay);
            a.Invoke();
        }
        #endregion
        /// <summary>
        /// Called from OnDestroy as well as by any other caller.
        /// </summary>
        public void ExitGame()
        {
            BJGameStateController.ExitGame();
        }
        /// <summary>
        /// Logs a dealt hand with the deck name as the event label; handindex is a seat index
        /// reported as Right, Middle or Left, and handsInTheSeat goes out as METRIC_HAND.
        /// </summary>
        protected void Analytics_LogHandDealtEvent(int handindex, int betAmount, int sidebetamount, int handsInTheSeat, bool rebet = false)
        {

            //--> Analytics   
            AnalyticsController.instance.LogEventWithCustomMetrics("Game", "Hand Dealt", GetDeckString()
                        , new Dictionary<string, string>()
                    {
                    { "DIMENSION_GAMEVERSION",  Application.version },
                    { "DIMENSION_DECK", GetDeckString() },
                    { "DIMENSION_SEAT", GetSeatString(handindex) },
                    { "DIMENSION_BETAMOUNT", betAmount.ToString() }

                    }
                    , new Dictionary<string, float>()
                    {
                        { "METRIC_DEAL", 1 },
                        { "METRIC_HAND", handsInTheSeat },
                        { "METRIC_BETAMOUNT", betAmount },
                        { "METRIC_REBET", rebet ? 1 : 0 },
                        { "METRIC_SIDEBETAMOUNT", sidebetamount }
                    }
                        );
            //<-- End Analytics
        }
        /// <summary>
        /// Push and Insured report as Push, Win and Blackjack as Win, Lose and Bust as Loss, and
        /// any other result keeps the Unknown label; blackjacks, busts and doubled wins add their
        /// own metrics.
        /// </summary>
        protected void Analytics_LogHandResultsEvent(int handindex, HandData hand, int winnings)
        {
            HandResult result = hand.result;
            string sResult = "Unknown";
            string metricKey = string.Empty;
            switch (result)
            {
                case HandResult.Push:
                case HandResult.Insured:
                    metricKey = "METRIC_PUSH";
                    sResult = "Push";
                    break;

                case HandResult.Win:
                case HandResult.Blackjack:
                    metricKey = "METRIC_WIN";
                    sResult = "Win";
                    break;

                case HandResult.Lose:
                case HandResult.Bust:
                    metricKey = "METRIC_LOSS";
                    sResult = "Loss";
                    break;

            }
            Dictionary<string, float> metricsList = new Dictionary<string, float>()
                    {
                        { metricKey, 1 },
                        { "METRIC_WINAMOUNT", winnings }
                    };
            if (result == HandResult.Blackjack)
            {
                metricsList.Add("METRIC_BLACKJACK", 1);
            }
            if ((result == HandResult.Bust))
            {
                metricsList.Add("METRIC_BUSTLOSS", 1);
            }

            if ((result == HandResult.Win))
            {
                if (hand.isDoubled)
                {
                    metricsList.Add("METRIC_DOUBLEWIN", 1);
                }
            }
            //--> Analytics   
            AnalyticsController.instance.LogEventWithCustomMetrics("Game", "Hand Results", sResult
                        , new Dictionary<string, string>()
                    {
                        { "DIMENSION_GAMEVERSION",  Application.version },
                        { "DIMENSION_DECK", GetDeckString() },
                        { "DIMENSION_SEAT",GetSeatString(handindex) },
                        { "DIMENSION_WINAMOUNT", winnings.ToString() }
                    }
                    , metricsList
                        );
            //<-- End Analytics
        }
        /// <summary>
        /// Readable variant name for analytics; a variant without a case here gets an empty name.
        /// </summary>
        public string GetDeckString()
        {
            string deckname = string.Empty;
            switch (CurrVariant)
            {
                case BJ_VARIANT.DECK_6DECKS:
                    deckname = "Six Deck";
                    break;
                case BJ_VARIANT.DECK_1DECK:
                    deckname = "Single Deck";
                    break;
                case BJ_VARIANT.DECK_HIGHROLLER:
                    deckname = "High Roller";
                    break;
                case BJ_VARIANT.DECK_LUCKYLADIES:
                    deckname = "Lucky Ladies";
                    break;
            }
            return deckname;
        }
        /// <summary>
        /// Index 0 is Right and 2 is Left, the same mapping CheckForUnlockables uses.
        /// </summary>
        public string GetSeatString(int seatIndex)
        {
            string seatname = string.Empty;
            switch (seatIndex)
            {
                case 0:
                    seatname = "Right";
                    break;
                case 1:
                    seatname = "Middle";
                    break;
                case 2:
                    seatname = "Left";
                    break;
            }
            return seatname;
        }

        /// <summary>
        /// Scratch state for the Lucky Ladies check: CheckCardsInHandForLuckyLady fills these, the
        /// Check methods and PayoutSideBet read them, so they run in that order and each new seat's
        /// check overwrites them.
        /// </summary>
        GameSeat seat;
        HandData handdata;
        List<CardData> currhandcards;
        #region For Lucky Ladies Blackjack deck
        /// <summary>
        /// Combinations the side-bet check can return, with NONE when none matches.
        /// </summary>
        public enum LuckyLadyHandResult
        {
            NONE = 0,
            UNSUITEDTWENTY,
            SUITEDTWENTY,
            MATCHEDTWENTY,
            QUEENHEARTSPAIR,
            QHPAIRBJ,
        };
        /// <summary>
        /// Last combination found, read by PayoutSideBet right after it is set.
        /// </summary>
        public LuckyLadyHandResult LuckyLadyCurrentHandResult;
        /// <summary>
        /// Checks for the seat's hand. But allows being called by other means using the overrideseat param
        /// </summary>
        /// <param name="overrideseat"></param>
        public void CheckCardsInHandForLuckyLady(GameSeat overrideseat = null)
        {
            // Uses overrideseat or else the current seat, and stops unless the table is Lucky
            // Ladies, the seat has a side bet and its active hand has data. Tests run from Queen
            // of Hearts pair down to unsuited 20 and the first match wins, then the fanfare plays
            // and the side bet is paid or lost.
            if (overrideseat != null)
            {
                seat = overrideseat;
            }
            else
            {
                seat = playerSeats[CurrSeatIndex];
            }
            // THIS IS INSIDE THE HAND -----
            if (CurrVariant != BJ_VARIANT.DECK_LUCKYLADIES || seat.SideBet <= 0)
            {
                return;
            }
            handdata = seat.PlayerHand._handData;
            if (handdata == null)
            {
                return;
            }
            // Copies the hand's cards into a new list before the checks read them.
            currhandcards = new List<CardData>(handdata.cards);
            // Two queens of hearts give QHPAIRBJ with a dealer blackjack and QUEENHEARTSPAIR
            // without; two kings of spades give MATCHEDTWENTY; king and ten of spades give
            // SUITEDTWENTY; king of spades and ten of hearts give UNSUITEDTWENTY.
            if (CheckForQQ() == true)
            {
                if (CheckForDealerBJ() == true)
                {
                    LuckyLadyCurrentHandResult = LuckyLadyHandResult.QHPAIRBJ;
                }
                else
                {
                    LuckyLadyCurrentHandResult = LuckyLadyHandResult.QUEENHEARTSPAIR;
                }
            }
            else if (CheckForMatched20() == true)
            {
                LuckyLadyCurrentHandResult = LuckyLadyHandResult.MATCHEDTWENTY;
            }
            else if (CheckForSuited20() == true)
            {
                LuckyLadyCurrentHandResult = LuckyLadyHandResult.SUITEDTWENTY;
            }
            else if (CheckForUnsuited20() == true)
            {
                LuckyLadyCurrentHandResult = LuckyLadyHandResult.UNSUITEDTWENTY;
            }
            else
            {
                LuckyLadyCurrentHandResult = LuckyLadyHandResult.NONE;
            }
            seat.PlaySideBetFanfare(LuckyLadyCurrentHandResult);

            PayoutSideBet();
        }
        /// <summary>
        /// Looks only at the first two cards; later cards do not count.
        /// </summary>
        protected bool CheckForQQ()
        {
            //---Queen of Hearts pair Check---
            if (currhandcards[0].symbol == Symbols.Sym_Q && currhandcards[1].symbol == Symbols.Sym_Q && currhandcards[0].suit == Suits.Heart && currhandcards[1].suit == Suits.Heart)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reads the dealer's hand through isDealerBlackjack rather than the IsBlackjack used
        /// elsewhere.
        /// </summary>
        protected bool CheckForDealerBJ()
        {
            return dealerSeat.PlayerHand._handData.isDealerBlackjack();
        }
        /// <summary>
        /// Both cards must report HasValue(10) and share both symbol and suit.
        /// </summary>
        protected bool CheckForMatched20()
        {
            // Matched 20 --
            return (currhandcards[0].HasValue(10) && currhandcards[1].HasValue(10)) && (currhandcards[0].symbol == currhandcards[1].symbol) && (currhandcards[0].suit == currhandcards[1].suit);
        }
        /// <summary>
        /// Needs a best value of exactly 20 and the same suit on the first two cards.
        /// </summary>
        protected bool CheckForSuited20()
        {
            //---Suited 20 CHECK---
            if (handdata.GetBestValue() == 20 && currhandcards[0].suit == currhandcards[1].suit)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Any best value of 20 passes; it is only reached after the stricter checks have failed.
        /// </summary>
        protected bool CheckForUnsuited20()
        {
            if (handdata.GetBestValue() == 20)
            {
                return true;
            }
            return false;
        }
        #endregion
        #region LuckyLadySideBet Payouts
        /// <summary>
        /// Empty until InitPayouts copies the Lucky Ladies ratios into it.
        /// </summary>
        RatioPayout[] luckyLadiesPayout = new RatioPayout[] { };
        /// <summary>
        /// Cached on first use by InitPayouts.
        /// </summary>
        BlackjackRatiosPayout brp;
        /// <summary>
        /// Fetches BlackjackRatiosPayout from this GameObject once, then on every call copies the
        /// Lucky Ladies ratio table; if several entries name that variant, the last one wins.
        /// </summary>
        protected void InitPayouts()
        {
            // Init Data

            if (brp == null)
            {
                brp = GetComponent<BlackjackRatiosPayout>();
            }
            foreach (VariantRatioPayouts i in brp.VariantRatioPayouts)
            {
                if (i.Variant == BJ_VARIANT.DECK_LUCKYLADIES)
                {
                    luckyLadiesPayout = i.Ratios;
                }
            }
        }
        /// <summary>
        /// The combo name drives both the UI highlight and the ratio lookup. A side bet of 10 with
        /// ratio 4 pays 40 into bet area 0 after 0.125 seconds without charging the balance, and
        /// one second later the side bet is deactivated and ClearSideBet runs; with no combo the
        /// side bet is lost and deactivated after 0.5 seconds.
        /// </summary>
        protected void PayoutSideBet()
        {
            InitPayouts();
            string charmname = string.Empty;
            // Starts as the stake and is multiplied by the matched ratio below.
            int payout = seat.SideBet;

            switch (LuckyLadyCurrentHandResult)
            {
                case LuckyLadyHandResult.UNSUITEDTWENTY:
                    charmname = "UnsuitedTwenty";
                    break;
                case LuckyLadyHandResult.SUITEDTWENTY:
                    charmname = "SuitedTwenty";
                    break;
                case LuckyLadyHandResult.MATCHEDTWENTY:
                    charmname = "MatchedTwenty";
                    break;
                case LuckyLadyHandResult.QUEENHEARTSPAIR:
                    charmname = "QueenHeartsPair";
                    break;
                case LuckyLadyHandResult.QHPAIRBJ:
                    charmname = "QueenHeartsPairWithBlackjack";
                    break;
                case LuckyLadyHandResult.NONE:
                    break;
            }
            Debug.Log("Payour for side bet :" + CurrSeatIndex + "/// Charm:" + charmname);
            // Only NONE leaves the name unset, so it takes the losing branch.
            if (charmname != string.Empty)
            {
                BlackjackLuckyLadiesUI.BlackjackLuckyLadiesComboHighlightEvent(charmname);
                foreach (RatioPayout i in luckyLadiesPayout)
                {
                    if (i.PayoutName == charmname)
                    {
                        payout *= i.ratio;
                        // The side bet chips are removed first, and the winnings are placed 0.125
                        // s later in bet area 0. The delayed calls keep this seat, since the next
                        // seat's check replaces the shared field.
                        seat.LoseSideBet();
                        GameSeat paidSeat = seat;

                        DelayedCall(() =>
                        {
                            IncreaseBetByValue(payout, paidSeat, 0);
                        }, 0.125f);

                        // Literal seat indexes keep ClearSideBet tied to the seat that was paid.
                        switch (Array.IndexOf(playerSeats, seat))
                        {
                            case 0:
                                DelayedCall(() =>
                                {
                                    paidSeat.DeactivateSideBet();
                                    ClearSideBet(0);
                                }, 1f);
                                break;
                            case 1:
                                DelayedCall(() =>
                                {
                                    paidSeat.DeactivateSideBet();
                                    ClearSideBet(1);
                                }, 1f);
                                break;
                            case 2:
                                DelayedCall(() =>
                                {
                                    paidSeat.DeactivateSideBet();
                                    ClearSideBet(2);
                                }, 1f);
                                break;
                        }
                    }
                }
            }
            else
            {
                // A side bet with no combination is removed half a second after the fanfare
                // starts.
                DelayedCall(() =>
                {
                    seat.LoseSideBet();
                    seat.DeactivateSideBet();
                }, 0.5f);
            }
        }

        #endregion
    }
}
