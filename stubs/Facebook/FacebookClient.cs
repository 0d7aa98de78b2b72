// Stand-in replacing the Facebook C# SDK's client: holds only what the app calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Facebook
{
    /// <summary>
    /// Builds the OAuth login address, reads the OAuth redirect, and makes Graph API calls.
    /// The Graph address comes from FACEBOOK_GRAPH_URL (read at each call), default
    /// https://graph.facebook.com/. Each *Async call returns at once; its completed event is
    /// raised on the SynchronizationContext current at the call, or on the thread pool.
    /// </summary>
    public class FacebookClient
    {
        private const string LoginDialogUrl = "https://www.facebook.com/dialog/oauth";
        private const string RedirectPage = "https://www.facebook.com/connect/login_success.html";
        private static readonly HttpClient Http = new HttpClient();
        private readonly string _accessToken;

        public FacebookClient()
        {
        }

        public FacebookClient(string accessToken)
        {
            _accessToken = accessToken;
        }

        public event EventHandler<FacebookApiEventArgs> GetCompleted;
        public event EventHandler<FacebookApiEventArgs> PostCompleted;
        public event EventHandler<FacebookApiEventArgs> DeleteCompleted;

        public Uri GetLoginUrl(IDictionary<string, object> parameters)
        {
            return new Uri(LoginDialogUrl + "?" + Encode(ToPairs(parameters)));
        }

        /// <summary>True only for the redirect page carrying access_token, error or error_description.</summary>
        public bool TryParseOAuthCallbackUrl(Uri url, out FacebookOAuthResult result)
        {
            result = null;
            if (url == null || !url.IsAbsoluteUri
                || !string.Equals(url.GetLeftPart(UriPartial.Path), RedirectPage, StringComparison.OrdinalIgnoreCase))
                return false;

            var values = new Dictionary<string, string>();
            foreach (string part in (url.Query.TrimStart('?') + "&" + url.Fragment.TrimStart('#')).Split('&'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    values[Decode(part.Substring(0, eq))] = Decode(part.Substring(eq + 1));
            }

            string token, error, description;
            values.TryGetValue("error", out error);
            values.TryGetValue("error_description", out description);
            // Only the access token and the error text are kept, so a redirect that carries just a
            // code gives false here. The SDK's FacebookOAuthResult also holds Code, State and the
            // expiry, which this stub drops.
            if (values.TryGetValue("access_token", out token))
                result = new FacebookOAuthResult(token, null);
            else if (error != null || description != null)
                result = new FacebookOAuthResult(null, description ?? error);
            return result != null;
        }

        public void GetAsync(string path)
        {
            GetAsync(path, null);
        }

        public void GetAsync(string path, object parameters)
        {
            Start(HttpMethod.Get, path, ToPairs(parameters), false, () => GetCompleted);
        }

        public void PostAsync(string path, object parameters)
        {
            Start(HttpMethod.Post, path, ToPairs(parameters), true, () => PostCompleted);
        }

        public void DeleteAsync(string path)
        {
            Start(HttpMethod.Delete, path, null, false, () => DeleteCompleted);
        }

        private void Start(HttpMethod method, string path, List<KeyValuePair<string, string>> parameters,
            bool inBody, Func<EventHandler<FacebookApiEventArgs>> handler)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            Task.Run(async () =>
            {
                FacebookApiEventArgs args;
                try
                {
                    args = new FacebookApiEventArgs(await SendAsync(method, path, parameters, inBody), null);
                }
                catch (Exception ex)
                {
                    args = new FacebookApiEventArgs(null, ex);
                }
                SendOrPostCallback raise = _ => { var h = handler(); if (h != null) h(this, args); };
                if (context != null)
                    context.Post(raise, null);
                else
                    raise(null);
            });
        }

        private async Task<object> SendAsync(HttpMethod method, string path, List<KeyValuePair<string, string>> parameters, bool inBody)
        {
            // The SDK takes its Graph address from its own settings and reads no environment
            // variable. Reading FACEBOOK_GRAPH_URL, again for each request, is this stub's own
            // behaviour.
            string baseUrl = Environment.GetEnvironmentVariable("FACEBOOK_GRAPH_URL");
            if (string.IsNullOrEmpty(baseUrl))
                baseUrl = "https://graph.facebook.com/";
            var url = new StringBuilder(baseUrl.TrimEnd('/') + "/" + (path ?? "").TrimStart('/'));

            var query = new List<KeyValuePair<string, string>>();
            if (!string.IsNullOrEmpty(_accessToken))
                query.Add(new KeyValuePair<string, string>("access_token", _accessToken));
            if (!inBody && parameters != null)
                query.AddRange(parameters);
            if (query.Count > 0)
                url.Append(url.ToString().Contains('?') ? "&" : "?").Append(Encode(query));

            using (var request = new HttpRequestMessage(method, url.ToString()))
            {
                if (inBody)
                    request.Content = new FormUrlEncodedContent(parameters ?? new List<KeyValuePair<string, string>>());
                using (HttpResponseMessage response = await Http.SendAsync(request))
                {
                    string body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode && !body.TrimStart().StartsWith("{"))
                        response.EnsureSuccessStatusCode();
                    object data = null;
                    JsonElement error;
                    if (!string.IsNullOrWhiteSpace(body))
                    {
                        using (JsonDocument doc = JsonDocument.Parse(body))
                        {
                            if (doc.RootElement.ValueKind == JsonValueKind.Object
                                && doc.RootElement.TryGetProperty("error", out error) && error.ValueKind == JsonValueKind.Object)
                                throw ToException(error);
                            data = Convert(doc.RootElement);
                        }
                    }
                    response.EnsureSuccessStatusCode();
                    return data;
                }
            }
        }

        private static Exception ToException(JsonElement error)
        {
            JsonElement value;
            string message = error.TryGetProperty("message", out value) ? value.ToString() : "Graph API error";
            string type = error.TryGetProperty("type", out value) ? value.ToString() : null;
            return type == "OAuthException" ? new FacebookOAuthException(message) : new FacebookApiException(message);
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var map = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        map[p.Name] = Convert(p.Value);
                    return map;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>An IDictionary&lt;string, object&gt; as is, or the public properties of any other object.</summary>
        private static List<KeyValuePair<string, string>> ToPairs(object parameters)
        {
            var pairs = new List<KeyValuePair<string, string>>();
            var dictionary = parameters as IDictionary<string, object>;
            if (dictionary != null)
                foreach (KeyValuePair<string, object> kv in dictionary)
                    pairs.Add(new KeyValuePair<string, string>(kv.Key, ToText(kv.Value)));
            else if (parameters != null)
                foreach (PropertyInfo p in parameters.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    pairs.Add(new KeyValuePair<string, string>(p.Name, ToText(p.GetValue(parameters))));
            return pairs;
        }

        private static string ToText(object value)
        {
            if (value is bool)
                return (bool)value ? "true" : "false";
            var formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : (value ?? "").ToString();
        }

        private static string Encode(List<KeyValuePair<string, string>> pairs)
        {
            var parts = new List<string>();
            foreach (KeyValuePair<string, string> kv in pairs)
                parts.Add(Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value ?? ""));
            return string.Join("&", parts);
        }

        private static string Decode(string s)
        {
            return Uri.UnescapeDataString(s.Replace('+', ' '));
        }
    }
}
