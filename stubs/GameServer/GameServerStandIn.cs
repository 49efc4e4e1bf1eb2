// Stand-in for the game's online server (its accounts and level database): a small HTTP server on this
// machine's loopback address that answers the game's ServerManager and the account sign-in from a JSON
// data file, and writes every change back to that file. Requests: POST /login, GET /users/search,
// GET /levels/search, /levels/quick, /levels/featured, /levels/user, POST /levels/submit,
// /levels/download, /levels/love, GET /songs/argofox, /songs/tasty, /songs/file, POST /sprites.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

/// <summary>
/// Loads the JSON data file into memory when constructed, then listens on a loopback address and
/// hands each accepted request to its own task until Dispose stops the listener, which ends the
/// accept loop. Parameters come from the query string, with form-body values overriding them; the
/// method and path pick an answer under one lock that AddUser shares, and every change rewrites the
/// whole file by moving a temporary file over it. Answers go out as JSON: a number that does not
/// parse gives 400 and an unknown route 404. Song lookups answer with a /songs/file URL on the same
/// host, which resolves the file under the lock (beside the data file, then beside the program) but
/// reads and sends the WAV outside it. Account names match case-insensitively, an empty name
/// matches nothing, and passwords are compared as SHA-256 hex.
/// </summary>
public sealed class GameServerStandIn : IDisposable
{
    static readonly JsonSerializerOptions fileOptions = new JsonSerializerOptions { WriteIndented = true };
    static readonly string[] customInfoNames = { "characterChoice", "boardChoice", "jetpackChoice", "flagChoice", "petChoice", "carChoice", "spaceshipChoice", "outlineColorChoice" };

    readonly HttpListener listener = new HttpListener();
    readonly string dataFile;
    readonly object gate = new object();
    readonly ServerData data;

    public string Url { get; }
    public int Port { get; }

    /// <summary>Serves on http://host:port/ (port 0: a free one) from the data file, which is made
    /// empty when it does not exist yet.</summary>
    public GameServerStandIn(string dataFile, string host = "127.0.0.1", int port = 0)
    {
        if (!IsLoopbackHost(host)) throw new ArgumentException("the server stand-in listens on this machine's loopback address only", nameof(host));
        this.dataFile = Path.GetFullPath(dataFile);
        data = Load(this.dataFile);
        if (!File.Exists(this.dataFile)) Save();
        Port = port == 0 ? FreePort() : port;
        Url = "http://" + host + ":" + Port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(AcceptLoop);
    }

    public void Dispose()
    {
        try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
    }

    public static bool IsLoopbackHost(string host)
    {
        if (host == "localhost") return true;
        return IPAddress.TryParse(host.Trim('[', ']'), out IPAddress address) && IPAddress.IsLoopback(address);
    }

    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    static ServerData Load(string file)
    {
        if (!File.Exists(file) || new FileInfo(file).Length == 0) return new ServerData();
        return JsonSerializer.Deserialize<ServerData>(File.ReadAllText(file), fileOptions) ?? new ServerData();
    }

    /// <summary>Writes the data file whole (through a temporary file, so a reader never sees half of it).</summary>
    void Save()
    {
        string folder = Path.GetDirectoryName(dataFile);
        if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        string temp = dataFile + ".tmp";
        File.WriteAllText(temp, JsonSerializer.Serialize(data, fileOptions));
        File.Move(temp, dataFile, true);
    }

    async Task AcceptLoop()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
            _ = Task.Run(() => Handle(context));
        }
    }

    void Handle(HttpListenerContext context)
    {
        HttpListenerResponse response = context.Response;
        try
        {
            NameValueCollection form = ReadParameters(context.Request);
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            if (path == "/songs/file")
            {
                ServeSong(form, response);
                return;
            }
            object answer;
            int status = 200;
            lock (gate)
            {
                answer = Answer(context.Request.HttpMethod, path, form, context.Request.Url, ref status);
            }
            WriteJson(response, status, answer);
        }
        catch (Exception e) when (e is FormatException || e is OverflowException)
        {
            WriteJson(response, 400, new { success = false, message = "Bad request: " + e.Message });
        }
        catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException) { }
    }

    object Answer(string method, string path, NameValueCollection p, Uri url, ref int status)
    {
        switch (method + " " + path)
        {
            case "POST /login": return Login(p["username"], p["password"]);
            case "GET /users/search": return new { users = SearchUsers(p["id"], p["name"]).Select(AccountInfo).ToArray() };
            case "GET /levels/search": return new { levels = SearchLevels(p["id"], p["name"], p["difficulties"], p["lengths"]).ToArray() };
            case "GET /levels/quick": return new { levels = QuickSearch(Int(p["choice"])).ToArray() };
            case "GET /levels/featured": return new { levels = data.Levels.Where(l => l.CurrentlyFeatured || l.CurrentlyInSpotlight).OrderByDescending(l => l.ID).ToArray() };
            case "GET /levels/user": return new { levels = data.Levels.Where(l => Same(l.Username, p["username"])).OrderByDescending(l => l.ID).ToArray() };
            case "POST /levels/submit": return Submit(p);
            case "POST /levels/download": return Count(Int(p["id"]), level => ++level.Downloads);
            case "POST /levels/love": return Count(Int(p["id"]), level => ++level.Likes);
            case "GET /songs/argofox": return SongData(data.Songs.FindIndex(s => s.Playlist == "argofox" && s.Song == Int(p["song"])), url, ref status);
            case "GET /songs/tasty": return SongData(data.Songs.FindIndex(s => s.Playlist == "tasty" && s.Album == Int(p["album"]) && s.Song == Int(p["song"])), url, ref status);
            case "POST /sprites": return AddSprite(p);
            default:
                status = 404;
                return new { success = false, message = "No such request: " + method + " " + path };
        }
    }

    // ---------- accounts ----------
    /// <summary>Adds an account (the next free ID) unless one of that name exists; false when it did.</summary>
    public bool AddUser(string username, string password)
    {
        lock (gate)
        {
            if (string.IsNullOrEmpty(username) || data.Users.Any(u => Same(u.Username, username))) return false;
            data.Users.Add(new UserRecord { ID = data.Users.Count == 0 ? 1 : data.Users.Max(u => u.ID) + 1, Username = username, PasswordHash = Hash(password ?? "") });
            Save();
            return true;
        }
    }

    /// <summary>The account of that name, or null: levels and sprites are refused without one.</summary>
    UserRecord Account(string username) { return data.Users.FirstOrDefault(u => Same(u.Username, username)); }

    object Login(string username, string password)
    {
        UserRecord user = Account(username);
        if (user == null) return new { success = false, message = "No account named " + username };
        if (!string.Equals(user.PasswordHash, Hash(password ?? ""), StringComparison.OrdinalIgnoreCase)) return new { success = false, message = "Wrong password" };
        return new { success = true, message = "Signed in as " + user.Username, account = AccountInfo(user) };
    }

    IEnumerable<UserRecord> SearchUsers(string id, string name)
    {
        if (!string.IsNullOrEmpty(id)) return data.Users.Where(u => u.ID == Int(id));
        string term = name ?? "";
        if (term.Length == 0) return Enumerable.Empty<UserRecord>();
        return data.Users.Where(u => (u.Username ?? "").Contains(term, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(u => Same(u.Username, term)).ThenBy(u => u.ID);
    }

    /// <summary>The account as the game's AS_AccountInfo: named text fields and the cosmetic choices.</summary>
    object AccountInfo(UserRecord user)
    {
        List<object> fields = new List<object>
        {
            new { name = "ID", stringValue = user.ID.ToString(CultureInfo.InvariantCulture) },
            new { name = "Username", stringValue = user.Username },
        };
        IEnumerable<LevelRecord> levels = data.Levels.Where(l => Same(l.Username, user.Username)).ToList();
        Dictionary<string, string> counted = new Dictionary<string, string>
        {
            ["LevelsFeatured"] = levels.Count(l => l.CurrentlyFeatured || l.PreviouslyFeatured).ToString(CultureInfo.InvariantCulture),
            ["LevelsInSpotlight"] = levels.Count(l => l.CurrentlyInSpotlight || l.PreviouslyInSpotlight).ToString(CultureInfo.InvariantCulture),
        };
        foreach (KeyValuePair<string, string> field in (user.Fields ?? new Dictionary<string, string>()).Where(f => !counted.ContainsKey(f.Key) && f.Key != "ID" && f.Key != "Username"))
            fields.Add(new { name = field.Key, stringValue = field.Value ?? "" });
        foreach (KeyValuePair<string, string> field in counted) fields.Add(new { name = field.Key, stringValue = field.Value });
        Dictionary<string, int> customInfo = customInfoNames.ToDictionary(n => n, n => user.CustomInfo != null && user.CustomInfo.TryGetValue(n, out int v) ? v : 0);
        return new { fields, customInfo };
    }

    // ---------- levels ----------
    IEnumerable<LevelRecord> SearchLevels(string id, string name, string difficulties, string lengths)
    {
        HashSet<int> ratings = IndexList(difficulties);
        HashSet<int> lengthSet = IndexList(lengths);
        IEnumerable<LevelRecord> found = !string.IsNullOrEmpty(id)
            ? data.Levels.Where(l => l.ID == Int(id))
            : data.Levels.Where(l => (l.Name ?? "").Contains(name ?? "", StringComparison.OrdinalIgnoreCase));
        return found.Where(l => (ratings.Count == 0 || ratings.Contains(l.Rating)) && (lengthSet.Count == 0 || lengthSet.Contains(l.Length)))
            .OrderByDescending(l => l.ID);
    }

    /// <summary>The filter lists the game sends: selected indices, each followed by "|" ("0|2|"); empty selects all.</summary>
    static HashSet<int> IndexList(string list)
    {
        return new HashSet<int>((list ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).Select(Int));
    }

    const int QuickSearchSize = 50;

    /// <summary>0 newest, 1 most downloaded, 2 most loved, 3 featured or in the spotlight at any time.</summary>
    IEnumerable<LevelRecord> QuickSearch(int choice)
    {
        IEnumerable<LevelRecord> levels;
        switch (choice)
        {
            case 1: levels = data.Levels.OrderByDescending(l => l.Downloads).ThenByDescending(l => l.ID); break;
            case 2: levels = data.Levels.OrderByDescending(l => l.Likes).ThenByDescending(l => l.ID); break;
            case 3: levels = data.Levels.Where(l => l.CurrentlyFeatured || l.PreviouslyFeatured || l.CurrentlyInSpotlight || l.PreviouslyInSpotlight).OrderByDescending(l => l.ID); break;
            default: levels = data.Levels.OrderByDescending(l => l.ID); break;
        }
        return levels.Take(QuickSearchSize);
    }

    /// <summary>
    /// Stores a new level under a new ID, or, with serverFlag set, updates the level with serverID
    /// (its owner only, and never once it has been featured). Answers message, found (stored) and id.
    /// </summary>
    object Submit(NameValueCollection p)
    {
        string username = p["username"];
        UserRecord user = Account(username);
        if (user == null) return new { message = "No account named " + username + "; sign in to submit levels", found = false, id = 0 };
        bool update = Int(p["serverFlag"]) != 0;
        int serverID = Int(p["serverID"]);
        LevelRecord level;
        if (update)
        {
            level = data.Levels.FirstOrDefault(l => l.ID == serverID);
            if (level == null) return new { message = "No level with ID " + serverID + " to update", found = false, id = serverID };
            if (!Same(level.Username, user.Username)) return new { message = "Level " + serverID + " belongs to another account", found = false, id = serverID };
            if (level.CurrentlyFeatured || level.PreviouslyFeatured || level.CurrentlyInSpotlight || level.PreviouslyInSpotlight)
                return new { message = "Level " + serverID + " has been featured and can no longer be updated", found = false, id = serverID };
            level.Version++;
        }
        else
        {
            level = new LevelRecord { ID = data.Levels.Count == 0 ? 1 : data.Levels.Max(l => l.ID) + 1, Username = user.Username, Version = 1 };
            data.Levels.Add(level);
        }
        level.Name = p["name"] ?? "";
        level.Description = p["description"] ?? "";
        level.Rating = Int(p["rating"]);
        level.LevelData = p["levelData"] ?? "";
        level.Length = Int(p["length"]);
        level.SongName = p["songName"] ?? "";
        level.Date = p["date"] ?? "";
        Save();
        return new { message = update ? "Level " + level.ID + " updated" : "Level " + level.ID + " uploaded", found = true, id = level.ID };
    }

    object Count(int id, Func<LevelRecord, int> increment)
    {
        LevelRecord level = data.Levels.FirstOrDefault(l => l.ID == id);
        if (level == null) return new { success = false, count = 0 };
        int count = increment(level);
        Save();
        return new { success = true, count };
    }

    // ---------- songs ----------
    object SongData(int index, Uri url, ref int status)
    {
        if (index < 0)
        {
            status = 404;
            return new { AssetBundleURL = "", AssetName = "", URL = "" };
        }
        string file = url.GetLeftPart(UriPartial.Authority) + "/songs/file?index=" + index;
        return new { AssetBundleURL = file, AssetName = data.Songs[index].AssetName ?? "", URL = file };
    }

    void ServeSong(NameValueCollection p, HttpListenerResponse response)
    {
        string path = null;
        lock (gate)
        {
            int index = Int(p["index"]);
            if (index >= 0 && index < data.Songs.Count && !string.IsNullOrEmpty(data.Songs[index].File))
            {
                // Beside the data file first, then beside the server program (where the sample songs are copied).
                path = Path.Combine(Path.GetDirectoryName(dataFile), data.Songs[index].File);
                if (!File.Exists(path)) path = Path.Combine(AppContext.BaseDirectory, data.Songs[index].File);
            }
        }
        if (path == null || !File.Exists(path))
        {
            WriteJson(response, 404, new { success = false, message = "No such song" });
            return;
        }
        byte[] bytes = File.ReadAllBytes(path);
        response.StatusCode = 200;
        response.ContentType = "audio/wav";
        response.ContentLength64 = bytes.Length;
        response.OutputStream.Write(bytes, 0, bytes.Length);
        response.Close();
    }

    // ---------- sprites ----------
    object AddSprite(NameValueCollection p)
    {
        UserRecord user = Account(p["username"]);
        if (user == null) return new { success = false, message = "No account named " + p["username"] + "; sign in to submit sprites" };
        string png = p["png"] ?? "";
        byte[] bytes;
        try { bytes = Convert.FromBase64String(png); }
        catch (FormatException) { return new { success = false, message = "The sprite is not base64" }; }
        if (bytes.Length < 8 || bytes[0] != 0x89 || bytes[1] != (byte)'P' || bytes[2] != (byte)'N' || bytes[3] != (byte)'G')
            return new { success = false, message = "The sprite is not a PNG image" };
        SpriteRecord sprite = new SpriteRecord
        {
            ID = data.Sprites.Count == 0 ? 1 : data.Sprites.Max(s => s.ID) + 1,
            Name = p["name"] ?? "",
            Description = p["description"] ?? "",
            Username = user.Username,
            Png = png,
            Date = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        };
        data.Sprites.Add(sprite);
        Save();
        return new { success = true, message = "Sprite " + sprite.ID + " stored" };
    }

    // ---------- plumbing ----------
    /// <summary>The query string's parameters, and a form-encoded body's on top of them.</summary>
    static NameValueCollection ReadParameters(HttpListenerRequest request)
    {
        NameValueCollection values = HttpUtility.ParseQueryString(request.Url.Query);
        if (request.HasEntityBody)
        {
            using StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8);
            NameValueCollection form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            foreach (string key in form.AllKeys) if (key != null) values[key] = form[key];
        }
        return values;
    }

    static void WriteJson(HttpListenerResponse response, int status, object answer)
    {
        byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
        response.StatusCode = status;
        response.ContentType = "application/json; charset=utf-8";
        response.ContentLength64 = body.Length;
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    static int Int(string text)
    {
        return string.IsNullOrEmpty(text) ? 0 : int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    static bool Same(string a, string b)
    {
        return string.Equals(a ?? "", b ?? "", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(a);
    }

    /// <summary>SHA-256 of the text's UTF-8 bytes in hexadecimal, as PasswordHash is kept.</summary>
    public static string Hash(string text)
    {
        return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
