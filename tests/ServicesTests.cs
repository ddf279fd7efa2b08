// Services and menus (issues 6 and 9): interval ads, settings and music, profile and social login, more
// games, back to lobby, debug cheats, tournaments, pause and debug upload; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DoozyUI;
using QuadeRex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ServicesTests
    {
        /// <summary>
        /// User name written to facebook_user.txt, which the login takes as the signed-in user.
        /// </summary>
        const string Jane = "Jane Doe";

        /// <summary>
        /// Writes PlayerPrefs.json into the session's data folder before the game starts, so the
        /// session begins with these prefs.
        /// </summary>
        static void Prefs(string data, string json) => File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), json);

        // Firebase's answers come at a later frame: step the game until the answer has come.
        static void Until(Session s, Func<bool> done)
        {
            // Up to 100 steps of 0.1 s, about ten seconds of game time. On failure, the message
            // carries the last 40 log lines.
            for (int frames = 0; frames < 100 && !done(); frames++) s.Command("wait 0.1");
            Assert.True(done(), string.Join("\n", s.Logs.Skip(s.Logs.Count - 40)));
        }

        // Jane's online profile field, as the database file holds it.
        static long Online(string field) => (long)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, "database.json")))
            [SocialProfileManager.USERS_KEY]["fb_janedoe"][field];

        [Fact]
        public void IntervalAdShowsTheSponsorWarningTypedOutThenOneAdBreak()
        {
            using var s = new Session(d => Prefs(d, "{\"AcceptedTerms\":1,\"FirstTimeUser\":0,\"TutorialPassed\":1,\"Balance\":100}"));
            // Plays one hand and stands, then polls every 0.05 s until the ad is shown. Each poll
            // records how many characters of the warning are visible while its element is shown.
            s.Command("wait 300", "click SixDeck", "wait 5", "click Chip50", "click Chip50", "click Deal", "wait 6", "click Stand");
            var warning = UnityEngine.Object.FindObjectOfType<AdWarningUI>();
            var element = warning.GetComponent<UIElement>();
            var typed = new List<int>();
            for (int i = 0; i < 300 && !s.Logs.Any(l => l.Contains("AdColony: showing")); i++)
            {
                s.Command("wait 0.05");
                if (element.isVisible) typed.Add(warning.WarningTextComp.maxVisibleCharacters);
            }
            Assert.Equal("This break is brought to you by our sponsor.", warning.WarningTextComp.text);
            // The typing check needs more than ten samples, a first sample under 5, a maximum
            // equal to the full character count, and no sample smaller than the one before.
            Assert.True(typed.Count > 10 && typed[0] < 5, string.Join(",", typed));
            Assert.Equal(warning.WarningTextComp.textInfo.characterCount, typed.Max());
            Assert.Equal(typed.OrderBy(n => n), typed);
            // Three seconds after the ad starts, the warning is hidden, and exactly one ad has
            // been shown.
            s.Command("wait 3");
            Assert.False(element.isVisible);
            Assert.Single(s.Logs, l => l == "Log: AdColony: showing interstitial ad of zone vzadbreak01");
            // An ad ready per zone, the shown one replaced by a fresh one.
            Assert.Equal((2, 1), (s.Logs.Count(l => l == "Log: OnInterstitialReady::vzadbreak01"), s.Logs.Count(l => l == "Log: OnInterstitialReady::vzbustout01")));
            // The next break shows that fresh ad.
            EngineLoop.Call(() => AdManager.ShowAdBreak());
            s.Command("wait 3");
            Assert.Equal(2, s.Logs.Count(l => l == "Log: AdColony: showing interstitial ad of zone vzadbreak01"));
        }

        [Fact]
        public void SettingsTogglesStopAndPlayMusicAndHoldOnTheNextStart()
        {
            string data = Play.Returning(50000);
            // The first run toggles all three settings. The text between the first and the last ">
            // screen" is the state before the clicks: music and sound on, notifications off, and
            // lobby music playing.
            string first = Play.Run(data, "wait 5", "click MenuButton", "wait 1", "click Settings", "wait 1", "screen",
                "click Music", "click Sound", "click Notifications", "wait 1", "screen");
            string before = first.Substring(first.IndexOf("> screen"), first.LastIndexOf("> screen") - first.IndexOf("> screen"));
            Assert.Contains("Music <Music> [toggle on]", before);
            Assert.Contains("Sound <Sound> [toggle on]", before);
            Assert.Contains("Notifications <Notifications> [toggle off]", before);
            Assert.Contains("audio: Lobby music playing", before);
            // After the toggles, the last screen has no audio line, so music has stopped.
            Assert.DoesNotContain("audio:", Play.LastScreen(first));

            // The second run reuses the same data folder, so the toggled values have to be read
            // back from it.
            string second = Play.Run(data, "wait 5", "click MenuButton", "wait 1", "click Settings", "wait 1", "screen",
                "click SixDeck", "wait 5", "screen", "click Music", "wait 1", "screen");
            // The lobby slice runs from the first screen to the click on SixDeck. The table slice
            // runs from that click to the last screen. Neither may play audio until Music is
            // switched on again at the table.
            string lobby = second.Substring(second.IndexOf("> screen"), second.IndexOf("> click SixDeck") - second.IndexOf("> screen"));
            Assert.Contains("Music <Music> [toggle off]", lobby);
            Assert.Contains("Sound <Sound> [toggle off]", lobby);
            Assert.Contains("Notifications <Notifications> [toggle on]", lobby);
            Assert.DoesNotContain("audio:", lobby);
            string table = second.Substring(second.IndexOf("> click SixDeck"), second.LastIndexOf("> screen") - second.IndexOf("> click SixDeck"));
            Assert.Contains("scene: Gameplay", table);
            Assert.DoesNotContain("audio:", table);
            Assert.Contains("audio: Table music playing on MusicPlayer", Play.LastScreen(second));
            // Turning music back on is reported to analytics with content type MusicOn.
            Assert.Contains("Analytics: select_content (content_type=MusicOn, item_id=Settings)", second);
        }

        [Fact]
        public void LoginShowsTheUserCreatesTheProfileWritesStatsAndLogsOut()
        {
            using var s = new Session(d =>
            {
                Prefs(d, "{\"AcceptedTerms\":1,\"FirstTimeUser\":0,\"TutorialPassed\":1,\"Balance\":50000,\"TotalWins\":3,\"TotalLoss\":2,\"TotalBJ\":1,\"TotalWinnings\":1500}");
                File.WriteAllText(Path.Combine(d, "facebook_user.txt"), Jane);
            });
            // Before going online, the profile shows a guest and the prefs stats: 3 wins, 2
            // losses, 1 blackjack and 1500 winnings, shown as "$1,500".
            string guest = s.Command("wait 5", "click ProfileWidget", "wait 1", "click ProfileLogin", "wait 1", "screen");
            Assert.Contains("UserName \"Guest\"", guest);
            Assert.Contains("ProfileLogin <ProfileLogin> [button]", guest);
            foreach (string stat in new[] { "\"3\"", "\"2\"", "\"1\"", "\"$1,500\"" }) Assert.Contains("Value " + stat, guest);
            // Offline (the connectivity check failed) a login does nothing.
            Assert.DoesNotContain("QueryBlocker", guest);
            Assert.DoesNotContain(s.Logs, l => l.Contains("sign_up"));
            Assert.False(File.Exists(Path.Combine(s.Data, "database.json")));

            // The static flag turns online features on for the rest of this session, so the same
            // button now shows the spinner and logs in.
            GameConstants.OnlineFeaturesOn = true;
            Assert.Contains("QueryBlocker <Please wait spinner>", s.Command("click ProfileLogin", "screen"));
            Until(s, () => s.Logs.Contains("Log: You logged in successfully via Facebook!"));
            string signedIn = s.Command("wait 1", "screen");
            Assert.DoesNotContain("QueryBlocker", signedIn);
            Assert.Contains("ProfileName \"Jane Doe\"", signedIn);
            Assert.Contains("UserName \"Jane Doe\"", signedIn);
            Assert.Contains("Logout <Logout> [button]", signedIn);
            // Both the profile and the user picture must get a texture named after the signed-in
            // user.
            var pictures = UnityEngine.Object.FindObjectsOfType<RawImage>().Where(r => r.name == "ProfilePicture" || r.name == "UserPicture").ToList();
            Assert.Equal(2, pictures.Count);
            Assert.All(pictures, r => Assert.Equal(Jane, r.texture?.name));
            Assert.Contains("Log: Analytics: sign_up (sign_up_method=FB_HUD)", s.Logs);
            // The login writes the local stats into the profile under the database's users key.
            Assert.Equal((3L, 1500L, 50000L, 1L), (Online("TotalWins"), Online("TotalWinnings"), Online("PlayerBalance"), Online("TutorialPassed")));

            // Raising TotalWins is written straight through to the database file, so 3 becomes 4
            // without any wait.
            EngineLoop.Call(() => PlayerManager.Instance.TotalWins++);
            Assert.Equal(4L, Online("TotalWins"));

            // Logging out returns the panel to a guest with a Login button.
            string loggedOut = s.Command("click Logout", "wait 1", "screen");
            Assert.Contains("UserName \"Guest\"", loggedOut);
            Assert.Contains("Login <Login> [button]", loggedOut);

            // With no user named the login is cancelled: the blocker comes and goes, nothing changes.
            File.Delete(Path.Combine(s.Data, "facebook_user.txt"));
            // The blocker still appears for a login with no user named; the next screen shows it
            // gone and nothing changed.
            Assert.Contains("QueryBlocker", s.Command("click ProfileLogin", "screen"));
            string cancelled = s.Command("wait 1", "screen");
            Assert.DoesNotContain("QueryBlocker", cancelled);
            Assert.Contains("UserName \"Guest\"", cancelled);
            Assert.Contains("Log: Facebook login failed! (cancelled)", s.Logs);
            Assert.False(PlayerManager.Instance.IsLoggedIn);
        }

        [Fact]
        public void MoreGamesListsTheBundledGamesAndOpensOne()
        {
            // Opens More Games in the lobby, opens the second game, then opens More Games again at
            // a table.
            string output = Play.Run(Play.Returning(50000), "wait 5", "click MenuButton", "wait 1", "click MoreGames", "wait 2", "screen",
                "click ButtonGame1", "wait 1", "screen", "click SixDeck", "wait 5", "click MenuButton", "wait 1", "click MoreGames", "wait 2", "screen");
            // Everything from the first screen on is searched for the three bundled entries. The
            // third has a plain icon frame and a loading label still showing.
            string list = output.Substring(output.IndexOf("> screen"));
            Assert.Contains("ButtonGame0 <solitaire> [button]\n          Description \"Classic patience with a full deck\"", list);
            Assert.Contains("ButtonGame1 <videopoker> [button]\n          Description \"Jacks or better and more\"", list);
            Assert.Contains("ButtonGame2 <Game icon frame> [button]\n          Description \"Daub your cards with friends\"", list);
            Assert.Contains("LoadingLabel \"Bingo\"", list);
            Assert.Contains("[Log] More Games btn_press: https://www.gamestudio.example/games/videopoker", output);
            Assert.Contains("[Log] OpenURL: https://www.gamestudio.example/games/videopoker", output);
            Assert.Contains("Analytics: select_content (content_type=VideoPoker, item_id=MoreGames)", output);
            // Between opening the game and going to the table, neither the panel nor its veil may
            // be on screen, so opening a game closes the menu.
            string closed = output.Substring(output.IndexOf("> click ButtonGame1"), output.IndexOf("> click SixDeck") - output.IndexOf("> click ButtonGame1"));
            Assert.DoesNotContain("MoreGamesUI", closed);
            Assert.DoesNotContain("BlackVeil", closed);
            string table = Play.LastScreen(output);
            Assert.Contains("scene: Gameplay", table);
            Assert.Contains("ButtonGame2 <Game icon frame> [button]", table);
        }

        [Fact]
        public void BackToLobbyAsksThenReturnsTheBetsAndLoadsTheLobby()
        {
            // Checks the lobby menu first. It then bets two 500 chips at a table, cancels Back to
            // Lobby once, and confirms it the second time.
            string output = Play.Run(Play.Returning(50000), "wait 5", "click MenuButton", "wait 1", "screen", "click CloseMenu",
                "click SixDeck", "wait 5", "click Chip500", "click Chip500", "wait 1",
                "click MenuButton", "wait 1", "click BackToLobby", "wait 1", "screen", "click ConfirmUI/Close", "wait 1", "screen",
                "click MenuButton", "wait 1", "click BackToLobby", "wait 1", "click Yes", "screen", "wait 3", "screen");
            // Back to Lobby leaves a table, so only a table's menu offers it.
            string[] screens = output.Split("> screen");
            // screens[0] is the text before the first screen. The menu slice ends where CloseMenu
            // is clicked.
            string menu = screens[1].Substring(0, screens[1].IndexOf("> click CloseMenu"));
            Assert.Contains("CloseMenu <CloseMenu> [button]", menu);
            Assert.DoesNotContain("BackToLobby", menu);
            Assert.Contains("Question \"Back to the lobby?\"", screens[2]);
            // The 1000 on the table has left the balance: 50,000-1,000 = 49,000. After the close,
            // the bet of 1K is still there.
            Assert.Contains("Balance \"49,000\"", screens[2]);
            Assert.Contains("scene: Gameplay", screens[3]);
            Assert.DoesNotContain("ConfirmUI", screens[3]);
            Assert.Contains("BetTotal \"1K\"", screens[3]);
            Assert.Contains("LoadingScreenUI <Loading screen>", screens[4]);
            // After Yes, a loading screen comes first, then the lobby with 49,000+1,000 = 50,000,
            // so the bet was paid back.
            Assert.Contains("scene: MainMenu", screens[5]);
            Assert.DoesNotContain("LoadingScreenUI", screens[5]);
            Assert.Contains("Balance \"50,000\"", screens[5]);
        }

        [Fact]
        public void DebugCheatsAddAndSetChipsAndLoadTheBigSpin()
        {
            // BackQuote opens the debug menu. Adding 1234 gives 50,000+1,234 = 51,234, and setting
            // 777 replaces the balance.
            string output = Play.Run(Play.Returning(50000), "wait 5", "key BackQuote", "type Amount 1234", "click AddChips", "wait 2", "screen",
                "type Amount 777", "click SetChips", "wait 2", "screen", "type Amount", "click AddChips", "wait 2", "key BackQuote", "screen",
                "key BackQuote", "click LoadScene", "screen", "wait 5", "screen");
            string[] screens = output.Split("> screen");
            Assert.Contains("Balance \"51,234\"", screens[1]);
            Assert.Contains("Balance \"777\"", screens[2]);
            // An empty amount raises a FormatException that is logged. The balance stays at 777,
            // and the next BackQuote hides the menu.
            Assert.Contains("[Exception] FormatException", screens[2]);
            Assert.Contains("Balance \"777\"", screens[3]);
            Assert.DoesNotContain("DebugMenu", screens[3]);
            Assert.Contains("LoadingScreenUI <Loading screen>", screens[4]);
            // LoadScene goes through the loading screen to the BigSpin scene.
            Assert.Contains("scene: BigSpin", screens[5]);
        }

        [Fact]
        public void BalanceRollsUpAGainOfLessThanAChipAFrame()
        {
            using var s = new Session(d => Prefs(d, "{\"AcceptedTerms\":1,\"FirstTimeUser\":0,\"TutorialPassed\":1,\"Balance\":100}"));
            s.Command("wait 5");
            // A gain of 10 on 100 must reach "110" on screen within two seconds.
            EngineLoop.Call(() => BalanceManager.ModifyBalance(10));
            Assert.Contains("Balance \"110\"", s.Command("wait 2", "screen"));
        }

        [Fact]
        public void PanelsLetGoOfTheStaticEventsWhenDestroyed()
        {
            using var s = new Session(d => Prefs(d, "{\"AcceptedTerms\":1,\"FirstTimeUser\":0,\"TutorialPassed\":1,\"Balance\":100}"));
            s.Command("wait 5");
            // Clones the profile panel, the picture widget and the bust-out panel. Each clone
            // subscribes to static events when it starts.
            var panels = new MonoBehaviour[] { UnityEngine.Object.FindObjectOfType<ProfileUI>(), UnityEngine.Object.FindObjectOfType<SocialProfilePictureWidget>(), UnityEngine.Object.FindObjectOfType<BustOutUI>() };
            var clones = new List<Component>();
            EngineLoop.Call(() => clones.AddRange(panels.Select(p => UnityEngine.Object.Instantiate(p.gameObject).GetComponent(p.GetType()))));
            // Counts only handlers whose target is a clone, across four static events; an event
            // with no handlers counts as 0.
            Func<int> held = () => new Delegate[] { SocialProfileManager.LoginCallbackEvent, SocialProfileManager.DatabaseSyncCallbackEvent,
                SocialProfileManager.loginCancelCallbackEvent, BustOutUI.ShowBustOutUIEvent }.Sum(e => e?.GetInvocationList().Count(h => clones.Contains(h.Target as Component)) ?? 0);
            s.Command("wait 0.1");
            // Six subscriptions after one frame, and none once the clones are destroyed, so
            // destroying a panel removes its handlers.
            Assert.Equal(6, held());
            EngineLoop.Call(() => clones.ForEach(c => UnityEngine.Object.Destroy(c.gameObject)));
            s.Command("wait 0.1");
            Assert.Equal(0, held());
        }

        [Fact]
        public void TournamentsReadTheEndedAndTheActiveOneAndLogItsTimeLeft()
        {
            // The active tournament ends 50 hours from now, so the logged time left should be
            // close to 50.
            DateTime end = DateTime.UtcNow.AddHours(50);
            using var s = new Session(d => File.WriteAllText(Path.Combine(d, "database.json"), "{\"Tournaments\":{" +
                "\"a\":{\"id\":11,\"isEnded\":1,\"StartHandNum\":10,\"EndTime\":\"2024-01-01T00:00:00Z\",\"TournamentFee\":100,\"TopPrize\":5000}," +
                "\"b\":{\"id\":12,\"isEnded\":1,\"StartHandNum\":10,\"EndTime\":\"2024-02-01T00:00:00Z\",\"TournamentFee\":100,\"TopPrize\":5000}," +
                "\"c\":{\"id\":13,\"isEnded\":0,\"StartHandNum\":20,\"EndTime\":\"" + end.ToString("yyyy-MM-ddTHH:mm:ssZ") + "\",\"TournamentFee\":500,\"TopPrize\":100000}}}"));
            s.Command("wait 5");
            Until(s, () => s.Logs.Contains("Log:  <b> Time  </b> Get time left/entry fee/"));
            string logs = string.Join("\n", s.Logs);
            // Each ended tournament's id is logged followed by 1, while the active one's id is
            // never logged this way.
            Assert.Contains("Log: 11\nLog: 1\nLog: 12\nLog: 1\n", logs);
            Assert.DoesNotContain("Log: 13\n", logs);
            // From the server-date line on, the fifth line holds the hours left and the sixth the
            // time-left message.
            string[] lines = logs.Substring(logs.IndexOf("Log: Current Server Date:")).Split('\n');
            Assert.InRange(double.Parse(lines[4].Substring("Log: ".Length), CultureInfo.InvariantCulture), 49.9, 50.01);
            Assert.Contains("Get time left/entry fee/", lines[5]);

            // With no tournament stored, both checks run all the same.
            File.Delete(Path.Combine(s.Data, "database.json"));
            // Marks where new log lines begin, so lines from the first check cannot satisfy the
            // second.
            int from = s.Logs.Count;
            // Sending OnFirebaseInit to the controller's object runs the tournament checks again
            // against the now empty database.
            EngineLoop.Call(() => UnityEngine.Object.FindObjectOfType<TorsaRo.TournamentController>().gameObject.SendMessage("OnFirebaseInit"));
            Until(s, () => s.Logs.Skip(from).Contains("Log:  <b> Time  </b> Get time left/entry fee/"));
            Assert.Contains(s.Logs.Skip(from), l => l.Contains("Here goes check for the tournament"));
        }

        [Fact]
        public void PauseStopsTheRoundAndUnpauseResumesIt()
        {
            using var s = new Session(d => Prefs(d, "{\"AcceptedTerms\":1,\"FirstTimeUser\":0,\"TutorialPassed\":1,\"Balance\":50000}"));
            s.Command("wait 5", "click SixDeck", "wait 5", "click Chip500", "click Deal", "wait 0.2");
            PauseController pause = null;
            // Pauses just after the deal, while cards are still moving.
            EngineLoop.Call(() => (pause = UnityEngine.Object.FindObjectOfType<PauseController>()).OnPause());
            float time = Time.time;
            int states = s.Logs.Count(l => l.Contains("Entering State"));
            var card = UnityEngine.Object.FindObjectsOfType<TorsaRo.PlayingCard>().First().transform;
            Vector3 at = card.position;
            EngineLoop.Call(() => GameManager.Instance.PauseGame(false));
            s.Command("wait 10");
            // Over ten seconds of waiting, game time, the card's position and the number of state
            // entries stay as they were, and the player's turn never starts.
            Assert.Equal(time, Time.time);
            Assert.Equal(at, card.position);
            Assert.Equal(states, s.Logs.Count(l => l.Contains("Entering State")));
            Assert.DoesNotContain("Log: BJGameStateController: Entering State Player Turn", s.Logs);

            // Eight seconds after unpausing, the card has moved and the round reaches the player's
            // turn.
            EngineLoop.Call(pause.OnUnpause);
            s.Command("wait 8");
            Assert.NotEqual(at, card.position);
            Assert.Contains("Log: BJGameStateController: Entering State Player Turn", s.Logs);
        }

        [Fact]
        public void DebugTextUploadsUnderLogsInTheStorageFolder()
        {
            using var s = new Session();
            s.Command("wait 5");
            // The text includes a non-ASCII character on purpose.
            EngineLoop.Call(() => GameManager.Instance.UploadDebugText("round log\ncafé"));
            Until(s, () => s.Logs.Any(l => l.StartsWith("Log: download url = ")));
            // Exactly one file must exist anywhere under storage/logs.
            string file = Directory.GetFiles(Path.Combine(s.Data, "storage", "logs"), "*", SearchOption.AllDirectories).Single();
            // The test expects the é to read back as '?'.
            Assert.Equal("round log\ncaf?", File.ReadAllText(file));
            string path = s.Logs.Single(l => l.StartsWith("Log: download url = ")).Substring("Log: download url = ".Length);
            Assert.StartsWith("logs/debuglog_", path);
            // The logged path starts with logs/debuglog_, and resolved under storage it points at
            // that same file.
            Assert.Equal(Path.GetFullPath(Path.Combine(s.Data, "storage", path)), file);
        }

        [Fact]
        public void ProfileSyncPullsAnExistingProfileOnAFreshFolderAndKeepsIt()
        {
            // The folder has no prefs, only a stored profile: 5 wins, 6 losses, 4 blackjacks, 900
            // winnings and a balance of 7000.
            const string stored = "{\"Users\":{\"fb_janedoe\":{\"PlayerBalance\":7000,\"TotalBJ\":4,\"TotalWinnings\":900,\"TotalWins\":5,\"TotalLoss\":6,\"FirstTimeUser\":0,\"TutorialPassed\":1,\"AcceptedTerms\":1}}}";
            using var s = new Session(d =>
            {
                File.WriteAllText(Path.Combine(d, "facebook_user.txt"), Jane);
                File.WriteAllText(Path.Combine(d, "database.json"), stored);
            });
            s.Command("wait 5");
            GameConstants.OnlineFeaturesOn = true;
            s.Command("click ProfileWidget/Login");
            Until(s, () => s.Logs.Contains("Log: You logged in successfully via Facebook!"));
            // After login, the balance and stats come from the stored profile, and the profile
            // itself keeps its values.
            Assert.Contains("Balance \"7,000\"", s.Command("wait 2", "screen"));
            Assert.Equal((5, 6, 4, 900), (PlayerManager.Instance.TotalWins, PlayerManager.Instance.TotalLosses, PlayerManager.Instance.TotalBlackjacks, PlayerManager.Instance.TotalWinnings));
            Assert.True(PlayerManager.Instance.IsAcceptedTerms);
            Assert.Equal((5L, 7000L), (Online("TotalWins"), Online("PlayerBalance")));

            // The online balance then follows every change: set, lost and won.
            EngineLoop.Call(() => PlayerManager.Instance.PlayerBalance -= 500);
            // Every change is written online: 7000-500 = 6500, 6500-1000 = 5500, and 5500+2000 =
            // 7500.
            Assert.Equal(6500L, Online("PlayerBalance"));
            EngineLoop.Call(() => BalanceManager.ModifyBalance(-1000));
            Assert.Equal(5500L, Online("PlayerBalance"));
            EngineLoop.Call(() => BalanceManager.ModifyBalance(2000));
            Assert.Equal(7500L, Online("PlayerBalance"));
        }

        [Fact]
        public void MoreGamesTakesTheRemoteListWhenOnline()
        {
            using var s = new Session(d => Prefs(d, "{\"AcceptedTerms\":1,\"FirstTimeUser\":0,\"TutorialPassed\":1,\"Balance\":50000}"));
            s.Command("wait 5");
            Directory.CreateDirectory(Path.Combine(s.Data, "storage"));
            // Puts a version 3 list with a single game into the storage folder before Init runs
            // with online features on.
            File.WriteAllText(Path.Combine(s.Data, "storage", "MoreGamesGP.json"), "{\"version\":3,\"MoreGamesList\":[" +
                "{\"iconUrl\":\"https://images.gamestudio.example/studio/gameicons/solitaire.png\",\"gameName\":\"Remote\",\"gameDescription\":\"From storage\",\"gameUrl\":\"https://x/remote\"}]}");
            EngineLoop.Call(() => { GameConstants.OnlineFeaturesOn = true; ConfigManager.Instance.Init(); });
            s.Command("click SixDeck");
            Until(s, () => s.Logs.Contains("Log: Populating MoreGamesUI ScrollList: version=3, numObjects=1"));
            string screen = s.Command("wait 5", "click MenuButton", "wait 1", "click MoreGames", "wait 2", "screen");
            Assert.Contains("ButtonGame0 <solitaire> [button]\n          Description \"From storage\"", screen);
            // The screen shows only the remote game, with its description from storage, and none
            // of the bundled ones.
            Assert.DoesNotContain("ButtonGame1", screen);
        }

        // ---- the rules the jobs rest on ----

        [Fact]
        public void SavedSettingsComeBackAndSoundSetsTheUiVolume()
        {
            // Sits at a six-deck table with music on, sound off and notifications on. Arrange
            // fixes the order of the next cards dealt.
            using var s = Table.Sit("SixDeck", 50000, ("Music", 1), ("Sound", 0), ("Notifs", 1));
            // A push with no insurance: the dealer's face-down card flips only on Stand.
            Table.Arrange("10C", "7H", "9S", "8D");
            string screen = s.Command("click Chip500", "click Deal", "wait 4", "click MenuButton", "wait 1", "click Settings", "wait 1", "screen");
            Assert.Contains("Music <Music> [toggle on]", screen);
            Assert.Contains("Sound <Sound> [toggle off]", screen);
            Assert.Contains("Notifications <Notifications> [toggle on]", screen);
            // Sound off sets the UI master volume to 0, and no sound line appears.
            Assert.Equal(0f, UIManager.Soundy.masterVolume);
            Assert.DoesNotContain("sound:", screen);
            s.Command("click Sound");
            // Turning sound on sets the volume to 1 and saves 1 in prefs. The card flip at Stand
            // is then heard once.
            Assert.Equal((1f, 1), (UIManager.Soundy.masterVolume, PlayerPrefs.GetInt("Sound")));
            Assert.Contains("sound: card flip played 1x", s.Command("click SettingsUI/Close", "wait 1", "click Stand", "wait 6", "screen"));
            s.Command("click MenuButton", "wait 1", "click Settings", "wait 1", "click Sound");
            // Turning sound off again sets the volume and the pref back to 0.
            Assert.Equal((0f, 0), (UIManager.Soundy.masterVolume, PlayerPrefs.GetInt("Sound")));
        }
    }

    public class ServiceRulesTests : EngineTest
    {
        [Fact]
        public void IntervalGateOpensOncePerPeriodAndNeverWhenNegative()
        {
            int breaks = 0;
            AdManager.ShowAdBreak = () => breaks++;
            IntervalAdController.AdInterval = 300;
            // With an interval of 300, nothing opens at 299 s. At 300.5 s the gate opens once, and
            // the very next call is refused.
            IntervalAdController.ResetAdTime();
            EngineLoop.Run(299);
            Assert.False(IntervalAdController.ShowIntervalAd());
            EngineLoop.Run(1.5f);
            Assert.True(IntervalAdController.ShowIntervalAd());
            Assert.False(IntervalAdController.ShowIntervalAd());
            Assert.Equal(1, breaks);
            // A negative interval keeps the gate shut even after 400 seconds, and no further break
            // is shown.
            IntervalAdController.AdInterval = -1;
            EngineLoop.Run(400);
            Assert.False(IntervalAdController.ShowIntervalAd());
            Assert.Equal(1, breaks);
            // Puts back the ad hook and the interval for later tests.
            AdManager.ShowAdBreak = null;
            IntervalAdController.AdInterval = 300;
        }

        [Fact]
        public void MoreGamesModelNeedsAVersionAndEachGamesIconNameAndUrl()
        {
            const string game = "{\"iconUrl\":\"https://x/i.png\",\"gameName\":\"Bingo\",\"gameDescription\":\"d\",\"gameUrl\":\"https://x/g\"}";
            // A version of 2 and the game's URL are read from the JSON.
            var model = new MoreGamesModel("{\"version\":2,\"MoreGamesList\":[" + game + "]}");
            Assert.Equal(2, model.Version);
            Assert.Equal("https://x/g", model.MoreGamesList[0].GameURL);
            // A version of 0 and an empty description are still accepted.
            new MoreGamesModel("{\"version\":0,\"MoreGamesList\":[" + game.Replace("\"d\"", "\"\"") + "]}");
            // A missing version throws exactly Exception, as does renaming the iconUrl, gameName
            // or gameUrl key.
            Assert.Throws<Exception>(() => new MoreGamesModel("{\"MoreGamesList\":[" + game + "]}"));
            foreach (string field in new[] { "iconUrl", "gameName", "gameUrl" })
                Assert.Throws<Exception>(() => new MoreGamesModel("{\"version\":1,\"MoreGamesList\":[" + game.Replace(field, "other") + "]}"));
            // An empty game list throws some exception.
            Assert.ThrowsAny<Exception>(() => new MoreGamesModel("{\"version\":1,\"MoreGamesList\":[]}"));
        }
    }
}

