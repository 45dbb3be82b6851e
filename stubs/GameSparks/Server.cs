// Stand-in for the game's GameSparks server (no server here): in process, its state kept in gamesparks.json
// in the data folder. Accounts, the events logged through LogEventRequest, and the boards they feed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace GameSparks.Core
{
    internal static class Server
    {
        class Account
        {
            public string UserId, UserName, DisplayName, Password;
        }

        class LoggedEvent
        {
            public string UserId, EventKey;
            public DateTime When;
            public Dictionary<string, long> Values = new Dictionary<string, long>();
        }

        class State
        {
            public List<Account> Accounts = new List<Account>();
            public List<LoggedEvent> Events = new List<LoggedEvent>();
            public string SignedIn;
        }

        /// <summary>Each board: the event that feeds it, its column, and whether it keeps the highest value or the sum.</summary>
        static readonly Dictionary<string, (string Event, string Column, bool Sum, bool Weekly)> boards = new Dictionary<string, (string, string, bool, bool)>
        {
            { "MOST_XP", ("TOTALXP", "XP", false, false) },
            { "MOST_BINGO", ("BINGO", "BINGO", true, false) },
            { "ONLINEBINGO_LB_WEEKLY", ("ONLINEBINGO", "BINGO", true, true) },
        };

        static State state;
        static string statePath;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "gamesparks.json"); } }

        static State Data
        {
            get
            {
                if (state == null || statePath != FilePath)
                {
                    statePath = FilePath;
                    state = File.Exists(statePath) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(statePath)) : new State();
                }
                return state;
            }
        }

        static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented)); }

        static Account Current { get { return Data.Accounts.FirstOrDefault(a => a.UserId == Data.SignedIn); } }

        internal static bool SignedIn { get { return Current != null; } }

        internal static void SignOut()
        {
            Data.SignedIn = null;
            Save();
        }

        /// <summary>Answers on the next frame.</summary>
        internal static void Post(Action answer) { Player.Schedule(0f, answer); }

        internal static Dictionary<string, object> Error(string key, string value)
        {
            return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { key, value } } } };
        }

        internal static Dictionary<string, object> Handle(Dictionary<string, object> request)
        {
            string Text(string key) { return request.TryGetValue(key, out var v) ? v as string : null; }
            var kind = Text("@class");
            switch (kind)
            {
                case ".RegistrationRequest":
                    if (string.IsNullOrEmpty(Text("userName")) || string.IsNullOrEmpty(Text("password")))
                        return Error("DETAILS", "REQUIRED");
                    if (Data.Accounts.Any(a => string.Equals(a.UserName, Text("userName"), StringComparison.OrdinalIgnoreCase)))
                        return Error("USERNAME", "TAKEN");
                    var account = new Account { UserId = Guid.NewGuid().ToString("N").Substring(0, 24), UserName = Text("userName"), DisplayName = Text("displayName") ?? Text("userName"), Password = Text("password") };
                    Data.Accounts.Add(account);
                    Data.SignedIn = account.UserId;
                    Save();
                    return Details(account, true);
                case ".AuthenticationRequest":
                    var found = Data.Accounts.FirstOrDefault(a => string.Equals(a.UserName, Text("userName"), StringComparison.OrdinalIgnoreCase) && a.Password == Text("password"));
                    Data.SignedIn = found?.UserId;
                    Save();
                    return found == null ? Error("DETAILS", "UNRECOGNISED") : Details(found, false);
            }
            var player = Current;
            if (player == null)
                return Error("authentication", "NOTAUTHORIZED");
            switch (kind)
            {
                case ".AccountDetailsRequest":
                    return Details(player, false);
                case ".ChangeUserDetailsRequest":
                    if (Text("newPassword") != null)
                    {
                        if (Text("oldPassword") != player.Password)
                            return Error("DETAILS", "UNRECOGNISED");
                        player.Password = Text("newPassword");
                    }
                    if (!string.IsNullOrEmpty(Text("displayName")))
                        player.DisplayName = Text("displayName");
                    Save();
                    return Details(player, false);
                // Any event key is logged, and every request field holding a long is kept, while
                // fields of other types are dropped. GameSparks itself rejects event keys that are
                // not set up for the game.
                case ".LogEventRequest":
                    var logged = new LoggedEvent { UserId = player.UserId, EventKey = Text("eventKey"), When = DateTime.UtcNow };
                    foreach (var pair in request.Where(p => p.Value is long))
                        logged.Values[pair.Key] = (long)pair.Value;
                    Data.Events.Add(logged);
                    Save();
                    return new Dictionary<string, object> { { "@class", ".LogEventResponse" } };
                case ".LeaderboardDataRequest":
                    return Board(Text("leaderboardShortCode"), request.TryGetValue("entryCount", out var n) ? (long)n : 50, request.TryGetValue("offset", out var o) ? (long)o : 0);
                default:
                    return Error("@class", "UNSUPPORTED");
            }
        }

        static Dictionary<string, object> Details(Account a, bool newPlayer)
        {
            return new Dictionary<string, object>
            {
                { "userId", a.UserId }, { "displayName", a.DisplayName }, { "authToken", Guid.NewGuid().ToString() }, { "newPlayer", newPlayer }
            };
        }

        /// <summary>The board's rows, best first: rank, userId, userName, when, and its column.</summary>
        static Dictionary<string, object> Board(string code, long count, long offset)
        {
            // Only the three boards in boards exist here, whereas GameSparks serves the boards
            // configured for the game.
            if (code == null || !boards.TryGetValue(code, out var board))
                return Error("leaderboardShortCode", "INVALID");
            var now = DateTime.UtcNow;
            var weekStart = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
            var rows = Data.Events
                .Where(e => e.EventKey == board.Event && e.Values.ContainsKey(board.Column) && (!board.Weekly || e.When >= weekStart))
                .GroupBy(e => e.UserId)
                .Select(g => new
                {
                    UserId = g.Key,
                    Value = board.Sum ? g.Sum(e => e.Values[board.Column]) : g.Max(e => e.Values[board.Column]),
                    When = g.Max(e => e.When)
                })
                .OrderByDescending(r => r.Value).ThenBy(r => r.When)
                .ToList();
            var data = new List<object>();
            for (int i = (int)offset; i < rows.Count && data.Count < count; i++)
            {
                var account = Data.Accounts.FirstOrDefault(a => a.UserId == rows[i].UserId);
                data.Add(new Dictionary<string, object>
                {
                    { "rank", (long)(i + 1) }, { "userId", rows[i].UserId }, { "userName", account?.DisplayName },
                    { "when", rows[i].When.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) }, { board.Column, rows[i].Value }
                });
            }
            return new Dictionary<string, object> { { "leaderboardShortCode", code }, { "data", data } };
        }
    }
}
