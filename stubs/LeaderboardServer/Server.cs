// Stand-in for the game's leaderboard server: a small HTTP server on 127.0.0.1 that keeps the posted
// arcade times per board and answers rank queries, as the game's arc_leaderboards calls it.
//   /leaderboards/add_time_arc_<short|endurance>[_coop].php?name=&time=&time_raw=&character=[&level=]...&hash=
//     stores the time when hash = MD5(name as sent + time + time_raw + character [+ level] + key);
//     a bad hash is refused with a line starting "E".
//   /leaderboards/get_rank_arc.php?q=NAME&mode=BOARD
//     answers the name's rank on that board as the first line, or nothing when it has no time.
// Short boards rank by the lowest time; endurance boards by the highest level, then the lowest time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public sealed class LeaderboardServer : IDisposable
{
    class Entry { public string name; public float time; public long level; }

    readonly Dictionary<string, List<Entry>> boards = new Dictionary<string, List<Entry>>();
    readonly HttpListener listener = new HttpListener();
    readonly string key;
    readonly Thread thread;

    /// <summary>The address the game's host is pointed at, e.g. http://127.0.0.1:5005.</summary>
    public string Address { get; private set; }

    public LeaderboardServer(int port, string key)
    {
        this.key = key;
        Address = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Address + "/");
        listener.Start();
        thread = new Thread(Serve) { IsBackground = true };
        thread.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { return; }
            string body;
            lock (boards) body = Answer(ctx.Request.Url);
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.ContentType = "text/plain";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }

    /// <summary>The query's values as sent, still escaped, and decoded.</summary>
    static Dictionary<string, string> Query(Uri url, bool decode)
    {
        Dictionary<string, string> q = new Dictionary<string, string>();
        foreach (string part in url.Query.TrimStart('?').Split('&'))
        {
            int eq = part.IndexOf('=');
            if (eq < 0) continue;
            string v = part.Substring(eq + 1);
            q[part.Substring(0, eq)] = decode ? WebUtility.UrlDecode(v) : v;
        }
        return q;
    }

    string Answer(Uri url)
    {
        string file = url.AbsolutePath.Substring(url.AbsolutePath.LastIndexOf('/') + 1);
        Dictionary<string, string> raw = Query(url, false), q = Query(url, true);
        string v;
        if (file.StartsWith("add_time_arc_") && file.EndsWith(".php"))
        {
            string board = file.Substring("add_time_arc_".Length, file.Length - "add_time_arc_".Length - ".php".Length);
            bool endurance = board.StartsWith("endurance");
            string signed = Get(raw, "name") + Get(q, "time") + Get(q, "time_raw") + Get(q, "character") + (endurance ? Get(q, "level") : "") + key;
            if (!q.TryGetValue("hash", out v) || v != Md5(signed)) return "ERROR: bad hash";
            float time;
            long level;
            if (!float.TryParse(Get(q, "time_raw"), NumberStyles.Float, CultureInfo.InvariantCulture, out time)) return "ERROR: bad time";
            long.TryParse(Get(q, "level"), out level);
            List<Entry> list;
            if (!boards.TryGetValue(board, out list)) boards[board] = list = new List<Entry>();
            Entry e = new Entry { name = Get(q, "name"), time = time, level = level };
            Entry old = list.FirstOrDefault(x => x.name == e.name);
            if (old == null) list.Add(e);
            else if (Better(e, old, endurance)) { old.time = e.time; old.level = e.level; }
            return "OK";
        }
        if (file == "get_rank_arc.php")
        {
            string board = Get(q, "mode");
            List<Entry> list;
            if (!boards.TryGetValue(board, out list)) return "";
            Entry me = list.FirstOrDefault(x => x.name == Get(q, "q"));
            if (me == null) return "";
            bool endurance = board.StartsWith("endurance");
            return (1 + list.Count(x => Better(x, me, endurance))) + "\n";
        }
        return "ERROR: unknown page";
    }

    static string Get(Dictionary<string, string> q, string k) { string v; return q.TryGetValue(k, out v) ? v : ""; }

    static bool Better(Entry a, Entry b, bool endurance)
    {
        if (endurance && a.level != b.level) return a.level > b.level;
        return a.time < b.time;
    }

    static string Md5(string s)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(s));
        return string.Concat(hash.Select(b => b.ToString("x2")));
    }

    public void Dispose()
    {
        listener.Stop();
        listener.Close();
    }
}
