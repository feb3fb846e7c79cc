using System;
using Newtonsoft.Json.Linq;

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
        /// Set when the server reports unread messages.
        /// </summary>
        public static bool IsNewMessage { get; set; }

        public bool isPaused { get; private set; }

        /// <summary>
        /// Cancels every queued and running request.
        /// </summary>
        public void stopAll()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Holds (true) or releases (false) the request queue.
        /// </summary>
        public void pause(bool paused)
        {
            throw new NotImplementedException();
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

            /// <summary>
            /// Called once a frame: releases the handlers whose request has finished.
            /// </summary>
            public static void updateDispose()
            {
                throw new NotImplementedException();
            }

            public bool isSucceed { get; private set; }
            public bool isCanceled { get; private set; }
            public bool isFailed { get; private set; }

            /// <summary>
            /// Server result code; negative on a server error.
            /// </summary>
            public int code { get; private set; }

            public STATUS status { get; private set; }

            public string httpErrorStatus { get; private set; }

            public Response response { get; private set; }

            /// <summary>
            /// Sets the timeout in seconds and the retry count of the request.
            /// </summary>
            public NetworkHandler setTimer(int timeoutSeconds, int retryCount)
            {
                throw new NotImplementedException();
            }

            public enum STATUS
            {
                FailedHttp,
                FailedTimeout,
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
