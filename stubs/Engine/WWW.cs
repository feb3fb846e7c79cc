// Stand-in for UnityEngine's WWW: real HTTP through the host's HttpClient, and file:// reads. A request runs in
// the background; its result shows at the start of the next frame, which waits for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly Task task;

        // Filled by the request, shown by Publish.
        private byte[] result = new byte[0];
        private string resultError;

        public WWW(string url) : this(url, null, null)
        {
        }

        // A POST when there is data, else a GET.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            bytes = new byte[0];
            task = Task.Run(() => Fetch(url, postData, headers));
            Host.requests.Add(this);
        }

        public bool isDone { get; private set; }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        // Null after a 2xx answer; else "404 Not Found" and the like, or why the request failed.
        public string error { get; private set; }

        private void Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    result = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (request.Content != null && header.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove("Content-Type");
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = Host.http.Send(request))
                {
                    result = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        resultError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                resultError = e.Message;
            }
        }

        // Waits for the request and shows its result (the host calls this before a frame).
        internal void Publish()
        {
            task.Wait();
            bytes = result;
            error = resultError;
            isDone = true;
        }

        // The request is left to finish; the next frame waits for it as for any.
        public void Dispose()
        {
        }
    }
}
