/*
 * Holds the player's name, game statistics, and audio and notification settings, loading them from
 * PlayerPrefsManager in Awake. Statistic setters store the new value locally and, when the social
 * profile is logged in, push it to the remote statistics store under the same key string. The
 * balance itself lives in BalanceManager. The name-keyed get and set methods let statistics be
 * read out and written back from remote data, and those writes go through the same setters.
 */
using System.Collections.Generic;
using Facebook.Unity;
using Firebase.Database;
using UnityEngine;
using QuadeRex;

namespace QuadeRex
{
public class PlayerManager : GenericSingleton<PlayerManager>
{
    /// <summary>
    /// Assigned in the Inspector; when empty, Awake falls back to a child component. The statistic
    /// setters dereference _socialProfileManager, so it must be found before any of them runs.
    /// </summary>
    [SerializeField]
    protected BalanceManager _balanceManager;
    [SerializeField]
    protected SocialProfileManager _socialProfileManager;

    protected string _userName;
    protected int _totalWins;
    protected int _totalLosses;
    protected int _totalBlackjacks;
    protected int _totalWinnings;
    /// <summary>
    /// Never loaded from prefs: each session starts false, and only its setter changes it.
    /// </summary>
    private bool _isFirstTimeUserOnline;
    private bool _isTutorialPassed;
    private bool _isAcceptedTerms;

    public const string GuestName = "Guest";

    /// <summary>
    /// Each key names both the PlayerPrefs entry and, for statistics, the remote field. Renaming a
    /// key changes both and leaves previously stored values under the old name.
    /// </summary>
    private const string PREFS_MUSIC_KEY = "Music";
    private const string PREFS_SOUND_KEY = "Sound";
    private const string PREFS_NOTIFS_KEY = "Notifs";
    private const string PREFS_USERNAME_KEY = "UserName";
    private const string PREFS_WINS_KEY = "TotalWins";
    private const string PREFS_LOSS_KEY = "TotalLoss";
    private const string PREFS_BLACKJACK_KEY = "TotalBJ";
    private const string PREFS_WINNINGS_KEY = "TotalWinnings";
    private const string PREFS_LOGGED_KEY = "Logged";
    public const string PREFS_FIRSTTIME = "FirstTimeUser";
    public const string PREFS_TUTPASS = "TutorialPassed";
    public const string PREFS_ACCEPTTERMS = "AcceptedTerms";
    #region Settings

    /// <summary>
    /// Setters are protected, and in this class values change only through InitSettings and the
    /// Toggle methods.
    /// </summary>
    public bool IsMusicOn { get; protected set; }

    public bool IsSoundOn { get; protected set; }

    public bool IsNotifsOn { get; protected set; }
    #endregion
    #region PlayerStats

    public string UserName
    {
      get
      {
        return _userName;
      }
      set
      {
        _userName = value;
        PlayerPrefsManager.SetString(PREFS_USERNAME_KEY, _userName);
      }
    }

    public int TotalWins
    {
      get
      {
        return _totalWins;
      }
      set
      {
        _totalWins = value;
        PlayerPrefsManager.SetInt(PREFS_WINS_KEY, _totalWins);
        // Skipped while logged out, so the value is then only stored locally.
        if (_socialProfileManager.isLogged())
        {
          _socialProfileManager.FirebaseDataStatisticsFieldUpdate(PlayerManager.PREFS_WINS_KEY, _totalWins);
        }

        // Fires when the count becomes exactly 1 before the tutorial is passed, including when
        // SetStatisticsFieldByName writes 1 from remote data.
        if(_totalWins == 1 && !IsTutorialPassed)
        {
          AnalyticsController.instance.LogAchievementEvent("Win First Hand");
        }
      }
    }

    public int TotalLosses
    {
      get
      {
        return _totalLosses;
      }
      set
      {
        _totalLosses = value;
        PlayerPrefsManager.SetInt(PREFS_LOSS_KEY, _totalLosses);
        if (_socialProfileManager.isLogged())
        {
          _socialProfileManager.FirebaseDataStatisticsFieldUpdate(PlayerManager.PREFS_LOSS_KEY, _totalLosses);
        }
      }
    }

    public int TotalBlackjacks
    {
      get
      {
        return _totalBlackjacks;
      }
      set
      {
        _totalBlackjacks = value;
        PlayerPrefsManager.SetInt(PREFS_BLACKJACK_KEY, _totalBlackjacks);
        if (_socialProfileManager.isLogged())
        {
          _socialProfileManager.FirebaseDataStatisticsFieldUpdate(PlayerManager.PREFS_BLACKJACK_KEY, _totalBlackjacks);
        }
      }
    }

    public int TotalWinnings
    {
      get
      {
        return _totalWinnings;
      }
      set
      {
        _totalWinnings = value;
        PlayerPrefsManager.SetInt(PREFS_WINNINGS_KEY, _totalWinnings);
        if (_socialProfileManager.isLogged())
        {
          _socialProfileManager.FirebaseDataStatisticsFieldUpdate(PlayerManager.PREFS_WINNINGS_KEY, _totalWinnings);
        }
      }
    }

    public bool IsFirstTimeUserOnline
    {
      get
      {
        return _isFirstTimeUserOnline;
      }
      set
      {
        // Unlike the other flags, this one is not written to prefs, so GetStatisticsFieldByName,
        // which reads the prefs entry, does not reflect it.
        _isFirstTimeUserOnline = value;

        if (_socialProfileManager.isLogged())
        {
          _socialProfileManager.FirebaseDataStatisticsFieldUpdate(PlayerManager.PREFS_FIRSTTIME, _isFirstTimeUserOnline ? 1 : 0);
        }
      }
    }

    public bool IsTutorialPassed
    {
      get
      {
        return _isTutorialPassed;
      }
      set
      {
        _isTutorialPassed = value;
        PlayerPrefsManager.SetInt(PREFS_TUTPASS, _isTutorialPassed ? 1 : 0);
        if (_socialProfileManager.isLogged())
        {
          _socialProfileManager.FirebaseDataStatisticsFieldUpdate(PlayerManager.PREFS_TUTPASS, _isTutorialPassed ? 1 : 0);
        }
      }
    }

    public bool IsAcceptedTerms
    {
      get
      {
        return _isAcceptedTerms;
      }
      set
      {
        _isAcceptedTerms = value;
        PlayerPrefsManager.SetInt(PREFS_ACCEPTTERMS, _isAcceptedTerms ? 1 : 0);
        if (_socialProfileManager.isLogged())
        {
          _socialProfileManager.FirebaseDataStatisticsFieldUpdate(PlayerManager.PREFS_ACCEPTTERMS, _isAcceptedTerms ? 1 : 0);
        }
      }
    }

    #endregion

    #region BankerExchange

    public int PlayerBalance
    {
      get
      {
        return BalanceManager.CurrentBalance;
      }
      set
      {
        // Save runs before SetBalance, so it flushes only what was written earlier.
        PlayerPrefsManager.Save();
        BalanceManager.SetBalance(value);
      }
    }

    #endregion

    public bool IsLoggedIn
    {
      get
      {
        return _socialProfileManager.isLogged();
      }
    }

    public override void Awake()
    {
      Debug.Log("PlayerManager:Awake()");
      // Stats and settings load from prefs alone, so they do not need the managers looked up
      // below.
      base.Awake();
      InitPlayerStats();
      InitSettings();

      if (!_balanceManager)
      {
        _balanceManager = GetComponentInChildren<BalanceManager>();
      }
      if (!_socialProfileManager)
      {
        _socialProfileManager = GetComponentInChildren<SocialProfileManager>();
      }
      
    }

    public void SocialLogin()
    {
      Debug.Log("PlayerManager::SocialLogin");
      _socialProfileManager.Login(null, null);
    }

    public void SocialLogout()
    {
      Debug.Log("PlayerManager::SocialLogout");
      // The guest name is stored before the social logout runs.
      UserName = GuestName;
      _socialProfileManager.Logout();
    }

    private void InitPlayerStats()
    {
      // Fields are filled directly rather than through the setters, so loading does not rewrite
      // prefs, push to the remote store or log the achievement.
      _userName = PlayerPrefsManager.GetString(PlayerManager.PREFS_USERNAME_KEY, GuestName);

      _totalWins = PlayerPrefsManager.GetInt(PREFS_WINS_KEY, 0);

      _totalLosses = PlayerPrefsManager.GetInt(PREFS_LOSS_KEY, 0);

      _totalBlackjacks = PlayerPrefsManager.GetInt(PREFS_BLACKJACK_KEY, 0);

      _totalWinnings = PlayerPrefsManager.GetInt(PREFS_WINNINGS_KEY, 0);

      _isFirstTimeUserOnline = false;

      _isTutorialPassed = PlayerPrefsManager.GetInt(PlayerManager.PREFS_TUTPASS, 0) == 1;

      _isAcceptedTerms = PlayerPrefsManager.GetInt(PlayerManager.PREFS_ACCEPTTERMS, 0) == 1;
    }

    private void InitSettings()
    {
      // A missing key gets a default (music and sound on, notifications off), written straight to
      // PlayerPrefs rather than through PlayerPrefsManager.
      if (PlayerPrefsManager.HasKey(PREFS_MUSIC_KEY))
      {
        IsMusicOn = PlayerPrefsManager.GetInt(PREFS_MUSIC_KEY) == 1;
      }
      else
      {
        IsMusicOn = true;
        PlayerPrefs.SetInt(PREFS_MUSIC_KEY, (IsMusicOn ? 1 : 0));
      }
      Debug.Log("IsMusicOn = " + IsMusicOn);

      if (PlayerPrefsManager.HasKey(PREFS_SOUND_KEY))
      {
        IsSoundOn = PlayerPrefsManager.GetInt(PREFS_SOUND_KEY) == 1;
      }
      else
      {
        IsSoundOn = true;
        PlayerPrefs.SetInt(PREFS_SOUND_KEY, (IsSoundOn ? 1 : 0));
      }
      Debug.Log("IsSoundOn = " + IsSoundOn);

      if (PlayerPrefsManager.HasKey(PREFS_NOTIFS_KEY))
      {
        IsNotifsOn = PlayerPrefsManager.GetInt(PREFS_NOTIFS_KEY) == 1;
      }
      else
      {
        IsNotifsOn = false;
        PlayerPrefs.SetInt(PREFS_NOTIFS_KEY, (IsNotifsOn ? 1 : 0));
      }
      Debug.Log("IsNotifsOn = " + IsNotifsOn);
    }

    #region SettingsToggling

    public bool ToggleMusic()
    {
      // Flips the flag, stores it and returns the new state; nothing calls Save here.
      IsMusicOn = !IsMusicOn;
      PlayerPrefs.SetInt(PREFS_MUSIC_KEY, IsMusicOn ? 1 : 0);
      return IsMusicOn;
    }

    public bool ToggleSound()
    {
      IsSoundOn = !IsSoundOn;
      PlayerPrefs.SetInt(PREFS_SOUND_KEY, IsSoundOn ? 1 : 0);
      return IsSoundOn;
    }

    public bool ToggleNotifs()
    {
      IsNotifsOn = !IsNotifsOn;
      PlayerPrefs.SetInt(PREFS_NOTIFS_KEY, IsNotifsOn ? 1 : 0);
      return IsNotifsOn;
    }

    #endregion

    public string[] ReturnStatisticsFieldsNames()
    {
      // The same seven keys that GetStatisticsFieldByName and SetStatisticsFieldByName switch on,
      // so a new statistic needs all three updated.
      return new List<string>{
        PREFS_BLACKJACK_KEY,
        PREFS_LOSS_KEY,
        PREFS_WINNINGS_KEY,
        PREFS_WINS_KEY,
        PREFS_FIRSTTIME,
        PREFS_TUTPASS,
        PREFS_ACCEPTTERMS
      }.ToArray();
    }

    public object GetStatisticsFieldByName(string name)
    {
      switch (name)
      {
        case PREFS_BLACKJACK_KEY:
          return TotalBlackjacks;
        case PREFS_LOSS_KEY:
          return TotalLosses;
        case PREFS_WINNINGS_KEY:
          return TotalWinnings;
        case PREFS_WINS_KEY:
          return TotalWins;
        case PREFS_FIRSTTIME:
          // These read prefs rather than the fields; first-time defaults to 1 until WelcomeUI
          // writes it.
          return PlayerPrefsManager.GetInt(PlayerManager.PREFS_FIRSTTIME, 1);
        case PREFS_TUTPASS:
          return PlayerPrefsManager.GetInt(PlayerManager.PREFS_TUTPASS, 0);
        case PREFS_ACCEPTTERMS:
          return PlayerPrefsManager.GetInt(PlayerManager.PREFS_ACCEPTTERMS, 0);
        default:
          // Unknown names yield a boxed 0.
          return 0;
      }
    }

    /// <summary>
    /// Values are parsed from their string form, so an int, a long or the string "3" all work,
    /// while "3.0" throws FormatException. Flags count as true only for 1, so 2 gives false.
    /// Unknown names are ignored. Each write goes through a setter, which stores it again and
    /// pushes it back when logged in.
    /// </summary>
    public void SetStatisticsFieldByName(string name, object value)
    {
      switch (name)
      {
        case PREFS_BLACKJACK_KEY:
          TotalBlackjacks = int.Parse(value.ToString());
          break;
        case PREFS_LOSS_KEY:
          TotalLosses = int.Parse(value.ToString());
          break;
        case PREFS_WINNINGS_KEY:
          TotalWinnings = int.Parse(value.ToString());
          break;
        case PREFS_WINS_KEY:
          TotalWins = int.Parse(value.ToString());
          break;
        case PREFS_FIRSTTIME:
          IsFirstTimeUserOnline = int.Parse(value.ToString()) == 1;
          break;
        case PREFS_TUTPASS:
          IsTutorialPassed = int.Parse(value.ToString()) == 1;
          break;
        case PREFS_ACCEPTTERMS:
          IsAcceptedTerms = int.Parse(value.ToString()) == 1;
          break;
      }
    }

    /// <summary>
    /// Static and not persisted, so it is shared across instances and keeps its value only for the
    /// running session.
    /// </summary>
    public static int BlackjackGameplay_CurrVariant;
  }
}
