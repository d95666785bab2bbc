// Stand-in for Unity's UnityWebRequest and its download handlers (UnityEngine.Networking), with
// the old error API (isNetworkError, isHttpError): real HTTP through HttpClient; as time is
// simulated, the frame waits for the response, so the operation is done when SendWebRequest returns.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Unlike Unity's UnityWebRequest, where SendWebRequest returns at once and the operation
    /// finishes over later frames, this stub blocks the calling thread in SendWebRequest until the
    /// response has been read or has failed, so isDone is already true when the operation is
    /// returned.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        UnityWebRequestAsyncOperation operation;
        bool aborted;

        public UnityWebRequest() { }

        public UnityWebRequest(string url)
        {
            this.url = url;
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        /// <summary>Seconds before the request gives up; 0 waits as long as it takes.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }

        /// <summary>Sends the request; the operation is done once the whole response has arrived or it failed.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null)
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            Task.Run(Send).Wait();
            return operation;
        }

        async Task Send()
        {
            try
            {
                if (timeout > 0)
                    cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                using (var message = new HttpRequestMessage(new HttpMethod(method), url))
                using (var response = await client.SendAsync(message, cancel.Token))
                {
                    var body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    responseCode = (long)response.StatusCode;
                    if (responseCode >= 400)
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    downloadHandler?.Receive(body);
                }
            }
            catch (OperationCanceledException)
            {
                Fail(aborted ? "Request aborted" : "Request timeout");
            }
            catch (Exception e)
            {
                Fail(e is UriFormatException || e is InvalidOperationException || e is NotSupportedException ? "Malformed URL" : "Cannot connect to destination host");
            }
            finally
            {
                Thread.MemoryBarrier();
                operation.Complete();
            }
        }

        void Fail(string message)
        {
            isNetworkError = true;
            error = message;
            downloadHandler?.Aborted();
        }

        public void Abort()
        {
            aborted = true;
            cancel.Cancel();
        }

        public void Dispose()
        {
            if (operation != null && !operation.isDone)
                Abort();
            if (disposeDownloadHandlerOnDispose)
                downloadHandler?.Dispose();
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public abstract class DownloadHandler : IDisposable
    {
        /// <summary>The received body; null where the handler keeps none.</summary>
        public virtual byte[] data { get { return null; } }

        public string text
        {
            get
            {
                var bytes = data;
                return bytes == null ? null : Encoding.UTF8.GetString(bytes);
            }
        }

        internal abstract void Receive(byte[] body);
        internal virtual void Aborted() { }
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        byte[] body;

        public override byte[] data { get { return body; } }

        internal override void Receive(byte[] body) { this.body = body; }
    }

    /// <summary>Writes the body to a file.</summary>
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        /// <summary>Deletes what was written when the request fails or is aborted.</summary>
        public bool removeFileOnAbort { get; set; }

        internal override void Receive(byte[] body)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            // Unity's DownloadHandlerFile streams the body into the file as it arrives; this stub
            // writes the file in one go only after the whole response has been read, so nothing
            // reaches the disk while the request runs.
            File.WriteAllBytes(path, body);
        }

        internal override void Aborted()
        {
            if (removeFileOnAbort && File.Exists(path))
                File.Delete(path);
        }
    }
}
