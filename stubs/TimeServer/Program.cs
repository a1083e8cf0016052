// A plain stand-in for a network time server (not a real NTP server): it answers each SNTP request
// on 127.0.0.1 with this machine's clock, so the game's TimeService (the daily gift) runs offline.
// Address: first argument ("127.0.0.1:port", port 0 takes a free one), else "address" in server.json
// beside the program. The game finds it through "ntp_servers" in game/Resources/Settings/AppSettings.json.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;

namespace TimeServer
{
    public sealed class SntpStandIn : IDisposable
    {
        static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        readonly UdpClient _udp;

        public SntpStandIn(string address)
        {
            var endPoint = IPEndPoint.Parse(address);
            if (!IPAddress.IsLoopback(endPoint.Address)) throw new ArgumentException("the stand-in listens on 127.0.0.1 only: " + address);
            _udp = new UdpClient(endPoint);
        }

        /// <summary>"127.0.0.1:port" as bound (the free port when 0 was asked for).</summary>
        public string Address => _udp.Client.LocalEndPoint.ToString();

        public SntpStandIn Start()
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    UdpReceiveResult request;
                    try { request = await _udp.ReceiveAsync(); } catch { return; }
                    if (request.Buffer.Length < 48) continue;
                    var reply = Answer(request.Buffer, DateTime.UtcNow);
                    try { await _udp.SendAsync(reply, reply.Length, request.RemoteEndPoint); } catch { return; }
                }
            });
            return this;
        }

        /// <summary>
        /// A server-mode packet: version from the request, stratum 1, the request's transmit time as
        /// originate time, and now as reference, receive and transmit time.
        /// </summary>
        static byte[] Answer(byte[] request, DateTime now)
        {
            var reply = new byte[48];
            reply[0] = (byte)((request[0] & 0x38) | 4);
            reply[1] = 1;
            Array.Copy(request, 40, reply, 24, 8);
            var ticks = (now - Epoch).Ticks;
            var seconds = (uint)(ticks / TimeSpan.TicksPerSecond);
            var fraction = (uint)((ulong)(ticks % TimeSpan.TicksPerSecond) * 0x100000000UL / TimeSpan.TicksPerSecond);
            foreach (var offset in new[] { 16, 32, 40 })
            {
                WriteBigEndian(reply, offset, seconds);
                WriteBigEndian(reply, offset + 4, fraction);
            }
            return reply;
        }

        static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            for (var i = 3; i >= 0; i--, value >>= 8) buffer[offset + i] = (byte)value;
        }

        public void Dispose() => _udp.Dispose();

        static async Task Main(string[] args)
        {
            var address = args.Length > 0 ? args[0]
                : JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "server.json"))).RootElement.GetProperty("address").GetString();
            using var server = new SntpStandIn(address).Start();
            Console.WriteLine("TimeServer stand-in answering SNTP on " + server.Address);
            await Task.Delay(-1);
        }
    }
}
