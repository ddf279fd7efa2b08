/*
 * Arranges the shoe before a deal. In tutorial mode it copies a scripted set of cards to the
 * front. Otherwise, for each betting seat that wins a luck roll, it picks a boost and pulls
 * matching cards to the front, then applies dealer rules to the next two positions. AICardHandler
 * does the card searching and swapping on the shoe's list. AICardHelper is a scene component
 * holding shared static state: per-hand win/loss streaks fed by the win and lose delegates, the
 * boost list loaded from AICardConfig, the current boost, and the count of failed boosts in the
 * deal. PrepareCardsForDeal reads that state through static calls, so the helper must have run
 * Awake, Start and its config wait before a deal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TorsaRo
{
    public class AICardHandler
    {

        /// <summary>
        /// Boost kinds returned by AICardHelper.BoostedPlayerCards. SUM_ values are two-card
        /// totals, with SUM_A10 meaning an ace plus a ten-value card, and PAIR values are two cards
        /// of that rank.
        /// </summary>
        public const string SUM_A10 = "SUM_A10";
        public const string SUM_18 = "SUM_18";
        public const string SUM_19 = "SUM_19";
        public const string SUM_20 = "SUM_20";
        public const string SUM_10 = "SUM_10";
        public const string SUM_11 = "SUM_11";
        public const string PAIR4 = "PAIR4";
        public const string PAIR5 = "PAIR5";
        public const string PAIR6 = "PAIR6";
        public const string PAIR7 = "PAIR7";
        public const string PAIR8 = "PAIR8";
        public const string PAIR9 = "PAIR9";

        /// <summary>
        /// Dealer rules matched against config strings: ALL leaves the dealer's card where it is,
        /// RANDOM4-18 keeps the dealer's two-card total from 4 to 18, and Sym_A keeps aces out of
        /// the dealer positions.
        /// </summary>
        public const string DEALERALL = "ALL";
        public const string DEALERRANDOMRANGE_4_18 = "RANDOM4-18";
        public const string DEALERIGNOREACE = "Sym_A";

        /// <summary>
        /// Next shoe position to fill; positions below it are already arranged for this deal.
        /// </summary>
        int sharedCardIndex;//shoe card index
        /// <summary>
        /// Shoe indexes of the cards chosen for each seat's two cards, or -1 where none was chosen.
        /// FindNextCard treats every stored index as taken.
        /// </summary>
        int[,] playerCardIndexes;//player hands x cards

        /// <summary>
        /// Shoe positions picked for the dealer's two cards, or -1 until a rule sets one.
        /// </summary>
        int[] dealerCardsIndexes;//dealer cards

        protected ShoeData _shoe;
        protected List<GameSeat> _seats;

        /// <summary>
        /// Dealer total summed by the RANDOM4-18 rule over both dealer cards.
        /// </summary>
        int temp_handSum;
        CardData tempC;

        /// <summary>
        /// Last boost or dealer rule string read from AICardHelper; it is also printed when a
        /// chosen player card is missing.
        /// </summary>
        string boosttype = string.Empty;
        /// <summary>
        /// True when the last boost attempt left a card unfound. It is passed to DefineBoost so the
        /// retry takes the next boost in the list instead of rolling again.
        /// </summary>
        bool isBoostFailed = false;

        /// <summary>
        /// Must run on a shuffled shoe before cards are taken from its front. Each seat is
        /// evaluated first. Then player cards are moved to the front, two per betting seat in seat
        /// order, and the next two positions get the dealer rules. If DefineBoost returns false for
        /// a seat, the method returns at once, so no cards are moved for any seat and the dealer
        /// step is skipped.
        /// </summary>
        public void PrepareCardsForDeal(ShoeData _shoe, GameSeat[] seats)
        {
            sharedCardIndex = 0;
            this._shoe = _shoe;
            this._seats = new List<GameSeat>(seats);
            // PrepareTutorHand loads the cards for the current tutorial hand and advances
            // TutorialHand, so each call deals the next scripted hand. Its cards overwrite the
            // shoe from position 0 in order rather than being swapped in.
            if (AICardHelper.IsTutorialActive)//deal for tutorial
            {
                for (int i = 0, leng = AICardHelper.PrepareTutorHand(AICardHelper.TutorialHand); i < leng; i++)
                {
                    _shoe.Cards[sharedCardIndex] = AICardHelper.GetTutorCard(sharedCardIndex);
                    Debug.Log(_shoe.Cards[sharedCardIndex]);

                    sharedCardIndex++;
                }
                return;
            }

            // Resets per-deal state. failedboosts counts failures across all seats in this deal,
            // so DefineBoost stops offering boosts once the failures reach the number of boosts.
            if (AICardHelper.IsHelpingHandNeeded)
            {
                playerCardIndexes = new int[_seats.Count, 2];
                dealerCardsIndexes = new int[2] { -1, -1 };
                sharedCardIndex = 0;
                AICardHelper.failedboosts = 0;
                isBoostFailed = false;

                for (int h = 0; h < _seats.Count; h++)//find cheating cards indexes for each player
                {
                    playerCardIndexes[h, 0] = playerCardIndexes[h, 1] = -1;

                    // A seat is boosted only if it has a bet and passes LuckApplied's roll for its
                    // streak level. Otherwise it is reported with "-" and gets no chosen cards.
                    if (AICardHelper.LuckApplied(h) && _seats[h].TotalBet > 0)
                    {
                        // Repeats until both cards are found. After a failure DefineBoost moves to
                        // the next boost in the list, and each failure adds to failedboosts, which
                        // ends the loop once DefineBoost returns false.
                        do
                        {
                            if (AICardHelper.DefineBoost(h, isBoostFailed))
                            {
                                boosttype = AICardHelper.BoostedPlayerCards();
                                isBoostFailed = false;
                                Debug.Log(boosttype);
                                switch (boosttype)
                                {
                                    case SUM_A10:
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_A);
                                        playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_10, Symbols.Sym_J, Symbols.Sym_K, Symbols.Sym_Q);
                                        break;
                                    case SUM_18:
                                        // For 18 the second card depends on the first: a 9 needs
                                        // another 9, an ace counted as 11 needs a 7, and a
                                        // ten-value card needs an 8. The first match in shoe order
                                        // decides the branch; for example, a K found first gives K
                                        // + 8.
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_A, Symbols.Sym_10, Symbols.Sym_J, Symbols.Sym_K, Symbols.Sym_Q, Symbols.Sym_9);
                                        if (_shoe.Cards[playerCardIndexes[h, 0]].symbol == Symbols.Sym_9)
                                            playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_9);
                                        else if (_shoe.Cards[playerCardIndexes[h, 0]].symbol == Symbols.Sym_A)
                                            playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_7);
                                        else
                                            playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_8);
                                        break;
                                    case SUM_19:
                                        // An ace counted as 11 takes an 8 and a ten-value card
                                        // takes a 9, both making 19.
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_A, Symbols.Sym_10, Symbols.Sym_J, Symbols.Sym_K, Symbols.Sym_Q);
                                        if (_shoe.Cards[playerCardIndexes[h, 0]].symbol == Symbols.Sym_A)
                                            playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_8);
                                        else
                                            playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_9);
                                        break;
                                    case SUM_20:
                                        // Ace plus 9, or two ten-value cards, make 20.
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_A, Symbols.Sym_10, Symbols.Sym_J, Symbols.Sym_K, Symbols.Sym_Q);
                                        if (_shoe.Cards[playerCardIndexes[h, 0]].symbol == Symbols.Sym_A)
                                            playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_9);
                                        else
                                            playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_10, Symbols.Sym_J, Symbols.Sym_K, Symbols.Sym_Q);
                                        break;
                                    case SUM_10:
                                        // The first low card found fixes the partner: 2+8, 3+7,
                                        // 4+6 or 5+5. The first index is stored before the second
                                        // search, so 5+5 needs two different fives.
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_2, Symbols.Sym_3, Symbols.Sym_4, Symbols.Sym_5);
                                        switch (_shoe.Cards[playerCardIndexes[h, 0]].symbol)
                                        {
                                            case Symbols.Sym_2:
                                                playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_8);
                                                break;
                                            case Symbols.Sym_3:
                                                playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_7);
                                                break;
                                            case Symbols.Sym_4:
                                                playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_6);
                                                break;
                                            case Symbols.Sym_5:
                                                playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_5);
                                                break;
                                        }
                                        break;
                                    case SUM_11:
                                        // Same as SUM_10 with partners one higher: 2+9, 3+8, 4+7,
                                        // 5+6.
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_2, Symbols.Sym_3, Symbols.Sym_4, Symbols.Sym_5);
                                        switch (_shoe.Cards[playerCardIndexes[h, 0]].symbol)
                                        {
                                            case Symbols.Sym_2:
                                                playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_9);
                                                break;
                                            case Symbols.Sym_3:
                                                playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_8);
                                                break;
                                            case Symbols.Sym_4:
                                                playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_7);
                                                break;
                                            case Symbols.Sym_5:
                                                playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_6);
                                                break;
                                        }
                                        break;
                                    case PAIR4:
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_4);
                                        // The second search sees the first index already stored,
                                        // so it finds a different card of the same rank.
                                        playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_4);
                                        break;
                                    case PAIR5:
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_5);
                                        playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_5);
                                        break;
                                    case PAIR6:
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_6);
                                        playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_6);
                                        break;
                                    case PAIR7:
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_7);
                                        playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_7);
                                        break;
                                    case PAIR8:
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_8);
                                        playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_8);
                                        break;
                                    case PAIR9:
                                        playerCardIndexes[h, 0] = FindNextCard(Symbols.Sym_9);
                                        playerCardIndexes[h, 1] = FindNextCard(Symbols.Sym_9);
                                        break;
                                }
                                // A -1 from either search marks the attempt failed. A boost string
                                // with no case here also leaves both indexes at -1 on a first
                                // attempt and counts as a failure.
                                this.isBoostFailed = (playerCardIndexes[h, 0] == -1 || playerCardIndexes[h, 1] == -1);
                                AICardHelper.failedboosts += (isBoostFailed ? 1 : 0);
                            }
                            else
                            {
                                // Returning here leaves the shoe as shuffled for every seat,
                                // including seats already given chosen cards.
                                Debug.Log("failed to boost!");
                                return;
                            }
                        } while (isBoostFailed);
                    }
                    else
                    {
                        AICardHelper.OnPlayerBoostApplied(h, "-");
                    }
                }
                //put cheating player cards in order
                for (int h = 0; h < _seats.Count; h++)
                {
                    // Seats without a bet take no front positions, so the betting seats' cards sit
                    // back to back.
                    if (_seats[h].TotalBet == 0) continue;

                    for (int i = 0; i < 2; i++)
                    {
                        // A missing card still takes its position, leaving whatever card is
                        // already there.
                        if (playerCardIndexes[h, i] == -1)
                        {
                            Debug.Log("No card found! for index ::" + i + "\r\n boost type " + boosttype);
                            sharedCardIndex++;
                        }
                        else
                        {
                            Debug.Log(_shoe.Cards[sharedCardIndex]);
                            Debug.Log(_shoe.Cards[playerCardIndexes[h, i]]);
                            // Swapping, not overwriting, keeps every card in the shoe exactly
                            // once. A chosen card still to be placed that sat at this position has
                            // moved with the swap, so its index follows it.
                            tempC = _shoe.Cards[sharedCardIndex];
                            _shoe.Cards[sharedCardIndex] = _shoe.Cards[playerCardIndexes[h, i]];
                            _shoe.Cards[playerCardIndexes[h, i]] = tempC;
                            for (int s = 0; s < _seats.Count; s++)
                                for (int c = 0; c < 2; c++)
                                    if (playerCardIndexes[s, c] == sharedCardIndex) playerCardIndexes[s, c] = playerCardIndexes[h, i];
                            Debug.Log(_shoe.Cards[sharedCardIndex]);
                            Debug.Log(_shoe.Cards[playerCardIndexes[h, i]]);
                            sharedCardIndex++;
                        }
                    }
                }

                // Dealer step: the two positions right after all player cards are treated as the
                // dealer's. The rule comes from currentHandBoost, which is whatever DefineBoost
                // last set, possibly for another seat or an earlier deal. With none set, the rule
                // is empty and nothing changes.
                temp_handSum = 0;
                for (int i = 0; i < 2; i++)//dealer cards
                {
                    Debug.Log("Cheating card:" + _shoe.Cards[sharedCardIndex]);
                    boosttype = AICardHelper.BoostedDealerCards();
                    switch (boosttype)
                    {
                        case DEALERALL:
                            dealerCardsIndexes[i] = sharedCardIndex;
                            break;
                        case DEALERRANDOMRANGE_4_18:
                            // A card with several values counts by its second value; otherwise it
                            // counts by its only one.
                            temp_handSum += (_shoe.Cards[sharedCardIndex].values.Count > 1 ? _shoe.Cards[sharedCardIndex].values[1] : _shoe.Cards[sharedCardIndex].values[0]);

                            if (i == 1)
                            {
                                // Checked only once both cards are summed. If the total is outside
                                // 4..18, the second card is replaced.
                                if (temp_handSum >= 4 && temp_handSum <= 18)
                                {
                                    Debug.Log("we are in the range");
                                }
                                else
                                {
                                    Debug.Log("temp_handSum Old =" + temp_handSum);

                                    int nextIndex = sharedCardIndex;
                                    int sum = 0;
                                    // Searches forward from just after the second dealer position
                                    // for a card that brings the total into range when it replaces
                                    // the current second card. Example: first card 11 and second
                                    // 10 give 21, so sum drops to 11, and a 2 found next gives 13,
                                    // so that 2 is swapped in. Earlier positions are never taken.
                                    do
                                    {
                                        sum = temp_handSum - (_shoe.Cards[sharedCardIndex].values.Count > 1 ? _shoe.Cards[sharedCardIndex].values[1] : _shoe.Cards[sharedCardIndex].values[0]);
                                        nextIndex++;
                                        if (nextIndex >= _shoe.Cards.Count)
                                        {
                                            // No card gives a total in range, so the dealer's
                                            // cards stay as they are.
                                            nextIndex = -1;
                                            Debug.Log("out of range! // no card for a [4 - 18] range variant");
                                            break;
                                        }
                                        sum += _shoe.Cards[nextIndex].values.Count > 1 ? _shoe.Cards[nextIndex].values[1] : _shoe.Cards[nextIndex].values[0];
                                    } while (sum < 4 || sum > 18);
                                    if (nextIndex != -1)
                                    {
                                        dealerCardsIndexes[i] = nextIndex;
                                        // temp_handSum is not updated after the swap; the new
                                        // total is only logged.
                                        tempC = _shoe.Cards[sharedCardIndex];
                                        _shoe.Cards[sharedCardIndex] = _shoe.Cards[dealerCardsIndexes[i]];
                                        _shoe.Cards[dealerCardsIndexes[i]] = tempC;
                                        Debug.Log("temp_handSum New =" + sum);
                                    }
                                }
                            }
                            break;
                    }
                    boosttype = AICardHelper.BoostedDealerCardsIgnored();
                    // When this rule is set, an ace at the dealer position is swapped for the
                    // next non-ace from that position on, past the cards moved to the front.
                    if (boosttype == AICardHandler.DEALERIGNOREACE)
                    {
                        // This runs after the range rule, so a swap here replaces the card that
                        // rule chose, and the total is not checked again.
                        tempC = _shoe.Cards[sharedCardIndex];
                        if (tempC.symbol == Symbols.Sym_A)
                        {
                            dealerCardsIndexes[i] = _shoe.Cards.FindIndex(sharedCardIndex, c => c.symbol != Symbols.Sym_A);
                            tempC = _shoe.Cards[sharedCardIndex];
                            _shoe.Cards[sharedCardIndex] = _shoe.Cards[dealerCardsIndexes[i]];
                            _shoe.Cards[dealerCardsIndexes[i]] = tempC;
                        }
                    }
                    Debug.Log("Cheated prevented card:" + _shoe.Cards[sharedCardIndex]);
                    // Moves on so the second pass handles the dealer's second card.
                    sharedCardIndex++;
                }
            }
        }

        /// <summary>
        /// Returns true when the index is not yet stored for any seat, so a card can't be chosen
        /// twice. The -1 placeholders never match a real index.
        /// </summary>
        protected bool CheckForDuplicateIndex(int foundcardindex)
        {
            for (int i = 0; i < playerCardIndexes.GetLength(0); i++)
            {
                for (int j = 0; j < playerCardIndexes.GetLength(1); j++)
                {
                    if (foundcardindex == playerCardIndexes[i, j])
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the lowest shoe index whose symbol is in the list and that is not already
        /// chosen, or -1 when none qualifies. Each candidate's index comes from IndexOf, so it is
        /// the first index holding an equal element.
        /// </summary>
        protected int FindNextCard(params Symbols[] neededcards)
        {
            Symbols[] neededcardsArr = new Symbols[neededcards.Length];
            for (int i = 0; i < neededcards.Length; i++)
            {
                neededcardsArr[i] = neededcards[i];
            }
            return _shoe.Cards.FindIndex(c => CalcCondition(neededcardsArr, c.symbol) && CheckForDuplicateIndex(_shoe.Cards.IndexOf(c)));
        }

        /// <summary>
        /// True when foundSym equals any listed symbol; an empty list never matches.
        /// </summary>
        protected bool CalcCondition(Symbols[] neededcards, Symbols foundSym)
        {
            foreach (var item in neededcards)
            {
                if (foundSym == item)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Scene component whose shared state is static so AICardHandler can reach it without a
    /// reference. Awake finds the config and allocates streaks, and Start sets the mode flags and
    /// begins loading the boost list.
    /// </summary>
    public class AICardHelper : MonoBehaviour
    {
        /// <summary>
        /// Number of tutorial hands loaded so far. It is the index of the next tutorial hand and is
        /// checked by CheckForTutorialEnd.
        /// </summary>
        public static int TutorialHand = 0;
        static bool isTutorialActive = true;
        public static bool IsTutorialActive { get => isTutorialActive; set => isTutorialActive = value; }

        static bool isHelpingHandNeeded = false;
        public static bool IsHelpingHandNeeded { get => isHelpingHandNeeded; set => isHelpingHandNeeded = value; }

        /// <summary>
        /// Boost attempts that failed to find cards in the current deal; PrepareCardsForDeal resets
        /// it.
        /// </summary>
        public static int failedboosts = 0;

        [SerializeField]
        protected static AICardConfig AiCardConfigRef;
        public delegate void OnPlayerHandEvent(int handindex);
        /// <summary>
        /// Invoked with a hand index after a win or loss. While enabled, this component updates
        /// that hand's streak in response.
        /// </summary>
        public static OnPlayerHandEvent OnPlayerWinEvent;
        public static OnPlayerHandEvent OnPlayerLosevent;

        public delegate void OnPlayerHandEventWithParams(int handindex, params string[] param);
        /// <summary>
        /// Raised with string arguments for display: the new streak, the luck stage name and
        /// chance, or a boost description.
        /// </summary>
        public static OnPlayerHandEventWithParams OnPlayerStreakChange;
        public static OnPlayerHandEventWithParams OnPlayerLuckChange;
        public static OnPlayerHandEventWithParams OnPlayerBoostApplied;

        protected static CardData[] _tutorialCards;
        /// <summary>
        /// Win/loss streak per hand index, sized for indexes 0 to 2. Positive values count wins in
        /// a row and negative values count losses.
        /// </summary>
        protected static int[] _playersStreak;
        /// <summary>
        /// Boost chosen by the last successful DefineBoost call. It persists across seats and deals
        /// and also supplies the dealer rules.
        /// </summary>
        protected static AICardConfig.AICardsLuckyBoostType currentHandBoost;
        static List<AICardConfig.AICardsLuckyBoostType> aICardConfigsList;

        private void OnEnable()
        {
            OnPlayerWinEvent += AICardHelper_OnPlayerWinEvent;
            OnPlayerLosevent += AICardHelper_OnPlayerLosevent;
        }

        private void OnDisable()
        {
            OnPlayerWinEvent -= AICardHelper_OnPlayerWinEvent;
            OnPlayerLosevent -= AICardHelper_OnPlayerLosevent;
        }

        private void Awake()
        {
            AiCardConfigRef = FindObjectOfType<AICardConfig>();
            _playersStreak = new int[3];
        }

        private void Start()
        {
            // The tutorial runs until the player has passed it, and the helping hand is switched
            // on whenever this component starts.
            IsTutorialActive = !QuadeRex.GenericSingleton<QuadeRex.PlayerManager>.Instance.IsTutorialPassed;
            IsHelpingHandNeeded = true;
            Init();
        }

        void Init()
        {
            StartCoroutine(InitProc());
        }

        IEnumerator InitProc()
        {
            // The boost list is copied only once the config reports ready. Until then
            // aICardConfigsList is null and DefineBoost can't run.
            yield return new WaitWhile(() => !AiCardConfigRef.isReady);
            aICardConfigsList = new List<AICardConfig.AICardsLuckyBoostType>(AiCardConfigRef.GetPossibleBoostForApplying());
        }

        /// <summary>
        /// Loads the cards for tutorial hand index, advances TutorialHand, and returns how many
        /// cards the caller should copy.
        /// </summary>
        public static int PrepareTutorHand(int index)
        {
            _tutorialCards = AiCardConfigRef.GetTutorialCards(index);
            TutorialHand++;
            return _tutorialCards.Length;
        }

        /// <summary>
        /// Ends the tutorial and records it as passed once two tutorial hands have been loaded.
        /// </summary>
        public static void CheckForTutorialEnd()
        {
            if (TutorialHand >= 2 && !QuadeRex.GenericSingleton<QuadeRex.PlayerManager>.Instance.IsTutorialPassed)
            {
                IsTutorialActive = false;
                QuadeRex.GenericSingleton<QuadeRex.PlayerManager>.Instance.IsTutorialPassed = true;
            }
        }

        public static CardData GetTutorCard(int index)
        {
            return _tutorialCards[index];
        }

        /// <summary>
        /// A loss after a win streak resets the streak to 0 instead of going to -1, so a change of
        /// direction costs one result. Example: streak 3, loss gives 0, another loss gives -1.
        /// </summary>
        private void AICardHelper_OnPlayerLosevent(int handindex)
        {
            if (_playersStreak[handindex] > 0)
                _playersStreak[handindex] = 0;
            else
                _playersStreak[handindex]--;
            OnPlayerStreakChange(handindex, _playersStreak[handindex].ToString());
            DetectLuck(handindex);
        }

        /// <summary>
        /// Mirror of the loss handler. Example: streak -2, win gives 0, another win gives 1.
        /// </summary>
        private void AICardHelper_OnPlayerWinEvent(int handindex)
        {
            if (_playersStreak[handindex] < 0)
                _playersStreak[handindex] = 0;
            else
                _playersStreak[handindex]++;
            OnPlayerStreakChange(handindex, _playersStreak[handindex].ToString());
            DetectLuck(handindex);
        }

        /// <summary>
        /// Reports the first luck level whose inclusive stagemin..stagemax range holds the streak;
        /// nothing is raised if none does.
        /// </summary>
        void DetectLuck(int handindex)
        {
            foreach (var item in AiCardConfigRef.GetPossibleLuckLevels())
            {
                if (_playersStreak[handindex] >= item.stagemin && _playersStreak[handindex] <= item.stagemax)
                {
                    OnPlayerLuckChange(handindex, item.stagename, item.boostchancepercent.ToString());
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the same luck level as DetectLuck and rolls 0..99 against its boostchancepercent,
        /// so a chance of 30 succeeds on 30 of 100 outcomes. With no matching level it returns
        /// false.
        /// </summary>
        public static bool LuckApplied(int handindex)
        {
            bool isLuckyStreak = false;
            foreach (var item in AiCardConfigRef.GetPossibleLuckLevels())
            {
                if (_playersStreak[handindex] >= item.stagemin && _playersStreak[handindex] <= item.stagemax)
                {
                    Debug.Log(item.stagename);
                    Debug.Log(item.boostchancepercent);
                    OnPlayerLuckChange(handindex, item.stagename, item.boostchancepercent.ToString());
                    if (UnityEngine.Random.Range(0, 100) < item.boostchancepercent)
                    {
                        isLuckyStreak = true;
                    }
                    else
                    {
                        isLuckyStreak = false;
                    }

                    Debug.Log("IsLucky::" + isLuckyStreak.ToString());
                    break;
                }
            }

            return isLuckyStreak;
        }

        /// <summary>
        /// Sets currentHandBoost for hand i and returns true. It returns false when failures in
        /// this deal have reached the list size, or when the roll hits no boost. With
        /// forcenextboost and a current boost, it takes the next boost in list order, wrapping from
        /// last to first, without using the roll.
        /// </summary>
        public static bool DefineBoost(int i, bool forcenextboost = false)
        {
            if (failedboosts >= aICardConfigsList.Count)
            {
                OnPlayerBoostApplied(i, "failed to boost, no boost available");
                return false;
            }

            int boostChanceIndex = UnityEngine.Random.Range(0, 100);
            Debug.Log("boostChanceVal: " + boostChanceIndex);
            int lastBoostCeil = 0;
            if (forcenextboost && currentHandBoost != null)
            {
                Debug.Log("Trying next boost since prev boost :" + currentHandBoost.boostname + " failed to apply");
                var prevIndex = aICardConfigsList.IndexOf(currentHandBoost);
                // A boost not in the list gives IndexOf -1, so the first boost is taken.
                if (prevIndex + 1 >= aICardConfigsList.Count)
                    prevIndex = -1;
                currentHandBoost = aICardConfigsList[prevIndex + 1];
                Debug.Log("next available = " + currentHandBoost.boostname);
                OnPlayerBoostApplied(i, "next available boost applied:" + currentHandBoost.boostname);
                return true;
            }
            else
            {
                // Walks the boosts with a running ceiling. Each boost covers lastBoostCeil to
                // lastBoostCeil + boostchance inclusive, and a shared endpoint goes to the earlier
                // boost. Example: chances 20 then 30 cover rolls 0..20 and 21..50, and a roll of
                // 60 matches none.
                foreach (var item in aICardConfigsList)
                {
                    if (boostChanceIndex >= lastBoostCeil && boostChanceIndex <= item.boostchance + lastBoostCeil)
                    {
                        Debug.Log(item.boostname);
                        currentHandBoost = item;
                        OnPlayerBoostApplied(i, "boost-" + currentHandBoost.boostname);
                        return true;
                    }
                    lastBoostCeil += item.boostchance;
                }
            }
            OnPlayerBoostApplied(i, "no boost");
            return false;
        }

        /// <summary>
        /// Returns one of the current boost's player hand kinds, picked uniformly when there are
        /// several. It requires a current boost.
        /// </summary>
        public static string BoostedPlayerCards()
        {
            var s = currentHandBoost.playercardsreceived;
            var str = s[0];
            if (s.Length > 1)
            {
                str = s[UnityEngine.Random.Range(0, s.Length)];
            }
            return str;
        }

        /// <summary>
        /// Dealer rule from the current boost, or empty when no boost has been chosen, which
        /// matches no rule in PrepareCardsForDeal.
        /// </summary>
        public static string BoostedDealerCards()
        {
            if (currentHandBoost == null)
                return string.Empty;
            return currentHandBoost.dealercardsreceived[0];
        }

        /// <summary>
        /// First ignored-card rule of the current boost, or empty when there is no boost or the
        /// list is empty.
        /// </summary>
        public static string BoostedDealerCardsIgnored()
        {
            if (currentHandBoost == null)
                return string.Empty;
            var s = currentHandBoost.dealercardsignored;
            if (s.Length == 0)
                return string.Empty;
            return s[0];
        }
    }
}
