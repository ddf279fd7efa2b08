// Stand-in for Firebase Realtime Database (Firebase.Database): the JSON tree is kept in
// database.json under Application.persistentDataPath, read and written on every operation.
// Operations run in order as they are made; their tasks complete later, at the next frame, as
// the SDK's do; snapshots give Value as the SDK does (objects as Dictionary<string, object>,
// arrays as List<object>, numbers as long or double, strings, bools).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    /// <summary>
    /// Every reference and query shares one lock and one file: each operation loads the whole JSON
    /// file inside Enqueue, and a write saves it back before its task is created, so a later read
    /// sees it even while the earlier task is still pending. Unlike the SDK, which refuses keys
    /// holding characters such as '.' or '$', keys are stored here as given.
    /// </summary>
    public class FirebaseDatabase
    {
        public const string FileName = "database.json";

        static FirebaseDatabase _default;
        static readonly object Gate = new object();

        public static FirebaseDatabase DefaultInstance
        {
            get { return _default ?? (_default = new FirebaseDatabase()); }
        }

        public DatabaseReference RootReference
        {
            get { return new DatabaseReference(new string[0]); }
        }

        public DatabaseReference GetReference(string path)
        {
            return RootReference.Child(path);
        }

        static Task<T> Enqueue<T>(Func<T> work)
        {
            lock (Gate)
                return EngineLoop.Answer(work);
        }

        static string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FileName);
        }

        static JToken Load(string file)
        {
            string text = File.Exists(file) ? File.ReadAllText(file) : "";
            return text.Trim().Length == 0 ? null : Parse(text);
        }

        // Strings stay strings (no date parsing), as the database holds them.
        internal static JToken Parse(string json)
        {
            return JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None });
        }

        internal static Task<T> Read<T>(Func<JToken, T> read)
        {
            string file = FilePath();
            return Enqueue(() => read(Load(file)));
        }

        internal static Task Write(string[] path, JToken value)
        {
            string file = FilePath();
            return Enqueue(() =>
            {
                JToken root = Put(Load(file), path, 0, value);
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, root == null ? "{}" : root.ToString());
                return true;
            });
        }

        internal static JToken Get(JToken node, IEnumerable<string> path)
        {
            foreach (string key in path)
            {
                int index;
                if (node is JObject)
                    node = ((JObject)node)[key];
                else if (node is JArray && int.TryParse(key, out index) && index >= 0 && index < ((JArray)node).Count)
                    node = ((JArray)node)[index];
                else
                    return null;
            }
            return node == null || node.Type == JTokenType.Null ? null : node;
        }

        // The node with value put at path (null removes it); empty objects are dropped, as the
        // database keeps none.
        internal static JToken Put(JToken node, string[] path, int i, JToken value)
        {
            if (i == path.Length)
                return value == null || value.Type == JTokenType.Null || (value is JContainer && !value.HasValues) ? null : value;
            // Writing below a stored JSON array replaces the whole array with an object that holds
            // only the new child, where the SDK, which keeps arrays as objects with index keys,
            // would keep the other elements.
            JObject obj = node as JObject ?? new JObject();
            JToken child = Put(obj[path[i]], path, i + 1, value);
            if (child == null)
                obj.Remove(path[i]);
            else
                obj[path[i]] = child;
            return obj.HasValues ? obj : null;
        }
    }

    public class Query
    {
        internal readonly string[] _path;
        readonly string _orderBy;
        readonly JValue _equalTo;

        internal Query(string[] path, string orderBy, JValue equalTo)
        {
            _path = path;
            _orderBy = orderBy;
            _equalTo = equalTo;
        }

        public Query OrderByChild(string path)
        {
            return new Query(_path, path, _equalTo);
        }

        public Query EqualTo(string value) { return new Query(_path, _orderBy, new JValue(value)); }
        public Query EqualTo(double value) { return new Query(_path, _orderBy, new JValue(value)); }
        public Query EqualTo(bool value) { return new Query(_path, _orderBy, new JValue(value)); }

        public Task<DataSnapshot> GetValueAsync()
        {
            return FirebaseDatabase.Read(root =>
            {
                JToken node = FirebaseDatabase.Get(root, _path);
                if (_orderBy != null && _equalTo != null && node != null)
                {
                    string[] by = DatabaseReference.Split(_orderBy);
                    JObject found = new JObject();
                    // The SDK searches a stored list like an object with index keys; here a node
                    // that is not a JSON object yields no match.
                    foreach (JProperty child in ((node as JObject) ?? new JObject()).Properties())
                        if (Same(FirebaseDatabase.Get(child.Value, by), _equalTo))
                            found.Add(child.Name, child.Value);
                    node = found.HasValues ? found : null;
                }
                return new DataSnapshot(node);
            });
        }

        static bool Same(JToken a, JValue b)
        {
            if (a == null)
                return false;
            bool an = a.Type == JTokenType.Integer || a.Type == JTokenType.Float;
            bool bn = b.Type == JTokenType.Integer || b.Type == JTokenType.Float;
            if (an || bn)
                return an && bn && a.Value<double>() == b.Value<double>();
            return a.Type == b.Type && JToken.DeepEquals(a, b);
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] path) : base(path, null, null)
        {
        }

        internal static string[] Split(string path)
        {
            return (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public DatabaseReference Child(string pathString)
        {
            return new DatabaseReference(_path.Concat(Split(pathString)).ToArray());
        }

        public Task SetValueAsync(object value)
        {
            return FirebaseDatabase.Write(_path, value == null ? null : JToken.FromObject(value));
        }

        public Task SetRawJsonValueAsync(string jsonValue)
        {
            return FirebaseDatabase.Write(_path, jsonValue == null ? null : FirebaseDatabase.Parse(jsonValue));
        }
    }

    public class DataSnapshot
    {
        readonly JToken _node;

        internal DataSnapshot(JToken node)
        {
            _node = node;
        }

        public bool Exists
        {
            get { return _node != null; }
        }

        public object Value
        {
            get { return ToValue(_node); }
        }

        public DataSnapshot Child(string path)
        {
            return new DataSnapshot(FirebaseDatabase.Get(_node, DatabaseReference.Split(path)));
        }

        public bool HasChild(string path)
        {
            return Child(path).Exists;
        }

        static object ToValue(JToken node)
        {
            if (node == null)
                return null;
            switch (node.Type)
            {
                case JTokenType.Object:
                    return ((JObject)node).Properties().ToDictionary(p => p.Name, p => ToValue(p.Value));
                case JTokenType.Array:
                    return node.Select(ToValue).ToList();
                case JTokenType.Integer:
                    return node.Value<long>();
                case JTokenType.Float:
                    double d = node.Value<double>();
                    return d == Math.Floor(d) && Math.Abs(d) < 9e15 ? (object)(long)d : d;
                case JTokenType.Boolean:
                    return node.Value<bool>();
                case JTokenType.Null:
                    return null;
                default:
                    return node.ToString();
            }
        }
    }
}
