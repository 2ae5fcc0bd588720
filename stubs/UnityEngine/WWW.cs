// Stand-in for Unity's WWW (UnityEngine.WWW): a real HTTP GET, awaited with `yield return www`.
// Also the network shared with the Mad HTTPS stand-in (StandInNet): every request goes to the game
// servers' stand-in named by GAME_SERVERS_URL (scheme, host and port replaced, path and query kept),
// which must be a loopback address; when it is unset the request fails and nothing leaves the machine.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);
        public float progress => isDone ? 1f : 0f;
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            this.url = url;
            var answer = StandInNet.Send(HttpMethod.Get, url, null, CancellationToken.None);
            Loop.Post(() =>
            {
                var (status, body, fail) = answer.Result;
                bytes = body;
                error = fail ?? (status / 100 == 2 ? null : status + " " + (System.Net.HttpStatusCode)status);
                isDone = true;
            }, answer);
        }

        public void Dispose() { }
    }

    /// <summary>The stand-ins' only way out: HttpClient to the local game servers (GAME_SERVERS_URL).</summary>
    static class StandInNet
    {
        public const string Setting = "GAME_SERVERS_URL";
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>The request's URL on the game servers' stand-in, or null (and why) when it may not be sent.</summary>
        public static Uri Redirect(string url, out string error)
        {
            error = null;
            var servers = Environment.GetEnvironmentVariable(Setting);
            if (string.IsNullOrEmpty(servers)) error = "no network: " + Setting + " is not set";
            else if (!Uri.TryCreate(servers, UriKind.Absolute, out var to) || !to.IsLoopback) error = "no network: " + Setting + " is not a loopback URL: " + servers;
            else if (!Uri.TryCreate(url, UriKind.Absolute, out var from)) error = "bad URL: " + url;
            else return new Uri(to.Scheme + "://" + to.Authority + from.PathAndQuery);
            return null;
        }

        /// <summary>Sends a request; the task never fails: it gives the status (0 when no answer), the body and an error.</summary>
        public static async Task<(int status, byte[] body, string error)> Send(HttpMethod method, string url, HttpContent content, CancellationToken cancel)
        {
            var target = Redirect(url, out var error);
            if (target == null) return (0, Array.Empty<byte>(), error);
            try
            {
                using var response = await client.SendAsync(new HttpRequestMessage(method, target) { Content = content }, cancel);
                return ((int)response.StatusCode, await response.Content.ReadAsByteArrayAsync(cancel), null);
            }
            catch (Exception e) { return (0, Array.Empty<byte>(), e.Message); }
        }
    }
}
