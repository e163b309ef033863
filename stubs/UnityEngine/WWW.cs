// Stand-in for Unity's WWW: POSTs the data on a worker thread; a coroutine that yields it resumes
// once isDone.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// The body is sent with no Content-Type header, unlike Unity's WWW, which marks post data as
    /// form-urlencoded.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;

        public string text { get; private set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public WWW(string url, byte[] postData)
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.PostAsync(url, new ByteArrayContent(postData));
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                done = true;
            });
        }
    }
}
