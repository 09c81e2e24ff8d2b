// Stand-in for the game's ranking server: HTTP on 127.0.0.1 that keeps each UserID's best score in memory and answers the top ten.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

/// <summary>
/// Serves POST /ranking on loopback from a background task. A body with UserID and a Score, given
/// as a JSON number or a numeric string, raises that user's in-memory best under a lock. The reply
/// is the top ten, highest first, with ties in ordinal UserID order. A bad body gives 400 and any
/// other request 404.
/// </summary>
public class RankingServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly Dictionary<string, long> best = new Dictionary<string, long>();

    public RankingServer(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>
    /// A loopback port that nothing listens on now.
    /// </summary>
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public void Stop()
    {
        listener.Close();
    }

    private async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch { return; }
            try { Answer(context); }
            catch { context.Response.Abort(); }
        }
    }

    private void Answer(HttpListenerContext context)
    {
        int status = 404;
        string reply = "{\"error\":\"not found\"}";
        if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath.TrimEnd('/') == "/ranking")
        {
            string text = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            string user;
            long score;
            if (TryRead(text, out user, out score))
            {
                status = 200;
                reply = Record(user, score);
            }
            else
            {
                status = 400;
                reply = "{\"error\":\"UserID and Score are required\"}";
            }
        }
        byte[] bytes = Encoding.UTF8.GetBytes(reply);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    private static bool TryRead(string text, out string user, out long score)
    {
        user = null;
        score = 0;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
            {
                JsonElement root = doc.RootElement, u, s;
                if (root.ValueKind != JsonValueKind.Object || !root.TryGetProperty("UserID", out u) || !root.TryGetProperty("Score", out s)) return false;
                if (u.ValueKind == JsonValueKind.Null || u.ValueKind == JsonValueKind.Undefined) return false;
                user = u.ValueKind == JsonValueKind.String ? u.GetString() : u.GetRawText();
                if (s.ValueKind == JsonValueKind.Number) return s.TryGetInt64(out score);
                return s.ValueKind == JsonValueKind.String && long.TryParse(s.GetString(), out score);
            }
        }
        catch (JsonException)
        {
            return false;
        }
    }

    private string Record(string user, long score)
    {
        lock (best)
        {
            long old;
            if (!best.TryGetValue(user, out old) || score > old) best[user] = score;
            var top = best.OrderByDescending(e => e.Value).ThenBy(e => e.Key, System.StringComparer.Ordinal).Take(10)
                .Select(e => new { UserID = e.Key, Score = e.Value });
            return JsonSerializer.Serialize(top);
        }
    }
}
