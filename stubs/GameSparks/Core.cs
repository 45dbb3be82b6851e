// Stand-in for the GameSparks SDK (no SDK here): its core data types and the typed request/response
// plumbing. Requests go to the in-process server stand-in (Server.cs) and are answered on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Platforms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public static class GS
    {
        /// <summary>True once the game's platform component has started.</summary>
        public static bool Available { get; internal set; }

        /// <summary>True while a player is signed in.</summary>
        public static bool Authenticated { get { return Available && Server.SignedIn; } }

        /// <summary>Disconnects the signed-in player.</summary>
        public static void Reset() { Server.SignOut(); }

        /// <summary>
        /// In this stub Initialise only marks GS as available and ignores the platform, whereas the
        /// SDK's Initialise uses it to open the connection to the service.
        /// </summary>
        internal static void Initialise(PlatformBase platform) { Available = true; }
    }

    public class GSData
    {
        internal readonly IDictionary<string, object> data;

        public GSData() : this(new Dictionary<string, object>()) { }

        public GSData(IDictionary<string, object> data) { this.data = data ?? new Dictionary<string, object>(); }

        public IDictionary<string, object> BaseData { get { return data; } }
        public string JSON { get { return GSJson.To(data); } }

        public string GetString(string name) { return data.TryGetValue(name, out var v) && v != null ? v.ToString() : null; }

        public long? GetNumber(string name)
        {
            return data.TryGetValue(name, out var v) && v != null && (v is long || v is int || v is double) ? Convert.ToInt64(v) : (long?)null;
        }

        public List<GSData> GetObjectList(string name)
        {
            return data.TryGetValue(name, out var v) && v is IList list
                ? list.OfType<IDictionary<string, object>>().Select(d => new GSData(d)).ToList()
                : null;
        }
    }

    public class GSObject : GSData
    {
        public GSObject(IDictionary<string, object> data) : base(data) { }
    }

    public class GSRequestData : GSData
    {
        public GSRequestData AddString(string name, string value) { data[name] = value; return this; }
        public GSRequestData AddNumber(string name, long value) { data[name] = value; return this; }
        public GSRequestData AddBoolean(string name, bool value) { data[name] = value; return this; }
        public GSRequestData AddStringList(string name, List<string> value) { data[name] = value?.Cast<object>().ToList(); return this; }
    }

    /// <summary>JSON to plain dictionaries, lists, longs, doubles, strings and bools, and back.</summary>
    public static class GSJson
    {
        public static object From(string json)
        {
            using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return Plain(JToken.ReadFrom(reader));
        }

        public static string To(object value) { return JsonConvert.SerializeObject(value); }

        static object Plain(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    return ((JObject)t).Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JTokenType.Array:
                    return t.Select(Plain).ToList();
                case JTokenType.Null:
                    return null;
                default:
                    return ((JValue)t).Value;
            }
        }
    }

    public class GSEnumerable<T> : IEnumerable<T>
    {
        readonly List<GSData> items;
        readonly Func<GSData, T> wrap;

        public GSEnumerable(List<GSData> items, Func<GSData, T> wrap)
        {
            this.items = items ?? new List<GSData>();
            this.wrap = wrap;
        }

        public IEnumerator<T> GetEnumerator() { return items.Select(wrap).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Read back from its JSON (the game caches responses as JSON).</summary>
    public class GSResponseConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) { return typeof(GSTypedResponse).IsAssignableFrom(objectType); }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var data = GSJson.From(JToken.Load(reader).ToString()) as IDictionary<string, object>;
            return Activator.CreateInstance(objectType, new GSData(data));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteRawValue(((GSTypedResponse)value).JSONString);
        }
    }

    public class GSTypedResponse
    {
        protected GSData response;

        public GSTypedResponse(GSData data) { response = data; }

        public bool HasErrors { get { return response.BaseData.ContainsKey("error"); } }
        public string JSONString { get { return response.JSON; } }
    }

    public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        protected GSRequestData request = new GSRequestData();

        protected GSTypedRequest(string requestType) { request.AddString("@class", "." + requestType); }

        protected abstract GSTypedResponse BuildResponse(GSObject response);

        public void Send(Action<TResponse> callback) { Send(callback, callback); }

        /// <summary>
        /// This stub ignores timeoutSeconds and answers on the next frame whatever it is set to;
        /// the SDK's request gives up with an error once the time runs out.
        /// </summary>
        public void Send(Action<TResponse> callback, int timeoutSeconds) { Send(callback, callback); }

        public void Send(Action<TResponse> success, Action<TResponse> error)
        {
            var sent = new Dictionary<string, object>(request.BaseData);
            Server.Post(() =>
            {
                var answer = GS.Available ? Server.Handle(sent) : Server.Error("connection", "NOT_AVAILABLE");
                var response = (TResponse)BuildResponse(new GSObject(answer));
                var callback = response.HasErrors ? error : success;
                callback?.Invoke(response);
            });
        }
    }
}

namespace GameSparks.Platforms
{
    using GameSparks.Core;

    /// <summary>The platform component: GS becomes available when it starts.</summary>
    public abstract class PlatformBase : UnityEngine.MonoBehaviour
    {
        void Start() { GS.Initialise(this); }

        public abstract IGameSparksTimer GetTimer();
        public abstract string MakeHmac(string stringToHmac, string secret);
        public abstract IGameSparksWebSocket GetSocket(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error);
    }

    public interface IGameSparksTimer
    {
        void Initialize(int interval, Action callback);
        void Trigger();
        void Stop();
    }

    public interface IControlledTimer
    {
        void Update(long ticks);
    }

    public interface IGameSparksWebSocket { }

    /// <summary>Fires its callback every interval (milliseconds) of game time until stopped.</summary>
    public class GameSparksTimer : IGameSparksTimer
    {
        Action callback;
        int interval;

        public void Initialize(int interval, Action callback)
        {
            this.interval = interval;
            this.callback = callback;
            Schedule();
        }

        void Schedule()
        {
            UnityEngine.Player.Schedule(interval / 1000f, () =>
            {
                if (callback == null)
                    return;
                callback();
                Schedule();
            });
        }

        public void Trigger() { callback?.Invoke(); }
        public void Stop() { callback = null; }
    }

    /// <summary>No socket is opened: the in-process server answers the requests.</summary>
    public class GameSparksWebSocket : IGameSparksWebSocket
    {
        public void Initialize(string url, Action<string> messageReceived, Action closed, Action opened, Action<string> error) { }
    }

    public static class GameSparksUtil
    {
        public static string MakeHmac(string stringToHmac, string secret)
        {
            using (var hmac = new System.Security.Cryptography.HMACSHA256(System.Text.Encoding.UTF8.GetBytes(secret)))
                return Convert.ToBase64String(hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes(stringToHmac)));
        }
    }
}

/// <summary>The SDK's settings asset; the stand-in server needs none.</summary>
public class GameSparksSettings : UnityEngine.ScriptableObject { }
