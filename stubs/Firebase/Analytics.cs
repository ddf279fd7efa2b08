// Stand-in for Firebase Analytics (Firebase.Analytics): each event and screen is printed as a log
// line, e.g. "Analytics: select_content (content_type=OpenMenu, item_id=Settings)".
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    /// <summary>
    /// Values print with the invariant culture, so a double 2.5 logs as 2.5 and never as 2,5,
    /// whatever the device locale.
    /// </summary>
    public class Parameter
    {
        public string Name { get; private set; }
        public object Value { get; private set; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }

        public override string ToString()
        {
            return Name + "=" + Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }

    public static class FirebaseAnalytics
    {
        public const string EventSelectContent = "select_content";
        public const string EventSignUp = "sign_up";
        public const string EventUnlockAchievement = "unlock_achievement";
        public const string ParameterAchievementId = "achievement_id";
        public const string ParameterContentType = "content_type";
        public const string ParameterItemId = "item_id";
        public const string ParameterSignUpMethod = "sign_up_method";

        public static void LogEvent(string name)
        {
            Debug.Log("Analytics: " + name);
        }

        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            LogEvent(name, new Parameter(parameterName, parameterValue));
        }

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Analytics: " + name + " (" + string.Join(", ", parameters.Select(p => p.ToString())) + ")");
        }

        public static void SetCurrentScreen(string screenName, string screenClass)
        {
            Debug.Log("Analytics: screen " + screenName + " (" + screenClass + ")");
        }
    }
}
