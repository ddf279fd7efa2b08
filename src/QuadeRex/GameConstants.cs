/*
 * Holds shared keys, analytics names, display strings and tunable gameplay numbers. The const
 * members are fixed. The static fields at the end keep defaults that
 * GameConstantsController.InitFromText can overwrite at run time.
 */
namespace QuadeRex
{
    public static class GameConstants
    {
        /// <summary>
        /// PlayerPrefs key under which BustOutManager stores how many bust-outs have happened.
        /// </summary>
        public const string BustCountKey = "PlayerData.BustOutCount";
        /// <summary>
        /// BustOutManager shows the bust-out ad before the wheel once the stored count reaches this
        /// value: with 2, counts 0 and 1 skip the ad and count 2 onward shows it.
        /// </summary>
        public const int BustCountBeforeVideo = 2;
        public const int BustCountBeforeWheel = 1;

        /// <summary>
        /// Screen titles; if given to AnalyticsController.LogScreen they are sent with spaces kept,
        /// since LogScreen does no stripping.
        /// </summary>
        public const string SCREEN_LOADING = "Loading";
        public const string SCREEN_LOBBY = "Lobby";
        public const string SCREEN_SIXDECK = "Six Deck";
        public const string SCREEN_SINGLEDECK = "Single Deck";
        public const string SCREEN_HIGHROLLER = "High Roller";
        public const string SCREEN_LUCKYLADIES = "Lucky Ladies";
        public const string SCREEN_BUSTOUT = "Bust Out";
        public const string SCREEN_BIGSPIN = "Big Spin";

        /// <summary>
        /// Category and action names for AnalyticsController, which strips their whitespace and
        /// joins them with an underscore: EVENT_GAME with ACTION_BUSTOUT becomes the event
        /// "Game_BustOut".
        /// </summary>
        public const string EVENT_MENU = "Menu";
        public const string EVENT_GAME = "Game";
        public const string ACTION_STATISTICSUI = "Statistics";
        public const string ACTION_SETTINGSUI = "Settings";
        public const string ACTION_HOWTOPLAYUI = "How to Play";
        public const string ACTION_MOREGAMESUI = "More Games";
        public const string ACTION_BACKTOLOBBYUI = "Back to Lobby";
        public const string ACTION_HUDUI = "HUD";
        public const string ACTION_UPSELLUI = "Social Upsell";
        public const string ACTION_UNLOCK = "Unlock";
        public const string ACTION_COLLECTINITCHIPS = "Collect First Chips";
        public const string ACTION_WINFIRSTHAND = "Win First Hand";
        public const string ACTION_HANDDEALT = "Hand Dealt";
        public const string ACTION_HANDACTION = "Hand Action";
        public const string ACTION_HANDRESULTS = "Hand Results";
        public const string ACTION_BUSTOUT = "Bust Out";
        public const string ACTION_BIGSPIN = "Big Spin";

        /// <summary>
        /// Labels also lose their whitespace when logged, so LABEL_FREECHIPS is sent as "FreeChips"
        /// and the trailing space of LABEL_PAGE is removed.
        /// </summary>
        public const string LABEL_LOGINUI = "FB Login";
        public const string LABEL_ICONUI = "Profile Icon";
        public const string LABEL_MENUUI = "Menu button";
        public const string LABEL_OPENMENU = "Open Menu";
        public const string LABEL_CLOSEMENU = "Close Menu";
        public const string LABEL_YESMENU = "Yes";
        public const string LABEL_MUSICOFF = "Music Off";
        public const string LABEL_MUSICON = "Music On";
        public const string LABEL_SOUNDOFF = "Sound Off";
        public const string LABEL_SOUNDON = "Sound On";
        public const string LABEL_PAGE = "Page ";
        public const string LABEL_HANDWIN = "Win";
        public const string LABEL_HANDLOSS = "Loss";
        public const string LABEL_HANDPUSH = "Push";
        public const string LABEL_DOUBLEDOWN = "Double Down";
        public const string LABEL_SPLIT = "Split";
        public const string LABEL_INSURANCEBET = "Insurance Bet";
        public const string LABEL_INSURANCEWIN = "Insurance Win";
        public const string LABEL_INSURANCELOSE = "Insurance Lose";
        public const string LABEL_FREECHIPS = "Free Chips";
        public const string LABEL_WHEELSPIN = "Wheel Spin";
        public const string LABEL_IMPRESSION = "Impressions";
        public const string LABEL_PLAY = "Play Now";
        public const string LABEL_LATER = "Maybe Later";
        public const string LABEL_LEFTSEAT = "Left Seat";
        public const string LABEL_RIGHTSEAT = "Right Seat";
        public const string LABEL_SINGLEDECK = "Single Deck";
        public const string LABEL_HIGHROLLER = "High Roller";
        public const string LABEL_LUCKYLADY = "Lucky Ladies";
        public const string LABEL_BIGSPIN = "Big Spin";


        /// <summary>
        /// Numeric IDs for dimensions; BustOutManager's analytics calls pass dimension names as
        /// literal string keys such as "DIMENSION_DECK" rather than these numbers.
        /// </summary>
        public const int DIMENSION_DECK = 1;
        public const int DIMENSION_SEAT = 2;
        public const int DIMENSION_GAMEVERSION = 3;
        public const int DIMENSION_BETAMOUNT = 4;
        public const int DIMENSION_WINAMOUNT = 5;
        public const int DIMENSION_BIGSPINWIN = 6;
        public const int DIMENSION_BUSTOUTSPIN = 7;
        public const int DIMENSION_UPSELLIMPRESSIONS = 80;
        public const int DIMENSION_FEATUREUNLOCKEDNAME = 8;


        /// <summary>
        /// Numeric IDs for metrics; METRIC_BUSTOUTFREE and METRIC_BUSTOUTSPIN also appear by name
        /// as string keys in BustOutManager's analytics calls, each with value 1.
        /// </summary>
        public const int METRIC_WIN = 1;
        public const int METRIC_LOSS = 2;
        public const int METRIC_BLACKJACK = 3;
        public const int METRIC_PUSH = 4;
        public const int METRIC_SPLIT = 5;
        public const int METRIC_DOUBLEDOWN = 6;
        public const int METRIC_DEAL = 7;
        public const int METRIC_HAND = 8;
        public const int METRIC_BETAMOUNT = 9;
        public const int METRIC_WINAMOUNT = 10;
        public const int METRIC_BUSTLOSS = 11;
        public const int METRIC_DOUBLEWIN = 12;
        public const int METRIC_BIGSPINPLAY = 13;
        public const int METRIC_BUSTOUTFREE = 14;
        public const int METRIC_BUSTOUTSPIN = 15;
        public const int METRIC_INSURANCEBET = 16;
        public const int METRIC_INSURANCEWIN = 17;
        public const int METRIC_INSURANCELOSE = 18;
        public const int METRIC_REBET = 19;
        public const int METRIC_FEATURE_UNLOCKED = 20;
        public const int METRIC_SIDEBETAMOUNT = 21;

        public const string SEAT_LEFT = "Left";
        public const string SEAT_MIDDLE = "Middle";
        public const string SEAT_RIGHT = "Right";

        public const string ID_HUD = "HUD";
        public const string ID_PLAYERPROFILE = "PlayerProfile";
        public const string ID_SETTINGS = "Settings";
        public const string ID_HOWTOPLAY = "HowToPlay";
        public const string ID_BACKTOLOBBY = "BackToLobby";
        public const string ID_MOREGAMES = "MoreGames";
        public const string ID_UNLOCK = "Unlock";
        public const string ID_UPSELLLOGIN = "Upsell";
        public const string ID_SIXDECK = "SixDeck";
        public const string ID_SINGLEDECK = "SingleDeck";
        public const string ID_BIGSPIN = "BigSpin";
        public const string ID_HIGHROLLER = "HighRoller";

        /// <summary>
        /// These achievement IDs contain no whitespace, so the stripping in
        /// AnalyticsController.LogAchievementEvent would leave them unchanged.
        /// </summary>
        public const string ACH_ID_RIGHTSEAT = "RightSeat";
        public const string ACH_ID_LEFTSEAT = "LeftSeat";
        public const string ACH_ID_SINGLEDECK = "SingleDeck";
        public const string ACH_ID_BIGSPIN = "BigSpin";
        public const string ACH_ID_HIGHROLLER = "HighRoller";
        public const string ACH_ID_LUCKYLADY = "LuckyLadies";

        /// <summary>
        /// These sign-up method names contain no whitespace, so the stripping in LogLoginEvent
        /// would leave them as they are.
        /// </summary>
        public const string FB_SIGNMETHOD = "FB_HUD";
        public const string FB_SIGNMETHOD_PROFILE = "FB_PROFILE";
        public const string FB_SIGNMETHOD_UPSELL = "FB_SOCIAL_UPSELL";
        public const string EVENT_GAMEMODE = "Game Mode";
        public const string EVENT_LOGOUT = "Logout";

        /// <summary>
        /// Rich-text markup strings: a sprite tag followed by a space, and the word SPIN wrapped in
        /// a color tag.
        /// </summary>
        public const string COINSPRITE = "<sprite=0> ";
        public const string SPIN = "<color=#fffbdb>SPIN </color>";
        public const string COLLECT = "COLLECT";
        public const string WINFREECHIPS = "Spin the wheel to win some free chips";
        public const string FREECHIPS = "SPIN!";
        public const string BUSTOUT = "Bust Out";

        public const string HAND = "hand";
        public const string HANDS = "hands";

        public const string LOGINCOMPLETE = "You logged in successfully via Facebook!";
        public const string LOGINFAILED = "Facebook login failed!";
        public const string FIREBASESYNCINPROGRESS = "Retreiveing your online profile data...";
        public const string FIREBASESYNCINPROGRESS2 = "Organizing your profile data...";
        public const string FIREBASEFAILED = "Sorry...Profile servers are not available. Please try again later.";
        public const string FIREBASESUCCESS = "Profile synchronization is completed. You are online!";

        // GAME CONSTANTS

        public static int StartingBalance = 50000;
        /// <summary>
        /// Static rather than const, so GameConstantsController.InitFromText can replace this,
        /// StartingBalance, BigSpinCost and BustOutMinBalance from JSON; InitFromText does not
        /// touch BigWinTriggerAmount or the minimum bets.
        /// </summary>
        public static int BustOutFreeChips = 5000;
        public static int BigSpinCost = 0;
        /// <summary>
        /// BustOutManager.Busted treats a balance strictly below this as busted, so with 100 a
        /// balance of 99 is busted and 100 is not.
        /// </summary>
        public static int BustOutMinBalance = 100;
        public static int BigWinTriggerAmount = 5000;



        public static int SingleDeckMinBet = 5000;
        public static int HighRollerDeckMinBet = 5000;
        public static int LuckyLadyDeckMinBet = 5000;

        public static bool OnlineFeaturesOn = true;

    }
}
