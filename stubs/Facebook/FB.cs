// Stand-in for the Facebook SDK for Unity (Facebook.Unity), sign-in only. The user who signs in is
// named in facebook_user.txt under Application.persistentDataPath (id "fb_" + the name in lower
// case without spaces); without that file a login is cancelled. The session is kept in
// facebook_session.txt, so a later start resumes it as the SDK keeps its access token. The graph
// answers "/me" (fields id, name) and "/me/picture" (a placeholder texture named after the user).
// Callbacks run on the main loop at the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }

        public static Result Of(IDictionary<string, object> values)
        {
            return new Result { ResultDictionary = values, RawResult = JsonConvert.SerializeObject(values) };
        }

        public static Result Failed(string error)
        {
            return new Result { Error = error, RawResult = JsonConvert.SerializeObject(new { error = new { message = error } }) };
        }
    }

    /// <summary>
    /// Carries only a user id and a fresh random token string; the SDK's AccessToken also holds the
    /// granted permissions and an expiry time.
    /// </summary>
    public class AccessToken
    {
        internal AccessToken(string userId)
        {
            UserId = userId;
            TokenString = Guid.NewGuid().ToString("N");
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; private set; }

        public string TokenString { get; private set; }
    }

    public static class FB
    {
        public const string UserFile = "facebook_user.txt";
        public const string SessionFile = "facebook_session.txt";

        static string _userName;

        static FB()
        {
            EngineLoop.Reset += () =>
            {
                IsInitialized = false;
                _userName = null;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        static string DataFile(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }

        static string ReadName(string file)
        {
            string name = File.Exists(file) ? File.ReadAllLines(file).FirstOrDefault() : null;
            return string.IsNullOrWhiteSpace(name) ? null : name.Trim();
        }

        static void SignIn(string name)
        {
            _userName = name;
            AccessToken.CurrentAccessToken = name == null ? null : new AccessToken("fb_" + name.Replace(" ", "").ToLowerInvariant());
        }

        public static void Init(InitDelegate onInitComplete)
        {
            EngineLoop.Post(() =>
            {
                IsInitialized = true;
                SignIn(ReadName(DataFile(SessionFile)));
                if (onInitComplete != null)
                    onInitComplete();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            EngineLoop.Post(() =>
            {
                Result result;
                string name = ReadName(DataFile(UserFile));
                if (!IsInitialized)
                {
                    result = Result.Failed("FB.Init() has not been called");
                }
                else if (name == null)
                {
                    result = new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" };
                }
                else
                {
                    SignIn(name);
                    File.WriteAllText(DataFile(SessionFile), name);
                    // Every requested permission is reported as granted, since no dialog lets the
                    // user decline any.
                    result = Result.Of(new Dictionary<string, object>
                    {
                        { "user_id", AccessToken.CurrentAccessToken.UserId },
                        { "access_token", AccessToken.CurrentAccessToken.TokenString },
                        { "granted_permissions", string.Join(",", permissions ?? new string[0]) },
                    });
                    result.AccessToken = AccessToken.CurrentAccessToken;
                }
                if (callback != null)
                    callback(result);
            });
        }

        public static void LogOut()
        {
            SignIn(null);
            File.Delete(DataFile(SessionFile));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            EngineLoop.Post(() =>
            {
                Result result = Graph(query, method);
                if (callback != null)
                    callback(result);
            });
        }

        static Result Graph(string query, HttpMethod method)
        {
            if (!IsLoggedIn)
                return Result.Failed("An active access token must be used to query information about the current user.");
            string[] parts = query.Split('?');
            Dictionary<string, string> args = (parts.Length > 1 ? parts[1] : "").Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(a => a.Split('=')).ToDictionary(a => Uri.UnescapeDataString(a[0]), a => a.Length > 1 ? Uri.UnescapeDataString(a[1]) : "");
            string path = parts[0].Trim('/');
            // Only GET is served; POST and DELETE always fail here, though the Graph API accepts
            // them.
            if (method != HttpMethod.GET)
                return Result.Failed("Unsupported " + method + " request.");
            if (path == "me")
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                string fields;
                // Only id and name are known; any other field, even one the Graph API has, fails
                // the whole request.
                foreach (string field in (args.TryGetValue("fields", out fields) ? fields : "id,name").Split(','))
                {
                    if (field == "id")
                        values[field] = AccessToken.CurrentAccessToken.UserId;
                    else if (field == "name")
                        values[field] = _userName;
                    else
                        return Result.Failed("(#100) Tried accessing nonexisting field (" + field + ")");
                }
                return Result.Of(values);
            }
            if (path == "me/picture")
            {
                string w, h;
                int width = args.TryGetValue("width", out w) ? int.Parse(w) : 50;
                int height = args.TryGetValue("height", out h) ? int.Parse(h) : width;
                // A blank texture of the asked size stands for the picture, not the user's image;
                // for example, ?width=100 alone gives 100 × 100, as height falls back to width.
                Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
                texture.name = _userName;
                return new Result { Texture = texture, RawResult = "" };
            }
            return Result.Failed("Unsupported get request.");
        }
    }
}
