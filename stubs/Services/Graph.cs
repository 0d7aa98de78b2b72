// Local stand-in for the web services the app calls (worldweatheronline, the Bing picture
// archive, the Facebook Graph API), written from the app's callers, not from the real services.
// This part answers the few Graph calls the app makes, for the users in data/facebook.json.
// Wall posts are kept in memory while the server runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Services
{
    internal sealed class Graph
    {
        private const string FriendQuery = "SELECT uid,pic_square FROM user WHERE uid IN (SELECT uid2 FROM friend WHERE uid1=me())";

        private readonly List<User> _users = Feeds.Load<FacebookFile>("facebook.json").Users;
        private readonly Dictionary<string, string> _postOwners = new Dictionary<string, string>();
        private readonly object _lock = new object();
        private int _lastPost;

        public Reply Handle(string method, string path, Dictionary<string, string> args)
        {
            User user = _users.FirstOrDefault(u => u.AccessToken == args.GetValueOrDefault("access_token"));
            if (user == null)
                return Error("Invalid OAuth access token.", "OAuthException", 190);

            string node = path.Trim('/');
            if (method == "GET" && node == "me")
            {
                if (args.GetValueOrDefault("fields") == "id")
                    return Ok(new { id = user.Id });
                return Ok(new { id = user.Id, name = user.Name, first_name = user.FirstName, last_name = user.LastName });
            }
            if (method == "GET" && node == "fql")
            {
                // Only the one friend query is answered, compared after all whitespace is removed;
                // the real FQL endpoint parses any query.
                if (Squeeze(args.GetValueOrDefault("q", "")) != Squeeze(FriendQuery))
                    return Error("(#601) Parser error: unsupported query.", "GraphMethodException", 100);
                var friends = _users.Where(u => user.Friends.Contains(u.Id))
                    .Select(u => new { uid = long.Parse(u.Id), pic_square = u.PicSquare });
                return Ok(new { data = friends });
            }
            if (method == "POST" && node == "me/feed")
            {
                if (string.IsNullOrEmpty(args.GetValueOrDefault("message")))
                    return Error("(#100) Missing message or attachment.", "GraphMethodException", 100);
                lock (_lock)
                {
                    string id = user.Id + "_" + (++_lastPost);
                    _postOwners[id] = user.Id;
                    return Ok(new { id });
                }
            }
            if (method == "DELETE" && node.Length > 0)
            {
                lock (_lock)
                {
                    // A delete succeeds only for a post made by the same user while this server
                    // has been running, and any other id gets an error reply.
                    if (_postOwners.TryGetValue(node, out string owner) && owner == user.Id)
                    {
                        _postOwners.Remove(node);
                        return Ok(true);
                    }
                }
                return Error("Unsupported delete request.", "GraphMethodException", 100);
            }
            return Error("Unsupported " + method.ToLowerInvariant() + " request.", "GraphMethodException", 100);
        }

        // Whitespace does not matter when comparing queries.
        private static string Squeeze(string query)
        {
            return Regex.Replace(query, @"\s+", "");
        }

        private static Reply Ok(object value)
        {
            return Reply.Json(200, JsonSerializer.Serialize(value));
        }

        private static Reply Error(string message, string type, int code)
        {
            return Reply.Json(400, JsonSerializer.Serialize(new { error = new { message, type, code } }));
        }

        private sealed class FacebookFile { public List<User> Users { get; set; } }

        private sealed class User
        {
            public string Id { get; set; }
            public string Name { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string AccessToken { get; set; }
            public string PicSquare { get; set; }
            public List<string> Friends { get; set; }
        }
    }
}
