// Scene 0, "Preload": the objects that live for the whole session. GameManager comes first, since
// its Awake spawns the player, analytics, ad and music managers that the rest reads in Awake; the
// pause controller, config manager, unlockables, DoozyUI's UIManager and SceneLoader and the
// bust-out manager sit under it. The HUD, veil, query blocker and dialogs sit under UserInterfaceController. Both roots
// are kept by the game's own DontDestroyOnLoad calls, so all under them persists; Preload is left
// behind. More Games reads its config in Awake, so each later scene builds its own
// (MainMenuScene.MoreGames).
using System.Collections.Generic;
using DoozyUI;
using QuadeRex;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    /// <summary>
    /// Build assembles the Preload scene in code: first the GameManager root with its manager
    /// prefabs and children, then a Preload object carrying the constants controller, then the
    /// UserInterfaceController root with the HUD, veil and dialogs. Kit helpers make the objects,
    /// prefabs and DoozyUI elements, and the chained Set calls pass a member name and the value to
    /// put in it. Builders hand objects to one another: BuildHud returns the HUD whose Login button
    /// the social login dialog looks up, and BuildProfile receives that login dialog. Most dialogs
    /// share the category in UI, and their dismissing buttons hide the dialog and "BlackVeil"
    /// together.
    /// </summary>
    public static class PreloadScene
    {
        /// <summary>
        /// The element category shared by the dialogs built here; each Hides call names its
        /// elements by this category together with their element names.
        /// </summary>
        public const string UI = "UserInterfaces";

        public static void Build()
        {
            BuildGameManager();

            var preload = Kit.Go("Preload");
            // The constants controller is told by name which JSON asset and which asset bundle
            // hold the constants: "GameConstants" in the bundle "preload".
            preload.AddComponent<GameConstantsController>().Set("jsonName", "GameConstants").Set("assetBundleContainerName", "preload");
            preload.AddComponent<Preload>();

            BuildUserInterface();
        }

        /// <summary>
        /// The four managers made with Kit.Prefab are not children of the root; GameManager only
        /// gets their transforms. The pause, config, unlockables, UIManager, SceneLoader and
        /// bust-out objects are children of the root.
        /// </summary>
        static void BuildGameManager()
        {
            var root = Kit.Go("GameManager");
            var manager = root.AddComponent<GameManager>();

            // The balance and social profile managers are children of the player prefab, and
            // PlayerManager gets both through its _balanceManager and _socialProfileManager
            // members.
            var player = Kit.Prefab("PlayerManager");
            var balance = Kit.Add<BalanceManager>("BalanceManager", player.transform);
            var social = Kit.Add<SocialProfileManager>("SocialProfileManager", player.transform);
            player.AddComponent<PlayerManager>().Set("_balanceManager", balance).Set("_socialProfileManager", social);

            var analytics = Kit.Prefab("AnalyticsController");
            analytics.AddComponent<AnalyticsController>();

            var ads = Kit.Prefab("AdManager");
            ads.AddComponent<AdManager>().Set("AppID", "app7f3c1d2e9a").Set("ZoneIDs", new[] { "vzadbreak01", "vzbustout01" });

            var music = Kit.Prefab("MusicPlayer");
            // Each entry pairs a GameScenes value with a clip loaded by Kit.Audio. Four scenes
            // have an entry, one clip each.
            music.AddComponent<MusicPlayerWeb>().Music = new[] {
                new MusicPlayerWeb.SceneMusic { Scene = GameScenes.Preload, Music = Kit.Audio("Preload theme") },
                new MusicPlayerWeb.SceneMusic { Scene = GameScenes.MainMenu, Music = Kit.Audio("Lobby music") },
                new MusicPlayerWeb.SceneMusic { Scene = GameScenes.BigSpin, Music = Kit.Audio("Big Spin music") },
                new MusicPlayerWeb.SceneMusic { Scene = GameScenes.Gameplay, Music = Kit.Audio("Table music") } };

            // Per the header, GameManager spawns these in its Awake, so what it holds here are the
            // prefab templates, not live instances.
            manager.playerManagerRef = player.transform;
            manager.analyticsManagerRef = analytics.transform;
            manager.adManagerRef = ads.transform;
            manager.musicPlayer = music.transform;

            // The page that embeds the game pauses and resumes it through this object.
            Kit.Add<PauseController>("PauseController", root.transform).thisGameController = manager;

            // ScriptableObject.CreateInstance makes a SocialSettings in memory and not from an
            // asset, so ConfigManager starts with that type's default field values.
            Kit.Add<ConfigManager>("ConfigManager", root.transform).SocialSettings = ScriptableObject.CreateInstance<SocialSettings>();

            var unlockables = Kit.Add<UnlockablesController>("UnlockablesController", root.transform);
            unlockables._unlockablesConfig = Kit.Text("UnlockablesConfig");
            var setups = new List<UnlockablesController.UnlockableDataSetup>();
            // Makes one UnlockableData child named after the unlock type, gives it the shared
            // win-requirement texts and the given unlocked and fanfare lines, and records it in
            // setups. Each call adds one child and one setup, so a type passed twice would give
            // two entries.
            void Unlock(UnlockablesController.UNLOCKTYPES type, string[] unlocked, string[] fanfare)
            {
                var data = Kit.Add<UnlockableData>(type.ToString(), unlockables.transform);
                data.winReqTexts = new[] { "Win", "#amount", "#hands" };
                data.unlockedTexts = unlocked;
                data.fanfareTexts = fanfare;
                setups.Add(new UnlockablesController.UnlockableDataSetup { UnlockableType = type, UnlockableData = data });
            }
            // Six unlocks in this order: right seat, left seat, single deck, Big Spin, high roller
            // and lucky ladies. The list keeps this order when it is handed over.
            Unlock(UnlockablesController.UNLOCKTYPES.rightseat, new[] { "Right seat" }, new[] { "Right Seat", "Unlocked!" });
            Unlock(UnlockablesController.UNLOCKTYPES.leftseat, new[] { "Left seat" }, new[] { "Left Seat", "Unlocked!" });
            Unlock(UnlockablesController.UNLOCKTYPES.deck_1deck, new[] { "Min bet", "#singleDeckMinBet" }, new[] { "Single Deck", "Unlocked!" });
            Unlock(UnlockablesController.UNLOCKTYPES.bigspin, new[] { "Cost", "#BigSpinCost" }, new[] { "Big Spin", "Unlocked!" });
            Unlock(UnlockablesController.UNLOCKTYPES.deck_highroller, new[] { "Min bet", "#highrollerMinBet" }, new[] { "High Roller", "Unlocked!" });
            Unlock(UnlockablesController.UNLOCKTYPES.deck_luckyladies, new[] { "Min bet", "#luckyladyMinBet" }, new[] { "Lucky Ladies", "Unlocked!" });
            // The list is handed over once, after all six Unlock calls have filled it.
            unlockables.Set("UnlockableDataSetups", setups);

            Kit.Add<UIManager>("UIManager", root.transform);
            Kit.Add<SceneLoader>("SceneLoader", root.transform);
            Kit.Add<BustOutManager>("BustOutManager", root.transform);
        }

        /// <summary>
        /// Order matters here: BuildHud must run before the login dialog is made, because that
        /// dialog finds the HUD's ProfileWidget/Login button by path. The login dialog must exist
        /// before BuildProfile, which binds its login button to it.
        /// </summary>
        static void BuildUserInterface()
        {
            var root = Kit.Ui("UserInterfaceController");
            var controller = root.gameObject.AddComponent<UserInterfaceController>();

            var hud = BuildHud(root);

            // Most dismissing buttons built here hide this element along with their dialog, so its
            // element name must stay "BlackVeil".
            var veil = Kit.Element("BlackVeil", root, UI, "BlackVeil");
            veil.gameObject.AddComponent<VeilManager>();
            veil.gameObject.AddComponent<Image>().sprite = Kit.Sprite("Black veil");
            // The query blocker is a plain image element showing the waiting spinner sprite.
            Kit.Element("QueryBlocker", root, UI, "QueryBlocker").gameObject.AddComponent<Image>().sprite = Kit.Sprite("Please wait spinner");

            var howTo = Kit.Element("HowToPlayUI", root, UI, "HowToPlayUI");
            Kit.Label("Title", howTo.transform, "How to Play");
            Kit.Label("Rules", howTo.transform, "Get closer to 21 than the dealer without going over. Blackjack pays 3 to 2. Dealer stands on 17.");
            // CloseButton hides whatever elementName this dialog carries, together with the veil.
            // Here that name is "HowToPlayUI".
            CloseButton(howTo);

            BuildSettings(root);

            // The welcome dialog is the controller's prefab, spawned in its Awake: its Start (the
            // terms, welcome or bust-out check) then comes after the player's balance is loaded.
            var welcome = Kit.Prefab("WelcomeUI").AddComponent<UIElement>();
            // A prefab is not built through Kit.Element, so its category, element name and hidden
            // start are set by hand.
            welcome.elementCategory = UI;
            welcome.elementName = nameof(WelcomeUI);
            welcome.startHidden = true;
            Kit.Label("Title", welcome.transform, "Welcome to Blackjack!");
            var welcomeUI = welcome.gameObject.AddComponent<WelcomeUI>();
            // The chip amount label starts with the GameConstants.COINSPRITE text. WelcomeUI gets
            // the label as TextChipAmtObj.
            welcomeUI.TextChipAmtObj = Kit.Label("ChipAmount", welcome.transform, GameConstants.COINSPRITE);
            // This click is bound as a persistent call because the button is on a prefab: a
            // listener added with AddListener is not serialized, so it would not reach the clone.
            // The dialogs built directly in the scene use AddListener instead.
            Kit.UIButton("Collect", welcome.transform, "Collect").Hides(UI, nameof(WelcomeUI), "BlackVeil").OnClick.AddPersistentListener(welcomeUI.AwardFreeChips);
            // The controller gets the prefab itself through WelcomeUIRef. The comment above says
            // when it is spawned.
            controller.Set("WelcomeUIRef", welcome.gameObject);

            var confirm = Kit.Element("ConfirmUI", root, UI, nameof(ConfirmUI));
            var confirmUI = confirm.gameObject.AddComponent<ConfirmUI>();
            Kit.Label("Question", confirm.transform, "Back to the lobby?");
            // Yes hides the dialog and the veil and then calls ConfirmQuit. Close runs the
            // dialog's own close handler in addition to the hide from CloseButton.
            Kit.UIButton("Yes", confirm.transform, "Yes").Hides(UI, nameof(ConfirmUI), "BlackVeil").OnClick.AddListener(confirmUI.ConfirmQuit);
            CloseButton(confirm).OnClick.AddListener(confirmUI.OnButtonClick_Close);

            var login = Kit.Element("SocialLoginUI", root, UI, nameof(SocialLoginUI));
            var loginUI = login.gameObject.AddComponent<SocialLoginUI>();
            // Found by path under the HUD, so renaming ProfileWidget or Login in BuildHud breaks
            // this line: Find returns null and the GetComponent call on it then throws.
            loginUI.loginButton = hud.transform.Find("ProfileWidget/Login").GetComponent<UIButton>();

            BuildProfile(root, loginUI);
            BuildTermsOfService(root);
            BuildBustOut(root);
            // The bust-out wheel is made by the Big Spin scene's wheel builder, placed under this
            // UI root.
            BigSpinScene.Wheel("BustOutWheel", root);

            var loading = Kit.Element("LoadingScreenUI", root, UI, nameof(LoadingScreenUI), false);
            loading.gameObject.AddComponent<Image>().sprite = Kit.Sprite("Loading screen");
            Kit.Label("Text", loading.transform, "Loading...");
            loading.gameObject.AddComponent<LoadingScreenUI>();

            // The debug menu is a child of DebugCheats, which gets the menu object and the amount
            // field. The three buttons call AddChips, SetChips and LoadSceneCheat.
            var cheats = Kit.Add<DebugCheats>("DebugCheats", root);
            var menu = Kit.Ui("DebugMenu", cheats.transform);
            cheats.thisDebugMenu = menu.gameObject;
            cheats.thisInputDebugField = Kit.Input("Amount", menu);
            Kit.Button("AddChips", menu, "Add Chips", false).onClick.AddListener(cheats.AddChips);
            Kit.Button("SetChips", menu, "Set Chips", false).onClick.AddListener(cheats.SetChips);
            Kit.Button("LoadScene", menu, "Big Spin Scene", false).onClick.AddListener(cheats.LoadSceneCheat);
        }

        // The HUD: balance, profile picture and the menu button with its drop menu.
        static HUD BuildHud(Transform parent)
        {
            var hud = Kit.Add<HUD>("HUD", parent);

            var balance = Kit.Add<BalanceWidget>("BalanceWidget", hud.transform);
            Kit.Image("ChipIcon", balance.transform, "Chip stack icon");
            var effect = Kit.Ui("ChipEffect", balance.transform);
            var particles = effect.gameObject.AddComponent<ParticleSystem>();
            effect.gameObject.AddComponent<UIEffect>().targetParticleSystem = particles;
            // The balance label starts at "0" and rolls up over a fixed time of one second.
            balance.Set("TextBalance", Kit.Label("Balance", balance.transform, "0"))
                .Set("UseFixedRollUpTime", true).Set("RollUpTime", 1f);
            // By default the chip effect travels from the HUD's ChipSource child to the balance
            // widget itself, over one second.
            balance.DefaultSourcePosition = Kit.Ui("ChipSource", hud.transform);
            balance.DefaultDestinationPosition = balance.transform;
            balance.ChipEffect = effect.GetComponent<UIEffect>();
            balance.AnimationTime = 1f;

            // The profile widget is a Button with the profile frame sprite and no label text;
            // SocialProfilePictureWidget is added to that button's object.
            var widget = Kit.Button("ProfileWidget", hud.transform, null, true, "Profile frame").gameObject.AddComponent<SocialProfilePictureWidget>();
            var picture = Kit.Ui("ProfilePicture", widget.transform).gameObject.AddComponent<RawImage>();
            widget.Set("ImageProfilePic", picture)
                .Set("SpriteDefaultPic", Kit.Image("DefaultPicture", widget.transform, "Guest avatar").gameObject)
                .Set("ButtonLogin", Kit.UIButton("Login", widget.transform, "Login").gameObject)
                .Set("TextProfileName", Kit.Label("ProfileName", widget.transform));
            // Both listeners run on a click, in the order they were added: the widget's
            // ShowProfileUI first, then the HUD's ShowProfile.
            var widgetButton = widget.GetComponent<UIButton>();
            widgetButton.OnClick.AddListener(widget.ShowProfileUI);
            widgetButton.OnClick.AddListener(hud.ShowProfile);

            var menuButton = Kit.UIButton("MenuButton", hud.transform, "Menu");
            var dropDown = menuButton.gameObject.AddComponent<ButtonDropDownMenu>();
            menuButton.OnClick.AddListener(dropDown.OnButtonClick);

            // The HUD gets the drop menu element, so the buttons below that call its methods can
            // act on it.
            var drop = Kit.Element("DropMenu", hud.transform, UI, "DropMenu");
            hud.Set("DropMenu", drop);
            Kit.UIButton("Settings", drop.transform, "Settings").OnClick.AddListener(hud.ShowSettings);
            Kit.UIButton("HowToPlay", drop.transform, "How to Play").OnClick.AddListener(hud.ShowHowToPlay);
            Kit.UIButton("MoreGames", drop.transform, "More Games").OnClick.AddListener(hud.ShowMoreGames);
            Kit.UIButton("Profile", drop.transform, "Profile").OnClick.AddListener(hud.ShowProfile);
            var backToLobby = Kit.UIButton("BackToLobby", drop.transform, "Back to Lobby");
            backToLobby.OnClick.AddListener(hud.ShowBackToLobby);
            // The HUD gets this button's GameObject as well as its click.
            hud.Set("BackToLobby", backToLobby.gameObject);
            Kit.UIButton("CloseMenu", drop.transform, "Close").OnClick.AddListener(hud.HideDropMenu);
            return hud;
        }

        /// <summary>
        /// Each settings toggle's underlying Toggle reports its new state to SettingsUI, which also
        /// holds the three UIToggles. The notifications toggle is built with an extra false
        /// argument, unlike the other two.
        /// </summary>
        static void BuildSettings(Transform parent)
        {
            var element = Kit.Element("SettingsUI", parent, UI, nameof(SettingsUI));
            Kit.Label("Title", element.transform, "Settings");
            var music = Kit.Toggle("Music", element.transform).GetComponent<UIToggle>();
            var sound = Kit.Toggle("Sound", element.transform).GetComponent<UIToggle>();
            var notifs = Kit.Toggle("Notifications", element.transform, false).GetComponent<UIToggle>();
            var settings = element.gameObject.AddComponent<SettingsUI>()
                .Set("ToggleMusic", music).Set("ToggleSound", sound).Set("ToggleNotifs", notifs);
            // onValueChanged passes the new state, and the listener picks the On or Off method
            // from it. It fires on every change, including one made from code through isOn.
            music.Toggle.onValueChanged.AddListener(on => { if (on) settings.ToggleMusicOn(); else settings.ToggleMusicOff(); });
            sound.Toggle.onValueChanged.AddListener(on => { if (on) settings.ToggleSoundOn(); else settings.ToggleSoundOff(); });
            notifs.Toggle.onValueChanged.AddListener(on => { if (on) settings.ToggleNotifsOn(); else settings.ToggleNotifsOff(); });
            CloseButton(element).OnClick.AddListener(settings.OnButtonClick_Close);
        }

        static void BuildProfile(Transform parent, SocialLoginUI login)
        {
            var element = Kit.Element("ProfileUI", parent, UI, nameof(ProfileUI));
            Kit.Label("Title", element.transform, "Profile");
            var buttonLogin = Kit.UIButton("ProfileLogin", element.transform, "Login with Facebook");
            // The default picture shows the guest avatar texture. The user picture made below
            // starts empty.
            var defaultPicture = Kit.Ui("DefaultPicture", element.transform).gameObject.AddComponent<RawImage>();
            defaultPicture.texture = Kit.Texture("Guest avatar");
            // The profile's login button calls the Login method of the SocialLoginUI made in
            // BuildUserInterface.
            buttonLogin.OnClick.AddListener(login.Login);
            // Each stat row's value label goes to its own text member: wins, losses, blackjacks
            // and winnings.
            var profile = element.gameObject.AddComponent<ProfileUI>()
                .Set("buttonLogin", buttonLogin)
                .Set("buttonLogout", Kit.UIButton("Logout", element.transform, "Logout"))
                .Set("textUsername", Kit.Label("UserName", element.transform))
                .Set("imageUser", Kit.Ui("UserPicture", element.transform).gameObject.AddComponent<RawImage>())
                .Set("defaultimageUser", defaultPicture)
                .Set("textWins", Stat(element, "Wins"))
                .Set("textLosses", Stat(element, "Losses"))
                .Set("textBlackjacks", Stat(element, "Blackjacks"))
                .Set("textWinnings", Stat(element, "Winnings"));
            CloseButton(element).OnClick.AddListener(profile.OnButtonClose_Click);
        }

        /// <summary>
        /// Stat(element, "Wins") adds a row named "Wins" with a "Caption" label reading "Wins" and
        /// a "Value" label reading "0". It returns the value label.
        /// </summary>
        static TextMeshProUGUI Stat(UIElement element, string name)
        {
            var row = Kit.Ui(name, element.transform);
            Kit.Label("Caption", row, name);
            return Kit.Label("Value", row, "0");
        }

        static void BuildTermsOfService(Transform parent)
        {
            var element = Kit.Element("TermsOfServiceUI", parent, UI, nameof(TermsOfServiceUI));
            Kit.Label("Text", element.transform, "By playing you agree to our Terms of Service and Privacy Policy.");
            var terms = Kit.UIButton("Terms", element.transform, "Terms of Service");
            var privacy = Kit.UIButton("PrivacyPolicy", element.transform, "Privacy Policy");
            // The two link buttons' labels go to TermsOfServiceUI, with a hover colour of RGB 1,
            // 0.85, 0.3 at full alpha and a default colour of white.
            var tos = element.gameObject.AddComponent<TermsOfServiceUI>()
                .Set("URL_Terms_Text", terms.ButtonLabel).Set("URL_PrivacyPolicy_Text", privacy.ButtonLabel)
                .Set("HoverColor", new Color(1f, 0.85f, 0.3f, 1f)).Set("DefaultColor", Color.white);
            terms.OnClick.AddListener(tos.OnClick_View_Terms);
            privacy.OnClick.AddListener(tos.OnClick_View_PrivacyPolicy);
            // Accept hides the terms dialog and the veil and then calls OnClick_AcceptTerms.
            Kit.UIButton("Accept", element.transform, "Accept").Hides(UI, nameof(TermsOfServiceUI), "BlackVeil").OnClick.AddListener(tos.OnClick_AcceptTerms);
        }

        static void BuildBustOut(Transform parent)
        {
            var element = Kit.Element("BustOutUI", parent, UI, nameof(BustOutUI));
            Kit.Label("Title", element.transform, GameConstants.BUSTOUT);
            var free = Kit.Ui("FreeChipsDialog", element.transform);
            var amount = Kit.Label("ChipAmount", free, GameConstants.COINSPRITE);
            var spin = Kit.Ui("SpinDialog", element.transform);
            Kit.Label("Text", spin, GameConstants.WINFREECHIPS);
            // BustOutUI gets both sub-dialog objects and the chip amount label that starts with
            // GameConstants.COINSPRITE.
            var ui = element.gameObject.AddComponent<BustOutUI>()
                .Set("BustOutDialogFreeChips", free.gameObject).Set("BustDialogSpinForChips", spin.gameObject).Set("TextChipAmt", amount);
            Kit.UIButton("CollectFreeChips", free, GameConstants.COLLECT).Hides(UI, nameof(BustOutUI), "BlackVeil").OnClick.AddListener(ui.AwardFreeChips);
            Kit.UIButton("SpinForChips", spin, GameConstants.FREECHIPS).Hides(UI, nameof(BustOutUI), "BlackVeil").OnClick.AddListener(ui.AwardFreeChips);
        }

        // A dialog's close button: hides the dialog and the veil, as set in its inspector.
        public static UIButton CloseButton(UIElement element)
        {
            // Returns the button so that callers can add the dialog's own close handler as a
            // further listener.
            return Kit.UIButton("Close", element.transform, "Close").Hides(UI, element.elementName, "BlackVeil");
        }
    }
}
