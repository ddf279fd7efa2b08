// The lobby and progression (issue 5): lobby modes, first run, unlocks and the login upsell,
// bust-out, Big Spin; then the rules they rest on (requirement counts, bust-out branches, wheel).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuadeRex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static QuadeRex.UnlockablesController;

namespace Tests
{
    /// <summary>
    /// Each test starts the game in a separate process through Play.Run on a data folder made for
    /// it, and reads the screens the process prints. Play.Run always passes seed 1, so the same
    /// cards and spins come every run.
    /// </summary>
    public class LobbyTests
    {
        // Each "> screen" of a run, with the log lines that follow it.
        static string[] Screens(string output) => output.Split("> screen").Skip(1).ToArray();

        // A drawn object's line and its children's lines.
        static string Block(string screen, string head)
        {
            // The first line starting with head, after its indentation, is the block's head.
            string[] lines = screen.Split('\n');
            int i = Array.FindIndex(lines, l => l.TrimStart().StartsWith(head, StringComparison.Ordinal));
            Assert.True(i >= 0, head + " is not drawn in:\n" + screen);
            // A child line is indented deeper than its head. For a head at 2 spaces, the lines
            // below at 4 spaces are kept, and the first line back at 2 spaces or fewer ends the
            // block.
            int indent = lines[i].Length - lines[i].TrimStart().Length;
            return string.Join("\n", lines.Skip(i).TakeWhile((l, k) => k == 0 || l.Length - l.TrimStart().Length > indent));
        }

        static int Balance(string screen)
        {
            string line = Block(screen, "Balance \"").Split('\n')[0].Trim();
            // The line reads Balance "1,000", and the text between the quotes is the number.
            // "Balance \"" is 9 characters, so for this 15-character line Substring(9, 5) gives
            // "1,000", which becomes 1000 once the comma is removed.
            return int.Parse(line.Substring(9, line.Length - 10).Replace(",", ""));
        }

        /// <summary>
        /// The player writes this file on quit. The tests match it as text in the indented form
        /// JObject writes, such as "key": 1.
        /// </summary>
        static string Prefs(string data) => File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));

        [Fact]
        public void ModeButtonsFollowBalanceAndWinsAndLoadTheirTableBehindTheLoadingScreen()
        {
            // TutorialPassed 0 makes the help gesture show, and TotalWins is left unset, so no
            // hand has been won yet. s[0] is the lobby, s[1] is taken right after the click while
            // loading, and s[2] is taken three seconds later.
            string[] s = Screens(Play.Run(Play.Returning(50000, ("TutorialPassed", 0)), "wait 20", "screen", "click SixDeck", "screen", "wait 3", "screen"));
            // A trailing [button] marks a drawn control that can be clicked.
            Assert.EndsWith("[button]", Block(s[0], "SixDeck <").Split('\n')[0]);
            Assert.DoesNotContain("Padlock", Block(s[0], "SixDeck <"));
            string single = Block(s[0], "SingleDeck <");
            Assert.Contains("not interactable", single);
            // With no wins, Single Deck asks for 1 win and Lucky Ladies for 4.
            Assert.Contains("UnlockText \"Win 1 hand \"", single);
            Assert.Contains("Lock <Padlock>", single);
            Assert.Contains("UnlockText \"Win 4 hands \"", Block(s[0], "LuckyLadies <"));
            Assert.Contains("HelpGesture <Swipe help hand>", s[0]);
            Assert.Contains("LoadingScreenUI <Loading screen>", s[1]);
            // The shoe is built while the loading screen is still up.
            Assert.Contains("CardShoe::CreateShoe, 6 decks", s[1]);
            Assert.Contains("FeltMinBet <Min bet 100>", s[2]);
            Assert.DoesNotContain("LoadingScreenUI", s[2]);

            // All won, balance 1,000: up to High Roller open, Big Spin and Lucky Ladies short of chips.
            string output = Play.Run(Play.Returning(1000, ("TotalWins", 4)), "wait 20", "screen", "click HighRoller", "wait 3", "screen");
            s = Screens(output);
            Assert.EndsWith("[button]", Block(s[0], "HighRoller <").Split('\n')[0]);
            string bigSpin = Block(s[0], "BigSpin <");
            Assert.Contains("not interactable", bigSpin);
            Assert.DoesNotContain("Padlock", bigSpin);
            // Lucky Ladies is unlocked by its 4 wins, but its 5,000 minimum is above the 1,000
            // balance.
            Assert.Contains("Text \"Min bet 5,000 \"", Block(s[0], "LuckyLadies <"));
            Assert.DoesNotContain("HelpGesture", s[0]);
            // This checks the whole output, so it holds wherever the shoe log lands.
            Assert.Contains("CardShoe::CreateShoe, 6 decks", output);
            Assert.Contains("Logo High Roller", s[1]);
            // The High Roller table's 1,000 minimum equals the whole balance, and the button was
            // still open.
            Assert.Contains("FeltMinBet <Min bet 1,000>", s[1]);
        }

        [Fact]
        public void FirstRunShowsTermsThenWelcomeChipsOnceAndALaterStartNeither()
        {
            // An empty folder has no prefs file, so the player starts as on a first run.
            string data = Play.NewData();
            string output = Play.Run(data, "wait 20", "screen", "click Terms", "click PrivacyPolicy", "click Accept", "wait 3", "screen",
                "click Collect", "wait 0.5", "screen", "wait 3", "screen");
            string[] s = Screens(output);
            Assert.Contains("TermsOfServiceUI", s[0]);
            Assert.DoesNotContain("WelcomeUI", s[0]);
            Assert.Contains("OpenURL: https://support.gamestudio.example/", output);
            Assert.Contains("OpenURL: https://www.gamestudio.example/legal/privacy", output);
            Assert.DoesNotContain("TermsOfServiceUI", s[1]);
            Assert.Contains("ChipAmount \"<sprite=0> 50,000\"", Block(s[1], "WelcomeUI"));
            // Until Collect is clicked, the 50,000 welcome chips are only shown, and the balance
            // stays 0.
            Assert.Equal(0, Balance(s[1]));
            // Half a second after Collect, the balance is still counting up, so it lies strictly
            // between 0 and 50,000.
            Assert.InRange(Balance(s[2]), 1, 49999);
            Assert.Equal(50000, Balance(s[3]));
            Assert.DoesNotContain("WelcomeUI", s[3]);
            // These values are read from the file written when the first process quit.
            var prefs = Newtonsoft.Json.Linq.JObject.Parse(Prefs(data));
            Assert.Equal(0, (int)prefs["FirstTimeUser"]);
            Assert.Equal(1, (int)prefs["AcceptedTerms"]);
            Assert.Equal(50000, (int)prefs["Balance"]);

            // Started again: neither dialog, no bust-out (the balance is loaded before the check), same balance.
            string again = Play.LastScreen(Play.Run(data, "wait 20", "screen"));
            Assert.DoesNotContain("TermsOfServiceUI", again);
            Assert.DoesNotContain("WelcomeUI", again);
            Assert.DoesNotContain("BustOutUI", again);
            Assert.Equal(50000, Balance(again));
        }

        [Fact]
        public void WinsUnlockTheLeftSeatWithUpsellThenBigSpinWhosePlayNowOpensTheWheel()
        {
            // One win short of the left seat and Big Spin. Rounds repeat until those unlocks came;
            // clicks that find nothing to click (no fanfare yet, a hidden panel) are only reported.
            string round = "click Chip250|click SeatLeft/BetArea1|click SeatMiddle/BetArea1|click Deal|wait 4|click InsuranceNo|wait 2|click Stand|wait 10|screen|"
                + "click Continue|click PlayNow|wait 2|screen|click SocialLoginUIDialog/Close|click SeatLeft/UnlockSeat|wait 1|";
            // The round text repeats five times and is split at each '|'. TrimEnd drops the last
            // '|' so no empty command is typed. Starting from one win, clicks on the locked left
            // seat and on dialogs that are not up only report that nothing was found.
            string output = Play.Run(Play.Returning(50000, ("TotalWins", 1)),
                ("wait 20|click SixDeck|wait 5|screen|" + string.Concat(Enumerable.Repeat(round, 5))).TrimEnd('|').Split('|'));
            string[] s = Screens(output);
            // With one win, both the left seat and Big Spin are one win away.
            Assert.Contains("UnlockSeatText(Clone) \"Win 1 hand \"", Block(s[0], "SeatLeft"));
            Assert.Contains("Icon <Next unlock bigspin>\n    WinsLeft \"1\"", s[0]);

            // s[0] is the table before any round, so the fanfare screen must come later, at an
            // index above 0.
            int fanfare = Array.FindIndex(s, x => x.Contains("Header \"Left Seat Unlocked! \""));
            Assert.True(fanfare > 0, output);
            // Each chunk carries the logs printed after its screen, so the winning hand's
            // label=Win log sits in the chunk just before the fanfare screen.
            Assert.Contains("label=Win", s[fanfare - 1]);
            // The login upsell is not part of the fanfare screen. It appears on the next screen,
            // after Continue.
            Assert.DoesNotContain("Log in with Facebook", s[fanfare]);
            Assert.Contains("Log in with Facebook", s[fanfare + 1]);
            Assert.Contains("Continue", Block(s[fanfare], "Unlock leftseat"));
            // A left-seat bet is logged only after the unlock. Before that, the clicks on
            // SeatLeft/BetArea1 find nothing.
            Assert.DoesNotContain("DIMENSION_SEAT=Left", string.Concat(s.Take(fanfare)));
            Assert.Contains("DIMENSION_SEAT=Left", string.Concat(s.Skip(fanfare + 1)));

            int wheel = Array.FindIndex(s, x => x.Contains("Header \"Big Spin Unlocked! \""));
            Assert.True(wheel > fanfare, output);
            // At the Big Spin fanfare, High Roller is one win away, since it needs one win more
            // than Big Spin.
            Assert.Contains("Icon <Next unlock deck_highroller>\n    WinsLeft \"1\"", s[wheel]);
            // PlayNow on that fanfare loads the BigSpin scene by the next screen.
            Assert.Contains("scene: BigSpin", s[wheel + 1]);
            Assert.Contains("BigSpinWheel", s[wheel + 1]);
        }

        [Fact]
        public void BustingAtATableGivesFreeChipsFirstThenAWheelWhosePrizeGoesAllIn()
        {
            // With the fixed seed, going all in and standing loses this hand, which takes the
            // balance from 100 to 0 and busts the player at the table.
            string[] lose = { "wait 20", "click SixDeck", "wait 5", "click AllIn", "click Deal", "wait 4", "click InsuranceNo", "wait 2", "click Stand", "wait 10", "screen" };
            // No bust-out count is stored, so this is the first bust, which gives the 5,000 free
            // chips.
            string data = Play.Returning(100);
            string[] s = Screens(Play.Run(data, lose.Concat(new[] { "click CollectFreeChips", "wait 3", "screen" }).ToArray()));
            Assert.Equal(0, Balance(s[0]));
            Assert.Contains("ChipAmount \"<sprite=0> 5,000\"", Block(s[0], "FreeChipsDialog"));
            Assert.Equal(5000, Balance(s[1]));
            Assert.Contains("PlaceBets \"Place your bets\"", s[1]);
            Assert.DoesNotContain("BustOutUI", s[1]);
            Assert.Contains("\"PlayerData.BustOutCount\": 1", Prefs(data));

            // A bust-out count of 1 makes the next bust offer the wheel instead of free chips.
            data = Play.Returning(100, (GameConstants.BustCountKey, 1));
            string output = Play.Run(data, lose.Concat(new[] { "click SpinForChips", "wait 2", "screen", "click BustOutWheel/Spin", "wait 10", "screen" }).ToArray());
            s = Screens(output);
            Assert.Contains("SpinDialog", s[0]);
            Assert.DoesNotContain("FreeChipsDialog", s[0]);
            Assert.Contains("BustOutWheel", s[1]);
            // The interstitial ad appears only at a count of 2, as the last test shows.
            Assert.DoesNotContain("AdColony: showing", output);
            // The prize is read from the analytics log, between DIMENSION_BUSTOUTSPIN= and the
            // next comma.
            int prize = int.Parse(output.Split("DIMENSION_BUSTOUTSPIN=")[1].Split(',')[0]);
            Assert.Equal(0, Balance(s[2]));
            // The whole prize is put on the middle seat as a bet, so the balance stays 0 and Deal
            // can be clicked at once.
            Assert.Contains("BetTotal \"" + prize.ToScoringFormatShort() + "\"", Block(s[2], "SeatMiddle"));
            Assert.Contains("Deal <Deal> [button]", s[2]);
            Assert.Contains("\"PlayerData.BustOutCount\": 2", Prefs(data));
        }

        [Fact]
        public void BigSpinTurnsTheWheelAndItsPrizeComesBackToTheLobby()
        {
            // Two wins unlock Big Spin. The screens show the wheel before the spin, the prize
            // after it, the count-up half a second after Collect, and the lobby six seconds later.
            string[] s = Screens(Play.Run(Play.Returning(50000, ("TotalWins", 2)), "wait 20", "click BigSpin", "wait 3", "screen",
                "click BigSpinWheel/Spin", "wait 6", "screen", "click CollectReward", "wait 0.5", "screen", "wait 6", "screen"));
            Assert.Contains("scene: BigSpin", s[0]);
            Assert.Contains("Spin <Spin> [button]", Block(s[0], "BigSpinWheel"));
            Assert.DoesNotContain("CollectReward", s[0]);
            string amount = Block(s[1], "WinAmount").Split('"')[1];
            // The text reads "<sprite=0> " followed by the amount with commas, for example
            // "<sprite=0> 25,000", which gives 25000.
            int prize = int.Parse(amount.Substring("<sprite=0> ".Length).Replace(",", ""));
            Assert.Contains("CollectReward <CollectReward> [button]", s[1]);
            // Mid count-up, the balance is strictly between the old balance and the old balance
            // plus the prize.
            Assert.InRange(Balance(s[2]), 50001, 50000 + prize - 1);
            Assert.Contains("scene: MainMenu", s[3]);
            Assert.Equal(50000 + prize, Balance(s[3]));
        }

        [Fact]
        public void BustOutCountPicksFreeChipsThenTheWheelThenAnAdBeforeIt()
        {
            // The prize of each wheel wedge, read from the same config the game loads.
            var prizes = Newtonsoft.Json.Linq.JObject.Parse(Resources.Load<TextAsset>("WheelConfig").text)["wedges"].Select(w => (int)w["prize"]).ToList();
            for (int count = 0; count < 3; count++)
            {
                // A balance of 50 busts the player as soon as the lobby opens, before any hand is
                // played.
                string data = Play.Returning(50, (GameConstants.BustCountKey, count));
                // Both CollectFreeChips and SpinForChips are typed. Only the dialog that the count
                // picks is up, so the other click finds nothing.
                string output = Play.Run(data, "wait 20", "screen", "click CollectFreeChips", "click SpinForChips", "wait 1", "click BustOutWheel/Spin", "wait 9", "screen");
                string[] s = Screens(output);
                Assert.Equal(count == 0, s[0].Contains("FreeChipsDialog"));
                Assert.Equal(count > 0, s[0].Contains("SpinDialog"));
                Assert.Equal(count == 2, output.Contains("AdColony: showing interstitial ad of zone vzbustout01"));
                int won = Balance(s[1]) - 50;
                // Count 0 pays exactly 5,000. Any other count pays one of the wheel's prizes.
                Assert.True(count == 0 ? won == 5000 : prizes.Contains(won), output);
                // Each bust adds one to the stored count.
                Assert.Contains("\"" + GameConstants.BustCountKey + "\": " + (count + 1), Prefs(data));
            }
        }
    }

    /// <summary>
    /// Rule tests run inside the test process. EngineTest clears the engine before and after each
    /// test.
    /// </summary>
    public class LobbyRulesTests : EngineTest
    {
        /// <summary>
        /// This subclass gives the controller one UnlockableData object for each UNLOCKTYPES value
        /// except NULL, then loads the unlock config, and exposes CheckUpsellReq to the tests.
        /// </summary>
        class Unlocks : UnlockablesController
        {
            public Unlocks Setup()
            {
                UnlockableDataSetups = Enum.GetValues<UNLOCKTYPES>().Where(t => t != UNLOCKTYPES.NULL).Select(t =>
                    new UnlockableDataSetup { UnlockableType = t, UnlockableData = new GameObject(t.ToString()).AddComponent<UnlockableData>() }).ToList();
                LoadConfig(Resources.Load<TextAsset>("UnlockablesConfig").text);
                return this;
            }

            public int Upsell(UNLOCKTYPES type) => CheckUpsellReq(type);
        }

        /// <summary>
        /// This subclass lets a test set the win count directly, without playing any hands.
        /// </summary>
        class Player : PlayerManager
        {
            public void SetWins(int wins) => _totalWins = wins;
        }

        /// <summary>
        /// The player object is made and given its wins before the controller is set up.
        /// </summary>
        static Unlocks WithWins(int wins, out Player player)
        {
            player = new GameObject("PlayerManager").AddComponent<Player>();
            player.SetWins(wins);
            return new GameObject("Unlocks").AddComponent<Unlocks>().Setup();
        }

        [Fact]
        public void WinsLeftCountDownFromTheConfigAndNextUnlockIsTheNearestLockedMode()
        {
            var unlocks = WithWins(1, out _);
            var types = new[] { UNLOCKTYPES.rightseat, UNLOCKTYPES.leftseat, UNLOCKTYPES.deck_1deck, UNLOCKTYPES.bigspin, UNLOCKTYPES.deck_highroller, UNLOCKTYPES.deck_luckyladies };
            // These are the wins still needed with one win: none for the right seat and Single
            // Deck, 1 for the left seat and Big Spin, 2 for High Roller, and 3 for Lucky Ladies,
            // which matches "Win 4 hands" at 0 wins.
            Assert.Equal(new[] { 0, 1, 0, 1, 2, 3 }, types.Select(unlocks.CheckReqState));
            // The upsell counts are the same, except that a requirement already met gives 1
            // instead of 0.
            Assert.Equal(new[] { 1, 1, 1, 1, 2, 3 }, types.Select(unlocks.Upsell));

            // Big Spin, 1 win away, comes first. Once it is marked unlocked, CheckReqState returns
            // -1 for it, and the widget moves on to High Roller with 2 wins left.
            unlocks.UnlockWidgetInfoReceive(out var next, out int left);
            Assert.Equal((UNLOCKTYPES.bigspin, 1), (next, left));
            unlocks.SetUnlockState(UNLOCKTYPES.bigspin, true);
            Assert.Equal(-1, unlocks.CheckReqState(UNLOCKTYPES.bigspin));
            unlocks.UnlockWidgetInfoReceive(out next, out left);
            Assert.Equal((UNLOCKTYPES.deck_highroller, 2), (next, left));
        }

        [Fact]
        public void NextUnlockViewPulsesOnlyWhenTheWinsLeftChange()
        {
            // With these three unlocked, Lucky Ladies is the next unlock, 3 wins away at one win.
            var unlocks = WithWins(1, out Player player);
            foreach (var type in new[] { UNLOCKTYPES.deck_1deck, UNLOCKTYPES.bigspin, UNLOCKTYPES.deck_highroller })
                unlocks.SetUnlockState(type, true);
            var icon = new GameObject("Icon").AddComponent<Image>();
            var text = new GameObject("WinsLeft").AddComponent<TextMeshProUGUI>();
            new GameObject("NextUnlock").AddComponent<UnlockableNextView>().Set("NextUnlockables_Image", icon).Set("NextUnlockables_Text", text)
                .Set("NextUnlockablesViewObj", new List<UnlockableNextView.NextUnlockableViewObj>());
            // Steps 42 frames and returns the largest horizontal scale the icon reached, so 1
            // means no pulse.
            float Peak()
            {
                float peak = 0f;
                for (int i = 0; i < 42; i++, EngineLoop.Step())
                    peak = Math.Max(peak, icon.rectTransform.localScale.x);
                return peak;
            }

            Assert.True(Peak() > 1.1f);
            Assert.Equal("3", text.text);
            // An update with the same wins left shows no pulse.
            EngineLoop.Call(() => UnlockableNextView.UnlockableNextViewUpdateEvent());
            Assert.Equal(1f, Peak());
            // With 2 wins, Lucky Ladies is 2 wins away, and the changed count pulses the icon
            // again.
            player.SetWins(2);
            EngineLoop.Call(() => UnlockableNextView.UnlockableNextViewUpdateEvent());
            Assert.True(Peak() > 1.1f);
            Assert.Equal("2", text.text);
        }

        [Fact]
        public void WedgesComeUpByTheirChanceAndNeverWithNone()
        {
            // The fixed seed makes the 4000 picks the same every run.
            UnityEngine.Random.InitState(5);
            // The chances add up to 4, so wedge 3 should come up about 3000 times and wedge 2
            // about 1000 times, which gives a ratio near 3. The two wedges with chance 0 should
            // never come up.
            var wedges = new[] { new WedgeData { prize = 1, chance = 0 }, new WedgeData { prize = 2, chance = 1 },
                new WedgeData { prize = 3, chance = 3 }, new WedgeData { prize = 4, chance = 0 } };
            var counts = new int[wedges.Length];
            for (int i = 0; i < 4000; i++)
                counts[WheelSpinner.PickWedge(wedges)]++;
            Assert.Equal(0, counts[0]);
            Assert.Equal(0, counts[3]);
            Assert.InRange(counts[2] / (double)counts[1], 2.6, 3.4);
        }
    }
}
