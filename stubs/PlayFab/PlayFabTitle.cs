// Stand-in for the title's PlayFab server, in memory: device logins (an account per device id), display names,
// title data, shared groups, leaderboards by statistic and the title's three cloud scripts. It starts from the
// JSON seed file named by the setting PLAYFAB_SEED (shape in example/data/README.md), or empty when that is unset
// or absent, and starts again after EngineHost.Reset. The seed is read at the first request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
    internal static class PlayFabTitle
    {
        internal class Fault : Exception
        {
            public Fault(string message) : base(message) { }
        }

        class Account
        {
            public string PlayFabId { get; set; }
            public string DeviceId { get; set; }
            public string DisplayName { get; set; }
            public Dictionary<string, long> Statistics { get; set; } = new Dictionary<string, long>();
        }

        class Seed
        {
            public Dictionary<string, JsonElement> TitleData { get; set; }
            public Dictionary<string, Dictionary<string, JsonElement>> SharedGroups { get; set; }
            public List<Account> Accounts { get; set; }
        }

        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, PropertyNameCaseInsensitive = true };
        static Dictionary<string, string> s_titleData;
        static Dictionary<string, Dictionary<string, string>> s_groups;
        static List<Account> s_accounts;
        static Dictionary<string, Account> s_sessions;
        static bool s_loaded;

        // The next request reads the seed again; every session ends.
        public static void Unload()
        {
            s_loaded = false;
        }

        public static void EnsureLoaded()
        {
            if (s_loaded)
                return;
            string path = Environment.GetEnvironmentVariable("PLAYFAB_SEED");
            Seed seed = string.IsNullOrEmpty(path) || !File.Exists(path) ? new Seed() : JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), s_json);
            s_titleData = (seed.TitleData ?? new Dictionary<string, JsonElement>()).ToDictionary(e => e.Key, e => Text(e.Value));
            s_groups = (seed.SharedGroups ?? new Dictionary<string, Dictionary<string, JsonElement>>())
                .ToDictionary(g => g.Key, g => g.Value.ToDictionary(e => e.Key, e => Text(e.Value)));
            s_accounts = seed.Accounts ?? new List<Account>();
            s_sessions = new Dictionary<string, Account>();
            s_loaded = true;
        }

        // A JSON string stands for its text; any other value for its JSON.
        static string Text(JsonElement value)
        {
            return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
        }

        public static LoginResult Login(string deviceId, bool createAccount, out string ticket)
        {
            if (string.IsNullOrEmpty(deviceId))
                throw new Fault("Invalid device id");
            Account account = s_accounts.Find(a => a.DeviceId == deviceId);
            bool created = account == null;
            if (created)
            {
                if (!createAccount)
                    throw new Fault("User not found");
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(deviceId));
                account = new Account { PlayFabId = Convert.ToHexString(hash, 0, 8), DeviceId = deviceId };
                s_accounts.Add(account);
            }
            ticket = account.PlayFabId + "-" + Guid.NewGuid().ToString("N");
            s_sessions[ticket] = account;
            return new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = created };
        }

        static Account Caller(string ticket)
        {
            Account account;
            if (ticket == null || !s_sessions.TryGetValue(ticket, out account))
                throw new Fault("Session not found");
            return account;
        }

        public static GetAccountInfoResult GetAccountInfo(string ticket)
        {
            string name = Caller(ticket).DisplayName;
            return new GetAccountInfoResult { AccountInfo = new UserAccountInfo { TitleInfo = new UserTitleInfo { DisplayName = name } } };
        }

        public static UpdateUserTitleDisplayNameResult UpdateDisplayName(string ticket, string name)
        {
            Account caller = Caller(ticket);
            // Only an empty name or one that another account already holds is refused here; the
            // PlayFab service also refuses display names shorter than 3 or longer than 25
            // characters.
            if (string.IsNullOrEmpty(name) || s_accounts.Any(a => a != caller && a.DisplayName == name))
                throw new Fault("Name not available");
            caller.DisplayName = name;
            return new UpdateUserTitleDisplayNameResult();
        }

        public static GetTitleDataResult GetTitleData(List<string> keys)
        {
            return new GetTitleDataResult { Data = Pick(s_titleData, keys).ToDictionary(e => e.Key, e => e.Value) };
        }

        public static GetSharedGroupDataResult GetSharedGroupData(string groupId, List<string> keys)
        {
            Dictionary<string, string> group;
            if (groupId == null || !s_groups.TryGetValue(groupId, out group))
                throw new Fault("Shared group not found: " + groupId);
            return new GetSharedGroupDataResult { Data = Pick(group, keys).ToDictionary(e => e.Key, e => new SharedGroupDataRecord { Value = e.Value }) };
        }

        // All entries when no key list is given, else those of the given keys that exist (none for an empty list).
        static IEnumerable<KeyValuePair<string, string>> Pick(Dictionary<string, string> data, List<string> keys)
        {
            return keys == null ? data : data.Where(e => keys.Contains(e.Key));
        }

        // Highest value first; Position counts from 0 over the whole board.
        public static GetLeaderboardResult GetLeaderboard(string statistic, int start, int count)
        {
            var rows = s_accounts.Where(a => statistic != null && a.Statistics.ContainsKey(statistic))
                .OrderByDescending(a => a.Statistics[statistic]).ToList();
            var board = new List<PlayerLeaderboardEntry>();
            // Only count bounds the rows here, with no upper limit, while the PlayFab service
            // returns at most 100 leaderboard entries per request.
            for (int i = Math.Max(start, 0); i < rows.Count && board.Count < count; i++)
                board.Add(new PlayerLeaderboardEntry { PlayFabId = rows[i].PlayFabId, DisplayName = rows[i].DisplayName, StatValue = (int)rows[i].Statistics[statistic], Position = i });
            return new GetLeaderboardResult { Leaderboard = board };
        }

        public static RunCloudScriptResult RunCloudScript(string ticket, string actionId, object parameters)
        {
            Account caller = Caller(ticket);
            JsonElement args = JsonSerializer.SerializeToElement(parameters ?? new Dictionary<string, object>(), s_json);
            switch (actionId)
            {
                case "UpdateUserInfoToSharedData":
                {
                    string groupId = Arg(args, "gId");
                    if (!s_groups.ContainsKey(groupId))
                        s_groups[groupId] = new Dictionary<string, string>();
                    s_groups[groupId][caller.PlayFabId] = Arg(args, "udata");
                    return new RunCloudScriptResult { ActionLog = "Stored the data of " + caller.PlayFabId + " in " + groupId };
                }
                case "OnUpdateScore":
                {
                    // The client sends the statistic names wrapped in quotes.
                    string local = Arg(args, "localLeaderboardName").Trim('"');
                    string global = Arg(args, "globalLeaderboardName").Trim('"');
                    long points = long.Parse(Arg(args, "points").Trim('"'));
                    caller.Statistics[local] = points;
                    caller.Statistics[global] = points;
                    return new RunCloudScriptResult { ActionLog = "Set " + local + " and " + global + " of " + caller.PlayFabId + " to " + points };
                }
                case "CreateSharedGroup":
                {
                    string groupId = Arg(args, "gid");
                    if (!s_groups.ContainsKey(groupId))
                        s_groups[groupId] = new Dictionary<string, string>();
                    return new RunCloudScriptResult { ActionLog = "Created shared group " + groupId };
                }
                default:
                    throw new Fault("No cloud script action named " + actionId);
            }
        }

        static string Arg(JsonElement args, string name)
        {
            JsonElement value;
            if (args.ValueKind != JsonValueKind.Object || !args.TryGetProperty(name, out value) || value.ValueKind == JsonValueKind.Null)
                throw new Fault("Cloud script parameter missing: " + name);
            return Text(value);
        }
    }
}
