/*
 * Sends gameplay and menu events to Firebase Analytics. StartSession checks Firebase's
 * dependencies and initializes the default app. isReady turns true once that attempt has finished,
 * including when it fails, so it marks completion rather than success. The logging methods strip
 * all whitespace from their string arguments before building events. The generic ones name the
 * event as category and action joined by an underscore.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Firebase;
using Firebase.Analytics;
using UnityEngine;

namespace QuadeRex
{
    public class AnalyticsController : MonoBehaviour
    {
        private Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
        [HideInInspector]
        public bool isReady;
        FirebaseApp fireb_app;

        /// <summary>
        /// Returns the instance set by the latest Awake, or searches the scene when none has run;
        /// it is null if no AnalyticsController exists.
        /// </summary>
        public static AnalyticsController instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<AnalyticsController>();
                }
                return _instance;
            }
        }

        private static AnalyticsController _instance;

        private void Awake()
        {
            _instance = this;
        }

        public void StartSession()
        {
            dependencyStatus = FirebaseApp.CheckDependencies();
            // When dependencies are missing, the error is logged and isReady is set right away
            // while the asynchronous fix keeps running; if the fix succeeds, the task continuation
            // initializes Firebase later, possibly on another thread.
            if (dependencyStatus != Firebase.DependencyStatus.Available)
            {

                FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
                {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == Firebase.DependencyStatus.Available)
                    {
                        InitializeFirebase();
                    }
                    else
                    {
                        Debug.LogError(
                            "Failed to resolve all Firebase dependencies: " + dependencyStatus);
                        isReady = true;
                    }
                });

                Debug.LogError(
                    "Could not resolve all Firebase dependencies: " + dependencyStatus);
                isReady = true;
            }
            else
            {
                InitializeFirebase();
            }
        }

        private void InitializeFirebase()
        {
            Debug.Log("Enabling Firebase");
            fireb_app = FirebaseApp.DefaultInstance;
            Debug.Log(fireb_app.Name);
            Debug.Log(fireb_app.Options.AppId);
            Debug.Log(fireb_app.Options.ProjectId);
            isReady = true;
        }

        public void LogMenuEvent(string content_type_value, string item_id_value)
        {
            // Regex.Replace throws on a null argument, so each string passed in must be non-null;
            // whitespace is removed entirely, e.g. "Hand Dealt" becomes "HandDealt".
            content_type_value = Regex.Replace(content_type_value, @"\s+", "");
            item_id_value = Regex.Replace(item_id_value, @"\s+", "");
            Parameter[] LogParametersInfo = {
                new Parameter(FirebaseAnalytics.ParameterContentType, content_type_value),
                new Parameter(FirebaseAnalytics.ParameterItemId, item_id_value)
            };


            FirebaseAnalytics.LogEvent(
              FirebaseAnalytics.EventSelectContent,
              LogParametersInfo);
        }

        public void LogAchievementEvent(string ach_id_value)
        {
            // Only the achievement ID is stripped; the event and parameter names are Firebase's
            // predefined ones.
            ach_id_value = Regex.Replace(ach_id_value, @"\s+", "");
            FirebaseAnalytics.LogEvent(
              FirebaseAnalytics.EventUnlockAchievement, FirebaseAnalytics.ParameterAchievementId, ach_id_value);
        }

        public void LogLoginEvent(string sign_up_method_value)
        {
            sign_up_method_value = Regex.Replace(sign_up_method_value, @"\s+", "");
            FirebaseAnalytics.LogEvent(
             FirebaseAnalytics.EventSignUp, FirebaseAnalytics.ParameterSignUpMethod, sign_up_method_value);
        }

        public void LogEvent(string category, string action, string label, long value)
        {
            category = Regex.Replace(category, @"\s+", "");
            action = Regex.Replace(action, @"\s+", "");
            label = Regex.Replace(label, @"\s+", "");

            string _label = "label";

            // The label goes in as a string parameter named "label" and value as a long parameter
            // named "value"; with category "Game" and action "Hand Results" the event is named
            // "Game_HandResults".
            Parameter[] LogParametersInfo = {
                new Parameter(_label, label),
                new Parameter("value",value)
            };

            if (LogParametersInfo != null)
            {
                FirebaseAnalytics.LogEvent(
                  String.Format("{0}_{1}", category, action),
                  LogParametersInfo);
            }
            else
            {
                FirebaseAnalytics.LogEvent(
                  String.Format("{0}_{1}", category, action));
            }
        }

        public void LogError(string error, bool isFatal)
        {
        }

        public void LogScreen(string title)
        {
            // The screen class is always "Game", whatever the title.
            FirebaseAnalytics.SetCurrentScreen(title, "Game");
        }

        public void LogEventWithCustomMetrics(string category, string action, string label, Dictionary<string, string> dimensions, Dictionary<string, float> metrics)
        {
            category = Regex.Replace(category, @"\s+", "");
            action = Regex.Replace(action, @"\s+", "");
            label = Regex.Replace(label, @"\s+", "");
            // Parameters are added label first, then every dimension as a string and every metric
            // as a float; dictionary keys and dimension values are not whitespace-stripped, and a
            // null dictionary makes its foreach throw.
            List<Parameter> LogParametersInfo = new List<Parameter>();
            LogParametersInfo.Add(new Parameter("label", label));

            foreach (KeyValuePair<string, string> item in dimensions)
            {
                LogParametersInfo.Add(new Parameter(item.Key, item.Value));
            }

            foreach (KeyValuePair<string, float> item in metrics)
            {
                LogParametersInfo.Add(new Parameter(item.Key, item.Value));
            }
            Parameter[] _LogParametersInfo = LogParametersInfo.ToArray();
            FirebaseAnalytics.LogEvent(
               String.Format("{0}_{1}", category, action),
               _LogParametersInfo);
        }
    }
}
