// Scene 3, "Gameplay": the blackjack table. BlackjackGameplay comes first, since the shoe and the
// seats read its variant in their Awake; the rest follows in the order the table's scripts look
// each other up (the AI card config before its helper, a seat's parts before the seat).
using System.Collections.Generic;
using DoozyUI;
using QuadeRex;
using TMPro;
using TorsaRo;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
    public static class GameplayScene
    {
        /// <summary>
        /// Indexed by seat number: 0 right, 1 middle, 2 left; seats and AI readouts sit at x = 400
        /// - 400 * i, so 400, 0 and -400.
        /// </summary>
        static readonly string[] SeatNames = { "SeatRight", "SeatMiddle", "SeatLeft" };
        /// <summary>
        /// Read by (int)BJ_VARIANT in Variant, the logo loop and the tray and shoe sprites, so its
        /// order must follow the variant ids 0 to 3.
        /// </summary>
        static readonly string[] VariantNames = { "Six Deck", "Single Deck", "High Roller", "Lucky Ladies" };
        /// <summary>
        /// The suit order shared by every per-suit sprite list of the card prefab.
        /// </summary>
        static readonly string[] SuitNames = { "Club", "Diamond", "Heart", "Spade" };
        /// <summary>
        /// Thirteen ranks, ace first, used for both the red and the black corner symbols.
        /// </summary>
        static readonly string[] SymbolNames = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        /// <summary>
        /// Ten chip labels, in the same order as the handlers in presses and the chip sprites of
        /// ChipPrefab.
        /// </summary>
        static readonly string[] ChipNames = { "50", "250", "500", "1K", "5K", "10K", "50K", "100K", "500K", "1M" };

        /// <summary>
        /// Builds the whole table under one UI root: the gameplay object, felt, AI readouts, shoe,
        /// seats and panels, then hands all of them to BlackjackGameplay, then the unlock, login
        /// and ad dialogs.
        /// </summary>
        public static void Build()
        {
            var root = Kit.Ui("Table Canvas");

            var gameplayGo = Kit.Go("BlackjackGameplay", root);
            var gameplay = gameplayGo.AddComponent<BlackjackGameplay>();
            // The payout ratios share the gameplay object and have entries for Lucky Ladies only,
            // e.g. a queen pair pays 200 and a queen pair with dealer blackjack pays 1000.
            var ratios = gameplayGo.AddComponent<BlackjackRatiosPayout>().Set("VariantRatioPayouts", new[] {
                new VariantRatioPayouts { Variant = BJ_VARIANT.DECK_LUCKYLADIES, Ratios = new[] {
                    new RatioPayout { PayoutName = BlackjackRatiosPayout.PAIRMATCHEDNOSUIT_20, ratio = 4 },
                    new RatioPayout { PayoutName = BlackjackRatiosPayout.PAIRMATCHEDSUIT_20, ratio = 10 },
                    new RatioPayout { PayoutName = BlackjackRatiosPayout.PAIRMATCHED_20, ratio = 25 },
                    new RatioPayout { PayoutName = BlackjackRatiosPayout.QUEENPAIR, ratio = 200 },
                    new RatioPayout { PayoutName = BlackjackRatiosPayout.QUEENPAIRWITHBJ, ratio = 1000 } } } });
            // The state controller gets the gameplay now, and gameplay gets the controller back in
            // the Set chain at the end.
            var stateController = Kit.Add<BJGameStateController>("BJGameStateController", root).Set("_gameData", gameplay);

            // The felt takes the ratio table so its Lucky Ladies panel can show the same payouts.
            BuildFelt(root, ratios);

            // AI cards: the helper finds the config in its Awake.
            Kit.Add<AICardConfig>("AICardConfig", root).Set("AICardConfigModelJson", Kit.Text("AICardConfig"));
            Kit.Add<AICardHelper>("AICardHelper", root);
            // One readout box per seat at y -100, each with streak, luck and two debug labels; the
            // list is set on the display after the loop, in seat order.
            var aiDisplay = Kit.Add<AICardDisplay>("AICardDisplay", root);
            var containers = new List<AICardDisplay.AIInfoDisplayContainer>();
            for (int i = 0; i < 3; i++)
            {
                // The display hides each seat's readout box in its Awake.
                var box = Kit.Ui("AIInfo " + SeatNames[i], aiDisplay.transform).At(400 - 400 * i, -100);
                containers.Add(new AICardDisplay.AIInfoDisplayContainer {
                    thisGameobject = box.gameObject,
                    TextStreak = Kit.Label("Streak", box),
                    TextLuck = Kit.Label("Luck", box),
                    TextDebugBoost = Kit.Label("Boost", box),
                    TextDebugChance = Kit.Label("Chance", box) });
            }
            aiDisplay.Set("infoDisplayContainers", containers);

            // Shoe, with the card prefab it pools.
            var shoe = Kit.Add<CardShoe>("CardShoe", root);
            // The shoe sits top right at (600, 350), mirrored by the discard pile at (-600, 350).
            shoe.transform.localPosition = new Vector3(600f, 350f, 0f);
            var shuffle = Kit.Ui("Shuffle", shoe.transform);
            Kit.Label("Text", shuffle, "Shuffling");
            var shuffleAnimator = shuffle.gameObject.AddComponent<Animator>();
            // The shuffle banner's animator has one 1.5-second clip named Shuffle.
            shuffleAnimator.runtimeAnimatorController = new RuntimeAnimatorController { name = "Shuffle", animationClips = new[] { Kit.Clip("Shuffle", 1.5f) } };
            // The banner starts inactive.
            shuffle.gameObject.SetActive(false);
            // The shoe pools copies of this card prefab and plays the deal and shuffle sounds
            // given below.
            shoe.PlayingCardRef = CardPrefab();
            shoe.PlayingCardDealSFX = Kit.Audio("card deal");
            shoe._ShuffleAnimator = shuffleAnimator;
            shoe._ShuffleSFX = Kit.Audio("card shuffle");
            var discard = Kit.Ui("DiscardPile", root).At(-600f, 350f);

            // Seats: the dealer, then 0 right, 1 middle, 2 left.
            var hand = HandPrefab();
            // The dealer's fanfare has only the blackjack and no-blackjack banners; the players'
            // fanfare in SeatPrefabs has six.
            var dealerFanfare = Kit.Prefab("DealerFanfare").AddComponent<PlayerHandFanfare>()
                .Set("FanfareBJRef", TableKit.Banner("DealerBlackjack", "Dealer has Blackjack"))
                .Set("FanfareNoBJRef", TableKit.Banner("NoBlackjack", "No Blackjack"));
            // One hand prefab serves the dealer and all three seats; the dealer sits above them at
            // y 300.
            var dealer = Kit.Add<DealerSeat>("DealerSeat", root).Set("PlayerHandRef", hand).Set("PlayerHandFanfareRef", dealerFanfare);
            dealer.transform.localPosition = new Vector3(0f, 300f, 0f);

            var seats = new GameSeat[3];
            // The seat parts are made once and shared by all three seats.
            var seatParts = SeatPrefabs();
            for (int i = 0; i < 3; i++)
                seats[i] = BuildSeat(root, i, hand, seatParts, gameplay);

            // Panels.
            var betPanel = Kit.Element("BetPanel", root, "Gameplay", "Bet");
            // The deal button starts with the label "Need Min Bet".
            var deal = DealButton("Deal", betPanel.transform, "Need Min Bet");
            var clear = Kit.UIButton("Clear", betPanel.transform, "Clear");
            clear.OnClick.AddListener(gameplay.OnInputEvent_ClearBet);
            // All In sits in its own sub-panel inside the bet panel.
            var allInPanel = Kit.Ui("AllInPanel", betPanel.transform);
            var allIn = DealButton("AllIn", allInPanel, "All In");
            allIn.GetComponent<UIButton>().OnClick.AddListener(gameplay.OnInputEvent_AllIn);

            var chipsPanel = Kit.Element("ChipsPanel", root, "Gameplay", "BetChips");
            var chips = chipsPanel.gameObject.AddComponent<BetChipController>();
            var chipButtons = new ButtonDeal[ChipNames.Length];
            // presses[i] goes to the button labelled ChipNames[i], so both lists must keep the
            // same order: index 3 is "1K" and PressBet1k.
            UnityEngine.Events.UnityAction[] presses = { chips.PressBet50, chips.PressBet250, chips.PressBet500, chips.PressBet1k, chips.PressBet5k,
                chips.PressBet10k, chips.PressBet50k, chips.PressBet100k, chips.PressBet500k, chips.PressBet1m };
            for (int i = 0; i < chipButtons.Length; i++)
            {
                chipButtons[i] = DealButton("Chip" + ChipNames[i], chipsPanel.transform, ChipNames[i]);
                chipButtons[i].GetComponent<UIButton>().OnClick.AddListener(presses[i]);
            }
            // The chip controller gets its buttons in ChipNames order.
            chips.Set("BetButtons", chipButtons);

            // Deal also hides the Bet and BetChips elements of the Gameplay category, then calls
            // the gameplay's deal handler.
            deal.GetComponent<UIButton>().Hides("Gameplay", "Bet", "BetChips").OnClick.AddListener(gameplay.OnInputEvent_Deal);

            var playPanel = Kit.Element("PlayPanel", root, "Gameplay", "Play");
            Kit.UIButton("Hit", playPanel.transform, "Hit").OnClick.AddListener(gameplay.OnInputEvent_Hit);
            Kit.UIButton("Stand", playPanel.transform, "Stand").OnClick.AddListener(gameplay.OnInputEvent_Stand);
            Kit.UIButton("Double", playPanel.transform, "Double").OnClick.AddListener(gameplay.OnInputEvent_Double);
            Kit.UIButton("Split", playPanel.transform, "Split").OnClick.AddListener(gameplay.OnInputEvent_Split);

            var insurancePanel = Kit.Element("InsurancePanel", root, "Gameplay", "Insurance");
            Kit.Label("Question", insurancePanel.transform, "Insurance?");
            // Yes and No call the same handler, with true or false.
            Kit.UIButton("InsuranceYes", insurancePanel.transform, "Yes").OnClick.AddListener(() => gameplay.OnInputEvent_Insurance(true));
            Kit.UIButton("InsuranceNo", insurancePanel.transform, "No").OnClick.AddListener(() => gameplay.OnInputEvent_Insurance(false));

            // Every part is handed to BlackjackGameplay last, once all of them exist.
            gameplay.Set("BJGameStateController", stateController)
                .Set("GameVariants", Variants())
                .Set("BetChipRef", ChipPrefab())
                .Set("cardShoe", shoe)
                .Set("cardDiscardPile", discard)
                .Set("dealerSeat", dealer)
                .Set("playerSeats", seats)
                .Set("UI_Bet", betPanel)
                .Set("UI_Bet_Deal", deal)
                .Set("UI_BetChips", chipsPanel)
                .Set("UI_Insurance", insurancePanel)
                .Set("UI_Play", playPanel)
                .Set("UI_AllIn", allIn);

            BuildUnlockUI(root);
            BuildUpsell(root);
            BuildNextUnlock(root);
            MainMenuScene.MoreGames(root);

            // The sponsor warning that leads into an interval ad.
            var adWarning = Kit.Element("AdWarningUI", root, PreloadScene.UI, nameof(AdWarningUI));
            // The warning's text component is the label made under the same element.
            adWarning.gameObject.AddComponent<AdWarningUI>().WarningTextComp = Kit.Label("WarningText", adWarning.transform);
        }

        /// <summary>
        /// Four variants in BJ_VARIANT order, each with its decks, min and max bet and felt colour:
        /// High Roller has 6 decks and bets from 1000 to 1000000.
        /// </summary>
        static BlackjackVariantsData[] Variants()
        {
            return new[] {
                Variant(BJ_VARIANT.DECK_6DECKS, 6, 100, 50000, new Color(0.05f, 0.4f, 0.15f)),
                Variant(BJ_VARIANT.DECK_1DECK, 1, 500, 100000, new Color(0.05f, 0.2f, 0.5f)),
                Variant(BJ_VARIANT.DECK_HIGHROLLER, 6, 1000, 1000000, new Color(0.45f, 0.05f, 0.05f)),
                Variant(BJ_VARIANT.DECK_LUCKYLADIES, 6, 5000, 1000000, new Color(0.35f, 0.05f, 0.4f)) };
        }

        /// <summary>
        /// The variant's name comes from VariantNames by enum index, every variant offers all
        /// ChipValues, and FeltGraphicColor is the felt times 1.2, e.g. the six-deck green's red,
        /// green and blue (0.05, 0.4, 0.15) become (0.06, 0.48, 0.18).
        /// </summary>
        static BlackjackVariantsData Variant(BJ_VARIANT variant, int decks, int minBet, int maxBet, Color felt)
        {
            return new BlackjackVariantsData {
                variant = variant,
                name = VariantNames[(int)variant],
                numDecks = decks,
                minBet = minBet,
                maxBet = maxBet,
                betAmtData = (ChipValues[])System.Enum.GetValues(typeof(ChipValues)),
                FeltColor = felt,
                SpotlightColor = new Color(1f, 0.95f, 0.7f, 0.6f),
                FeltGraphicColor = felt * 1.2f,
                FeltWordsColor = new Color(0.9f, 0.8f, 0.4f),
                FeltSymbolsColor = new Color(0.9f, 0.8f, 0.4f),
                FeltBetColor = Color.white,
                PlayerSeatColor = Color.white,
                SeatFontTextMaterial = new Material("Seat font " + VariantNames[(int)variant]),
                BetFontTextMaterial = new Material("Bet font " + VariantNames[(int)variant]) };
        }

        static void BuildFelt(RectTransform root, BlackjackRatiosPayout ratios)
        {
            var table = Kit.Add<BlackjackTable>("BlackjackTable", root);
            // The min bet sprites follow the variant order and name the min bets of Variants: 100,
            // 500, 1,000 and 5,000.
            table.Set("SpriteFelt", Kit.Image("Felt", table.transform))
                .Set("SpriteFeltMain", Kit.Image("FeltMain", table.transform))
                .Set("SpriteFeltRight", Kit.Image("FeltRight", table.transform))
                .Set("SpriteFeltWords", Kit.Image("FeltWords", table.transform, "Blackjack pays 3 to 2"))
                .Set("SpriteFeltSymbols", Kit.Image("FeltSymbols", table.transform, "Suit symbols"))
                .Set("SpriteFeltMinBet", Kit.Image("FeltMinBet", table.transform))
                .Set("SpriteMinBetRef", TableKit.Sprites(new[] { "Min bet 100", "Min bet 500", "Min bet 1,000", "Min bet 5,000" }))
                .Set("SpriteCardDiscard", Kit.Image("DiscardTray", table.transform))
                .Set("SpriteCardShoe", Kit.Image("ShoeTray", table.transform))
                .Set("SpriteDiscards", TableKit.Sprites(System.Array.ConvertAll(VariantNames, n => "Discard tray " + n)))
                .Set("SpriteCardShoes", TableKit.Sprites(System.Array.ConvertAll(VariantNames, n => "Card shoe " + n)));

            var logo = Kit.Image("TableLogo", root, "Logo frame");
            // One logo per variant under the logo frame, named in VariantNames order, for
            // ImageChangeByVariant to choose from.
            var logos = new GameObject[4];
            for (int i = 0; i < 4; i++)
                logos[i] = Kit.Image("Logo " + VariantNames[i], logo.transform).gameObject;
            logo.gameObject.AddComponent<ImageChangeByVariant>().Set("variantSprites", logos);

            // Lucky Ladies payouts: it hides itself at the other tables.
            var info = Kit.Image("LuckyLadiesInfo", root, "Lucky Ladies pays up to 1000 to 1");
            var panel = Kit.Element("LuckyLadiesPayouts", root, "Gameplay", "LuckyLadies", false);
            var title = Kit.Label("Title", panel.transform, "Lucky Ladies");
            var contents = new List<BlackjackLuckyLadiesUI.BJLuckyLadyContent>();
            // Rows go from the highest payout to the lowest, the reverse of the order in the ratio
            // table.
            string[] ids = { BlackjackRatiosPayout.QUEENPAIRWITHBJ, BlackjackRatiosPayout.QUEENPAIR, BlackjackRatiosPayout.PAIRMATCHED_20,
                BlackjackRatiosPayout.PAIRMATCHEDSUIT_20, BlackjackRatiosPayout.PAIRMATCHEDNOSUIT_20 };
            foreach (var id in ids)
            {
                var row = Kit.Ui(id, panel.transform);
                var gold = Kit.Image("Gold", row, "Gold highlight");
                // The gold highlight starts clear, so no row looks highlighted at first.
                gold.color = Color.clear;
                contents.Add(new BlackjackLuckyLadiesUI.BJLuckyLadyContent { id = id, BetMultiplierText = Kit.Label("Multiplier", row), SpriteBgGold = gold });
            }
            var luckyLadies = panel.gameObject.AddComponent<BlackjackLuckyLadiesUI>();
            luckyLadies.BJLuckyLadyContents = contents.ToArray();
            // The panel reads its multipliers from the same ratio table the gameplay object holds.
            luckyLadies.BJLuckyLadyPayoutInfo = ratios;
            luckyLadies.Labels = new[] { title.gameObject };
            luckyLadies.zoomedPos = new Vector2(0f, -100f);
            luckyLadies.zoomedScale = new Vector3(1.5f, 1.5f, 1f);
            luckyLadies.SpritePayoutInfo = info.gameObject;
            // The zoom toggle starts off; turning it on zooms the payout panel in, turning it off
            // zooms it out.
            var zoom = Kit.Toggle("PayoutZoom", panel.transform, false);
            zoom.onValueChanged.AddListener(on => { if (on) luckyLadies.OnToggle_ZoomView(); else luckyLadies.OnToggle_ZoomOutView(); });
        }

        // Card prefab: back, front and corner symbol, with sprites named after what they show.
        static GameObject CardPrefab()
        {
            var card = Kit.Prefab("Card");
            var group = card.AddComponent<CanvasGroup>();
            var back = Kit.Image("Back", card.transform, "Card back");
            var front = Kit.Image("Front", card.transform, "Card front");
            var symbol = Kit.Image("Symbol", card.transform, "Card symbol");
            var playing = card.AddComponent<PlayingCard>();
            // The back sprite is the one the Back image shows.
            playing.CardBackRef = back.sprite;
            // Each per-suit list follows SuitNames: club, diamond, heart, spade.
            playing.CardFrontsNumbersRef = TableKit.Sprites(System.Array.ConvertAll(SuitNames, s => s + " number card"));
            playing.CardFrontsJacksRef = TableKit.Sprites(System.Array.ConvertAll(SuitNames, s => "Jack of " + s));
            playing.CardFrontsQueensRef = TableKit.Sprites(System.Array.ConvertAll(SuitNames, s => "Queen of " + s));
            playing.CardFrontsKingsRef = TableKit.Sprites(System.Array.ConvertAll(SuitNames, s => "King of " + s));
            playing.SymbolsRedRef = TableKit.Sprites(System.Array.ConvertAll(SymbolNames, s => "Red " + s));
            playing.SymbolsBlackRef = TableKit.Sprites(System.Array.ConvertAll(SymbolNames, s => "Black " + s));
            playing.ThisCanvasGroup = group;
            playing.PlayingCardFlipSFX = Kit.Audio("card flip");
            // The three images are also given to the card as transforms, by field name.
            playing.Set("cardBack", back.transform).Set("cardFront", front.transform).Set("cardSymbol", symbol.transform);
            return card;
        }

        static GameObject ChipPrefab()
        {
            var chip = TableKit.ImagePrefab("BetChip", "Chip");
            // The chip sprites follow ChipNames, so sprite i shows the label of chip button i.
            chip.AddComponent<BetChip>().Set("ChipRef", TableKit.Sprites(System.Array.ConvertAll(ChipNames, n => "Chip " + n)));
            return chip;
        }

        // Hand prefab: glow behind the cards, the total on top.
        static GameObject HandPrefab()
        {
            var hand = Kit.Prefab("Hand");
            var glow = Kit.Image("ActiveGlow", hand.transform, "Hand glow");
            // The total label sits at x -110 to the left of the hand's centre, with the glow
            // behind the cards.
            var result = Kit.Ui("Result", hand.transform).At(-110f, 0f);
            var label = Kit.Label("Total", result);
            var playerHand = hand.AddComponent<PlayerHand>();
            playerHand._resultLabel = label;
            playerHand._activeGlowSprite = glow;
            return hand;
        }

        /// <summary>
        /// Prefabs built once in SeatPrefabs and given to every seat.
        /// </summary>
        class SeatParts
        {
            public GameObject ChipBetArea, SideBetClear, Rebet, Insurance, Glow, ResultsGlow, AddSeat, PlaceBets, UnlockText, SpriteContainer, TextDisplay;
            public PlayerHandFanfare Fanfare;
            public PlayerHandSideBetFanfare SideBetFanfare;
        }

        static SeatParts SeatPrefabs()
        {
            var p = new SeatParts();
            // The bet total's background and label are shared by the bet, insurance and side-bet
            // areas.
            p.SpriteContainer = TableKit.ImagePrefab("BetTotalBg", "Bet total background");
            p.TextDisplay = TableKit.LabelPrefab("BetTotal", "");
            // Clicks inside prefabs are persistent calls, which follow the clone.
            var clearBet = TableKit.ButtonPrefab<ButtonClearBet>("ClearBet", "Clear");
            // Clear Bet clears the main bet and Clear Side Bet calls the side-bet clear handler.
            clearBet.GetComponent<UIButton>().OnClick.AddPersistentListener(clearBet.OnButtonClick);
            var clearSideBet = TableKit.ButtonPrefab<ButtonClearBet>("ClearSideBet", "Clear");
            clearSideBet.GetComponent<UIButton>().OnClick.AddPersistentListener(clearSideBet.OnButtonClick_Sidebet_Clear);
            p.SideBetClear = clearSideBet.gameObject;
            // Both clear buttons play the same click sound.
            clearBet.SoundClickName = clearSideBet.SoundClickName = "clear bet";

            var area = Kit.Prefab("BetArea");
            // The main bet circle sits at y -150 below the seat, with rebet below it at y -260 and
            // insurance to its left at x -120.
            area.transform.localPosition = new Vector3(0f, -150f, 0f);
            area.AddComponent<Image>().sprite = Kit.Sprite("Bet circle");
            area.AddComponent<Button>();
            area.AddComponent<UIButton>();
            // The bet area shows its total with the shared background and label, and owns the
            // Clear Bet button.
            area.AddComponent<ChipBetArea>().Set("SpriteContainerRef", p.SpriteContainer).Set("TextDisplayRef", p.TextDisplay).Set("ButtonClearBetRef", clearBet.gameObject);
            p.ChipBetArea = area;

            var rebet = Kit.Prefab("RebetArea");
            rebet.transform.localPosition = new Vector3(0f, -260f, 0f);
            var rebetButton = Kit.UIButton("Rebet", rebet.transform, "Rebet");
            var rebetArea = rebet.AddComponent<ChipRebetArea>();
            rebetArea.Set("_betAmountText", Kit.Label("Amount", rebetButton.transform))
                .Set("_betCanvas", rebet.AddComponent<CanvasGroup>())
                .Set("_rebetBtn", rebetButton);
            // Rebet's click goes to the rebet area as a persistent call, like the clear buttons.
            rebetButton.OnClick.AddPersistentListener(rebetArea.Rebet);
            p.Rebet = rebet;

            var insurance = Kit.Prefab("InsuranceArea");
            insurance.transform.localPosition = new Vector3(-120f, -150f, 0f);
            insurance.AddComponent<InsuranceBetArea>().Set("SpriteContainerRef", p.SpriteContainer).Set("TextDisplayRef", p.TextDisplay);
            p.Insurance = insurance;

            p.Glow = TableKit.ImagePrefab("SeatGlow", "Seat spotlight");
            p.ResultsGlow = TableKit.ImagePrefab("ResultsGlow", "Seat result glow");
            p.AddSeat = TableKit.LabelPrefab("AddSeat", "Tap to add seat");
            // The add-seat prompt carries a Toggle.
            p.AddSeat.AddComponent<Toggle>();
            p.PlaceBets = TableKit.LabelPrefab("PlaceBets", "Place your bets");
            p.UnlockText = TableKit.LabelPrefab("UnlockSeatText", "");

            // Six banners for the player's hand results: blackjack, bust, win, dealer win, push
            // and insurance paid.
            p.Fanfare = Kit.Prefab("HandFanfare").AddComponent<PlayerHandFanfare>()
                .Set("FanfareBJRef", TableKit.Banner("Blackjack", "Blackjack!"))
                .Set("FanfareBustRef", TableKit.Banner("Bust", "Bust"))
                .Set("FanfarePlayerWinRef", TableKit.Banner("Win", "You Win"))
                .Set("FanfareDealerWinRef", TableKit.Banner("Lose", "Dealer Wins"))
                .Set("FanfarePushRef", TableKit.Banner("Push", "Push"))
                .Set("FanfareInsuredRef", TableKit.Banner("Insured", "Insurance Pays"));

            var sideFanfare = Kit.Prefab("SideBetFanfare");
            var entries = new List<PlayerHandSideBetFanfare.BlackjackSideBetFanfare>();
            string[] texts = { "Unsuited 20", "Suited 20", "Matched 20", "Queen of Hearts Pair", "Queen of Hearts Pair with Dealer Blackjack" };
            for (int i = 0; i < texts.Length; i++)
            {
                var element = Kit.Element("SideBet " + texts[i], sideFanfare.transform, "Fanfares", texts[i]);
                Kit.Label("Text", element.transform, texts[i]);
                // HandResult is i + 1, so "Unsuited 20" is result 1 and the queen pair with dealer
                // blackjack is 5; no entry has result 0.
                entries.Add(new PlayerHandSideBetFanfare.BlackjackSideBetFanfare { HandResult = (BlackjackGameplay.LuckyLadyHandResult)(i + 1), Fanfare = element });
            }
            p.SideBetFanfare = sideFanfare.AddComponent<PlayerHandSideBetFanfare>();
            p.SideBetFanfare.BlackjackSideBetFanfares = entries;
            return p;
        }

        static GameSeat BuildSeat(RectTransform root, int index, GameObject hand, SeatParts p, BlackjackGameplay gameplay)
        {
            // The seat's parts are made before the seat, so that they are awake when its Awake
            // reads them (the side-bet area's clear button), then put under it.
            var seatButton = Kit.UIButton("SeatButton", null, null, "Seat");
            // index is this call's parameter, so each seat's lambda keeps its own seat number.
            seatButton.OnClick.AddListener(() => gameplay.ActivateSeatUI(index));
            var unlockButton = Kit.UIButton("UnlockSeat", null, "Unlock Seat");

            // Lucky Ladies side bet: its area takes chips while its button has it active.
            var side = Kit.Image("SideBet", null, "Side bet circle");
            // The side-bet circle sits right of the main bet at (110, -150), mirroring insurance
            // at x -120.
            side.rectTransform.At(110f, -150f);
            side.gameObject.AddComponent<Button>();
            var sideButton = side.gameObject.AddComponent<UIButton>();
            var sideArea = side.gameObject.AddComponent<ChipBetArea>()
                .Set("SpriteContainerRef", p.SpriteContainer).Set("TextDisplayRef", p.TextDisplay)
                .Set("ButtonClearBetRef", p.SideBetClear).Set("isSideBetArea", true);
            // Pressing the side-bet circle turns on this seat's side bet in the gameplay.
            sideButton.OnClick.AddListener(() => gameplay.ActivateSideBet(index));

            // The seat's own object is made only now, after its parts, at x 400 - 400 * index, y
            // -150.
            var go = Kit.Ui(SeatNames[index], root).At(400f - 400f * index, -150f).gameObject;
            // Reparenting with worldPositionStays false keeps each part's local position relative
            // to the seat.
            seatButton.transform.SetParent(go.transform, false);
            unlockButton.transform.SetParent(go.transform, false);
            side.transform.SetParent(go.transform, false);
            var seat = go.AddComponent<GameSeat>();
            // Pressing Unlock Seat calls the seat's DeactivateUnlockButton.
            unlockButton.OnClick.AddListener(seat.DeactivateUnlockButton);
            // Each seat gets its index, the shared prefabs, its buttons, the colours for each hand
            // result and the side-bet marks.
            seat.Set("SeatIndex", index)
                .Set("PlayerHandRef", hand)
                .Set("PlayerHandFanfareRef", p.Fanfare)
                .Set("ChipReBetAreaRef", p.Rebet)
                .Set("ChipBetAreaRef", p.ChipBetArea)
                .Set("SpriteInsuranceBetAreaRef", p.Insurance)
                .Set("SeatGlowRef", p.Glow)
                .Set("SeatResultsGlowRef", p.ResultsGlow)
                .Set("TextAddSeatRef", p.AddSeat)
                .Set("TextPlaceBetsRef", p.PlaceBets)
                .Set("TextUnlockSeatRef", p.UnlockText)
                .Set("buttonSeat", seatButton)
                .Set("buttonUnlockSeat", unlockButton)
                .Set("SeatColorInsure", new Color(0.3f, 0.6f, 1f))
                .Set("SeatColorBust", new Color(0.8f, 0.1f, 0.1f))
                .Set("SeatColorLose", new Color(0.6f, 0.1f, 0.1f))
                .Set("SeatColorWin", new Color(0.1f, 0.8f, 0.2f))
                .Set("SeatColorBlackjack", new Color(1f, 0.85f, 0.2f))
                .Set("SeatColorPush", new Color(0.8f, 0.8f, 0.8f))
                .Set("SideBetObj", sideArea)
                .Set("SideBetBetActive", Hidden(Kit.Image("SideBetPlaced", go.transform, "Side bet placed")))
                .Set("SideBetActive", Hidden(Kit.Image("SideBetActive", go.transform, "Side bet on")))
                .Set("SideBetDisabled", Hidden(Kit.Image("SideBetDisabled", go.transform, "Side bet off")))
                .Set("SideBetDefault", Hidden(Kit.Image("SideBetDefault", go.transform, "Side bet")))
                .Set("PlayerHandSideBetFanfareRef", p.SideBetFanfare)
                .Set("SideBetImageWhileFanfare", Kit.Sprite("Side bet win"))
                .Set("SideBetActiveImage", Kit.Sprite("Side bet placed"));
            return seat;
        }

        // Side-bet marks start off; the seat turns them on at the Lucky Ladies table.
        static GameObject Hidden(Component c)
        {
            // Returns the GameObject, not the component, since the seat's side-bet fields take
            // GameObjects.
            c.gameObject.SetActive(false);
            return c.gameObject;
        }

        // A button whose label ButtonDeal greys out while it can't be pressed.
        static ButtonDeal DealButton(string name, Transform parent, string label)
        {
            // The label's two colours are white when active and a grey at partial alpha when
            // disabled.
            var button = Kit.UIButton(name, parent, label);
            return button.gameObject.AddComponent<ButtonDeal>()
                .Set("_button", button)
                .Set("_buttontext", button.GetComponentInChildren<TextMeshProUGUI>(true))
                .Set("activeColor", Color.white)
                .Set("disableColor", new Color(0.6117647f, 0.6117647f, 0.6117647f, 0.6117647f));
        }

        // Unlock fanfare, one root per unlock type; Play Now switches to the unlocked table.
        static void BuildUnlockUI(RectTransform root)
        {
            var element = Kit.Element("UnlockUI", root, "UserInterfaces", nameof(UnlockUI));
            var header = Kit.Label("Header", element.transform);
            var shadow = Kit.Label("HeaderShadow", element.transform);
            var grid = Kit.Ui("Grid", element.transform).gameObject.AddComponent<ScaleListGrid>();
            // Empty ScaleSettings arrays, so no screen ratio has a scale or position entry.
            grid.ScaleSettings = new ScaleObject[0];
            var unlock = element.gameObject.AddComponent<UnlockUI>();
            var fanfares = new List<UnlockUI.UnlockFanfareBaseElements>();
            // One fanfare root per unlock type, skipping NULL.
            foreach (UnlockablesController.UNLOCKTYPES type in System.Enum.GetValues(typeof(UnlockablesController.UNLOCKTYPES)))
            {
                if (type == UnlockablesController.UNLOCKTYPES.NULL)
                    continue;
                var typeRoot = Kit.Image("Unlock " + type, grid.transform, "Unlocked " + type);
                var typeGrid = typeRoot.gameObject.AddComponent<ScaleListGrid>();
                typeGrid.ScaleSettings = new ScaleObject[0];
                // Seat unlocks get a Continue button that only hides the dialog and veil; every
                // other unlock gets Play Now, which also switches to the unlocked table.
                bool seat = type == UnlockablesController.UNLOCKTYPES.leftseat || type == UnlockablesController.UNLOCKTYPES.rightseat;
                var button = Kit.UIButton(seat ? "Continue" : "PlayNow", typeRoot.transform, seat ? "Continue" : "Play Now").Hides("UserInterfaces", nameof(UnlockUI), "BlackVeil");
                if (!seat)
                    button.OnClick.AddListener(unlock.SwitchTable);
                fanfares.Add(new UnlockUI.UnlockFanfareBaseElements { UnlockElementRoot = typeRoot.gameObject, UnlockType = type, ScaleListGridParam = typeGrid });
            }
            // Close hides the dialog and the veil and calls UnlockUI.Close.
            Kit.UIButton("Close", element.transform, "X").Hides("UserInterfaces", nameof(UnlockUI), "BlackVeil").OnClick.AddListener(unlock.Close);
            unlock.Set("UnlockHeaderText", header).Set("UnlockHeaderShadow", shadow).Set("ScaleListGridRoot", grid).Set("fanfareUIElements", fanfares);
        }

        static void BuildUpsell(RectTransform root)
        {
            // The login upsell dialog; its login button is handed to SocialLoginUIDialog, and its
            // close button only hides it and the veil.
            var element = Kit.Element("SocialLoginUIDialog", root, "UserInterfaces", nameof(SocialLoginUIDialog));
            Kit.Label("Text", element.transform, "Log in with Facebook to keep your chips and wins safe");
            var login = Kit.UIButton("Login", element.transform, "Login");
            element.gameObject.AddComponent<SocialLoginUIDialog>().loginButton = login;
            Kit.UIButton("Close", element.transform, "X").Hides("UserInterfaces", nameof(SocialLoginUIDialog), "BlackVeil");
        }

        static void BuildNextUnlock(RectTransform root)
        {
            var view = Kit.Add<UnlockableNextView>("NextUnlock", root);
            var list = new List<UnlockableNextView.NextUnlockableViewObj>();
            // Four upcoming unlocks in this order, each with a sprite named after its type, e.g.
            // "Next unlock bigspin".
            foreach (var type in new[] { UnlockablesController.UNLOCKTYPES.deck_1deck, UnlockablesController.UNLOCKTYPES.deck_highroller,
                UnlockablesController.UNLOCKTYPES.bigspin, UnlockablesController.UNLOCKTYPES.deck_luckyladies })
                list.Add(new UnlockableNextView.NextUnlockableViewObj { UnlockableType = type, UnlockableSprite = Kit.Sprite("Next unlock " + type) });
            // The view shows one icon and a wins-left label.
            view.Set("NextUnlockables_Image", Kit.Image("Icon", view.transform, "Next unlock"))
                .Set("NextUnlockables_Text", Kit.Label("WinsLeft", view.transform))
                .Set("NextUnlockablesViewObj", list);
        }
    }
}
