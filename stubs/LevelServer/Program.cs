// Stand-in for the game's server (levels.example): serves a folder of levels over HTTP on loopback.
// Folder layout: one subfolder per user; in it each level's LZMA file (no extension) with NAME.jpg beside it.
// The game's URLs stay http://levels.example/...; the run sends them here with http_proxy, so requests
// come in proxy form ("GET http://levels.example/game/... HTTP/1.1"); origin form ("GET /game/...") works too.
//   game/get_lev_data.php?t=levels&c=date&n=DESC|ASC&s=OFFSET -> {"par":[{"name":..,"user":..},...]}
//   game/lev/NAME -> the level's bytes;  game/lev_im/NAME.jpg -> its picture;  anything else -> 404.
// Usage: LevelServer FOLDER [PORT]   (port 8080 by default)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public static class LevelServer
{
    // Levels per answer of get_lev_data.php: one page of the menu's grid (12 tiles); s is the offset
    // of its first level. The game asks only for s=0.
    public const int PageSize = 12;

    // Starts listening on 127.0.0.1:port (0: any free port, see LocalEndpoint) and serves in the
    // background; Stop() on the returned listener ends it.
    public static TcpListener Start(string folder, int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread thread = new Thread(() =>
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; } // stopped
                ThreadPool.QueueUserWorkItem(_ => Answer(client, folder));
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return listener;
    }

    static void Answer(TcpClient client, string folder)
    {
        using (client)
        {
            try
            {
                client.ReceiveTimeout = 5000;
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.Latin1);
                string[] request = (reader.ReadLine() ?? "").Split(' ');
                // The headers are read and not needed.
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }

                if (request.Length != 3 || request[0] != "GET")
                {
                    Send(stream, "405 Method Not Allowed", "text/plain", Encoding.ASCII.GetBytes("Method Not Allowed"));
                    return;
                }
                string target = request[1];
                // Proxy form: drop "http://host".
                int scheme = target.IndexOf("://");
                if (scheme >= 0)
                {
                    int slash = target.IndexOf('/', scheme + 3);
                    target = slash < 0 ? "/" : target.Substring(slash);
                }
                int q = target.IndexOf('?');
                string path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q)).TrimStart('/');
                string query = q < 0 ? "" : target.Substring(q + 1);

                byte[] body = null;
                string type = null;
                if (path == "game/get_lev_data.php")
                {
                    body = List(folder, Query(query));
                    type = "application/json";
                }
                else if (path.StartsWith("game/lev/"))
                {
                    body = Read(folder, path.Substring("game/lev/".Length), "");
                    type = "application/octet-stream";
                }
                else if (path.StartsWith("game/lev_im/") && path.EndsWith(".jpg"))
                {
                    body = Read(folder, path.Substring("game/lev_im/".Length, path.Length - "game/lev_im/".Length - 4), ".jpg");
                    type = "image/jpeg";
                }

                if (body == null)
                {
                    Send(stream, "404 Not Found", "text/plain", Encoding.ASCII.GetBytes("Not Found"));
                }
                else
                {
                    Send(stream, "200 OK", type, body);
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
        }
    }

    static void Send(NetworkStream stream, string status, string type, byte[] body)
    {
        string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length
            + "\r\nConnection: close\r\n\r\n";
        byte[] headBytes = Encoding.ASCII.GetBytes(head);
        stream.Write(headBytes, 0, headBytes.Length);
        stream.Write(body, 0, body.Length);
    }

    static Dictionary<string, string> Query(string query)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? "" : pair.Substring(eq + 1);
            values[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
        }
        return values;
    }

    // The list of levels by date (the level file's last write time), newest first for n=DESC,
    // oldest first for n=ASC, PageSize of them from the offset s; null (404) for another t or c.
    static byte[] List(string folder, Dictionary<string, string> query)
    {
        string t, c, n, s;
        query.TryGetValue("t", out t);
        query.TryGetValue("c", out c);
        query.TryGetValue("n", out n);
        query.TryGetValue("s", out s);
        int offset;
        if (t != "levels" || c != "date" || (n != "DESC" && n != "ASC") || !int.TryParse(s ?? "0", out offset) || offset < 0)
        {
            return null;
        }

        var levels = new List<(string name, string user, DateTime date)>();
        foreach (string userDir in Users(folder))
        {
            foreach (string file in Directory.GetFiles(userDir))
            {
                string name = Path.GetFileName(file);
                // As the game's own list does: a file with an extension (the picture) is no level.
                if (!name.Contains("."))
                {
                    levels.Add((name, Path.GetFileName(userDir), File.GetLastWriteTimeUtc(file)));
                }
            }
        }
        var ordered = n == "DESC" ? levels.OrderByDescending(l => l.date) : levels.OrderBy(l => l.date);
        var page = ordered.ThenBy(l => l.name, StringComparer.Ordinal).Skip(offset).Take(PageSize);
        var json = new { par = page.Select(l => new { name = l.name, user = l.user }).ToArray() };
        return JsonSerializer.SerializeToUtf8Bytes(json);
    }

    // The bytes of NAME + extension in whichever user folder holds it; null when none does.
    static byte[] Read(string folder, string name, string extension)
    {
        if (name.Length == 0 || name.IndexOfAny(new[] { '.', '/', '\\' }) >= 0)
        {
            return null;
        }
        foreach (string userDir in Users(folder))
        {
            string file = Path.Combine(userDir, name + extension);
            if (File.Exists(file))
            {
                return File.ReadAllBytes(file);
            }
        }
        return null;
    }

    static IEnumerable<string> Users(string folder)
    {
        return Directory.Exists(folder) ? Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal) : Enumerable.Empty<string>();
    }
}

static class Program
{
    static int Main(string[] args)
    {
        int port = 8080;
        if (args.Length < 1 || args.Length > 2 || (args.Length == 2 && !int.TryParse(args[1], out port)))
        {
            Console.Error.WriteLine("usage: LevelServer FOLDER [PORT]");
            return 2;
        }
        if (!Directory.Exists(args[0]))
        {
            Console.Error.WriteLine("no such folder: " + args[0]);
            return 1;
        }
        TcpListener listener = LevelServer.Start(args[0], port);
        Console.WriteLine("serving " + Path.GetFullPath(args[0]) + " on http://" + listener.LocalEndpoint);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
