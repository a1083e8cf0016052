/*
 * Gets the current UTC time over SNTP. It tries each entry of the static NtpServers array in order
 * and returns the first successful reply, or null if every server fails. Each attempt opens its
 * own UdpClient, sends one 48-byte request, waits up to ReceiveTimeout for the answer, and turns
 * the reply's transmit seconds into a DateTimeOffset.
 */
using System;
using System.Linq;

namespace BrateVo.DotRike.Game
{
    /// <summary>
    /// Queries NTP servers in order and returns the first time that arrives. The list comes from
    /// the settings ("ntp_servers" in Settings/AppSettings, "host" or "host:port"); these public servers
    /// are used until the settings are applied.
    /// </summary>
    public class TimeService
    {
        /// <summary>
        /// Static, so replacing the array changes the servers for every TimeService instance.
        /// </summary>
        public static string[] NtpServers { get; set; } = new string[]{
            "ntp.nict.jp",
            "time.google.com",
            "time.windows.com"
        };

        /// <summary>
        /// In milliseconds; a timed-out receive throws, which makes that server return null so the
        /// next one is tried.
        /// </summary>
        private const int ReceiveTimeout = 1000;

        public DateTimeOffset? GetNtpTime()
        {
            foreach (var ntpServer in NtpServers)
            {
                var dateTimeOffset = GetNtpTime(ntpServer);
                if (dateTimeOffset.HasValue)
                {
                    return dateTimeOffset;
                }
            }

            return null;
        }
        private DateTimeOffset? GetNtpTime(string ntpServer)
        {
            var ipLocalEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
            using var udpClient = new System.Net.Sockets.UdpClient(ipLocalEndPoint);
            byte[] receiveBytes;
            try
            {
                var sendBytes = new byte[48];
                sendBytes[0] = 0xB; // ClientMode SNTP
                // "host:port" splits into two parts; a bare host uses the standard NTP port 123. A
                // port that does not parse throws inside the try, so that server yields null.
                var hostAndPort = ntpServer.Split(':');
                udpClient.Send(sendBytes, sendBytes.Length, hostAndPort[0], hostAndPort.Length > 1 ? int.Parse(hostAndPort[1]) : 123);
                udpClient.Client.ReceiveTimeout = ReceiveTimeout;
                // Receive overwrites ipLocalEndPoint with the address of the sender.
                receiveBytes = udpClient.Receive(ref ipLocalEndPoint);
            }
            catch(Exception)
            {
                return null;
            }

            // Bytes 40 to 43 form the big-endian whole-second count of the reply's transmit
            // timestamp, counted from 1900. The fraction bytes that follow are not read.
            var fractionalSeconds =
                Math.Pow(2, 24) * receiveBytes[40] +
                Math.Pow(2, 16) * receiveBytes[41] +
                Math.Pow(2, 8) * receiveBytes[42] +
                receiveBytes[43];
            // Splits the seconds into days, hours, minutes and seconds. For example, 90061 gives 1
            // day (90061 / 86400), 1 hour (3661 / 3600), 1 minute (61 / 60) and 1 second.
            var days = (long)fractionalSeconds / (24 * 60 * 60);
            var hours = (long)fractionalSeconds % (24 * 60 * 60) / (60 * 60);
            var minutes = (long)fractionalSeconds % (60 * 60) / 60;
            var seconds = (long)fractionalSeconds % 60;

            // The NTP epoch, 1900-01-01 UTC, to which the split parts are added.
            var dt = new DateTimeOffset(1900, 1, 1, 0, 0, 0, TimeSpan.Zero);
            dt = dt.AddDays(days);
            dt = dt.AddHours(hours);
            dt = dt.AddMinutes(minutes);
            dt = dt.AddSeconds(seconds);

            return dt;
        }
    }
}
