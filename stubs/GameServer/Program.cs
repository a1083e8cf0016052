// A plain stand-in for the game's server (not the server itself): it answers the routes InitApi posts
// ("/Master/get<X>Masters" from the bundled master data files, "/Startup/..." with fixed values), on 127.0.0.1 only,
// in the game's JSON serialization. Address: first argument, else "url" in server.json beside the program.
// Data: second argument, else the Resources folder beside the program (game/Resources, copied by the game's project).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using BrateVo.DotRike;
using GeneratedCommon.Serialization;
using GeneratedCommon.Serialization.Json;

namespace GameServer
{
    public sealed class StandInServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly string _dataDir;
        readonly ISerializerFactory _serializer = new JsonSerializerFactory();

        public StandInServer(string url, string dataDir)
        {
            if (!new Uri(url).IsLoopback) throw new ArgumentException("the stand-in listens on 127.0.0.1 only: " + url);
            Url = url.EndsWith("/") ? url : url + "/";
            _dataDir = dataDir;
            _listener.Prefixes.Add(Url);
        }

        public string Url { get; }

        public StandInServer Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await _listener.GetContextAsync(); } catch { return; }
                    _ = Task.Run(() => Answer(ctx));
                }
            });
            return this;
        }

        void Answer(HttpListenerContext ctx)
        {
            var res = ctx.Response;
            try
            {
                var body = Route(ctx.Request.Url.AbsolutePath);
                res.StatusCode = body == null ? 404 : 200;
                res.ContentType = "application/json";
                if (body != null) res.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                res.StatusCode = 500;
                var msg = Encoding.UTF8.GetBytes(e.Message);
                res.OutputStream.Write(msg, 0, msg.Length);
            }
            res.Close();
        }

        /// <summary>The answer's body for a route, or null for an unknown route.</summary>
        public byte[] Route(string path)
        {
            const string master = "/Master/get";
            if (path.StartsWith(master) && path.EndsWith("Masters"))
            {
                // "/Master/getItemMasters" answers GetItemMastersResponse: { "masters": <the ItemMaster.ItemMaster table> }
                var type = path.Substring(master.Length, path.Length - master.Length - 1);
                var table = File.ReadAllText(Path.Combine(_dataDir, type + "." + type + ".json"));
                return Encoding.UTF8.GetBytes("{\"masters\":" + table + "}");
            }
            switch (path)
            {
                case "/Startup/getMasterVersion": return _serializer.SerializeToBytes(new GetMasterVersionResponse(Version()));
                case "/Startup/getDateTimeNow": return _serializer.SerializeToBytes(new GetDateTimeNowResponse(DateTimeOffset.Now));
                case "/Startup/getServerUrl": return _serializer.SerializeToBytes(new GetServerUrlResponse(Url));
                case "/Startup/getResourceSetting": return _serializer.SerializeToBytes(new GetResourceSettingResponse(Url, new ResourceInfo[0], null));
            }
            return null;
        }

        /// <summary>Each table's version is its file's last write time, so a changed file is fetched again.</summary>
        MasterVersion Version()
        {
            var v = new MasterVersion();
            foreach (var p in typeof(MasterVersion).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
            {
                var f = Path.Combine(_dataDir, p.Name + "Master." + p.Name + "Master.json");
                if (File.Exists(f)) p.SetValue(v, File.GetLastWriteTimeUtc(f).Ticks.ToString());
            }
            return v;
        }

        public void Dispose() => _listener.Close();

        static async Task Main(string[] args)
        {
            var url = args.Length > 0 ? args[0]
                : JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server.json"))).RootElement.GetProperty("url").GetString();
            var data = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "Resources");
            using var server = new StandInServer(url, data).Start();
            Console.WriteLine("GameServer stand-in listening on " + server.Url + " (data: " + data + ")");
            await Task.Delay(-1);
        }
    }
}
