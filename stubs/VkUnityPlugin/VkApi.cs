// Stand-in for the VK social network's Unity plug-in and, behind it, the VK API server: a small in-memory directory
// of users and groups that the host fills; Login is a plain sign-in as its first user.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace com.playGenesis.VkUnityPlugin
{
    public class VkApi : MonoBehaviour
    {
        public static VkApi VkApiInstance;
        public static VkSettings VkSetts = new VkSettings();
        public static VKToken CurrentToken;

        readonly List<VKUser> users = new List<VKUser>();
        readonly Dictionary<long, long[]> friendIds = new Dictionary<long, long[]>();
        readonly List<string> groups = new List<string>();
        int lastRequestId;

        public event Action LoggedIn;

        void Awake() { VkApiInstance = this; }

        public bool IsUserLoggedIn { get { return VKToken.TokenValidFor() > 0; } }

        // Host side: a user of the directory and the ids of their friends.
        public void AddUser(VKUser user, params long[] friends)
        {
            users.Add(user);
            friendIds[user.id] = friends;
        }

        // Host side: a group that users can join.
        public void AddGroup(string id) { groups.Add(id); }

        public void Login()
        {
            CurrentToken = new VKToken { user_id = users[0].id, expiresAt = DateTime.Now.AddDays(1) };
            if (LoggedIn != null) LoggedIn();
        }

        public void Logout() { CurrentToken = null; }

        public void Call(VKRequest request)
        {
            StartCoroutine(Reply(request));
        }

        // The answer comes on the next frame, as a network reply would.
        IEnumerator Reply(VKRequest request)
        {
            yield return null;
            string[] parts = request.url.Split('?');
            // Query values are used as written, with no URL decoding, unlike the VK API server.
            Dictionary<string, string> args = parts.Length < 2 ? new Dictionary<string, string>() : parts[1].Split('&')
                .Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
            object response = Answer(parts[0], args);
            if (response == null)
            {
                string message = "Unknown method, user or group: " + request.url;
                // The error here carries only error_msg, whereas VK API errors also carry an
                // error_code.
                request.error = new VKError { error_msg = message, fullJson = JsonSerializer.Serialize(new { error = new { error_msg = message } }) };
            }
            else
                request.response = JsonSerializer.Serialize(new Dictionary<string, object> { { "response", response } });
            request.CallBackFunction(request);
        }

        object Answer(string method, Dictionary<string, string> args)
        {
            switch (method)
            {
                case "users.get":
                    List<object> found = args["user_ids"].Split(',').Select(id => Find(id)).ToList();
                    return found.Contains(null) ? null : found;
                case "friends.get":
                    VKUser user = FindUser(args["user_id"]);
                    if (user == null) return null;
                    long[] ids = friendIds[user.id];
                    int count = args.ContainsKey("count") ? int.Parse(args["count"]) : ids.Length;
                    // Items here are always full user objects, whatever the request asks, whereas
                    // the VK API's friends.get returns bare ids unless fields are requested.
                    return new { count = ids.Length, items = ids.Take(count).Select(id => Find(id.ToString())) };
                case "groups.join":
                    return groups.Contains(args["group_id"]) ? (object)1 : null;
                case "apps.sendRequest":
                    return FindUser(args["user_id"]) == null ? null : (object)++lastRequestId;
            }
            return null;
        }

        VKUser FindUser(string id) { return users.FirstOrDefault(u => u.id.ToString() == id); }

        object Find(string id)
        {
            VKUser u = FindUser(id);
            return u == null ? null : new { u.id, u.first_name, u.last_name, u.photo_200 };
        }
    }

    public class VkSettings
    {
        public bool forceOAuth;
        public bool revoke;
    }

    public class VKToken
    {
        public long user_id;
        public DateTime expiresAt;

        public static int TokenValidFor()
        {
            return VkApi.CurrentToken == null ? 0 : Math.Max(0, (int)(VkApi.CurrentToken.expiresAt - DateTime.Now).TotalSeconds);
        }
    }

    public class VKError
    {
        public string error_msg;
        public string fullJson;
    }

    public class VKRequest
    {
        public string url;
        public Action<VKRequest> CallBackFunction;
        public string response;
        public VKError error;
    }

    public class VKUser
    {
        public long id;
        public string first_name;
        public string last_name;
        public string photo_200;

        public static VKUser Deserialize(object user)
        {
            Dictionary<string, object> d = (Dictionary<string, object>)user;
            return new VKUser { id = (long)d["id"], first_name = (string)d["first_name"], last_name = (string)d["last_name"], photo_200 = (string)d["photo_200"] };
        }
    }

    public class DownloadResult
    {
        public Texture2D texture;
    }

    public class DownloadRequest
    {
        public string url;
        public Action<DownloadRequest> onFinished;
        public object[] CustomData;
        public DownloadResult DownloadResult;
    }

    // No network here: the result is a blank placeholder texture named after the url.
    public class Downloader : MonoBehaviour
    {
        public void download(DownloadRequest request)
        {
            request.DownloadResult = new DownloadResult { texture = new Texture2D(1, 1) { name = request.url } };
            request.onFinished(request);
        }
    }
}

namespace com.playGenesis.VkUnityPlugin.MiniJSON
{
    // JSON text to Dictionary<string, object>, List<object>, string, long, double, bool or null, by System.Text.Json.
    public static class Json
    {
        public static object Deserialize(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement);
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
