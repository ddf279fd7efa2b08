/*
 * Reads tournament records from the Firebase Realtime Database and the current time from a
 * Firebase callable function. One second after Start, OnFirebaseInit sets up the database
 * references and fires two independent queries on the Tournaments node: children with isEnded
 * equal to 1 fill prevTournaments, and those with isEnded equal to 0 fill currTournament. When the
 * active query returns, the server time is fetched and the time left until the tournament's
 * EndTime is logged. Results arrive in ContinueWith continuations with no scheduler given, so they
 * need not run on Unity's main thread.
 */
using Firebase.Database;
using Firebase.Functions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace TorsaRo
{
    public class TournamentController : MonoBehaviour
    {
        public const string ID_TOURNAMENTS = "Tournaments";
        protected FirebaseDatabase _database;
        protected DatabaseReference _databaseRoot;

        private DatabaseReference _tournamentsRef;
        protected long _playerOnlineId = 0;

        private DateTime _serverDateTime;
        List<TournamentData> prevTournaments;
        TournamentData currTournament;

        TournamentDataParticipant playerTourParticipantData;

        private void OnEnable()
        {
            // Paired with the removal in OnDisable, so the handler is registered only while this
            // component is enabled.
            SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
        }

        private void OnDisable()
        {
            SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
        }

        void SceneManager_activeSceneChanged(Scene arg0, Scene arg1)
        {

        }

        void Start()
        {
            // Called by name after 1 s; renaming OnFirebaseInit without updating this string stops
            // the whole flow.
            Invoke("OnFirebaseInit", 1f);
        }

        void OnFirebaseInit()
        {
            _playerOnlineId = 0;
            _database = FirebaseDatabase.DefaultInstance;
            _databaseRoot = _database.RootReference;
            _tournamentsRef = _database.GetReference(ID_TOURNAMENTS);
            OnMainMenuEnter();
        }

        void OnMainMenuEnter()
        {
            // FIRST OF ALL CONTROLLER HAVE TO FIND TOURNAMENTS
            GetTournaments();

            // GET CURRENT TOURNAMENT
           GetActiveTournament(); // looking for tour with {"isEnded" : 0}
        }

        #region Tournaments Discovery
        /// <summary>
        /// Gets Tournaments
        /// </summary>
        void GetTournaments()
        {
            // Neither query waits for the other, so prevTournaments and currTournament are filled
            // in whichever order the replies arrive.
            _tournamentsRef.OrderByChild("isEnded").EqualTo(1).GetValueAsync().ContinueWith(task =>
            {
                // On failure only a log line is written and prevTournaments keeps its previous
                // value.
                if (task.IsFaulted)
                {
                    Debug.Log(" <b> ERROR  </b> ");
                }
                else if (task.IsCompleted)
                {
                    _tournamentsRef_GetCompleted(task.Result);
                }
            });
        }

        void _tournamentsRef_GetCompleted(DataSnapshot e)
        {
            // If nothing matches the query the value is not a dictionary, and the list stays empty.
            var result = e.Value as Dictionary<string, object> ?? new Dictionary<string, object>();

            int i = 0;
            prevTournaments = new List<TournamentData>();
            // Each child is expected to be a dictionary whose id and isEnded parse as integers; a
            // missing key or a non-number throws and stops the list part way.
            foreach (var p in result.Values)
            {
                
                var jsondata = (Dictionary<string, object>)p;
                
                Debug.Log(jsondata["id"]);
                Debug.Log(jsondata["isEnded"]);
                // i follows the count of added items, so prevTournaments[i] is the entry just
                // added.
                prevTournaments.Add(new TournamentData());
                prevTournaments[i].id = int.Parse(jsondata["id"].ToString());
                // Only exactly 1 counts as ended.
                prevTournaments[i].isEnded = int.Parse(jsondata["isEnded"].ToString())==1;
                i++;
            }

            GetCheckForPrevTournaments();
        }

        void GetCheckForPrevTournaments()
        {
            Debug.Log(" <b> DEBUG  </b> Here goes check for the tournament completition and if the player has to claim the prize!");

            Debug.Log(" <b> DEBUG  </b> Update Tournament Lobby Tile UI --- Event here");
           
        }
        /// <summary>
        /// Gets Active Tournament
        /// </summary>
        void GetActiveTournament()
        {
            _tournamentsRef.OrderByChild("isEnded").EqualTo(0).GetValueAsync().ContinueWith(task =>
            {
                if (task.IsFaulted)
                {
                    Debug.Log(" <b> ERROR  </b> ");
                }
                else if (task.IsCompleted)
                {
                    TournamentController_GetActive(task.Result);
                }
            });
        }

        void TournamentController_GetActive(DataSnapshot e)
        {
            var result = e.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
            currTournament = new TournamentData();

            // If several children match, each overwrites the same object and the last one
            // enumerated wins; with none, currTournament keeps default values, including an
            // EndTime of DateTime.MinValue, and SetActiveTournament still runs.
            foreach (var p in result.Values)
            {
                var jsondata = (Dictionary<string, object>)p;

                currTournament.id = int.Parse(jsondata["id"].ToString());
                currTournament.isEnded = int.Parse(jsondata["isEnded"].ToString()) == 1;
                currTournament.StartHandNum = int.Parse(jsondata["StartHandNum"].ToString());
                // Parsed with the thread's current culture, unlike the server date, which is read
                // as en-GB.
                currTournament.EndTime = DateTime.Parse(jsondata["EndTime"].ToString());

                currTournament.TournamentFee = int.Parse(jsondata["TournamentFee"].ToString());
                currTournament.TopPrize = int.Parse(jsondata["TopPrize"].ToString());
            }

            SetActiveTournament();
        }

        void SetActiveTournament()
        {
            GetDateTimeOnline(() => {
                // Negative once EndTime has passed; for example, an EndTime of 18:00 against a
                // server time of 15:30 gives 2 h 30 min, so Hours is 2, Minutes 30 and TotalHours
                // 2.5.
                TimeSpan span = currTournament.EndTime.Subtract(_serverDateTime);
                Debug.Log(span.Hours);
                Debug.Log(span.Minutes);
                Debug.Log(span.Seconds);
                Debug.Log(span.TotalHours);

                Debug.Log(" <b> Time  </b> Get time left/entry fee/");
                Debug.Log(" <b> DEBUG  </b> Set Active Tournament Lobby Tile UI --- Event here");
            });

        }
        #endregion


        #region Extension

        protected void GetDateTimeOnline(Action callback)
        {
            // Only forwards to GetDateQuery.
            GetDateQuery(callback);
        }

        protected void GetDateQuery(Action callback)
        {
            HttpsCallableReference functions = FirebaseFunctions.DefaultInstance.GetHttpsCallable("datefunc");

            Dictionary<string, object> data = new Dictionary<string, object>();
            // The date function is asked for this format, and its formattedDate reply is then
            // parsed day first, whatever the device culture.
            data["format"] = "DD/MM/YYYY hh:mm:ss";

            functions.CallAsync(data).ContinueWith((Task<HttpsCallableResult> callTask) => {
                if (callTask.IsFaulted)
                {

                    Debug.Log("FAILED!");
                    Debug.Log(string.Format("  Error: {0}", callTask.Exception));
                    // On failure the device clock is used instead.
                    _serverDateTime = System.DateTime.Now;
                    callback?.Invoke();

                }
                else
                {
                  
                        // The result is read as a dictionary with a formattedDate entry; if the
                        // cast or the parse throws, the callback is never invoked and
                        // _serverDateTime is not updated.
                        System.Collections.IDictionary  jsonData = (System.Collections.IDictionary)callTask.Result.Data;
                    Debug.Log(string.Format("Current Server Date: {0}",jsonData["formattedDate"].ToString()));
                    _serverDateTime = DateTime.Parse( jsonData["formattedDate"].ToString(), CultureInfo.GetCultureInfo("en-GB"));
                    // Invoked in both branches, so callers continue whether the server or the
                    // device clock supplied the time.
                    callback?.Invoke();
                }
            });
        }

        #endregion
    }
}
