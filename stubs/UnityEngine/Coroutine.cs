// Stand-in for the Unity engine (no engine here): coroutines and what they can wait for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        object waitFor;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (owner.destroyed)
            {
                Stop();
                return false;
            }
            switch (waitFor)
            {
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= resumeAt - 1e-5f;
                case Coroutine c:
                    return c.done;
                case AsyncOperation op:
                    return op.isDone;
                case WWW www:
                    return www.isDone;
                default:
                    return !endOfFrame;
            }
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Stop();
                return;
            }
            waitFor = routine.Current;
            if (waitFor is WaitForSeconds w)
                resumeAt = Time.time + w.seconds;
            else if (waitFor is IEnumerator nested)
                waitFor = owner.StartCoroutine(nested);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Only 0 or 1 here, jumping when isDone is set; Unity's AsyncOperation.progress reports
        /// fractional values while the operation runs.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    /// <summary>A web request done for real on a worker; the coroutine waits for it.</summary>
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data;

        public WWW(string url) : this(url, null, null) { }

        /// <summary>A POST when there is data to send, else a GET; with those request headers.</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("file://", StringComparison.Ordinal))
                    {
                        data = File.ReadAllBytes(new Uri(url).LocalPath);
                        return;
                    }
                    var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                    if (postData != null)
                        request.Content = new ByteArrayContent(postData);
                    foreach (var header in headers ?? new Dictionary<string, string>())
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                            request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    using (var response = await client.SendAsync(request))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode)
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            });
        }

        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get; private set; }
        public byte[] bytes { get { task.Wait(); return data; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { return new Texture2D(2, 2) { name = url }; } }
        /// <summary>
        /// Does nothing here, so a running request goes on; Unity's Dispose releases the request
        /// and aborts it if it is still in flight.
        /// </summary>
        public void Dispose() { }
    }
}
