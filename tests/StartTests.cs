// Start: Preload's start through the build list to the lobby, and configs from the storage folder.
using System.IO;
using QuadeRex;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void PreloadReachesTheLobbyWithTheBundledConfigs()
        {
            // Play.Run starts from freshly made data, waits 20 seconds in the game and then dumps
            // the screen, so the output holds the whole log followed by that screen.
            string output = Play.Run(Play.NewData(), "wait 20", "screen");
            Assert.DoesNotContain("[Exception]", output);
            int offline = output.IndexOf("OnlineFeaturesOn = False");
            int analytics = output.IndexOf("Enabling Firebase");
            int configs = output.IndexOf("Finish time loading configs");
            // IndexOf returns -1 for a missing line, so the offline >= 0 check and the strict
            // ordering make a missing line fail the test as surely as a wrong order; the full
            // output is the failure message.
            Assert.True(offline >= 0 && offline < analytics && analytics < configs, output);
            string screen = Play.LastScreen(output);
            Assert.Contains("scene: MainMenu", screen);
            Assert.Contains("SixDeck", screen);
            Assert.Contains("UnlockText \"Win 3 hands \"", screen);
        }

        [Fact]
        public void OnlineConfigComesFromTheStorageFolder()
        {
            using var session = new Session();
            session.Command("wait 20");
            Directory.CreateDirectory(Path.Combine(session.Data, "storage"));
            File.WriteAllText(Path.Combine(session.Data, "storage", "GameConstants.txt"), "{\"SponsorText\":\"from storage\"}");
            // The session already reached the lobby offline, so switching the flag on and running
            // Init again on the engine loop sends the config request down the online path, which
            // reads the storage folder.
            GameConstants.OnlineFeaturesOn = true;
            string fetched = null;
            bool fellBack = false;
            EngineLoop.Call(() =>
            {
                ConfigManager.Instance.Init();
                ConfigManager.Instance.GetConfig("GameConstants", ConfigManager.EXTENSION.TXT, text => fetched = text, () => fellBack = true);
            });
            // The callbacks fire inside the game loop, so one more second of play is needed before
            // the captured values can be checked.
            session.Command("wait 1");
            Assert.False(fellBack);
            Assert.Equal("{\"SponsorText\":\"from storage\"}", fetched);
        }
    }
}
