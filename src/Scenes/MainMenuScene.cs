// Scene 1, "MainMenu": the lobby with its five game mode buttons, the help gesture and the
// tournaments controller. The HUD and dialogs come from scene 0.
using System.Collections.Generic;
using DoozyUI;
using QuadeRex;
using TorsaRo;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Builds the lobby scene in code, wiring each game mode tile into the MainMenu component and
    /// adding the More Games panel.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            var root = Kit.Ui("MainMenu");
            Kit.Image("Background", root, "Lobby background");
            // MainMenu is added before the tiles because Mode parents every tile under
            // menu.transform, which is this root, and reads the minimum bet fields from this
            // component.
            var menu = root.gameObject.AddComponent<MainMenu>();

            // Each Mode call returns a MainMenuButton stored under the given member name; the
            // minimum bet is read from the component's value at build time, so with minBetSixDeck
            // at 1000 the tile shows "Min bet 1,000" (N0 grouping follows the current culture).
            menu.Set("buttonSixDeck", Mode(menu, "SixDeck", "Six Deck", GameplayController.six_deck_id, menu.minBetSixDeck))
                .Set("buttonSingleDeck", Mode(menu, "SingleDeck", "Single Deck", GameplayController.single_deck_id, menu.minBetSingleDeck))
                .Set("buttonHighRoller", Mode(menu, "HighRoller", "High Roller", GameplayController.highroller_deck_id, menu.minBetHighRoller))
                .Set("buttonBigSpin", Mode(menu, "BigSpin", "Big Spin", GameplayController.bigspin_id, menu.minBetBigSpin))
                .Set("buttonLuckyLadies", Mode(menu, "LuckyLadies", "Lucky Ladies", GameplayController.luckyladies_deck_id, menu.minBetLuckyLadies));
            // Six Deck has no unlock, so its padlock is off in the scene (MainMenu never sets it).
            root.Find("SixDeck/Lock").gameObject.SetActive(false);

            menu.WelcomeGesture = Kit.Image("HelpGesture", root, "Swipe help hand");

            Kit.Add<TournamentController>("TournamentController", root);
            MoreGames(root);
        }

        // The More Games list. It reads its config in Awake, so it is built in each scene loaded
        // after Preload has set up the config manager.
        public static void MoreGames(Transform parent)
        {
            // The category comes from PreloadScene.UI and the element name from nameof, so it
            // follows a rename of the MoreGamesUI class.
            var element = Kit.Element("MoreGamesUI", parent, PreloadScene.UI, nameof(MoreGamesUI));
            Kit.Label("Title", element.transform, "More Games");
            var scroll = Kit.Add<ScrollRect>("ScrollView", element.transform);
            scroll.verticalScrollbar = Kit.Image("Scrollbar", scroll.transform).gameObject.AddComponent<Scrollbar>();
            var content = Kit.Ui("Content", scroll.transform);

            // One game button is built here, with its loading overlay and label, and is handed to
            // MoreGamesUI as ButtonGameRef below.
            var button = Kit.Prefab("ButtonGame");
            button.AddComponent<Image>().sprite = Kit.Sprite("Game icon frame");
            button.AddComponent<Button>();
            button.AddComponent<UIButton>();
            button.AddComponent<ScaleListGrid>();
            Kit.Label("Description", button.transform);
            var loadingBg = Kit.Image("LoadingBackground", button.transform, "Icon loading background");
            var more = button.AddComponent<MoreGamesButton>();
            more.LoadingBackgroundImage = loadingBg.gameObject;
            // The loading label is a child of the loading background, so whatever hides that
            // background object also hides its label.
            more.LoadingBackgroundLabel = Kit.Label("LoadingLabel", loadingBg.transform, "Loading...");

            var ui = element.gameObject.AddComponent<MoreGamesUI>()
                .Set("ButtonGameRef", button).Set("ScrollListContentRef", content.gameObject).Set("scrollRect", scroll)
                .Set("ConfigGP", Kit.Text("MoreGamesGP"));
            ui.fallbackTextures = new List<Texture2D> { Kit.Texture("solitaire"), Kit.Texture("videopoker") };
            PreloadScene.CloseButton(element).OnClick.AddListener(ui.OnButtonClick_Close);
        }

        static MainMenu.MainMenuButton Mode(MainMenu menu, string name, string title, int id, int minBet)
        {
            // A null label means no "Label" child; the tile's caption is the separate "Title"
            // child added below, and its sprite is "<name> tile", such as "SixDeck tile".
            var button = Kit.UIButton(name, menu.transform, null, name + " tile");
            // The lambda captures this tile's id, so each tile loads its own mode.
            button.OnClick.AddListener(() => menu.LoadGameplay(id));
            var highlight = Kit.Image("Highlight", button.transform, name + " tile highlight");
            var source = Kit.Image("Source", button.transform, name + " tile");
            // The highlight image, not the tile's own image, becomes the Button's target graphic,
            // so the Button's visual transitions apply to the highlight.
            button.Button.targetGraphic = highlight;
            Kit.Label("Title", button.transform, title);
            return new MainMenu.MainMenuButton {
                _Button = button.gameObject,
                _ButtonHighlight = highlight.gameObject,
                _SourceImage = source.gameObject,
                _ButtonText = Kit.Label("Text", button.transform).gameObject,
                _UnlockText = Kit.Label("UnlockText", button.transform).gameObject,
                _LockIcon = Kit.Image("Lock", button.transform, "Padlock").gameObject,
                _LockColor = new Color(0.4f, 0.4f, 0.4f, 1f),
                MiscObjects = new[] { Kit.Label("MinBet", button.transform, "Min bet " + minBet.ToString("N0")).gameObject } };
        }
    }
}
