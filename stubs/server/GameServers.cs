// Stand-in for the game's three servers, served together by one HTTP server on 127.0.0.1 (a free port):
//  - the timer (http://timer.example/ocn/timer_<version>.php): "<unix seconds now>/<update state 0>";
//  - the notice file (https://notice.example/serviceNotice/girlAdrift.json): <folder>/notice.json;
//  - the platform (https://platform.example, path "/"): a form POST serviceName, function, data (the JSON
//    request, AES-encrypted by Mad.MadCrypt with the service key), length (of the JSON); the answer is the
//    JSON answer encrypted the same way. Functions: getGooglePayLoad, verifyGooglePayLoad (always fails:
//    nothing is paid), userDataBackup / userDataRestore (the save kept per user), confirmCoupon (coupons
//    from <folder>/coupons.json, each usable once per user), getMailList / confirmMail (mail from
//    <folder>/mail/<user id>.json, removed once confirmed), getBannedUser (banned if the user id is listed in
//    <folder>/banned.json: ["id", ...]).
// Its state lives in files under a folder (default <UNITY_DATA_DIR>/server), so a restart keeps it.
// Start sets GAME_SERVERS_URL, which points the HTTP stand-ins (WWW, MadHttpsObject) here.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Mad;

public static class GameServers
{
    /// <summary>The keys the game and its platform share (addon_ralvaren.ralvarenKey, SAVEKEY).</summary>
    public const string ServiceName = "girlAdrift", ServiceKey = "YOUR_SERVICE_KEY", SaveKey = "YOUR_SAVE_KEY";
    const int IvSize = 32;
    /// <summary>confirmCoupon's failure details (the game shows "ralvaren_coupon_detail_&lt;n&gt;").</summary>
    public const int CouponNoUser = 0, CouponUnknown = 1, CouponUsed = 2;
    static readonly JsonSerializerOptions compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static readonly JsonSerializerOptions indented = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

    static HttpListener listener;
    static string env_before;
    public static string Url { get; private set; }
    public static string Folder { get; private set; }
    /// <summary>The timer's time: now, or running from $GAME_SERVERS_TIME (a date and time, UTC unless it names a zone:
    /// 2024-10-20T09:00) at the start if set, unless a test sets another moment (reset on Stop).</summary>
    public static Func<DateTimeOffset> Clock = Now;
    static readonly DateTimeOffset started = DateTimeOffset.UtcNow;
    static DateTimeOffset Now() => Environment.GetEnvironmentVariable("GAME_SERVERS_TIME") is string time && time != ""
        ? DateTimeOffset.Parse(time, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal) + (DateTimeOffset.UtcNow - started)
        : DateTimeOffset.UtcNow;

    /// <summary>Starts the servers (or keeps them running if they run on the same folder) and returns the base URL.</summary>
    public static string Start(string folder = null)
    {
        folder = Path.GetFullPath(folder ?? Path.Combine(UnityEngine.PlayerPrefs.Folder, "server"));
        if (listener != null && folder == Folder) return Url;
        Stop();
        Folder = folder;
        Directory.CreateDirectory(Path.Combine(Folder, "mail"));
        Directory.CreateDirectory(Path.Combine(Folder, "backup"));
        foreach (var file in new[] { "coupons.json", "notice.json" })
            if (!File.Exists(Path.Combine(Folder, file)))
            {
                using var stream = typeof(GameServers).Assembly.GetManifestResourceStream("server/" + file);
                using var copy = File.Create(Path.Combine(Folder, file));
                stream.CopyTo(copy);
            }
        for (int attempt = 0; listener == null; attempt++)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var l = new HttpListener();
            l.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try { l.Start(); }
            catch (HttpListenerException) when (attempt < 10) { continue; }
            listener = l;
            Url = "http://127.0.0.1:" + port;
        }
        _ = Serve(listener);
        env_before = Environment.GetEnvironmentVariable("GAME_SERVERS_URL");
        Environment.SetEnvironmentVariable("GAME_SERVERS_URL", Url);
        return Url;
    }

    public static void Stop()
    {
        Clock = Now;
        if (listener == null) return;
        listener.Close();
        listener = null;
        Url = null;
        Environment.SetEnvironmentVariable("GAME_SERVERS_URL", env_before);
    }

    /// <summary>One request at a time, so the files are never written by two at once.</summary>
    static async Task Serve(HttpListener l)
    {
        while (l.IsListening)
        {
            HttpListenerContext context;
            try { context = await l.GetContextAsync(); }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
            try { Answer(context); }
            catch (Exception e) { Reply(context, 500, "server error: " + e.Message); }
        }
    }

    static void Reply(HttpListenerContext context, int status, string text)
    {
        var bytes = Encoding.UTF8.GetBytes(text);
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    static void Answer(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
        if (path.StartsWith("/ocn/timer_") && path.EndsWith(".php"))
            Reply(context, 200, Clock().ToUnixTimeSeconds() + "/0");
        else if (path == "/serviceNotice/" + ServiceName + ".json")
            Reply(context, 200, File.ReadAllText(Path.Combine(Folder, "notice.json")));
        else if (path == "/" && context.Request.HttpMethod == "POST")
            Platform(context, body);
        else
            Reply(context, 404, "not found: " + path);
    }

    static void Platform(HttpListenerContext context, string body)
    {
        // The game writes the form without escaping (the data is Base64): split at the first '=' and keep '+'.
        var form = body.Split('&').Select(p => p.Split('=', 2))
            .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
        form.TryGetValue("function", out var function);
        form.TryGetValue("data", out var data);
        form.TryGetValue("length", out var length);
        if (!form.TryGetValue("serviceName", out var service) || service != ServiceName) { Reply(context, 400, "unknown service"); return; }
        string text = MadCrypt.AESDecrypt256(data, ServiceKey, IvSize);
        JsonObject request = null;
        try { request = JsonNode.Parse(text) as JsonObject; } catch (JsonException) { }
        if (request == null || length != text.Length.ToString()) { Reply(context, 400, "bad data"); return; }
        JsonObject answer = function switch
        {
            "getGooglePayLoad" => new JsonObject { ["success"] = true, ["developerPayLoad"] = Guid.NewGuid().ToString("N") },
            "verifyGooglePayLoad" => Fail("payment not verified: nothing was paid"),
            "userDataBackup" => Backup(request),
            "userDataRestore" => Restore(request),
            "confirmCoupon" => Coupon(request),
            "getMailList" => MailList(request),
            "confirmMail" => ConfirmMail(request),
            "getBannedUser" => new JsonObject { ["success"] = true, ["info"] = Banned(request) ? 0 : 1 },
            _ => null,
        };
        if (answer == null) Reply(context, 404, "unknown function: " + function);
        else Reply(context, 200, MadCrypt.AESEncrypt256(answer.ToJsonString(compact), ServiceKey, IvSize));
    }

    static JsonObject Fail(JsonNode detail) => new JsonObject { ["success"] = false, ["detail"] = detail };
    static string Text(JsonNode node) => node?.ToString() ?? "";
    static string UserFile(string folder, string user) => Path.Combine(Folder, folder, Uri.EscapeDataString(user) + ".json");
    static JsonNode Load(string file, JsonNode empty) => File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)) : empty;
    static void Keep(string file, JsonNode node) => File.WriteAllText(file, node.ToJsonString(indented));

    /// <summary>{userId}: listed in banned.json (answered as info 0, banned; 1, good).</summary>
    static bool Banned(JsonObject request)
        => Load(Path.Combine(Folder, "banned.json"), new JsonArray()).AsArray().Any(id => Text(id) == Text(request["userId"]));

    /// <summary>{uid, data: the save} → {success}; the save is kept in backup/&lt;uid&gt;.json.</summary>
    static JsonObject Backup(JsonObject request)
    {
        string user = Text(request["uid"]);
        var save = request["data"];
        if (user == "" || save == null) return Fail("no user or no data");
        File.WriteAllText(UserFile("backup", user), save is JsonValue ? Text(save) : save.ToJsonString(compact));
        return new JsonObject { ["success"] = true };
    }

    /// <summary>{uid} → {success, detail: Base64 of the save AES-encrypted with the save key}.</summary>
    static JsonObject Restore(JsonObject request)
    {
        string file = UserFile("backup", Text(request["uid"]));
        if (Text(request["uid"]) == "" || !File.Exists(file)) return Fail("no backup");
        string cipher = MadCrypt.AESEncrypt256(File.ReadAllText(file), SaveKey, IvSize);
        return new JsonObject { ["success"] = true, ["detail"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(cipher)) };
    }

    /// <summary>{coupon, userId} → {success, item: {currency: amount}} or {success: false, detail: CouponNoUser/Unknown/Used}.
    /// coupons.json: {"CODE": {"cur_gem": 100, ...}}; used codes are kept in coupons_used.json: {"user": ["CODE"]}.</summary>
    static JsonObject Coupon(JsonObject request)
    {
        string user = Text(request["userId"]), code = Text(request["coupon"]).Trim();
        if (user == "") return Fail(CouponNoUser);
        var coupons = Load(Path.Combine(Folder, "coupons.json"), new JsonObject()).AsObject();
        var coupon = coupons.FirstOrDefault(c => string.Equals(c.Key, code, StringComparison.OrdinalIgnoreCase));
        if (coupon.Key == null) return Fail(CouponUnknown);
        string used_file = Path.Combine(Folder, "coupons_used.json");
        var used = Load(used_file, new JsonObject()).AsObject();
        if (used[user] is not JsonArray mine) used[user] = mine = new JsonArray();
        if (mine.Any(c => Text(c) == coupon.Key)) return Fail(CouponUsed);
        mine.Add(coupon.Key);
        Keep(used_file, used);
        return new JsonObject { ["success"] = true, ["item"] = coupon.Value.DeepClone() };
    }

    /// <summary>{userId} → {success, result: the user's mail}. mail/&lt;user&gt;.json: [{"mailId", "item": {currency: amount}, "message"}];
    /// a mail without a mailId gets one.</summary>
    static JsonObject MailList(JsonObject request)
    {
        string file = UserFile("mail", Text(request["userId"]));
        var mail = Load(file, new JsonArray()).AsArray();
        bool named = false;
        foreach (var m in mail.OfType<JsonObject>().Where(m => Text(m["mailId"]) == ""))
        {
            m["mailId"] = Guid.NewGuid().ToString("N");
            named = true;
        }
        if (named) Keep(file, mail);
        return new JsonObject { ["success"] = true, ["result"] = mail };
    }

    /// <summary>{mailId: [ids], isDel} → {success} when every mail was there; the mails are removed from their user's file.</summary>
    static JsonObject ConfirmMail(JsonObject request)
    {
        var ids = (request["mailId"] as JsonArray ?? new JsonArray()).Select(Text).ToHashSet();
        int found = 0;
        foreach (var file in Directory.GetFiles(Path.Combine(Folder, "mail"), "*.json"))
        {
            var mail = Load(file, new JsonArray()).AsArray();
            var confirmed = mail.Where(m => ids.Contains(Text(m?["mailId"]))).ToList();
            if (confirmed.Count == 0) continue;
            found += confirmed.Count;
            foreach (var m in confirmed) mail.Remove(m);
            Keep(file, mail);
        }
        return ids.Count > 0 && found == ids.Count ? new JsonObject { ["success"] = true } : Fail("no such mail");
    }
}
