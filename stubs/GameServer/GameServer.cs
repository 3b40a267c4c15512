// Stand-in for the game's server, the backend NetworkManager calls at the server_address of Configs/app_config: a plain HTTP server on 127.0.0.1 serving the event feed, the event leaderboard, the score update, the classic highest score and its update, the user update and the ad event stream from what it keeps, one current event from current_event.json beside it and the scores and names it was sent. A body sent with PUT must come with its SHA-256 digest in the query ("sign").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using LitJson;

public sealed class GameServer : IDisposable
{
    // Copied beside the stubs assembly, under its own folder name, by Stubs.csproj.
    private const string EVENT_FILE = "GameServer/current_event.json";
    private const int TOP_LIST_SIZE = 50;
    // Players listed above and below the asking player in the nearby list.
    private const int NEARBY_RANGE = 2;
    private const int PARAM_ERROR = 955;

    private class Entry
    {
        public string UserId;
        public int Score;
        public long Time;
    }

    private readonly HttpListener listener = new HttpListener();
    private readonly JsonData eventData;
    private readonly object gate = new object();
    private readonly Dictionary<string, List<Entry>> boards = new Dictionary<string, List<Entry>>();
    private readonly Dictionary<string, long> boardUpdates = new Dictionary<string, long>();
    private readonly Dictionary<string, string> names = new Dictionary<string, string>();
    private readonly Dictionary<string, int> classicBests = new Dictionary<string, int>();
    private readonly List<string> adEvents = new List<string>();

    public string Address { get; private set; }

    /// <summary> The ad event stream's records received so far, as sent. </summary>
    public List<string> AdEvents
    {
        get { lock (gate) { return new List<string>(adEvents); } }
    }

    private GameServer(string address)
    {
        Address = address.TrimEnd('/');
        string folder = Path.GetDirectoryName(typeof(GameServer).Assembly.Location);
        eventData = JsonMapper.ToObject(File.ReadAllText(Path.Combine(folder, EVENT_FILE)));
        listener.Prefixes.Add(Address + "/");
    }

    /// <summary> Listens at the address (http://127.0.0.1:PORT) until disposed. </summary>
    public static GameServer Start(string address)
    {
        GameServer server = new GameServer(address);
        server.listener.Start();
        Task.Run(server.Serve);
        return server;
    }

    /// <summary> A port nothing listens on at this moment. </summary>
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Dispose()
    {
        listener.Close();
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            Answer(context);
        }
    }

    private void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string body;
        using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
        {
            body = reader.ReadToEnd();
        }
        string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
        int status;
        JsonData answer;
        lock (gate)
        {
            status = Handle(request.HttpMethod, path, request.QueryString, body, out answer);
        }
        Console.WriteLine("game server: " + request.HttpMethod + " " + request.Url.PathAndQuery + " " + status);

        HttpListenerResponse response = context.Response;
        response.StatusCode = status;
        response.StatusDescription = status == 200 ? "OK" : "Error";
        byte[] data = Encoding.UTF8.GetBytes(answer == null ? string.Empty : answer.ToJson());
        response.ContentType = "application/json";
        response.ContentLength64 = data.Length;
        response.OutputStream.Write(data, 0, data.Length);
        response.Close();
    }

    private int Handle(string method, string[] path, System.Collections.Specialized.NameValueCollection query, string body, out JsonData answer)
    {
        answer = null;
        if (method == "PUT" && query["sign"] != Digest(body))
        {
            return 403;
        }
        // /tbc/game_event/{call}/{user id}
        if (path.Length == 4 && path[0] == "tbc" && path[1] == "game_event")
        {
            string userId = path[3];
            switch (method + " " + path[2])
            {
                case "GET event_feeds":
                    answer = new JsonData();
                    answer["current_event"] = CurrentEvent();
                    return 200;
                case "GET leader_board":
                    string eventId = query["event_id"];
                    if (eventId != (string)CurrentEvent()["event_id"])
                    {
                        return PARAM_ERROR;
                    }
                    answer = Leaderboard(eventId, userId);
                    return 200;
                case "PUT update_score":
                    return UpdateScore(userId, body, out answer);
            }
        }
        // /tbc/leader_board/{call}/{user id}: the classic best of each player, the highest of all.
        if (path.Length == 4 && path[0] == "tbc" && path[1] == "leader_board")
        {
            switch (method + " " + path[2])
            {
                case "GET highest_score":
                    answer = new JsonData();
                    answer["score_info"] = new JsonData();
                    answer["score_info"]["score"] = classicBests.Count == 0 ? 0 : System.Linq.Enumerable.Max(classicBests.Values);
                    return 200;
                case "PUT update_highest_score":
                    return UpdateClassicScore(path[3], body, out answer);
            }
        }
        // /firehose/ad_event: the game's ad event stream; the records are kept.
        if (method == "POST" && path.Length == 2 && path[0] == "firehose" && path[1] == "ad_event")
        {
            adEvents.Add(body);
            answer = new JsonData();
            answer["status"] = 0;
            answer["msg"] = "ok";
            return 200;
        }
        // /user/{user id}
        if (path.Length == 2 && path[0] == "user" && method == "PUT")
        {
            return UpdateUser(path[1], body, out answer);
        }
        return 404;
    }

    /// <summary> The round of the event that runs now: rounds follow one another from first_start, period_days each. </summary>
    private JsonData CurrentEvent()
    {
        long first = DateTimeOffset.Parse((string)eventData["first_start"], CultureInfo.InvariantCulture).ToUnixTimeMilliseconds();
        long period = (long)TimeSpan.FromDays((int)eventData["period_days"]).TotalMilliseconds;
        long round = (DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - first) / period;

        JsonData current = new JsonData();
        current["event_id"] = (string)eventData["event_id"] + "_" + round;
        current["title"] = eventData["title"];
        current["desc"] = eventData["desc"];
        current["status"] = eventData["status"];
        current["config"] = eventData["config"];
        current["start_timestamp"] = first + round * period;
        current["deadline_timestamp"] = first + (round + 1) * period;
        return current;
    }

    /// <summary> Best score first; of equal scores, the one reached first. </summary>
    private List<Entry> Board(string eventId)
    {
        List<Entry> board;
        if (!boards.TryGetValue(eventId, out board))
        {
            board = new List<Entry>();
            boards[eventId] = board;
        }
        board.Sort((a, b) => a.Score != b.Score ? b.Score.CompareTo(a.Score) : a.Time.CompareTo(b.Time));
        return board;
    }

    private JsonData Leaderboard(string eventId, string userId)
    {
        List<Entry> board = Board(eventId);
        JsonData top = new JsonData();
        top.SetJsonType(JsonType.Array);
        for (int i = 0; i < board.Count && i < TOP_LIST_SIZE; i++)
        {
            top.Add(Item(board[i], i + 1));
        }
        JsonData nearby = new JsonData();
        nearby.SetJsonType(JsonType.Array);
        int self = board.FindIndex(entry => entry.UserId == userId);
        if (self >= 0)
        {
            for (int i = Math.Max(0, self - NEARBY_RANGE); i <= Math.Min(board.Count - 1, self + NEARBY_RANGE); i++)
            {
                nearby.Add(Item(board[i], i + 1));
            }
        }
        long updated;
        boardUpdates.TryGetValue(eventId, out updated);

        JsonData answer = new JsonData();
        answer["top_list"] = top;
        answer["nearby_list"] = nearby;
        answer["total_player_count"] = board.Count;
        answer["last_update_timestamp"] = updated;
        return answer;
    }

    /// <summary> A player who never sent a name goes without one. </summary>
    private JsonData Item(Entry entry, int rank)
    {
        JsonData item = new JsonData();
        item["user_id"] = entry.UserId;
        string name;
        if (names.TryGetValue(entry.UserId, out name))
        {
            item["user_name"] = name;
        }
        item["rank"] = rank;
        item["score_number_part"] = entry.Score.ToString(CultureInfo.InvariantCulture);
        return item;
    }

    /// <summary> Keeps the player's best in the running round. </summary>
    private int UpdateScore(string userId, string body, out JsonData answer)
    {
        answer = null;
        JsonData score = Parse(body);
        if (score == null || !score.ContainsKey("event_id") || !score.ContainsKey("score") || !score["score"].IsInt
            || (string)score["event_id"] != (string)CurrentEvent()["event_id"])
        {
            return PARAM_ERROR;
        }
        string eventId = (string)score["event_id"];
        List<Entry> board = Board(eventId);
        Entry entry = board.Find(e => e.UserId == userId);
        if (entry == null)
        {
            entry = new Entry { UserId = userId, Score = -1 };
            board.Add(entry);
        }
        if ((int)score["score"] > entry.Score)
        {
            entry.Score = (int)score["score"];
            entry.Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            boardUpdates[eventId] = entry.Time;
        }
        answer = new JsonData();
        answer["event_id"] = eventId;
        answer["score"] = entry.Score;
        return 200;
    }

    /// <summary> Keeps the player's best classic score. </summary>
    private int UpdateClassicScore(string userId, string body, out JsonData answer)
    {
        answer = null;
        JsonData score = Parse(body);
        if (score == null || !score.ContainsKey("score") || !score["score"].IsInt)
        {
            return PARAM_ERROR;
        }
        int best;
        classicBests.TryGetValue(userId, out best);
        classicBests[userId] = Math.Max(best, (int)score["score"]);
        answer = new JsonData();
        answer["score"] = classicBests[userId];
        return 200;
    }

    /// <summary> Keeps the name of an "update_user" that gives one; the other user updates are taken and not kept. </summary>
    private int UpdateUser(string userId, string body, out JsonData answer)
    {
        answer = null;
        JsonData update = Parse(body);
        if (update == null || !update.ContainsKey("action"))
        {
            return PARAM_ERROR;
        }
        if ((string)update["action"] == "update_user" && update.ContainsKey("user") && update["user"].ContainsKey("user_name")
            && update["user"]["user_name"] != null && update["user"]["user_name"].IsString)
        {
            names[userId] = (string)update["user"]["user_name"];
        }
        answer = new JsonData();
        answer["user_id"] = userId;
        string name;
        if (names.TryGetValue(userId, out name))
        {
            answer["user_name"] = name;
        }
        return 200;
    }

    private static JsonData Parse(string body)
    {
        try
        {
            JsonData data = JsonMapper.ToObject(body);
            return data != null && data.IsObject ? data : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    private static string Digest(string body)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(body))).ToLowerInvariant();
    }
}
