// Stand-in for BestHTTP's HTTPManager, HTTPMethods, HTTPRequest, HTTPRequestStates, HTTPResponse and OnRequestFinishedDelegate: each request goes to System.Net.Http.HttpClient and its callback runs back on the main thread, at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public enum HTTPMethods { Get, Post, Put }

    public enum HTTPRequestStates { Initial, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public static class HTTPManager
    {
        static HttpClient client;

        public static byte MaxConnectionPerServer { get; set; } = 4;
        public static TimeSpan RequestTimeout { get; set; } = TimeSpan.FromSeconds(60);
        public static TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);

        /// Drops the client, so the next request makes one with the settings of that time.
        public static void Setup()
        {
            client = null;
        }

        internal static HttpClient Client
        {
            get
            {
                if (client == null)
                {
                    SocketsHttpHandler handler = new SocketsHttpHandler
                    {
                        MaxConnectionsPerServer = MaxConnectionPerServer,
                        ConnectTimeout = ConnectTimeout
                    };
                    client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
                }
                return client;
            }
        }
    }

    public class HTTPResponse : IDisposable
    {
        public int StatusCode { get; private set; }
        public string DataAsText { get; private set; }

        public bool IsSuccess
        {
            get { return StatusCode >= 200 && StatusCode < 300; }
        }

        internal HTTPResponse(int statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText;
        }

        public void Dispose()
        {
        }
    }

    public class HTTPRequest
    {
        readonly HTTPMethods method;
        readonly OnRequestFinishedDelegate callback;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        readonly CancellationTokenSource abort = new CancellationTokenSource();

        public Uri CurrentUri { get; private set; }
        public HTTPRequestStates State { get; set; }
        public Exception Exception { get; set; }
        public byte[] RawData { get; set; }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            CurrentUri = uri;
            this.method = method;
            this.callback = callback;
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        /// The answer is handed over at the start of the next frame, which waits for it: a request to
        /// this machine answers within a frame, and the game always sees it at the same frame.
        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            Task<Action> run = Task.Run(Run);
            UnityEngine.Headless.Player.Later(() => run.Result());
            return this;
        }

        /// Ends the request at once: the callback runs with state Aborted and no response.
        public void Abort()
        {
            if (State != HTTPRequestStates.Processing) return;
            State = HTTPRequestStates.Aborted;
            abort.Cancel();
            UnityEngine.Headless.Player.Later(() => callback(this, null));
        }

        // Returns what the main thread does with the outcome.
        async Task<Action> Run()
        {
            HTTPRequestStates state;
            HTTPResponse response = null;
            Exception exception = null;
            using (CancellationTokenSource timeout = CancellationTokenSource.CreateLinkedTokenSource(abort.Token))
            {
                timeout.CancelAfter(HTTPManager.RequestTimeout);
                try
                {
                    HttpRequestMessage message = new HttpRequestMessage(method == HTTPMethods.Put ? HttpMethod.Put : method == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, CurrentUri);
                    if (RawData != null) message.Content = new ByteArrayContent(RawData);
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                    using (HttpResponseMessage answer = await HTTPManager.Client.SendAsync(message, timeout.Token))
                    {
                        byte[] data = await answer.Content.ReadAsByteArrayAsync(timeout.Token);
                        response = new HTTPResponse((int)answer.StatusCode, Encoding.UTF8.GetString(data));
                    }
                    state = HTTPRequestStates.Finished;
                }
                catch (OperationCanceledException e)
                {
                    // The handler's connect timeout also ends in a cancellation, one not asked for here.
                    if (abort.IsCancellationRequested) return () => { };
                    state = timeout.IsCancellationRequested ? HTTPRequestStates.TimedOut : HTTPRequestStates.ConnectionTimedOut;
                    exception = e;
                }
                catch (Exception e)
                {
                    state = HTTPRequestStates.Error;
                    exception = e;
                }
            }
            return () =>
            {
                if (State == HTTPRequestStates.Aborted) return;
                State = state;
                Exception = exception;
                callback(this, response);
            };
        }
    }
}
