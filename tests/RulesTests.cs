// The rules the table and the managers rest on, tested in this process without a scene.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using QuadeRex;
using TorsaRo;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class HandTotalsTests : EngineTest
    {
        /// <summary>
        /// Builds a hand of spades with a bet of 100. The only difference the helper makes between
        /// player and dealer is whether parentSeat is set: a player hand gets a seat on a fresh
        /// GameObject, and a dealer hand is left without one, which is what the dealer-text cases
        /// below rely on.
        /// </summary>
        static HandData Hand(bool dealer, params Symbols[] symbols)
        {
            var hand = new HandData(new BetData(100, null), null, null);
            if (!dealer) hand.parentSeat = new GameObject("seat").AddComponent<GameSeat>();
            foreach (Symbols s in symbols) hand.AddCard(new CardData(Suits.Spade, s));
            return hand;
        }

        /// <summary>
        /// Ace and 6 shows both totals, 7 and 17, and is a soft 17. Adding a 10 gives 1+6+10 = 17
        /// with the ace counted as one, so the best total stays 17 but is no longer soft.
        /// </summary>
        [Fact]
        public void AceCountsAsOneOrEleven()
        {
            var hand = Hand(false, Symbols.Sym_A, Symbols.Sym_6);
            Assert.Equal("7/17", hand.GetValuesText());
            Assert.Equal(17, hand.GetBestValue());
            Assert.True(hand.IsSoft17());
            hand.AddCard(new CardData(Suits.Heart, Symbols.Sym_10));
            Assert.Equal(17, hand.GetBestValue());
            Assert.False(hand.IsSoft17());
            Assert.False(hand.IsBust());
        }

        [Fact]
        public void BustBlackjackAndTwentyOne()
        {
            // K+9+5 = 24 is bust. A+K is a two-card 21, so it is a blackjack. 7+7+7 reaches 21 in
            // three cards, so it is 21 but not a blackjack. A+Q shows only "21", not "11/21".
            Assert.True(Hand(false, Symbols.Sym_K, Symbols.Sym_9, Symbols.Sym_5).IsBust());
            Assert.True(Hand(false, Symbols.Sym_A, Symbols.Sym_K).IsBlackjack());
            var three = Hand(false, Symbols.Sym_7, Symbols.Sym_7, Symbols.Sym_7);
            Assert.True(three.Is21());
            Assert.False(three.IsBlackjack());
            Assert.Equal("21", Hand(false, Symbols.Sym_A, Symbols.Sym_Q).GetValuesText());
        }

        [Fact]
        public void DealerTextShowsOneTotalFrom18AndHidesTheFaceDownCard()
        {
            // With an ace, the dealer text drops to the single high total from 18, while a player
            // still sees both. A dealer soft 17 still shows both totals.
            Assert.Equal("18", Hand(true, Symbols.Sym_A, Symbols.Sym_7).GetValuesText());
            Assert.Equal("8/18", Hand(false, Symbols.Sym_A, Symbols.Sym_7).GetValuesText());
            Assert.Equal("7/17", Hand(true, Symbols.Sym_A, Symbols.Sym_6).GetValuesText());

            // A hand with no bet and no seat acts as the dealer's. The face-down K is left out of
            // the text, so only the 6 counts.
            var dealer = new HandData(null, null, null);
            dealer.AddCard(new CardData(Suits.Spade, Symbols.Sym_K) { isVisible = false });
            dealer.AddCard(new CardData(Suits.Heart, Symbols.Sym_6));
            Assert.Equal("6", dealer.GetValuesText());
            dealer.cards[0].isVisible = true;
            // The text is read only after UpdateValues(true) has recomputed it for the flipped
            // card: 10+6 = 16.
            dealer.UpdateValues(true);
            Assert.Equal("16", dealer.GetValuesText());

            // The up card is the second: with one card dealt there is none to show.
            var one = Hand(true, Symbols.Sym_A);
            Assert.False(one.IsShowingAnAce() || one.IsShowingATenValueCard());
        }
    }

    public class ShoeTests
    {
        [Fact]
        public void FirstReadShufflesThenOnlyBelowFourteenCards()
        {
            var shoe = new ShoeData();
            // On a one-deck shoe, the first read of IsShuffleRequired reports true and the next
            // read reports false.
            shoe.CreateShoe(1);
            int shuffles = 0;
            shoe.OnShuffleAction = () => shuffles++;
            Assert.True(shoe.IsShuffleRequired);
            Assert.False(shoe.IsShuffleRequired);
            while (shoe.Cards.Count >= 14) shoe.DealTopCard();
            Assert.True(shoe.IsShuffleRequired);
            // Shuffle raises OnShuffleAction once and refills the shoe to 52 cards, every suit and
            // symbol pair distinct.
            shoe.Shuffle();
            Assert.Equal(1, shuffles);
            Assert.Equal(52, shoe.Cards.Count);
            Assert.Equal(52, shoe.Cards.Select(c => (c.suit, c.symbol)).Distinct().Count());
        }
    }

    public class BetRulesTests : EngineTest
    {
        [Fact]
        public void BetSplitsGreedilyIntoChipsAndDropsWhatNoChipCovers()
        {
            var chips = new GameObject("chips").AddComponent<BetChipController>();
            var placed = new List<ChipValues>();
            // 1330 is split greedily into 1000, 250 and 50, which sum to 1300. The 30 left over
            // matches no chip and is dropped, so a bet of 30 alone places nothing.
            chips.PlaceBetMultiple(1330, 0, (chip, area) => placed.Add(chip));
            Assert.Equal(new[] { ChipValues.Chip1k, ChipValues.Chip250, ChipValues.Chip50 }, placed);
            placed.Clear();
            chips.PlaceBetMultiple(30, 0, (chip, area) => placed.Add(chip));
            Assert.Empty(placed);
        }

        [Fact]
        public void EvenBetRoundsDownToTheSmallestChipButNotBelowIt()
        {
            var controller = new GameObject("controller").AddComponent<BJGameStateController>();
            // Half the bet is rounded down to a multiple of 50: 250/2 = 125 becomes 100, and
            // 1000/2 = 500 stays. For 60/2 = 30 the result is raised to 50.
            Assert.Equal(100, controller.ReturnEvenBet(250, 2));
            Assert.Equal(50, controller.ReturnEvenBet(60, 2));
            Assert.Equal(500, controller.ReturnEvenBet(1000, 2));
        }
    }

    public class ManagerRulesTests : EngineTest
    {
        [Fact]
        public void UnlockTextFillsItsPlaceholders()
        {
            var data = new GameObject("unlock").AddComponent<UnlockableData>();
            // "#amount" becomes the count, and "#hands" becomes "hand" for 1 and "hands"
            // otherwise. Each piece is followed by a space, and the two characters "\n" turn into
            // a real newline.
            data.winReqTexts = new[] { "Win", "#amount", "#hands" };
            data.fanfareTexts = new[] { "Bet", "#singleDeckMinBet", "\\nnow" };
            Assert.Equal("Win 1 hand ", data.ReturnString(UnlockableData.string_type.winrequirements, 1));
            Assert.Equal("Win 3 hands ", data.ReturnString(UnlockableData.string_type.winrequirements, 3));
            Assert.Equal("Bet " + GameConstants.SingleDeckMinBet.ToScoringFormatNoK() + " \nnow ", data.ReturnString(UnlockableData.string_type.fanfare, 0));
        }

        /// <summary>
        /// Reader asks for the singleton from its Awake while the scene loads, before the scene's
        /// ConfigManager component has been added.
        /// </summary>
        class Reader : MonoBehaviour
        {
            public static ConfigManager Found;
            void Awake() => Found = GenericSingleton<ConfigManager>.Instance;
        }

        [Fact]
        public void ASingletonReadBeforeItsAwakeStaysTheOne()
        {
            // Clears the private static instance by reflection, so a singleton left over from an
            // earlier test cannot satisfy the lookup.
            typeof(GenericSingleton<ConfigManager>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            UnityEngine.SceneManagement.SceneManager.SetBuildList(("Scene", () =>
            {
                new GameObject("reader").AddComponent<Reader>();
                new GameObject("config").AddComponent<ConfigManager>();
            }));
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            EngineLoop.Step();
            Assert.NotNull(Reader.Found);
            // After one frame, the instance the reader received must be the very ConfigManager
            // found in the scene, not a second one.
            Assert.Same(Reader.Found, UnityEngine.Object.FindObjectOfType<ConfigManager>());
        }

        [Fact]
        public void BalanceClampsAtZeroAndRollsOnlyGains()
        {
            var rolled = new List<int>();
            var snapped = new List<int>();
            BalanceManager.RollUpdateBalance = rolled.Add;
            BalanceManager.SnapUpdateBalance = snapped.Add;
            try
            {
                // 100+50 goes through the roll callback. The +20 with NoRoll and the -500 go
                // through the snap callback. 170-500 is clamped to 0.
                BalanceManager.SetBalance(100);
                BalanceManager.ModifyBalance(50);
                BalanceManager.ModifyBalance(20, NoRoll: true);
                BalanceManager.ModifyBalance(-500);
                Assert.Equal(0, BalanceManager.CurrentBalance);
                Assert.Equal(new[] { 50 }, rolled);
                Assert.Equal(new[] { 20, -500 }, snapped);

                // A credit before the manager's Start adds to the saved balance.
                typeof(BalanceManager).GetField("_balanceInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                // With prefs holding 1000, a credit of 50 made before the manager's Start gives
                // 1000+50 = 1050 once the new component has run a frame.
                BalanceManager.SetBalance(0);
                PlayerPrefs.SetInt(BalanceManager.BALANCE_PREFS_KEY, 1000);
                BalanceManager.ModifyBalance(50);
                new GameObject("balance").AddComponent<BalanceManager>();
                EngineLoop.Step();
                Assert.Equal(1050, BalanceManager.CurrentBalance);
            }
            finally
            {
                // Resets the static callbacks so that later tests do not record into these lists.
                BalanceManager.RollUpdateBalance = null;
                BalanceManager.SnapUpdateBalance = null;
            }
        }
    }
}
