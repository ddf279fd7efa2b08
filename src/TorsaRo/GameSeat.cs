/*
 * Drives one player seat on the blackjack table. Awake clones the seat's prefab references (glows,
 * labels, one chip bet area per player hand, and the rebet, insurance and fanfare objects) under
 * the seat and sets their draw order; game flow then calls in to select, deselect, lock and unlock
 * the seat. Placed chips go either to the main bet area or to the DECK_LUCKYLADIES side bet area,
 * depending on the isSideBettingActive flag. RefreshSideBet rebuilds the side bet indicator images
 * from that flag and the bet totals. Results arrive through PlayFanfare, which tints and fades a
 * results glow, and CheckForUnlock gates seats 0 and 2 behind UnlockablesController requirements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace TorsaRo {
    // Handles the seat objects on the table, like: moving its bet areas, bets, side bets and unlocking
    public class GameSeat : Seat {
        /// <summary>
        /// Position of this seat at the table. It is copied into every cloned bet area, the rebet
        /// area and each gameplay call, and CheckForUnlock uses it to choose which unlock
        /// requirement applies (0 = rightseat, 2 = leftseat, anything else always unlocked).
        /// </summary>
        [SerializeField] private int SeatIndex;

        [SerializeField] private GameObject BetChipRef;
        [SerializeField] private GameObject ChipReBetAreaRef;
        [SerializeField] private GameObject ChipBetAreaRef;
        [SerializeField] GameObject SpriteInsuranceBetAreaRef;
        [SerializeField] private GameObject SeatGlowRef;
        [SerializeField] private GameObject SeatResultsGlowRef;
        [SerializeField] private GameObject TextAddSeatRef;
        [SerializeField] private GameObject TextPlaceBetsRef;
        [SerializeField] private GameObject TextUnlockSeatRef;

        [SerializeField] private DoozyUI.UIButton buttonSeat;
        [SerializeField] private DoozyUI.UIButton buttonUnlockSeat;

        /// <summary>
        /// Tints applied to the results glow by SeatGlowResultsFanfare, one per HandResult except
        /// None.
        /// </summary>
        [SerializeField] private Color SeatColorInsure;
        [SerializeField] private Color SeatColorBust;
        [SerializeField] private Color SeatColorLose;
        [SerializeField] private Color SeatColorWin;
        [SerializeField] private Color SeatColorBlackjack;
        [SerializeField] private Color SeatColorPush;

        [Header("New feature: Side bet")]
        [SerializeField] protected ChipBetArea SideBetObj;
        /// <summary>
        /// Indicator images for the side bet spot. RefreshSideBet decides which of them are visible
        /// from the side bet total, the main bet total and the side betting flag.
        /// </summary>
        [SerializeField] protected GameObject SideBetBetActive;
        [SerializeField] protected GameObject SideBetActive;
        [SerializeField] protected GameObject SideBetDisabled;
        [SerializeField] protected GameObject SideBetDefault;
        [SerializeField] protected PlayerHandSideBetFanfare PlayerHandSideBetFanfareRef;
        protected PlayerHandSideBetFanfare PlayerHandSideBetFanfareObj;
        [SerializeField] protected Sprite SideBetImageWhileFanfare;
        [SerializeField] protected Sprite SideBetActiveImage;

        private GameObject seatGlow;
        private GameObject resultsGlow;
        private Image resultsGlowImage;
        private GameObject textAddSeat;
        private TextMeshProUGUI textAddSeat_Text;
        private Toggle textAddSeat_Toggle;
        private TextMeshProUGUI textUnlockSeat_Text;
        private GameObject textPlaceBets;
        private InsuranceBetArea insuranceBetArea;
        private Vector3 insuranceBetPos;
        private ChipRebetArea chipRebetArea;
        public bool IsActive { get; protected set; }
        private bool isSelected;
        private System.Random randomGen;
        private EZObjectPools.EZObjectPool chipPool;
        private const int POOL_SIZE = 50;

        public PlayerHand[] AllPlayerHands {
            get { return playerHand; }
        }
        public bool isResolved { get; set; }

        /// <summary>
        /// The seat button's normal and disabled colours, captured in Awake before anything changes
        /// them. Swapping these into disabledColor makes a disabled seat look either greyed out or
        /// normal.
        /// </summary>
        protected Color cachedDefaultColor, cachedDisableColor;
        /// <summary>
        /// isSideBettingActive makes PlaceBet send chips to the side bet area instead of the main
        /// one. Both flags are set by LoseSideBet and cleared by DeactivateSideBet.
        /// </summary>
        protected bool isSideBettingActive, isSideBetPayoutPhase;
        protected DoozyUI.UIButton sideBetButton;


        protected override void Awake () {
            // The seat always has two hands. The value is assigned before base.Awake so any base
            // setup that reads it sees 2, and the fanfare array below is sized from it.
            handsNum = 2;
            base.Awake();
            if (SeatGlowRef) {
                // Each clone is parented to the seat with its local layout kept, and is renamed to
                // the prefab's name so that Unity's "(Clone)" suffix is not added.
                seatGlow = Instantiate(SeatGlowRef, myTransform, false);
                seatGlow.name = SeatGlowRef.name;
                seatGlow.GetComponent<Image>().color = BlackjackGameplay.Instance.GetCurrVariant().SpotlightColor;
                seatGlow.SetActive(false);
            }

            if (SeatResultsGlowRef) {
                resultsGlow = Instantiate(SeatResultsGlowRef, myTransform, false);
                resultsGlow.name = SeatResultsGlowRef.name;
                resultsGlowImage = resultsGlow.GetComponent<Image>();
                resultsGlowImage.color = Color.clear;
                resultsGlow.SetActive(false);
            }

            if (TextAddSeatRef) {
                textAddSeat = Instantiate(TextAddSeatRef, myTransform, false);
                textAddSeat.name = TextAddSeatRef.name;
                textAddSeat_Text = textAddSeat.GetComponent<TextMeshProUGUI>();
                textAddSeat_Text.fontMaterial = BlackjackGameplay.Instance.GetCurrVariant().SeatFontTextMaterial;
                textAddSeat_Toggle = textAddSeat.GetComponent<Toggle>();
            }

            if (TextPlaceBetsRef) {
                textPlaceBets = Instantiate(TextPlaceBetsRef, myTransform, false);
                textPlaceBets.name = TextPlaceBetsRef.name;
                textPlaceBets.SetActive(false);
                textPlaceBets.GetComponent<TextMeshProUGUI>().fontMaterial = BlackjackGameplay.Instance.GetCurrVariant().BetFontTextMaterial;
            }

            if (TextUnlockSeatRef) {
                textUnlockSeat_Text = Instantiate(TextUnlockSeatRef, myTransform, false).GetComponent<TextMeshProUGUI>();
            }


            if (ChipBetAreaRef) {
                // One chip bet area is created per player hand, each named with a 1-based suffix,
                // so with two hands they are named ChipBetArea1 and ChipBetArea2.
                betArea = new ChipBetArea[AllPlayerHands.Length];
                for (int i = 0; i < AllPlayerHands.Length; i++) {
                    var foundBetArea = Instantiate(ChipBetAreaRef, myTransform, false);
                    foundBetArea.name = ChipBetAreaRef.name + (i + 1);
                    betArea[i] = foundBetArea.GetComponent<ChipBetArea>();
                    // Successive SetAsFirstSibling calls push each object behind the earlier ones.
                    // With two hands the resulting child order is seatGlow, buttonSeat,
                    // resultsGlow, hand0, hand1, betArea1, betArea0, so the glow draws at the very
                    // back and the bet areas draw over the cards.
                    foundBetArea.transform.SetAsFirstSibling();
                    betArea[i].buttonClearBetCompGetter.SeatIndex = SeatIndex;
                }
                // This loop runs in reverse so that hand 0 ends up as the earlier sibling, ahead
                // of hand 1.
                for (int i = AllPlayerHands.Length - 1; i >= 0; i--) {
                    AllPlayerHands[i].transform.SetAsFirstSibling();
                }
                resultsGlow.transform.SetAsFirstSibling();
                buttonSeat.transform.SetAsFirstSibling();
                seatGlow.transform.SetAsFirstSibling();
            }

            if (ChipReBetAreaRef) {
                chipRebetArea = Instantiate(ChipReBetAreaRef, myTransform).GetComponent<ChipRebetArea>();
                chipRebetArea.Seat = SeatIndex;
            }

            if (SideBetObj) {
                SideBetObj.gameObject.SetActive(BlackjackGameplay.Instance.GetCurrVariant().variant == BJ_VARIANT.DECK_LUCKYLADIES);
                // The side bet area is set up only for the DECK_LUCKYLADIES variant. It starts in
                // the "no main bet yet" look, with only SideBetDisabled visible, and its own
                // UIButton is kept so that locking and unlocking the seat can toggle it.
                if (BlackjackGameplay.Instance.GetCurrVariant().variant == BJ_VARIANT.DECK_LUCKYLADIES) {
                    betAreaSide = SideBetObj;
                    betAreaSide.buttonClearBetCompGetter.SeatIndex = SeatIndex;
                    betAreaSide.gameObject.SetActive(BlackjackGameplay.Instance.GetCurrVariant().variant == BJ_VARIANT.DECK_LUCKYLADIES);
                    betAreaSide.transform.SetSiblingIndex(1);
                    SideBetActive.transform.SetAsFirstSibling();
                    SideBetDisabled.transform.SetAsFirstSibling();
                    SideBetDisabled.SetActive(true);
                    SideBetActive.SetActive(false);
                    SideBetDefault.SetActive(false);
                    SideBetBetActive.SetActive(false);

                    sideBetButton = betAreaSide.gameObject.GetComponent<DoozyUI.UIButton>();
                }
            }

            if (SpriteInsuranceBetAreaRef) {
                var foundObj = Instantiate(SpriteInsuranceBetAreaRef, myTransform, false);
                foundObj.name = SpriteInsuranceBetAreaRef.name;
                insuranceBetArea = foundObj.GetComponent<InsuranceBetArea>();
            }

            if (PlayerHandFanfareRef) {
                // One fanfare per hand, so PlayFanfare can show a result over each split hand
                // independently.
                playerHandFanfare = new PlayerHandFanfare[handsNum];
                for (int i = 0; i < handsNum; i++) {
                    playerHandFanfare[i] = Instantiate(PlayerHandFanfareRef, myTransform, false);
                    playerHandFanfare[i].gameObject.name = PlayerHandFanfareRef.name;
                }
            }

            if (PlayerHandSideBetFanfareRef && SideBetObj) {
                PlayerHandSideBetFanfareObj = Instantiate(PlayerHandSideBetFanfareRef, myTransform, false);
                PlayerHandSideBetFanfareObj.gameObject.SetActive(BlackjackGameplay.Instance.GetCurrVariant().variant == BJ_VARIANT.DECK_LUCKYLADIES);
            }

            if (buttonUnlockSeat) {
                buttonUnlockSeat.gameObject.SetActive(false);
            }
            // Read after all setup so the colours reflect the button as configured in the scene.
            cachedDefaultColor = buttonSeat.Button.colors.normalColor;
            cachedDisableColor = buttonSeat.Button.colors.disabledColor;
        }


        /// <summary>
        /// Selects the seat for betting: it unlocks every bet area and shows the glow and the
        /// "place bets" label. The "add seat" label is hidden only while no chips are down, because
        /// once TotalBet is above 0 it has already been hidden by earlier flow.
        /// </summary>
        public void ActivateSeat () {
            isSelected = true;
            for (int i = 0; i < betArea.Length; i++) {
                betArea[i].UnlockBet();
            }
            seatGlow.SetActive(true);
            textPlaceBets.SetActive(true);
            if (TotalBet == 0) {
                textAddSeat.SetActive(false);
            }
        }

        /// <summary>
        /// The reverse of ActivateSeat. The "add seat" label comes back only for an empty seat, and
        /// leaving the seat also ends side bet mode so that later chips go to the main bet.
        /// </summary>
        public void DeactivateSeat () {
            isSelected = false;
            seatGlow.SetActive(false);
            textPlaceBets.SetActive(false);
            if (TotalBet == 0) {
                textAddSeat.SetActive(true);
            }

            if (isSideBettingActive) {
                DeactivateSideBet();
            }
        }

        /// <summary>
        /// Ends the betting phase for this seat. A seat with a bet keeps its bets locked in and
        /// drops its selection visuals; an empty seat only hides the "add seat" label. Both cases
        /// disable the seat button.
        /// </summary>
        public void LockInSeat () {
            if (IsActive) {
                for (int i = 0; i < betArea.Length; i++) {
                    betArea[i].LockInBet();
                }
                seatGlow.SetActive(false);
                textPlaceBets.SetActive(false);
                textAddSeat.SetActive(false);
            } else {
                textAddSeat.SetActive(false);
            }
            buttonSeat.DisableButton();
            ColorBlock cb = buttonSeat.Button.colors;
            // If the seat is still blocked by unlock requirements, the disabled button keeps its
            // greyed-out colour. Otherwise the disabled colour is set to the normal colour, so a
            // locked-in seat does not look dimmed.
            if (!betArea[0 ].isUnBlocked) {
                cb.disabledColor = cachedDisableColor;
            } else {
                cb.disabledColor = cachedDefaultColor;
            }
            buttonSeat.Button.colors = cb;
            //Side Bet
            isSideBettingActive = false;

            if (betAreaSide) {
                sideBetButton.DisableButton();
            }
        }

        public void UnlockSeat () {
            buttonSeat.EnableButton();
            if (betAreaSide) {
                sideBetButton.EnableButton();
            }
        }

        /// <summary>
        /// moveposcode -1 shifts the chosen bet area 175 units left of its current x, 1 shifts it
        /// 175 units right, and 0 resets x to the prefab's x. Any other code leaves newpos at zero
        /// and moves the area to the seat's local origin. For example, an area at x = 40 moves to
        /// -135 with -1. The y value is kept and z is forced to 0.
        /// </summary>
        public void UpdatePositionForBetArea (int betareaindex, int moveposcode,bool hideuinsurancearea) {
            Vector3 newpos = Vector3.zero;
            switch (moveposcode) {
                case -1:
                    newpos = new Vector3(betArea[betareaindex].transform.localPosition.x - 175, betArea[betareaindex].transform.localPosition.y, 0);
                    break;
                case 0:
                    newpos = new Vector3(ChipBetAreaRef.transform.localPosition.x, betArea[betareaindex].transform.localPosition.y, 0);
                    break;
                case 1:
                    newpos = new Vector3(betArea[betareaindex].transform.localPosition.x + 175, betArea[betareaindex].transform.localPosition.y, 0);
                    break;
            }
            betArea[betareaindex].transform.localPosition = newpos;
            insuranceBetArea.gameObject.SetActive(!hideuinsurancearea);
        }

        //Side Bet
        public void ActivateSideBet () {
            // Acts as a toggle. A second press while side betting is active leaves the mode.
            if (isSideBettingActive) {
                DeactivateSideBet();
                return;
            }
            // Side bet mode can only be entered when a main bet exists. If a side bet is already
            // down, the press clears it through BlackjackGameplay instead of entering the mode, so
            // one press clears and the next press re-enters.
            if (TotalBet > 0) {
                if (SideBet > 0) {
                    BlackjackGameplay.Instance.ClearSideBet(SeatIndex);
                    return;
                }

                isSideBettingActive = true;
                Debug.Log("Side bet activated:"+ isSideBettingActive);
                SideBetActive.SetActive(isSideBettingActive);
                SideBetDisabled.SetActive(false);
                SideBetDefault.SetActive(false);
            }
            else {
                // With no main bet, the only possible action is clearing a leftover side bet.
                if(SideBet > 0) {
                    BlackjackGameplay.Instance.ClearSideBet(SeatIndex);
                }
            }
        }

        public void DeactivateSideBet () {
            // Leaving side bet mode also ends the payout phase, and the refresh then shows the
            // default or disabled image again.
            isSideBettingActive = isSideBetPayoutPhase = false;
            RefreshSideBet();
        }

        public void UpdateSideBetState (bool i) {
            if (betAreaSide != null)
                betAreaSide.ButtonChipBetAreaSwitchSeat.Interactable = i;
        }

        //end Side Bet

        public bool PlaceBet (int chipIndex, int chipValue, int betareaindex = 0, bool isfromDealer = false) {
            //Side Bet
            if (!isSideBettingActive) {
                betArea[betareaindex].BetSingleChip(chipIndex, chipValue, isfromDealer);
                if (!IsActive) {
                    // The first main chip marks the seat active, and the refresh switches the side
                    // bet spot from disabled to default now that TotalBet is above 0.
                    IsActive = true;
                    //Side Bet
                    RefreshSideBet();
                }

                return true;
            }
            else {
                betAreaSide.BetSingleChip(chipIndex, chipValue, isfromDealer);
                return true;
            }
        }

        public int GetTotalBet (int areaindex)
        {
            // A missing (destroyed or unassigned) bet area counts as a bet of 0.
            var b = betArea[areaindex];

            if (b)
            {
                return b.TotalBet;
            }

            return 0;
        }

        public void ClearBet () {
            // Only the first hand's bet area is cleared, so a bet placed into the second area is
            // left as it is.
            betArea[0].ClearBet();
            IsActive = false;
            // The "add seat" label is shown again only if the seat is not currently selected for
            // betting.
            textAddSeat.SetActive(!isSelected);

            if (betAreaSide)
            {
                BlackjackGameplay.Instance.ClearSideBet(SeatIndex);
            }
        }

        public void ClearSideBet () {
            isSideBettingActive = false;
            betAreaSide.ClearBet();
            RefreshSideBet();
        }

        public void LoseSideBet () {
            // Both flags are set true here, so PlaceBet would route chips to the side area until
            // DeactivateSideBet clears them.
            isSideBettingActive = isSideBetPayoutPhase = true;
            betAreaSide.LoseBet();
        }

        public void ResetBet () {
            if (isSelected) {
                betArea[0].ResetBet();
            }
        }

        /// <summary>
        /// Recomputes the side bet images from the current totals. For example, with a main bet of
        /// 10 and no side bet outside side bet mode, only SideBetDefault is visible. Adding a side
        /// bet shows SideBetBetActive as well.
        /// </summary>
        protected void RefreshSideBet () {
            if (betAreaSide != null) {
                SideBetBetActive.SetActive(SideBet > 0);
                SideBetActive.SetActive(isSideBettingActive);
                SideBetDisabled.SetActive(TotalBet <= 0);
                SideBetDefault.SetActive(TotalBet > 0);
            }
        }

        /// <summary>
        /// Losing a main bet refreshes the side bet images and marks the seat inactive. The
        /// insurance path only clears the insurance area and leaves IsActive unchanged.
        /// </summary>
        public void LoseBet (int betareaindex = 0 , bool IsinsuranceArea = false) {
            if (!IsinsuranceArea) {
                betArea[betareaindex].LoseBet();
                //Side Bet
                RefreshSideBet();
                IsActive = false;
            }
            else {
                insuranceBetArea.LoseBet();
            }
        }
        //insurance Bet Functions
        public void AddInsuranceBet (int amount) {
            // Sets the insurance total directly without moving chips (see
            // InsuranceBetArea.AddBet).
            insuranceBetArea.AddBet(amount);
        }

        public void PlaceInsuranceBet (int chipIndex, int chipValue) {
            insuranceBetArea.PlaceBet(chipIndex, chipValue);
        }

        public void ReturnInsuranceBet () {
            insuranceBetArea.ReturnBet();
        }
        //end insurance Bet Functions

        public void InitRebetOptions () {
            // Records the current total as the amount a later rebet will repeat, so it must be
            // called while this round's bet is still on the table.
            chipRebetArea.RebetAmount = TotalBet;
        }

        public void UpdateRebetOptions (bool isReady) {
            // Rebet is offered only when the caller says the seat is ready and the balance covers
            // the stored amount. For example, a balance of 90 against a rebet amount of 100
            // disables it. Each update also resets the "bet came from rebet" marker.
            chipRebetArea.IsRebetAvailable = isReady && ( QuadeRex.PlayerManager.Instance.PlayerBalance >= chipRebetArea.RebetAmount );
            chipRebetArea.isBetFromRebet = false;
        }

        public void UpdateRebetBetOption (bool isFromRebet) {
            chipRebetArea.isBetFromRebet = isFromRebet;
        }

        public void ExecuteRebet () {
            chipRebetArea.IsRebetAvailableFor();
        }

        public void UpdateRebetState (bool show) {
            chipRebetArea.ShowHideRebet(show && ( QuadeRex.PlayerManager.Instance.PlayerBalance >= chipRebetArea.RebetAmount ));
        }

        public bool IsRebetBetAvailable () {
            return chipRebetArea.isBetFromRebet;
        }

        public int GetRebetAmount () {
            return chipRebetArea.RebetAmount;
        }


        public void InitFirstHand () {
            // Hands are played in index order, starting with hand 0.
            activeHandIndex = 0;
        }

        public bool MoveToNextHand () {
            // Advances to the next hand and reports whether one exists: moving from 0 to 1 returns
            // true, and moving from 1 to 2 returns false, which ends the seat's turn.
            activeHandIndex++;
            return activeHandIndex < 2;
        }


        public override void PlayFanfare (HandData Hand) {
            // Searches the seat's hands for the one holding this HandData. The fanfare index
            // equals i, so the matching hand's fanfare is positioned at that hand and the seat
            // glow is tinted for its result.
            for (int i = 0; i < AllPlayerHands.Length; i++) {
                if (AllPlayerHands[i]._handData == Hand) {
                    fanfareHandIndex = Array.IndexOf(AllPlayerHands, AllPlayerHands[i]);
                    playerHandFanfare[fanfareHandIndex].SetupFanfarePos(AllPlayerHands[i].transform.localPosition);
                    playerHandFanfare[fanfareHandIndex].PlayFanfare(AllPlayerHands[i]._handData.result);
                    SeatGlowResultsFanfare(AllPlayerHands[i]._handData.result);
                }
            }
        }

        public override void PlayFanfare (bool isBJCheckFailed = false) {
        }

        //Side Bet
        public void PlaySideBetFanfare (BlackjackGameplay.LuckyLadyHandResult r) {
            // Runs as a coroutine so that the side bet image can be swapped back after the fanfare
            // delay.
            StartCoroutine(PlaySideBetFanfareSeq(r));
        }

        IEnumerator PlaySideBetFanfareSeq (BlackjackGameplay.LuckyLadyHandResult r) {
            PlayerHandSideBetFanfareObj.PlayFanfare(r);

            // While the fanfare plays, the active side bet image is replaced for one second and
            // then restored.
            SideBetBetActive.GetComponent<Image>().sprite = SideBetImageWhileFanfare;

            yield return new WaitForSeconds(1);

            SideBetBetActive.GetComponent<Image>().sprite = SideBetActiveImage;
        }
        //end Side Bet

        private void SeatGlowResultsFanfare (HandResult result) {
            // HandResult.None keeps whatever tint the glow had before, but the glow animation
            // still runs.
            switch (result) {
                case HandResult.Insured:
                    resultsGlowImage.color = SeatColorInsure;
                    break;
                case HandResult.Push:
                    resultsGlowImage.color = SeatColorPush;
                    break;
                case HandResult.Win:
                    resultsGlowImage.color = SeatColorWin;
                    break;
                case HandResult.Lose:
                    resultsGlowImage.color = SeatColorLose;
                    break;
                case HandResult.Bust:
                    resultsGlowImage.color = SeatColorBust;
                    break;
                case HandResult.Blackjack:
                    resultsGlowImage.color = SeatColorBlackjack;
                    break;
                case HandResult.None:
                    break;
            }
            StartCoroutine(PlaySeatGlowResults(result));
        }

        private IEnumerator PlaySeatGlowResults (HandResult result) {
            // During the glow, the disabled colour is forced to the greyed-out one. The glow fades
            // in over 0.25 s, holds for 1 s, then fades out over 0.5 s and is deactivated once the
            // fade completes.
            ColorBlock cb = buttonSeat.Button.colors;
            cb.disabledColor = cachedDisableColor;
            buttonSeat.Button.colors = cb;
            resultsGlow.SetActive(true);
            resultsGlowImage.DOFade(1, 0.25f);
            yield return new WaitForSeconds(1f);
            resultsGlowImage.DOFade(0, 0.5f).OnComplete(() => resultsGlow.SetActive(false));

            // After the fade starts, every real result restores the normal-looking disabled
            // colour. For None, the seat stays greyed out.
            switch (result) {
                case HandResult.Insured:
                case HandResult.Blackjack:
                case HandResult.Win:
                case HandResult.Lose:
                case HandResult.Push:
                case HandResult.Bust:
                    cb.disabledColor = cachedDefaultColor;
                    buttonSeat.Button.colors = cb;
                    break;
            }
        }


        /// <summary>
        /// Returns whether the seat may be used. Seat 1 and any index other than 0 or 2 return true
        /// immediately, without touching the unlock text or the button.
        /// </summary>
        public bool CheckForUnlock () {
            int state = 0;
            QuadeRex.UnlockablesController.UNLOCKTYPES unlcktype = QuadeRex.UnlockablesController.UNLOCKTYPES.rightseat;
            switch (SeatIndex) {
                case 0:
                    unlcktype = QuadeRex.UnlockablesController.UNLOCKTYPES.rightseat;
                    break;
                case 1:
                default:
                    return true;
                case 2:
                    unlcktype = QuadeRex.UnlockablesController.UNLOCKTYPES.leftseat;
                    break;
            }

            // A requirement state of 0 or less means the seat is unlocked: the requirement text is
            // then emptied and the unlock state is recorded as true. A positive state shows the
            // win requirement text for that state instead.
            state = QuadeRex.UnlockablesController.Instance.CheckReqState(unlcktype);
            textUnlockSeat_Text.text = ( state <= 0 ) ? string.Empty : QuadeRex.UnlockablesController.Instance.GetString(unlcktype, QuadeRex.UnlockableData.string_type.winrequirements, state);
            QuadeRex.UnlockablesController.Instance.SetUnlockState(unlcktype, state <= 0);

            // The button's interactability is read back from the controller, and the same value
            // gates the "add seat" toggle, the requirement text and the first bet area's
            // isUnBlocked flag (which LockInSeat then uses to choose the disabled colour).
            buttonSeat.Interactable = QuadeRex.UnlockablesController.Instance.GetUnlockState(unlcktype);

            textAddSeat_Toggle.interactable = buttonSeat.Interactable;
            textUnlockSeat_Text.gameObject.SetActive(!buttonSeat.Interactable);
            betArea[0].isUnBlocked = buttonSeat.Interactable;
            return QuadeRex.UnlockablesController.Instance.GetUnlockState(unlcktype);
        }

        public void AcitvateUnlockButton () {
            textUnlockSeat_Text.gameObject.SetActive(false);
            // Invoke looks up the method by its name string, so renaming
            // ActivateUnlockButtonDelayed breaks this delayed call. The button appears 0.75 s
            // later.
            Invoke("ActivateUnlockButtonDelayed", 0.75f);
        }


        public void DeactivateUnlockButton () {
            // After 0.5 s the unlock button is hidden and the seat is activated through
            // BlackjackGameplay using this seat's index.
            Invoke("DeactivateUnlockButtonDelayed", 0.5f);
            
        }

        protected void ActivateUnlockButtonDelayed () {
            buttonUnlockSeat.gameObject.SetActive(true);
        }

        protected void DeactivateUnlockButtonDelayed () {
            buttonUnlockSeat.gameObject.SetActive(false);
            BlackjackGameplay.Instance.ActivateSeat(SeatIndex);
        }
    }
}
