// Stand-in for the Mad plugin: MadCrypt (AES-256), MadHttpsObject (HTTPS requests with a callback)
// and MadPlugin (the Android permission plugin).
// MadCrypt is real AES-256-CBC of its own scheme: key = SHA-256 of the key string, output =
// Base64(random 16-byte IV ‖ ciphertext); decrypting anything else (or with another key) gives "".
// MadHttpsObject sends real requests through the stand-ins' network (see UnityEngine/WWW.cs: only to
// GAME_SERVERS_URL) and calls back on the game's main thread in the next frame.
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Mad
{
    public static class MadCrypt
    {
        static readonly Encoding utf8 = new UTF8Encoding(false, true);

        static Aes Create(string key)
        {
            var aes = Aes.Create();
            aes.Key = SHA256.HashData(utf8.GetBytes(key ?? ""));
            return aes;
        }

        /// <summary>Encrypts a text; ivSize is taken as given (AES's IV is one 16-byte block).</summary>
        public static string AESEncrypt256(string plain, string key, int ivSize)
        {
            using var aes = Create(key);
            var iv = RandomNumberGenerator.GetBytes(16);
            var cipher = aes.EncryptCbc(utf8.GetBytes(plain ?? ""), iv, PaddingMode.PKCS7);
            var all = new byte[iv.Length + cipher.Length];
            iv.CopyTo(all, 0);
            cipher.CopyTo(all, iv.Length);
            return Convert.ToBase64String(all);
        }

        public static string AESDecrypt256(string cipher, string key, int ivSize)
        {
            try
            {
                var all = Convert.FromBase64String(cipher ?? "");
                using var aes = Create(key);
                return utf8.GetString(aes.DecryptCbc(all.AsSpan(16), all.AsSpan(0, 16), PaddingMode.PKCS7));
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is ArgumentException) { return ""; }
        }

        public static string Base64Decoding(string base64)
        {
            try { return utf8.GetString(Convert.FromBase64String(base64 ?? "")); }
            catch (Exception e) when (e is FormatException || e is ArgumentException) { return ""; }
        }
    }

    public class MadHttpsObject : IDisposable
    {
        public static MadHttpsObject Instance { get; } = new MadHttpsObject();
        int last_id;
        CancellationTokenSource cancel = new CancellationTokenSource();

        /// <summary>POSTs the form parameters (sent as written: "a=1&amp;b=2"); the callback gets (id, status, body).</summary>
        public int post(string url, string formParams, Action<int, int, string> callback)
            => Send(HttpMethod.Post, url, new StringContent(formParams ?? "", Encoding.UTF8, "application/x-www-form-urlencoded"), callback);

        public int get(string url, Action<int, int, string> callback) => Send(HttpMethod.Get, url, null, callback);

        int Send(HttpMethod method, string url, HttpContent content, Action<int, int, string> callback)
        {
            int id = ++last_id;
            var token = cancel.Token;
            var answer = StandInNet.Send(method, url, content, token);
            Loop.Post(() =>
            {
                if (token.IsCancellationRequested) return;
                var (status, body, error) = answer.Result;
                if (error != null) Debug.Log("MadHttpsObject " + method + " " + url + ": " + error);
                callback?.Invoke(id, status, error ?? Encoding.UTF8.GetString(body));
            }, answer);
            return id;
        }

        /// <summary>Drops the requests under way (their callbacks are not called).</summary>
        public void Dispose()
        {
            cancel.Cancel();
            cancel = new CancellationTokenSource();
        }
    }
}

public class MadPlugin
{
    public static MadPlugin instance { get; } = new MadPlugin();
    public bool debug { get; private set; }
    public void setPluginDebug(bool on) => debug = on;
    /// <summary>Every permission is held.</summary>
    public bool checkPermission(string permission) => true;
    public bool shouldShowRequestPermissionRationale(string permission) => false;
    /// <summary>Grants the permissions (a comma-separated list) and calls back (granted, permissions refused).</summary>
    public void requestPermission(string permissions, Action<bool, string[]> callback)
    {
        Debug.Log("MadPlugin.requestPermission " + permissions + ": granted");
        callback?.Invoke(true, Array.Empty<string>());
    }
}
