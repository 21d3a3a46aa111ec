// Stand-in for the apps-info server that the start screen asks for its recommended apps. It answers
// /appinfo/getUnityInfo/?app_id=...&platform=... with the list kept for that app id and platform in
// apps.json (baseUrl, apps with icon and link, more), and serves the pictures under pictures/.
// It listens on 127.0.0.1 only; the game reaches it through the engine stand-in's
// UNITY_STANDIN_HOSTS setting.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

public static class AppsInfoServer
{
    /// <summary>The host name the game's URL names.</summary>
    public const string HostName = "www.apps-info.example";

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>Serves the data beside this program on 127.0.0.1:port until the process ends.</summary>
    public static HttpListener Start(int port)
    {
        string folder = AppContext.BaseDirectory;
        var data = JObject.Parse(File.ReadAllText(Path.Combine(folder, "apps.json")));
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                Answer(context, data, folder);
            }
        });
        return listener;
    }

    static void Answer(HttpListenerContext context, JObject data, string folder)
    {
        var request = context.Request;
        var response = context.Response;
        byte[] body = null;
        string path = request.Url.AbsolutePath;
        if (path.TrimEnd('/') == "/appinfo/getUnityInfo")
        {
            var list = data[request.QueryString["app_id"] + "|" + request.QueryString["platform"]];
            if (list != null)
            {
                body = Encoding.UTF8.GetBytes(list.ToString());
                response.ContentType = "application/json";
            }
        }
        else if (path.StartsWith("/pictures/"))
        {
            string file = Path.Combine(folder, "pictures", Path.GetFileName(path));
            if (File.Exists(file))
            {
                body = File.ReadAllBytes(file);
                response.ContentType = "image/png";
            }
        }
        response.StatusCode = body == null ? 404 : 200;
        body = body ?? Encoding.UTF8.GetBytes("not found");
        response.OutputStream.Write(body, 0, body.Length);
        response.Close();
    }

    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        Start(port);
        Console.WriteLine($"apps-info stand-in on http://127.0.0.1:{port}/ (UNITY_STANDIN_HOSTS={HostName}=127.0.0.1:{port}); Enter stops it.");
        Console.ReadLine();
    }
}
