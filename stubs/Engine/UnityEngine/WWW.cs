// Stand-in for Unity's WWW, WWWForm and the coroutine waits. Requests are real: http through the
// framework's HttpClient, file:// from disk; a coroutine that yields a WWW waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float until;

        public WaitForSeconds(float seconds)
        {
            // The deadline is fixed here when the object is built. Unity counts the seconds from
            // when the wait is yielded, so a wait built ahead of time ends early here.
            until = Time.time + seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class WWWForm
    {
        internal readonly MultipartFormDataContent content = new MultipartFormDataContent();

        public void AddField(string fieldName, string value)
        {
            content.Add(new StringContent(value ?? ""), fieldName);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            ByteArrayContent part = new ByteArrayContent(contents);
            MediaTypeHeaderValue type;
            if (MediaTypeHeaderValue.TryParse(mimeType, out type))
            {
                part.Headers.ContentType = type;
            }
            content.Add(part, fieldName, fileName);
        }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient _client = new HttpClient();

        private volatile bool _done;
        private long _received;
        private long _length = -1;
        private byte[] _bytes = new byte[0];

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            Task.Run(() => Fetch(url, form));
        }

        private async Task Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    _bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null)
                {
                    request.Content = form.content;
                }
                using (HttpResponseMessage response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return;
                    }
                    _length = response.Content.Headers.ContentLength ?? -1;
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    using (MemoryStream data = new MemoryStream())
                    {
                        byte[] buffer = new byte[8192];
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            data.Write(buffer, 0, read);
                            _received += read;
                        }
                        _bytes = data.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                _done = true;
            }
        }

        public string error { get; private set; }

        public bool isDone
        {
            get { return _done; }
        }

        public float progress
        {
            get { return _done ? 1f : (_length > 0 ? (float)_received / _length : 0f); }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public string text
        {
            get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); }
        }

        public AssetBundle assetBundle
        {
            get { return AssetBundle.LoadFromMemory(_bytes); }
        }

        /// <summary>
        /// Releases the received data.
        /// </summary>
        public void Dispose()
        {
            // This only empties the byte array; a fetch still running is not stopped and can fill
            // it again, unlike Unity, whose Dispose aborts a download in progress.
            _bytes = new byte[0];
        }
    }
}
