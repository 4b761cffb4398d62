// Stand-in for the game's server: answers the real-name config query and the time on 127.0.0.1.
using System;
using System.Net;
using System.Text;
using System.Threading;

public static class GameServer
{
    // Switches in order: pay limit, time limit, pay check, real name. All on unless a test sets others.
    public static string switches = "1111";
    private static HttpListener listener;

    public static void Start(string prefix)
    {
        listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        HttpListener l = listener;
        new Thread(() =>
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); } catch (Exception) { return; }
                Answer(ctx);
            }
        }) { IsBackground = true }.Start();
    }

    public static void Stop()
    {
        if (listener != null) listener.Close();
        listener = null;
    }

    private static void Answer(HttpListenerContext ctx)
    {
        string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
        string query = ctx.Request.Url.Query;
        string body = null;
        if (path == "q" && query.Contains("k=lvldbmsg") && query.Contains("para=_RealName_")) body = switches;
        else if (path == "time") body = DateTime.Now.ToString("o");
        byte[] data = Encoding.UTF8.GetBytes(body ?? "not found");
        ctx.Response.StatusCode = body == null ? 404 : 200;
        ctx.Response.OutputStream.Write(data, 0, data.Length);
        ctx.Response.Close();
    }

    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:18080/";
        Start(prefix);
        Console.WriteLine("GameServer on " + prefix + " (Enter to stop)");
        // With no console input (run in the background) it serves until Ctrl+C ends the process.
        if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
        Stop();
    }
}
