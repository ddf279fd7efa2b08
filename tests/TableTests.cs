// The table's jobs through the scenes: a blackjack round, the Lucky Ladies side bet, the tutorial
// hands and helping-hand dealing.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using TorsaRo;
using Xunit;

namespace Tests
{
    /// <summary>A returning player sat at a table in this process, the shoe reached through the
    /// game's own CardShoe; helping-hand dealing is off so that arranged cards stay where they are.</summary>
    static class Table
    {
        public static Session Sit(string table, int balance, params (string, int)[] prefs)
        {
            string data = Play.Returning(balance, prefs);
            var session = new Session(d => File.Copy(Path.Combine(data, "PlayerPrefs.json"), Path.Combine(d, "PlayerPrefs.json")));
            session.Command("wait 20", "click " + table, "wait 10");
            AICardHelper.IsHelpingHandNeeded = false;
            return session;
        }

        public static ShoeData Shoe => (ShoeData)typeof(CardShoe).GetField("_shoe", BindingFlags.NonPublic | BindingFlags.Instance)
            .GetValue(UnityEngine.Object.FindObjectOfType<CardShoe>());

        /// <summary>Swaps the named cards ("QH", "10S") to the front of the shoe, in deal order:
        /// each betting seat's two cards, the dealer's face-down card, its up card, then hits.</summary>
        public static void Arrange(params string[] cards)
        {
            var shoe = Shoe.Cards;
            for (int i = 0; i < cards.Length; i++)
            {
                var card = Card(cards[i]);
                int j = shoe.FindIndex(i, c => c.symbol == card.symbol && c.suit == card.suit);
                (shoe[i], shoe[j]) = (shoe[j], shoe[i]);
            }
        }

        public static CardData Card(string name) =>
            new CardData((Suits)"CDHS".IndexOf(name[^1]), Enum.Parse<Symbols>("Sym_" + name[..^1]));

        public static string Balance(string output) => Regex.Matches(output, "Balance \"([0-9,]+)\"").Last().Groups[1].Value;

        /// <summary>One top-level part of the table's screen (e.g. "SeatMiddle") with what it holds.</summary>
        public static string Section(string screen, string name) =>
            Regex.Matches(screen, "\n  " + name + "\n((?:    [^\n]*\n)*)").Last().Groups[1].Value;
    }

    public class TableTests
    {
        [Fact]
        public void BlackjackRoundAtTheSixDeckTable()
        {
            string data = Play.Returning(1000);
            string[] screens = Play.Run(data, "wait 20", "click SixDeck", "wait 10",
                "click Chip5K", "click Chip50", "screen",
                "click Chip50", "screen",
                "click Clear", "click AllIn", "wait 1", "screen",
                "click Clear", "click Chip50", "click Chip50", "click Deal", "wait 3", "screen",
                "click InsuranceNo", "wait 3", "click Stand", "wait 12", "screen",
                "click Clear", "wait 1", "screen").Split("> screen");

            // Only chips the balance covers can be clicked; Deal waits for the table's minimum.
            Assert.Contains("Chip5K is not interactable", screens[0]);
            Assert.Equal("950", Table.Balance(screens[1]));
            Assert.Contains("Chip500 <Chip500> [button]\n", screens[1]);
            Assert.Contains("Chip1K <Chip1K> [button, not interactable]", screens[1]);
            Assert.Contains("BetTotal \"50\"", Table.Section(screens[1], "SeatMiddle"));
            Assert.Contains("Label \"Need Min Bet\"", screens[1]);
            Assert.Contains("Label \"Deal\"", screens[2]);
            Assert.Equal("0", Table.Balance(screens[3]));
            Assert.Contains("BetTotal \"1K\"", Table.Section(screens[3], "SeatMiddle"));

            // Two cards up for the seat, the dealer's first face down and left out of its total.
            string dealer = Table.Section(screens[4], "DealerSeat"), seat = Table.Section(screens[4], "SeatMiddle");
            Assert.Single(Regex.Matches(dealer, "Card back"));
            string up = Regex.Match(dealer, "Front <(Jack|Queen|King) of").Success ? "10"
                : Regex.Match(dealer, "Symbol <(?:Red|Black) (\\w+)>").Groups[1].Value.Replace("A", "1/11");
            Assert.Contains("Total \"" + up + "\"", dealer);
            Assert.Equal(2, Regex.Matches(seat, "Front <").Count);
            Assert.DoesNotContain("SideBet", screens[4]);

            // The result pays onto the seat (win 1:1, blackjack 3:2, push keeps the stake), where it
            // rides as the next bet until Clear returns it to the balance; a loss offers Rebet.
            string output = string.Join("> screen", screens);
            string result = Regex.Match(output, @"Game_HandResults \(label=(\w+)").Groups[1].Value;
            int onSeat = result == "Win" ? (output.Contains("METRIC_BLACKJACK=1") ? 250 : 200) : result == "Push" ? 100 : 0;
            Assert.Contains(onSeat > 0 ? "BetTotal \"" + onSeat + "\"" : "Amount \"100\"", Table.Section(screens[5], "SeatMiddle"));
            Assert.Equal((900 + onSeat).ToString("N0"), Table.Balance(screens[6]));

            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
            Assert.Equal(900 + onSeat, (int)prefs["Balance"]);
            Assert.Equal(result == "Win" ? 1 : 0, (int?)prefs["TotalWins"] ?? 0);
            Assert.Equal(result == "Loss" ? 1 : 0, (int?)prefs["TotalLoss"] ?? 0);
        }

        [Fact]
        public void LuckyLadiesSideBetPaysItsCombinationAndHighlightsIt()
        {
            using var session = Table.Sit("LuckyLadies", 100000, ("TotalWins", 4));
            string cleared = session.Command("click Chip5K", "click SeatMiddle/SideBet", "click Chip1K", "click Chip1K",
                "click SeatMiddle/SideBet/ClearSideBet", "screen");
            Assert.Equal("95,000", Table.Balance(cleared));

            Table.Arrange("QH", "QH", "9C", "10D");
            string dealt = session.Command("click SeatMiddle/SideBet", "click Chip1K", "click Deal", "wait 3", "screen");
            Assert.Contains("Text \"Queen of Hearts Pair\"", Table.Section(dealt, "SeatMiddle"));
            var panel = UnityEngine.Object.FindObjectOfType<BlackjackLuckyLadiesUI>().BJLuckyLadyContents;
            Assert.True(panel.Single(c => c.id == BlackjackRatiosPayout.QUEENPAIR).SpriteBgGold.color.a > 0.5f);
            Assert.Equal(0f, panel.Single(c => c.id == BlackjackRatiosPayout.PAIRMATCHEDNOSUIT_20).SpriteBgGold.color.a);

            // 1K times the pair's 200: the side bet is taken, the payout goes to the balance.
            Assert.Equal("294,000", Table.Balance(session.Command("wait 2", "screen")));

            // The payout table zooms in and back out, keeping its depth.
            var zoomed = UnityEngine.Object.FindObjectOfType<BlackjackLuckyLadiesUI>().transform;
            session.Command("click PayoutZoom", "wait 1");
            Assert.Equal(new UnityEngine.Vector3(1.5f, 1.5f, 1f), zoomed.localScale);
            session.Command("click PayoutZoom", "wait 1");
            Assert.Equal(UnityEngine.Vector3.one, zoomed.localScale);
        }

        [Fact]
        public void TutorialDealsItsTwoHandsThenStreaksSetTheLuck()
        {
            string data = Play.Returning(50000, ("TutorialPassed", 0));
            string output = Play.Run(data, "wait 20", "click SixDeck", "wait 10", "click Chip50", "click Chip50",
                "click Deal", "wait 14", "click Deal", "wait 8", "click Stand", "wait 12", "click Continue", "click Deal", "wait 8", "screen");

            // The AI config's tutorial hands (seat, seat, dealer down, dealer up), each logged as
            // read and as put on the shoe: a blackjack, then 19 against 17.
            var cards = Regex.Matches(output, @"^\[Log\] Sym_(\w+) of \w+$", RegexOptions.Multiline).Select(m => m.Groups[1].Value);
            Assert.Equal("A K 9 7 A K 9 7 10 9 10 7 10 9 10 7", string.Join(" ", cards.Take(16)));
            Assert.Equal(1, (int)JObject.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")))["TutorialPassed"]);
            // Two wins make the middle seat Warm at the next deal (each seat's luck is logged in
            // turn); the readout is not drawn.
            Assert.Contains("[Log] Cold\n[Log] 0\n[Log] IsLucky::False\n[Log] Warm\n[Log] 30\n[Log] IsLucky::True\n", output);
            Assert.DoesNotContain("AIInfo", Play.LastScreen(output));
        }
    }
}
