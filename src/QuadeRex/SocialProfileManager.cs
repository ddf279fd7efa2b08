/*
 * Signs the player in with Facebook and keeps their profile in the Firebase Realtime Database. A
 * login, or a session resumed by Init, leads to SyncProfile, which reads the profile once: an
 * existing one overwrites the local stats and balance, and a missing one is written from them.
 * Only after that read is _profileRef set, and every later field write, including the balance
 * writes that three BalanceManager events trigger, goes through it and is dropped while it is
 * null. Success and failure each raise static events and the caller's callbacks.
 */
using System;
using Facebook.Unity;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;

namespace QuadeRex
{
    /// <summary>
    /// Facebook login and the player's online profile, kept in the Realtime Database under
    /// Users/{Facebook user id} with the fields of SocialProfileData. Lives under the PlayerManager.
    /// </summary>
    public class SocialProfileManager : MonoBehaviour
    {
        public const string USERS_KEY = "Users";
        /// <summary>
        /// The key is the name of SocialProfileData's PlayerBalance member, so renaming that member
        /// changes the key read and written here.
        /// </summary>
        private const string BALANCE_KEY = nameof(SocialProfileData.PlayerBalance);

        /// <summary>
        /// Raised after each successful sync, before DatabaseSyncCallbackEvent and before the
        /// caller's onSuccess.
        /// </summary>
        public static Action LoginCallbackEvent;
        public static Action DatabaseSyncCallbackEvent;
        /// <summary>
        /// Raised on logout and on every cancelled or failed login or sync.
        /// </summary>
        public static Action loginCancelCallbackEvent;

        /// <summary>
        /// Set in Awake to the latest instance; it is null before any Awake runs.
        /// </summary>
        public static SocialProfileManager Instance { get; private set; }

        /// <summary>
        /// True once a login (or a resumed session) has synced the profile, or once a login was
        /// cancelled or failed.
        /// </summary>
        public bool IsDoneLogAndSync { get; private set; }

        /// <summary>
        /// Set only once the profile is synced, so nothing is written online before the pull.
        /// </summary>
        private DatabaseReference _profileRef;

        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            // All three balance events lead to the same write of the current balance, whatever
            // amount they carry.
            BalanceManager.BalanceSet += OnBalanceChanged;
            BalanceManager.SnapUpdateBalance += OnBalanceChanged;
            BalanceManager.RollUpdateBalance += OnBalanceChanged;
        }

        private void OnDisable()
        {
            // Matching the subscriptions in OnEnable, so a disabled manager stops writing the
            // balance online.
            BalanceManager.BalanceSet -= OnBalanceChanged;
            BalanceManager.SnapUpdateBalance -= OnBalanceChanged;
            BalanceManager.RollUpdateBalance -= OnBalanceChanged;
        }

        /// <summary>
        /// Readies Facebook; a session still signed in from an earlier start is synced again.
        /// </summary>
        public void Init()
        {
            FB.Init(() =>
            {
                // Without a resumed session nothing happens, so IsDoneLogAndSync keeps its value.
                if (FB.IsLoggedIn)
                {
                    Debug.Log("SocialProfileManager: resuming the session of " + AccessToken.CurrentAccessToken.UserId);
                    // Null callbacks: a resumed session reports only through the static events.
                    SyncProfile(null, null);
                }
            });
        }

        public bool isLogged()
        {
            return FB.IsLoggedIn;
        }

        public void Login(Action onSuccess, Action onFail)
        {
            // Cleared first so waiters see the login as in progress; both the success path and
            // EndFailedLogin set it again.
            IsDoneLogAndSync = false;
            FB.LogInWithReadPermissions(new[] { "public_profile" }, (ILoginResult result) =>
            {
                // A cancelled login and a login with an error both end here; any other result goes
                // on to the profile sync.
                if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
                {
                    Debug.Log(GameConstants.LOGINFAILED + (result.Cancelled ? " (cancelled)" : " " + result.Error));
                    EndFailedLogin(onFail);
                    return;
                }
                SyncProfile(onSuccess, onFail);
            });
        }

        public void Logout()
        {
            FB.LogOut();
            // Dropping the reference stops further online writes; the local stats stay as they
            // are.
            _profileRef = null;
            if (loginCancelCallbackEvent != null)
                loginCancelCallbackEvent();
        }

        /// <summary>
        /// An existing profile is pulled into the PlayerManager; a missing one is created from the
        /// local stats and marks the player as first-time online.
        /// </summary>
        private void SyncProfile(Action onSuccess, Action onFail)
        {
            // The profile lives at Users/{Facebook user id}, so each Facebook account has one
            // profile.
            DatabaseReference profileRef = FirebaseDatabase.DefaultInstance.GetReference(USERS_KEY).Child(AccessToken.CurrentAccessToken.UserId);
            profileRef.GetValueAsync().ContinueWithOnMainThread(task =>
            {
                // A failed or cancelled read also signs Facebook out, so a later Init does not
                // resume a session whose profile was never pulled.
                if (task.IsFaulted || task.IsCanceled)
                {
                    Debug.LogError(GameConstants.LOGINFAILED + " " + task.Exception);
                    FB.LogOut();
                    EndFailedLogin(onFail);
                    return;
                }

                PlayerManager player = PlayerManager.Instance;
                DataSnapshot profile = task.Result;
                if (profile.Exists)
                {
                    // Only fields present online overwrite local values; a field missing online
                    // keeps its local value.
                    foreach (string field in player.ReturnStatisticsFieldsNames())
                    {
                        if (profile.HasChild(field))
                            player.SetStatisticsFieldByName(field, profile.Child(field).Value);
                    }
                    if (profile.HasChild(BALANCE_KEY))
                        player.PlayerBalance = int.Parse(profile.Child(BALANCE_KEY).Value.ToString());
                }
                else
                {
                    // The new profile is built from the local values, so chips and stats earned
                    // before the first login carry into it.
                    SocialProfileData data = new SocialProfileData(player.PlayerBalance, player.TotalBlackjacks,
                        player.TotalWinnings, player.TotalWins, player.TotalLosses,
                        (int)player.GetStatisticsFieldByName(PlayerManager.PREFS_FIRSTTIME),
                        (int)player.GetStatisticsFieldByName(PlayerManager.PREFS_TUTPASS),
                        (int)player.GetStatisticsFieldByName(PlayerManager.PREFS_ACCEPTTERMS));
                    // The write is not awaited; the sync goes on at once and marks the player as
                    // first-time online.
                    profileRef.SetRawJsonValueAsync(data.ReturnJSON());
                    player.IsFirstTimeUserOnline = true;
                }

                // Set only here, after the profile was pulled or created, which lets
                // FirebaseDataStatisticsFieldUpdate start writing.
                _profileRef = profileRef;
                IsDoneLogAndSync = true;
                Debug.Log(GameConstants.LOGINCOMPLETE);
                // The name arrives later in its own callback; a failed query leaves UserName
                // unchanged.
                GetUserNameQuery((n) => player.UserName = n);

                if (LoginCallbackEvent != null)
                    LoginCallbackEvent();
                if (DatabaseSyncCallbackEvent != null)
                    DatabaseSyncCallbackEvent();
                if (onSuccess != null)
                    onSuccess();
            });
        }

        private void EndFailedLogin(Action onFail)
        {
            // The attempt counts as finished even though it failed, so code waiting on
            // IsDoneLogAndSync stops; the cancel event runs before the caller's onFail.
            IsDoneLogAndSync = true;
            if (loginCancelCallbackEvent != null)
                loginCancelCallbackEvent();
            if (onFail != null)
                onFail();
        }

        public void FirebaseDataStatisticsFieldUpdate(string field, int value)
        {
            // Before a sync has finished, or after logout, the write is dropped without a message.
            if (_profileRef == null)
                return;
            // A failed write is only logged, and the value is not written again.
            _profileRef.Child(field).SetValueAsync(value).ContinueWith(task =>
            {
                if (task.IsFaulted)
                    Debug.LogError("SocialProfileManager: writing " + field + " failed: " + task.Exception);
            });
        }

        /// <summary>
        /// The online profile's balance follows every change while signed in and synced.
        /// </summary>
        private void OnBalanceChanged(int amount)
        {
            // The current balance is written, not the event's amount, so the online field holds
            // the total whatever the event passes.
            FirebaseDataStatisticsFieldUpdate(BALANCE_KEY, BalanceManager.CurrentBalance);
        }

        public void GetUserNameQuery(Action<string> callback)
        {
            FB.API("/me?fields=name", HttpMethod.GET, (IGraphResult result) =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    Debug.Log("SocialProfileManager: name query failed: " + result.Error);
                    return;
                }
                // The callback runs only on success, with the result's "name" entry as a string.
                callback(result.ResultDictionary["name"] as string);
            });
        }

        public void GetProfileImageQuery(Action<Texture2D> callback)
        {
            // Asks for a 128 by 128 square picture; the callback runs only when a texture came
            // back.
            FB.API("/me/picture?type=square&width=128&height=128", HttpMethod.GET, (IGraphResult result) =>
            {
                if (result.Texture == null)
                {
                    Debug.Log("SocialProfileManager: picture query failed: " + result.Error);
                    return;
                }
                callback(result.Texture);
            });
        }
    }
}
