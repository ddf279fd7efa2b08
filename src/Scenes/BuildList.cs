// The build list of the game's scenes, indices = GameScenes values.
using UnityEngine.SceneManagement;

namespace Scenes
{
    public static class BuildList
    {
        public static void Register()
        {
            SceneManager.SetBuildList(
                ("Preload", PreloadScene.Build),
                ("MainMenu", MainMenuScene.Build),
                ("BigSpin", BigSpinScene.Build),
                ("Gameplay", GameplayScene.Build));
        }
    }
}
