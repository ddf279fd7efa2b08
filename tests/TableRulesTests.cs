// The rules a round at the table rests on: the dealer's drawing rule, the result and payout table,
// insurance, double and split, seats in turn, the shuffle, the side-bet ranking and the boost.
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeRex;
using TorsaRo;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks which state the dealer's turn chooses by reading the states it queued on the
    /// controller, without playing a round.
    /// </summary>
    public class DealerRuleTests : EngineTest
    {
        /// <summary>
        /// Builds a bare controller and a dealer hand with no bet or seat, enters the dealer turn
        /// once, then captures the text PrintStateQueue logs; each logged line overwrites the
        /// variable, so the last one is returned, or null if nothing was logged.
        /// </summary>
        static string AfterDealerTurn(params string[] cards)
        {
            var controller = new GameObject("controller").AddComponent<BJGameStateController>();
            var hand = new HandData(null, null, null);
            foreach (string c in cards) hand.AddCard(Table.Card(c));
            new BJ_DealerTurnState(controller, hand, null).OnEnter(null);
            string queue = null;
            Action<string, string> log = (kind, text) => queue = text;
            Debug.Logged += log;
            controller.PrintStateQueue();
            // Unhooking keeps later log lines from writing into this call's captured variable.
            Debug.Logged -= log;
            return queue;
        }

        [Fact]
        public void DealerDrawsToSeventeenAndHitsSoftSeventeen()
        {
            // 10+6 is hard 16; A+6 is soft 17; A+5+A is soft 17 (11+5+1); 2+3 is 5. Each of these
            // must hit.
            foreach (var hits in new[] { new[] { "10S", "6D" }, new[] { "AS", "6D" }, new[] { "AS", "5D", "AH" }, new[] { "2S", "3D" } })
                Assert.EndsWith("Dealer Hit, Dealer Turn", AfterDealerTurn(hits));
            // 10+7 is hard 17; A+6+10 is hard 17 with the ace counted as 1; A+7 is soft 18; 10+6+9
            // busts at 25. Each goes straight to the results.
            foreach (var stands in new[] { new[] { "10S", "7D" }, new[] { "AS", "6D", "10H" }, new[] { "AS", "7D" }, new[] { "10S", "6D", "9H" } })
                Assert.EndsWith("Setup Results", AfterDealerTurn(stands));
        }
    }

    /// <summary>
    /// Tests that sit at a live table, and either drive it with screen commands or call gameplay
    /// methods directly on the engine loop.
    /// </summary>
    public class TableRulesTests
    {
        /// <summary>
        /// A null seat gives a dealer hand with no bet. A seat gives a 100 bet tied to that seat's
        /// first player hand.
        /// </summary>
        static HandData Hand(GameSeat seat, params string[] cards)
        {
            var hand = new HandData(seat == null ? null : new BetData(100, null), seat, seat?.AllPlayerHands[0]);
            foreach (string c in cards) hand.AddCard(Table.Card(c));
            return hand;
        }

        [Fact]
        public void ResultAndPayoutForEachOutcome()
        {
            using var session = Table.Sit("SixDeck", 50000);
            var game = BlackjackGameplay.Instance;
            var seat = game.seats[1];
            var player = PlayerManager.Instance;
            // Payout is the figure the game writes on the hand for its 100 bet. The 10+6+9 dealer
            // busts at 25, so the player's 12 still wins. A dealer blackjack beats 19 unless the
            // hand is insured, and a blackjack against a blackjack pushes.
            var cases = new (string dealer, string hand, bool insured, HandResult result, int payout)[] {
                ("10S 8D", "10C 9H", false, HandResult.Win, 100),
                ("10S 6D 9C", "10C 2H", false, HandResult.Win, 100),
                ("10S 9D", "10C 8H", false, HandResult.Lose, 0),
                ("10S 8D", "10C 8H", false, HandResult.Push, 0),
                ("10S 8D", "AC KH", false, HandResult.Blackjack, 250),
                ("10S 6D 9C", "10C 6H 8D", false, HandResult.Bust, 0),
                ("AS KD", "AC KH", false, HandResult.Push, 0),
                ("AS KD", "10C 9H", false, HandResult.Lose, 0),
                ("AS KD", "10C 9H", true, HandResult.Insured, 100) };
            foreach (var c in cases)
            {
                // The dealer hand is swapped in directly before each case, so the result is judged
                // against exactly these cards.
                game.DealerSeat.PlayerHand._handData = Hand(null, c.dealer.Split(' '));
                var hand = Hand(seat, c.hand.Split(' '));
                hand.isInsured = c.insured;
                EngineLoop.Call(() => game.InitiateShowResultForHandState(seat, hand));
                Assert.Equal((c.result, c.payout), (hand.result, hand.payout));
            }
            // The player's counters add up over all nine cases, not case by case, so adding a case
            // above means updating these totals.
            Assert.Equal((3, 3, 1), (player.TotalWins, player.TotalLosses, player.TotalBlackjacks));
        }

        [Fact]
        public void InsuranceCostsHalfTheBetPaysAgainstBlackjackAndDeclineGoesOn()
        {
            using var session = Table.Sit("SixDeck", 50000);
            // Deal order puts 10+9 on the seat, K face down and A up for the dealer, which is a
            // dealer blackjack with an ace showing, so insurance is offered.
            Table.Arrange("10S", "9H", "KC", "AD");
            string offered = session.Command("click Chip50", "click Chip50", "click Deal", "wait 6", "click InsuranceYes", "wait 1", "screen");
            // 50,000 minus the 100 stake minus 50 insurance, half the bet, leaves 49,850.
            Assert.Equal("49,850", Table.Balance(offered));
            // Insured against the dealer's blackjack: the stake is lost, the insurance pays it back
            // onto the seat and its own chips come home, so the round breaks even.
            string paid = session.Command("wait 14", "click Clear", "wait 1", "screen");
            Assert.Equal("50,000", Table.Balance(paid));

            // Now the hidden card is a 7, so the dealer holds a soft 18 and no blackjack;
            // declining insurance lets the seat play, and the dealer's shown total counts only the
            // ace.
            Table.Arrange("10S", "9H", "7C", "AD");
            string declined = session.Command("click Chip50", "click Chip50", "click Deal", "wait 6", "click InsuranceNo", "wait 3", "screen");
            Assert.Contains("Stand <Stand> [button]", declined);
            Assert.Contains("Total \"1/11\"", Table.Section(declined, "DealerSeat"));
            string won = session.Command("click Stand", "wait 12", "screen");
            // The seat's 19 beats the dealer's soft 18, which stands, so the 100 win lands on top
            // of the 100 stake.
            Assert.Contains("BetTotal \"200\"", Table.Section(won, "SeatMiddle"));
        }

        [Fact]
        public void DoubleDrawsOneCardAndSplitHandsPlayInTurnAfterTheSeatBefore()
        {
            using var session = Table.Sit("SixDeck", 50000, ("TotalWins", 2));
            // The seat gets 5+6 for 11 and the dealer 10 down with 7 up; the 9 is the single card
            // the double draws, making 20.
            Table.Arrange("5S", "6H", "10C", "7D", "9C");
            string doubled = session.Command("click Chip50", "click Chip50", "click Deal", "wait 6", "click Double", "wait 2", "screen");
            // The 100 bet plus the 100 the double adds comes off 50,000.
            Assert.Equal("49,800", Table.Balance(doubled));
            Assert.Contains("Total \"20\"", Table.Section(doubled, "SeatMiddle"));
            Assert.DoesNotContain("Stand <Stand>", doubled);
            // The doubled 200 stake wins against the dealer's 17, so 400 rides on the seat.
            Assert.Contains("BetTotal \"400\"", Table.Section(session.Command("wait 10", "screen"), "SeatMiddle"));

            // Right seat (18) plays first; the middle seat splits its eights into 8+3 and 8+K.
            Table.Arrange("10C", "8D", "8S", "8H", "10S", "7D", "3C", "KD");
            // Clear first returns the 400 to the balance, making 50,200. The right seat gets 10+8,
            // the middle 8+8 and the dealer 10 down with 7 up; 3 and K go to the split hands. Two
            // 100 bets and the split's extra 100 leave 49,900.
            string split = session.Command("click Clear", "click SeatRight/SeatButton", "click Chip50", "click Chip50",
                "click SeatMiddle/SeatButton", "click Chip50", "click Chip50", "click Deal", "wait 6", "click Stand", "wait 1",
                "click Split", "wait 4", "screen");
            Assert.Equal("49,900", Table.Balance(split));
            var seat = Table.Section(split, "SeatMiddle");
            // The first split hand draws the 3 for 11, the second the K for 18.
            Assert.Matches("Total \"11\"(.|\n)*Total \"18\"", seat);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(seat, "BetTotal \"100\"").Count);
            string second = session.Command("click Stand", "wait 2", "screen");
            // After the first split hand stands, the dealer's card stays face down and Stand is
            // still offered, so play has moved to the second split hand and not to the dealer.
            Assert.Contains("Card back", Table.Section(second, "DealerSeat"));
            Assert.Contains("Stand <Stand> [button]", second);

            // 18 beats 17 on the right, 11 loses and 18 wins on the middle: 200 rides on each seat.
            string results = session.Command("click Stand", "wait 12", "screen");
            Assert.Contains("BetTotal \"200\"", Table.Section(results, "SeatRight"));
            Assert.Contains("BetTotal \"200\"", Table.Section(results, "SeatMiddle"));
            // 49,900 plus 200 from each seat gives 50,300.
            Assert.Equal("50,300", Table.Balance(session.Command("click Clear", "wait 1", "screen")));

            // A turn for a hand that is missing moves play on and ends.
            var turn = new BJ_PlayerTurnState(UnityEngine.Object.FindObjectOfType<BJGameStateController>(), null, BlackjackGameplay.Instance.seats[1]);
            EngineLoop.Call(() => turn.OnEnter(null));
            Assert.True(turn.Complete);
        }

        [Fact]
        public void SingleDeckTableTakesItsMinimumAndShufflesWhenLow()
        {
            using var session = Table.Sit("SingleDeck", 50000, ("TotalWins", 1));
            // A single-deck table starts with one full deck in the shoe.
            Assert.Equal(52, Table.Shoe.Cards.Count);
            Assert.Contains("Label \"Need Min Bet\"", session.Command("click Chip250", "screen"));
            // One 250 chip is still below the minimum; the second reaches it.
            Assert.Contains("Label \"Deal\"", session.Command("click Chip250", "screen"));

            Table.Arrange("10S", "9H", "10C", "8D");
            // 52 minus 36 leaves 16 cards, with the four arranged cards at the front, so this
            // round ends with the shoe nearly empty.
            Table.Shoe.Cards.RemoveRange(4, 36);
            session.Command("click Deal", "wait 6", "click Stand");
            string shuffle = "";
            // Polls in half-second steps, up to 20 seconds of play, until the shuffle text shows,
            // so no fixed wait has to match the animation.
            for (int i = 0; i < 40 && !shuffle.Contains("Shuffling"); i++) shuffle = session.Command("wait 0.5", "screen");
            Assert.Contains("Text \"Shuffling\"", shuffle);
            Assert.Contains("sound: card shuffle played 1x", shuffle);
            // The shuffle refills the shoe to a full deck.
            Assert.Equal(52, Table.Shoe.Cards.Count);
        }

        [Fact]
        public void SideBetTakesTheBestCombinationOfTheFirstTwoCards()
        {
            using var session = Table.Sit("LuckyLadies", 100000, ("TotalWins", 4));
            // Puts a 5K main bet on the middle seat, then a 1K side bet on that seat.
            session.Command("click Chip5K", "click SeatMiddle/SideBet", "click Chip1K");
            var game = BlackjackGameplay.Instance;
            var seat = game.seats[1];
            // K+9 makes 19 and fits no combination. Queens of hearts with a dealer blackjack rank
            // above the plain queen pair; the three twenties differ only in matched, suited or
            // mixed cards.
            var cases = new (string hand, string dealer, BlackjackGameplay.LuckyLadyHandResult result)[] {
                ("KS 9S", "9C 10D", BlackjackGameplay.LuckyLadyHandResult.NONE),
                ("QH QH", "AC KD", BlackjackGameplay.LuckyLadyHandResult.QHPAIRBJ),
                ("QH QH", "9C 10D", BlackjackGameplay.LuckyLadyHandResult.QUEENHEARTSPAIR),
                ("KS KS", "9C 10D", BlackjackGameplay.LuckyLadyHandResult.MATCHEDTWENTY),
                ("KS QS", "9C 10D", BlackjackGameplay.LuckyLadyHandResult.SUITEDTWENTY),
                ("KS QH", "9C 10D", BlackjackGameplay.LuckyLadyHandResult.UNSUITEDTWENTY) };
            foreach (var c in cases)
            {
                seat.PlayerHand._handData = Hand(seat, c.hand.Split(' '));
                // As dealt: the dealer's first card is face down.
                var dealer = game.DealerSeat.PlayerHand._handData = Hand(null, c.dealer.Split(' '));
                dealer.cards[0].isVisible = false;
                // Values are recomputed after the card is hidden, so the dealer's totals count
                // only its up card.
                dealer.UpdateValues(true);
                // The 1K side bet is placed again whenever the seat's side bet reads zero, so
                // every case is checked with a stake.
                if (seat.SideBet == 0) seat.PlaceBet((int)ChipValues.Chip1k, 1000);
                EngineLoop.Call(() => game.CheckCardsInHandForLuckyLady(seat));
                Assert.Equal(c.result, game.LuckyLadyCurrentHandResult);
            }
        }

        [Fact]
        public void WinStreakSetsTheLuckAndTheBoostSwapsItsCardsToTheFront()
        {
            using var session = Table.Sit("SixDeck", 50000, ("TotalWins", 2));
            // Four wins for seat 1 before betting give the streak and luck that the readout is
            // expected to show.
            for (int i = 0; i < 4; i++) AICardHelper.OnPlayerWinEvent(1);
            string screen = session.Command("click Chip50", "click Chip50", "screen");
            // The readout is kept up to date but never drawn at the table.
            Assert.DoesNotContain("AIInfo", screen);
            var readout = UnityEngine.Object.FindObjectOfType<AICardDisplay>().transform.Find("AIInfo SeatMiddle");
            Assert.Equal(("4", "Hot"), (readout.Find("Streak").GetComponent<TMPro.TMP_Text>().text, readout.Find("Luck").GetComponent<TMPro.TMP_Text>().text));

            AICardHelper.IsHelpingHandNeeded = true;
            string boost = null;
            // Keeps only the last boost text for seat 1; the part after the final '-' or ':' names
            // the boost.
            AICardHelper.OnPlayerHandEventWithParams applied = (seat, p) => { if (seat == 1) boost = p[0]; };
            AICardHelper.OnPlayerBoostApplied += applied;
            var shoe = Table.Shoe.Cards;
            var boosts = new HashSet<string>();
            // Twelve deals give the randomly chosen boosts several tries, and the set records
            // which names appeared.
            for (int t = 0; t < 12; t++)
            {
                // An ace where the dealer's first card goes: the no-ace rule of Blackjack and
                // HighHand swaps it for a later card, never for one moved to the seat; the 4-18 rule
                // of DoubleDown and Pair turns the dealer's A+9 to A+7, past the 10 and the 8.
                Table.Arrange("KC", "5D", "AH", "9S", "10C", "8D", "7C");
                var before = shoe.Select(c => c.ToString()).OrderBy(c => c).ToList();
                EngineLoop.Call(() => UnityEngine.Object.FindObjectOfType<CardShoe>().PrepareCardsForDeal(BlackjackGameplay.Instance.seats));
                // Preparing the deal may only reorder the shoe: the sorted card lists before and
                // after must match.
                Assert.Equal(before, shoe.Select(c => c.ToString()).OrderBy(c => c));

                string name = boost.Split('-', ':').Last();
                var hand = new HandData(null, null, null);
                // With one seat betting, the first two cards are the seat's and the next two the
                // dealer's down and up cards.
                hand.AddCard(shoe[0]);
                hand.AddCard(shoe[1]);
                int best = hand.GetBestValue();
                bool fits = name switch
                {
                    "Blackjack" => hand.IsBlackjack(),
                    "HighHand" => best >= 18 && best <= 20,
                    "DoubleDown" => best == 10 || best == 11,
                    "Pair" => shoe[0].symbol == shoe[1].symbol,
                    _ => shoe[0].symbol == Symbols.Sym_K && shoe[1].symbol == Symbols.Sym_5,
                };
                Assert.True(fits, boost + ": " + shoe[0] + ", " + shoe[1]);
                if (name is "Blackjack" or "HighHand") Assert.DoesNotContain(Symbols.Sym_A, new[] { shoe[2].symbol, shoe[3].symbol });
                // Adds the last entry in each dealer card's value list.
                if (name is "DoubleDown" or "Pair") Assert.InRange(shoe[2].values.Last() + shoe[3].values.Last(), 4, 18);
                boosts.Add(name);
            }
            AICardHelper.OnPlayerBoostApplied -= applied;
            // Passes only if at least one of the four named boosts fired during the twelve deals.
            Assert.Contains(boosts, b => b is "Blackjack" or "HighHand" or "DoubleDown" or "Pair");

            // Both seats boosted to Blackjack with the dealer kept to 4-18 and no ace: each seat
            // keeps its own cards, though the middle seat's ten lies where its ace goes first.
            var config = UnityEngine.Object.FindObjectOfType<AICardConfig>();
            // Boost chance is forced to 100 at every luck level and for the first boost, so this
            // deal surely applies it, with the dealer held to 4-18.
            foreach (var level in config.GetPossibleLuckLevels()) level.boostchancepercent = 100;
            var blackjack = config.GetPossibleBoostForApplying()[0];
            (blackjack.boostchance, blackjack.dealercardsreceived) = (100, new[] { "RANDOM4-18" });
            // Four wins for seat 0 give the right seat luck too.
            for (int i = 0; i < 4; i++) AICardHelper.OnPlayerWinEvent(0);
            session.Command("click SeatRight/SeatButton", "click Chip50", "click Chip50");
            // The right seat comes first in deal order: 2+Q right, K+5 middle, 3 down and 4 up for
            // the dealer, with the two aces further back.
            Table.Arrange("2C", "QD", "KC", "5S", "3H", "4D", "AH", "AD");
            int logged = session.Logs.Count;
            EngineLoop.Call(() => UnityEngine.Object.FindObjectOfType<CardShoe>().PrepareCardsForDeal(BlackjackGameplay.Instance.seats));
            // Substring(4) strips the enum prefix. The right seat's 2 and the middle seat's 5
            // become aces, while the Q and K stay; the dealer keeps 3 and 4.
            Assert.Equal("A Q A K 3 4", string.Join(" ", shoe.Take(6).Select(c => c.symbol.ToString().Substring(4))));
            // Counts only log lines written after the prepare call, which must show two prevented
            // card moves.
            Assert.Equal(2, session.Logs.Skip(logged).Count(l => l.Contains("Cheated prevented card")));
        }
    }
}
