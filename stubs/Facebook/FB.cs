// Stand-in for the Facebook SDK for Unity (Facebook.Unity, Facebook.MiniJSON): no network and no
// account. The login signs in the user that FB_USER names, the Graph answers from the JSON files
// under the folder that FB_GRAPH_DIR names, and dialogs write what they would send.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { string PostId { get; } }
    public interface IAppRequestResult : IResult { }
    public interface IAppInviteResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IShareResult, IAppRequestResult, IAppInviteResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public string PostId { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>
        /// Completes at once and calls onInitComplete before returning; no app id is read and
        /// onHideUnity is never called.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { UnityEngine.Debug.Log("Facebook: app activated"); }

        /// <summary>Signs in the user that FB_USER names with the permissions asked for; with none set the login is cancelled.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            string user = Environment.GetEnvironmentVariable("FB_USER");
            AccessToken.CurrentAccessToken = string.IsNullOrEmpty(user) ? null
                : new AccessToken { UserId = user, Permissions = (permissions ?? new string[0]).ToList() };
            callback?.Invoke(new Result { Cancelled = !IsLoggedIn });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; }

        /// <summary>Succeeds with no post id while a user is signed in, else is cancelled.</summary>
        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            if (IsLoggedIn)
            {
                UnityEngine.Debug.Log("Facebook: shared " + contentURL);
            }
            callback?.Invoke(new Result { Cancelled = !IsLoggedIn });
        }

        /// <summary>
        /// Shows no dialog: recipients, filters, exclusions, maxRecipients and data are ignored,
        /// and the result is always a success with no request or recipient ids.
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
            int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            UnityEngine.Debug.Log("Facebook: app request \"" + title + "\": " + message);
            callback?.Invoke(new Result());
        }

        /// <summary>Answers from FB_GRAPH_DIR: "/me/friends" is me/friends.json; a missing file is an error result.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            // The HTTP method is ignored, and the whole query, including any query string, becomes
            // the file name.
            string path = Path.Combine(Environment.GetEnvironmentVariable("FB_GRAPH_DIR") ?? ".", query.TrimStart('/') + ".json");
            Result result = File.Exists(path) ? new Result { RawResult = File.ReadAllText(path) } : new Result { Error = "No Graph answer for " + query };
            callback?.Invoke(result);
        }

        public static class Mobile
        {
            /// <summary>
            /// previewImageUrl is ignored and the invite always succeeds.
            /// </summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                UnityEngine.Debug.Log("Facebook: app invite " + appLinkUrl);
                callback?.Invoke(new Result());
            }
        }
    }
}

namespace Facebook.MiniJSON
{
    /// <summary>Handed on to System.Text.Json: objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;.</summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return Convert(document.RootElement);
            }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : (object)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
