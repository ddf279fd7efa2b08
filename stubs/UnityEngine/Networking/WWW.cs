// Stand-in for UnityEngine.WWW: a GET request made when it is built (as UnityWebRequest's stand-in
// does), so it is done by the time a coroutine yields it.
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        public WWW(string url)
        {
            error = WebFetch.Get(url, 0, out byte[] data, out long code, out bool networkError);
            bytes = data ?? new byte[0];
            isDone = true;
        }

        public string error { get; }
        public byte[] bytes { get; private set; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public bool isDone { get; }
        public override bool keepWaiting => !isDone;

        /// <summary>Lets go of the downloaded data.</summary>
        public void Dispose() => bytes = new byte[0];
    }
}
