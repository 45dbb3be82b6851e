// Stand-in for the PuzzleBank service (the studio's Azure Mobile Services backend, not here): a small HTTP
// server on this machine. Tables live in memory (tables/{Table}), blobs too (blobs/{container}/{name}), and
// the custom APIs the game calls (api/{name}) work on that data. Every call needs the application key in
// the X-ZUMO-APPLICATION header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PuzzleBankServer
{
    public sealed class PuzzleBankService : IDisposable
    {
        public const string DefaultKey = "local-puzzlebank-key";

        readonly HttpListener listener = new HttpListener();
        readonly string key;
        readonly Dictionary<string, List<JObject>> tables = new Dictionary<string, List<JObject>>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, byte[]> blobs = new Dictionary<string, byte[]>();
        readonly object gate = new object();
        int nextShortId = 1;

        PuzzleBankService(int port, string key)
        {
            this.key = key;
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public string Url { get; }

        /// <summary>Starts listening on 127.0.0.1 at that port.</summary>
        public static PuzzleBankService Start(int port, string key = DefaultKey) { return new PuzzleBankService(port, key); }

        public void Dispose() { listener.Close(); }

        /// <summary>Adds a row as the service's owner does (a promo code, say).</summary>
        public JToken Insert(string table, JObject item)
        {
            lock (gate)
                return Insert(table, item, true);
        }

        /// <summary>The rows of a table (a copy).</summary>
        public List<JObject> Rows(string table)
        {
            lock (gate)
                return Table(table).Select(r => (JObject)r.DeepClone()).ToList();
        }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Serve(context); }
                catch (Exception e) { Reply(context, 500, new JObject { ["error"] = e.Message }); }
            }
        }

        class Failure : Exception
        {
            public readonly int Status;
            public Failure(int status, string message) : base(message) { Status = status; }
        }

        void Serve(HttpListenerContext context)
        {
            var request = context.Request;
            if (request.Headers["X-ZUMO-APPLICATION"] != key && !request.Url.AbsolutePath.StartsWith("/blobs/"))
            {
                Reply(context, 401, new JObject { ["error"] = "Unauthorized" });
                return;
            }
            var parts = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            byte[] body;
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                body = memory.ToArray();
            }
            try
            {
                JToken result;
                lock (gate)
                {
                    switch (parts[0])
                    {
                        case "tables":
                            result = Tables(request.HttpMethod, parts[1], parts.Length > 2 ? parts[2] : null, Json(body), request.QueryString["$filter"]);
                            break;
                        case "api":
                            var args = request.QueryString.AllKeys.Where(k => k != null).ToDictionary(k => k, k => request.QueryString[k], StringComparer.OrdinalIgnoreCase);
                            result = Api(parts[1], args);
                            break;
                        case "blobs":
                            var name = string.Join("/", parts.Skip(1));
                            if (request.HttpMethod == "PUT")
                            {
                                blobs[name] = body;
                                result = new JValue(true);
                                break;
                            }
                            if (!blobs.TryGetValue(name, out var data))
                                throw new Failure(404, "No such blob");
                            context.Response.StatusCode = 200;
                            context.Response.OutputStream.Write(data, 0, data.Length);
                            context.Response.Close();
                            return;
                        default:
                            throw new Failure(404, "Not found");
                    }
                }
                Reply(context, 200, result);
            }
            catch (Failure f)
            {
                Reply(context, f.Status, new JObject { ["error"] = f.Message });
            }
        }

        static JObject Json(byte[] body)
        {
            return body.Length == 0 ? null : JObject.Parse(Encoding.UTF8.GetString(body));
        }

        static void Reply(HttpListenerContext context, int status, JToken result)
        {
            var bytes = Encoding.UTF8.GetBytes(result == null ? "null" : result.ToString(Formatting.None));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        List<JObject> Table(string name)
        {
            if (!tables.TryGetValue(name, out var rows))
                tables[name] = rows = new List<JObject>();
            return rows;
        }

        static string Text(JObject row, string column)
        {
            var token = row.GetValue(column, StringComparison.OrdinalIgnoreCase);
            return token == null || token.Type == JTokenType.Null ? null : token.ToString();
        }

        static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

        JObject Find(string table, string id)
        {
            return Table(table).FirstOrDefault(r => Text(r, "id") == id) ?? throw new Failure(404, "No such item");
        }

        /// <summary>Insert (POST), insert-or-update on the table's key (PATCH with no id), update, delete, lookup and read.</summary>
        JToken Tables(string method, string table, string id, JObject item, string filter)
        {
            var rows = Table(table);
            switch (method)
            {
                case "POST":
                    return Insert(table, item, false);
                // Azure Mobile Services updates a row only with an id in the path. Here a PATCH
                // without one is an insert-or-update, keyed on playerid and deviceid for
                // PlayerDevice and on id for other tables.
                case "PATCH" when id == null:
                    var existing = rows.FirstOrDefault(r => Key(table, r) == Key(table, item));
                    if (existing == null)
                        return Insert(table, item, false);
                    existing.Merge(item);
                    return existing;
                case "PATCH":
                    var row = Find(table, id);
                    row.Merge(item);
                    return row;
                case "DELETE":
                    rows.Remove(Find(table, id));
                    return null;
                case "GET" when id != null:
                    return Find(table, id);
                case "GET":
                    // Every matching row comes back in insertion order. $top, $skip, $orderby and
                    // $select are ignored, and there is no page limit such as the 50 rows Azure
                    // Mobile Services returns by default.
                    return new JArray(rows.Where(r => Matches(r, filter)));
                default:
                    throw new Failure(405, "Method not allowed");
            }
        }

        static string Key(string table, JObject row)
        {
            return Same(table, "PlayerDevice") ? Text(row, "playerid") + "|" + Text(row, "deviceid") : Text(row, "id");
        }

        /// <summary>Filters of the form (column eq 'value') joined with "and".</summary>
        static bool Matches(JObject row, string filter)
        {
            // Only eq terms joined by " and " are understood, with brackets and quotes stripped
            // and the value compared as case-sensitive text. Any other filter fails with 400,
            // whereas Azure Mobile Services accepts the full OData filter syntax.
            if (string.IsNullOrEmpty(filter))
                return true;
            foreach (var term in filter.Split(new[] { " and " }, StringSplitOptions.None))
            {
                var parts = term.Trim('(', ')', ' ').Split(new[] { " eq " }, 2, StringSplitOptions.None);
                if (parts.Length != 2)
                    throw new Failure(400, "Unsupported filter");
                if (Text(row, parts[0].Trim()) != parts[1].Trim().Trim('\'').Replace("''", "'"))
                    return false;
            }
            return true;
        }

        JToken Insert(string table, JObject item, bool owner)
        {
            if (item == null)
                throw new Failure(400, "No item");
            if (Same(table, "PromoCode") && !owner)
                throw new Failure(401, "Only the service's owner adds promo codes.");
            // Any id the client sends is dropped and a new one is made, while Azure Mobile
            // Services keeps a client-supplied string id.
            item.Remove("id");
            item.Remove("Id");
            if (Same(table, "ZALRADEXPlayer"))
            {
                var gamertag = Text(item, "gamertag");
                if (string.IsNullOrWhiteSpace(gamertag))
                    throw new Failure(400, "No gamer tag");
                var player = Table(table).FirstOrDefault(r => Same(Text(r, "gamertag"), gamertag));
                if (player != null)
                {
                    // A known gamer tag with its password signs that player in.
                    if (Text(player, "Password") == Text(item, "Password"))
                        return player;
                    throw new Failure(409, "CFHAZURE_ERROR_GAMERTAGALREADYEXISTS:Gamer tag already exists.");
                }
            }
            if (Same(table, "PuzzleApp") && Table(table).Any(r => Same(Text(r, "Name"), Text(item, "Name"))))
                throw new Failure(409, "An app with that name exists.");
            var id = Guid.NewGuid().ToString("N");
            item["id"] = id;
            if (Same(table, "PuzzleData"))
            {
                item["shortid"] = nextShortId++;
                item["downloadcount"] = 0;
                item["Likes"] = 0;
                item["createdAt"] = DateTime.UtcNow;
                item["containername"] = "puzzlethumbnails";
                item["resourcename"] = id + ".jpg";
                item["imageuri"] = Url + "blobs/puzzlethumbnails/" + id + ".jpg";
                // The fixed SAS string carries no signature. The blob route skips the key check
                // and needs no SAS, while Azure Storage accepts a write only with a signed SAS.
                item["sasquerystring"] = "sr=b";
            }
            Table(table).Add(item);
            return item;
        }

        static string Arg(Dictionary<string, string> args, string name)
        {
            return args.TryGetValue(name, out var value) ? value : null;
        }

        JToken Api(string name, Dictionary<string, string> args)
        {
            switch (name.ToLowerInvariant())
            {
                case "redeemcode":
                    var code = Table("PromoCode").FirstOrDefault(r => Same(Text(r, "code"), Arg(args, "promocode")));
                    if (code == null)
                        return new JObject { ["CodeStatus"] = "Invalid" };
                    return new JObject { ["CodeStatus"] = "OK", ["FeaturesUnlock"] = code["FeaturesUnlock"], ["VirtualGoods"] = code["VirtualGoods"] };
                case "updategamertagandpassword":
                    var player = Find("ZALRADEXPlayer", Arg(args, "id"));
                    if (Text(player, "secretcode") != null && Text(player, "secretcode") != Arg(args, "secretcode"))
                        throw new Failure(401, "Wrong secret code.");
                    if (Table("ZALRADEXPlayer").Any(r => r != player && Same(Text(r, "gamertag"), Arg(args, "gamertag"))))
                        throw new Failure(409, "CFHAZURE_ERROR_GAMERTAGALREADYEXISTS:Gamer tag already exists.");
                    player["gamertag"] = Arg(args, "gamertag");
                    player["Password"] = Arg(args, "password");
                    return player;
                case "removedevices":
                    Table("PlayerDevice").RemoveAll(r => Text(r, "deviceid") == Arg(args, "deviceid"));
                    return new JObject();
                case "deleteuserdeviceparing":
                    Table("PlayerDevice").RemoveAll(r => Text(r, "deviceid") == Arg(args, "deviceid") && Text(r, "playerid") == Arg(args, "playerid"));
                    return new JValue(string.Empty);
                case "incrementdownloadcount":
                    var downloaded = Find("PuzzleData", Arg(args, "puzzleid"));
                    downloaded["downloadcount"] = (int)downloaded["downloadcount"] + 1;
                    return new JObject();
                case "likepuzzle":
                    var liked = Find("PuzzleData", Arg(args, "puzzleid"));
                    var likes = Table("PuzzleLike");
                    if (likes.Any(r => Text(r, "puzzleid") == Arg(args, "puzzleid") && Text(r, "playerid") == Arg(args, "playerid")))
                        return new JObject { ["Succeeded"] = false, ["ErrorCode"] = 1 };
                    likes.Add(new JObject { ["puzzleid"] = Arg(args, "puzzleid"), ["playerid"] = Arg(args, "playerid") });
                    liked["Likes"] = (int)liked["Likes"] + 1;
                    return new JObject { ["Succeeded"] = true, ["NewCount"] = liked["Likes"] };
                case "dailypuzzles":
                    return Puzzles(args, DateTime.UtcNow.AddDays(-1), false);
                case "weeklypuzzles":
                    return Puzzles(args, DateTime.UtcNow.AddDays(-7), false);
                case "staffpickpuzzles":
                    return Puzzles(args, DateTime.MinValue, true);
                case "mostdownloadpuzzlesv2":
                    return Puzzles(args, DateTime.MinValue, false);
                case "postgamescore":
                    Table("GameScore").Add(new JObject
                    {
                        ["appid"] = Arg(args, "appid"), ["playerid"] = Arg(args, "playerid"), ["boardname"] = Arg(args, "boardname"),
                        ["gamesession"] = Arg(args, "gamesession"), ["score"] = int.Parse(Arg(args, "score") ?? "0"),
                    });
                    return new JObject();
                case "getleaderboard":
                    return new JArray(Table("GameScore")
                        .Where(r => Text(r, "appid") == Arg(args, "appid") && Text(r, "boardname") == Arg(args, "boardname"))
                        .OrderByDescending(r => (int)r["score"])
                        .Skip(int.Parse(Arg(args, "start") ?? "0")).Take(int.Parse(Arg(args, "count") ?? "10")));
                default:
                    throw new Failure(404, "No such API");
            }
        }

        /// <summary>The app's shared levels since that time (or the staff's picks), the most downloaded first.</summary>
        JArray Puzzles(Dictionary<string, string> args, DateTime since, bool staffPicks)
        {
            return new JArray(Table("PuzzleData")
                .Where(r => Text(r, "appid") == null || Text(r, "appid") == Arg(args, "appid"))
                .Where(r => (DateTime)r["createdAt"] >= since && (!staffPicks || r.Value<bool?>("staffpick") == true))
                .OrderByDescending(r => (int)r["downloadcount"])
                .Skip(int.Parse(Arg(args, "start") ?? "0")).Take(int.Parse(Arg(args, "count") ?? "20")));
        }
    }
}
