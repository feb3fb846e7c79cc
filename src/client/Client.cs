using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace com.quaretra.superstar.client
{
    /// <summary>
    /// Game server API client: sends the requests of the command classes to endpoint and keeps
    /// the session of the signed-in user.
    /// </summary>
    public class Client
    {
        /// <summary>
        /// Version of the server API this client speaks.
        /// </summary>
        public const int apiVersion = 1;

        /// <summary>
        /// Version of the asset tables this client reads.
        /// </summary>
        public const int assetVersion = 1;

        public static Client instance { get; } = new Client();

        /// <summary>
        /// Base URL of the API; "error" or "except" after a failed lookup.
        /// </summary>
        public static string endpoint { get; set; }

        public static long userObjectID { get; set; }

        public static string accessToken { get; set; }

        /// <summary>
        /// When set, the reward popups (ProvideControl.Open) reload the post box first. No answer
        /// of the server sets it: it puts no reward in the post box once an account is made.
        /// </summary>
        public static bool IsNewMessage { get; set; }

        public bool isPaused { get; private set; }

        /// <summary>
        /// Requests not finished yet, in the order they were made; the first one is sent.
        /// </summary>
        private readonly List<NetworkHandler> queue = new List<NetworkHandler>();

        /// <summary>
        /// Cancels every queued and running request; their callbacks are not called.
        /// </summary>
        public void stopAll()
        {
            foreach (var handler in queue)
            {
                CoroutineTaskManager.RemoveTask(handler.task);
                handler.cancel();
            }
            queue.Clear();
        }

        /// <summary>
        /// Holds (true) or releases (false) the request queue.
        /// </summary>
        public void pause(bool paused)
        {
            isPaused = paused;
        }

        /// <summary>
        /// Queues the command ("Command/method"): a JSON POST to endpoint/Command/method of
        /// {"apiVersion", "assetVersion", "userObjectID", "accessToken", "params"}, where params
        /// are the fields of parameters. The answer is {"code", "result"}: code 0 succeeds, a
        /// negative code is an API error. callback runs once the request has finished.
        /// </summary>
        public NetworkHandler send(string command, object parameters, Action<NetworkHandler> callback)
        {
            var handler = new NetworkHandler(command, parameters, callback);
            queue.Add(handler);
            handler.task = CoroutineTaskManager.AddTask(run(handler));
            return handler;
        }

        private IEnumerator run(NetworkHandler handler)
        {
            // A frame first, so the caller can set the timer of the handler it was given.
            do
            {
                yield return null;
            }
            while (isPaused || queue[0] != handler);

            var steps = handler.run();
            while (steps.MoveNext())
                yield return steps.Current;
            queue.Remove(handler);
            handler.callback(handler);
        }

        /// <summary>
        /// One request and its outcome, handed to the command's callback.
        /// </summary>
        public class NetworkHandler
        {
            /// <summary>
            /// While true, updateDispose releases finished handlers.
            /// </summary>
            public static bool updateDisposeEnabled { get; set; }

            /// <summary>
            /// Server code of the last failed request.
            /// </summary>
            public static int lastErrorCode { get; private set; }

            private static readonly List<NetworkHandler> finished = new List<NetworkHandler>();

            /// <summary>
            /// Called once a frame: releases the handlers whose request has finished.
            /// </summary>
            public static void updateDispose()
            {
                if (!updateDisposeEnabled)
                    return;
                foreach (var handler in finished)
                    handler.www.Dispose();
                finished.Clear();
            }

            internal NetworkHandler(string command, object parameters, Action<NetworkHandler> callback)
            {
                this.command = command;
                this.parameters = parameters;
                this.callback = callback;
            }

            private readonly string command;
            private readonly object parameters;
            internal readonly Action<NetworkHandler> callback;
            internal Coroutine task;
            private WWW www;
            private float timeoutSeconds = 10f;
            private int retryCount = 0;

            public bool isSucceed { get { return status == STATUS.Succeeded; } }
            public bool isCanceled { get { return status == STATUS.Canceled; } }
            public bool isFailed { get { return status >= STATUS.FailedHttp; } }

            /// <summary>
            /// Server result code; negative on a server error.
            /// </summary>
            public int code { get; private set; }

            public STATUS status { get; private set; }

            public string httpErrorStatus { get; private set; }

            public Response response { get; private set; }

            /// <summary>
            /// Sets the timeout in seconds and how often a timed-out request is sent again
            /// (negative: without limit).
            /// </summary>
            public NetworkHandler setTimer(int timeoutSeconds, int retryCount)
            {
                this.timeoutSeconds = timeoutSeconds;
                this.retryCount = retryCount;
                return this;
            }

            /// <summary>
            /// response.result read as T; default when the request did not succeed.
            /// </summary>
            public T result<T>()
            {
                return isSucceed && response.result != null ? response.result.ToObject<T>() : default(T);
            }

            internal void cancel()
            {
                status = STATUS.Canceled;
                if (www != null)
                    www.Dispose();
            }

            internal IEnumerator run()
            {
                // The body is made when sent, so it carries the session as it is then.
                var body = new JObject
                {
                    { "apiVersion", apiVersion },
                    { "assetVersion", assetVersion },
                    { "userObjectID", userObjectID },
                    { "accessToken", accessToken },
                    { "params", parameters == null ? new JObject() : JObject.FromObject(parameters) },
                };
                var headers = new Dictionary<string, string> { { "Content-Type", "application/json" } };
                for (int tries = 0; ; tries++)
                {
                    www = new WWW(endpoint + "/" + command, Encoding.UTF8.GetBytes(body.ToString(Formatting.None)), headers);
                    float start = Time.realtimeSinceStartup;
                    while (!www.isDone && Time.realtimeSinceStartup - start < timeoutSeconds)
                        yield return null;
                    if (www.isDone)
                        break;
                    www.Dispose();
                    if (0 <= retryCount && retryCount <= tries)
                    {
                        fail(STATUS.FailedTimeout, 0);
                        yield break;
                    }
                }
                finished.Add(this);

                JObject answer = null;
                if (string.IsNullOrEmpty(www.error))
                {
                    try
                    {
                        answer = JObject.Parse(www.text);
                    }
                    catch (JsonException)
                    {
                    }
                }
                if (answer == null)
                {
                    httpErrorStatus = string.IsNullOrEmpty(www.error) ? "invalid answer" : www.error;
                    fail(STATUS.FailedHttp, 0);
                    yield break;
                }

                response = new Response { result = answer["result"] };
                code = (int)answer["code"];
                if (code < 0)
                    fail(STATUS.FailedApi, code);
                else
                    status = STATUS.Succeeded;
            }

            private void fail(STATUS status, int code)
            {
                this.status = status;
                this.code = code;
                lastErrorCode = code;
            }

            public override string ToString()
            {
                return string.Format("{0} {1} code:{2} {3}", command, status, code, httpErrorStatus);
            }

            /// <summary>
            /// The failures come last (isFailed).
            /// </summary>
            public enum STATUS
            {
                None,
                Succeeded,
                Canceled,
                FailedHttp,
                FailedTimeout,
                FailedApi,
            }

            /// <summary>
            /// Body of the server's answer; result is its JSON payload.
            /// </summary>
            public class Response
            {
                public JToken result;
            }
        }
    }
}
