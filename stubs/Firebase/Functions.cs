// Stand-in for Cloud Functions for Firebase (Firebase.Functions): the game's callables run here.
// "datefunc" answers the server's current date as {"formattedDate": ...} in ISO 8601 UTC, which
// DateTime.Parse reads in any culture; an unknown callable faults, as the SDK's call does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.Functions
{
    public class FirebaseFunctions
    {
        static FirebaseFunctions _default;

        public static FirebaseFunctions DefaultInstance
        {
            get { return _default ?? (_default = new FirebaseFunctions()); }
        }

        public HttpsCallableReference GetHttpsCallable(string name)
        {
            return new HttpsCallableReference(name);
        }
    }

    public class HttpsCallableReference
    {
        readonly string _name;

        internal HttpsCallableReference(string name)
        {
            _name = name;
        }

        public Task<HttpsCallableResult> CallAsync(object data)
        {
            return UnityEngine.EngineLoop.Answer(() =>
            {
                switch (_name)
                {
                    case "datefunc":
                        return new HttpsCallableResult(new Dictionary<string, object>
                        {
                            { "formattedDate", DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture) },
                        });
                    default:
                        throw new FunctionsException("NOT_FOUND: no callable function named " + _name);
                }
            });
        }
    }

    public class HttpsCallableResult
    {
        internal HttpsCallableResult(object data)
        {
            Data = data;
        }

        public object Data { get; private set; }
    }

    public class FunctionsException : Exception
    {
        public FunctionsException(string message) : base(message)
        {
        }
    }
}
