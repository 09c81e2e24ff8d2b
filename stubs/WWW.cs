// Stand-in for Unity's WWW: a real HTTP request (GET, or POST with a body) through a shared HttpClient, finishing in the background; usable with yield return.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };

        private volatile bool done;
        private string body;
        private string failure;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Task.Run(() => Send(url, postData, headers));
        }

        public bool isDone { get { return done; } }
        public string text { get { return done ? body ?? "" : ""; } }
        public string error { get { return done ? failure : null; } }
        public override bool keepWaiting { get { return !done; } }

        public static string EscapeURL(string s)
        {
            return System.Uri.EscapeDataString(s);
        }

        private async Task Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                // No Content-Type is sent unless a header gives one; Unity's WWW sends
                // form-encoded content by default.
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (System.Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                done = true;
            }
        }
    }
}
