// Stand-in of the Facebook C# SDK, which no registry serves here: builds the sign-in address on
// http://www.facebook.com/dialog/oauth, parses the token or error from the address the browser lands
// on, and calls http://graph.facebook.com with the access token, JSON in and out.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Facebook
{
    public class JsonObject : Dictionary<string, object> { }

    public class FacebookApiException : Exception
    {
        public FacebookApiException(string message) : base(message) { }
    }

    public class FacebookApiEventArgs : AsyncCompletedEventArgs
    {
        private readonly object _result;
        public FacebookApiEventArgs(Exception error, bool cancelled, object userState, object result) : base(error, cancelled, userState) { _result = result; }
        public object GetResultData() { return _result; }
    }

    public class FacebookMediaObject
    {
        private byte[] _value;
        public string ContentType { get; set; }
        public string FileName { get; set; }
        public FacebookMediaObject SetValue(byte[] value) { _value = value; return this; }
        public byte[] GetValue() { return _value; }
    }

    public class FacebookClient
    {
        private readonly string _accessToken;
        public FacebookClient(string accessToken) { _accessToken = accessToken; }

        public event EventHandler<FacebookApiEventArgs> GetCompleted;
        public event EventHandler<FacebookApiEventArgs> PostCompleted;

        public void GetAsync(string path) { Call(HttpMethod.Get, path, null, GetCompleted); }

        /// <summary>
        /// Parameters must be a dictionary in this stub, and anything else throws an
        /// InvalidCastException in the caller before any request; the Facebook C# SDK also accepts
        /// an anonymous object.
        /// </summary>
        public void PostAsync(string path, object parameters) { Call(HttpMethod.Post, path, (IDictionary<string, object>)parameters, PostCompleted); }

        private void Call(HttpMethod method, string path, IDictionary<string, object> parameters, EventHandler<FacebookApiEventArgs> completed)
        {
            Task.Run(async () =>
            {
                object result = null;
                Exception error = null;
                try
                {
                    string address = "http://graph.facebook.com" + path + (path.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(_accessToken ?? "");
                    var request = new HttpRequestMessage(method, address);
                    if (parameters != null)
                    {
                        var form = new MultipartFormDataContent();
                        foreach (var p in parameters)
                        {
                            if (p.Value is FacebookMediaObject media)
                            {
                                var file = new ByteArrayContent(media.GetValue());
                                file.Headers.TryAddWithoutValidation("Content-Type", media.ContentType);
                                form.Add(file, p.Key, media.FileName);
                            }
                            else form.Add(new StringContent(Convert.ToString(p.Value)), p.Key);
                        }
                        request.Content = form;
                    }
                    using (var client = new HttpClient())
                    using (HttpResponseMessage response = await client.SendAsync(request))
                    {
                        result = ToJson(JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement);
                        if (result is JsonObject json && json.TryGetValue("error", out object e))
                            throw new FacebookApiException((string)((JsonObject)e)["message"]);
                    }
                }
                catch (Exception x)
                {
                    error = x;
                    result = null;
                }
                completed?.Invoke(this, new FacebookApiEventArgs(error, false, null, result));
            });
        }

        private static object ToJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = ToJson(p.Value);
                    return o;
                case JsonValueKind.Array: return e.EnumerateArray().Select(ToJson).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }

    public class FacebookOAuthClient
    {
        public string AppId { get; set; }
        public Uri RedirectUri { get; set; } = new Uri("http://www.facebook.com/connect/login_success.html");

        public Uri GetLoginUrl(IDictionary<string, object> parameters)
        {
            var all = new Dictionary<string, object> { { "client_id", AppId }, { "redirect_uri", RedirectUri } };
            foreach (var p in parameters) all[p.Key] = p.Value;
            return new Uri("http://www.facebook.com/dialog/oauth?" + string.Join("&", all.Select(p => p.Key + "=" + Uri.EscapeDataString(Convert.ToString(p.Value)))));
        }
    }

    /// <summary>The outcome of a sign-in, read from the query and fragment of the address landed on.</summary>
    public class FacebookOAuthResult
    {
        public bool IsSuccess { get { return AccessToken != null; } }
        public string AccessToken { get; private set; }
        public string ErrorReason { get; private set; }
        public string ErrorDescription { get; private set; }

        public static bool TryParse(string uriString, out FacebookOAuthResult result)
        {
            result = null;
            if (!Uri.TryCreate(uriString, UriKind.Absolute, out Uri uri)) return false;
            var values = (uri.Query.TrimStart('?') + "&" + uri.Fragment.TrimStart('#')).Split('&')
                .Where(p => p.Contains("=")).Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
            values.TryGetValue("access_token", out string token);
            values.TryGetValue("error", out string error);
            if (token == null && error == null) return false;
            values.TryGetValue("error_reason", out string reason);
            values.TryGetValue("error_description", out string description);
            result = new FacebookOAuthResult { AccessToken = token, ErrorReason = reason, ErrorDescription = description };
            return true;
        }
    }
}
