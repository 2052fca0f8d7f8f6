// Stands in for the Unity engine's WWW: reads a file:// or http(s):// URL at once. A missing file, a failed request
// or an empty URL sets error instead of throwing. The text is decoded as UTF-8 with a byte order mark kept.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            text = string.Empty;
            try
            {
                byte[] data = url.StartsWith("file://") ? File.ReadAllBytes(url.Substring(7)) : Client.GetByteArrayAsync(url).Result;
                text = new UTF8Encoding(false).GetString(data);
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string text { get; private set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return true; }
        }
    }
}
