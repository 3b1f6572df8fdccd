// Stand-in for the SuperSimpleTcp package, which is not served: a TCP client over System.Net.Sockets
// with the members and events that ComandoController uses.
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace SuperSimpleTcp
{
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(string ipPort)
        {
            IpPort = ipPort;
        }

        public string IpPort { get; }
    }

    public class DataReceivedEventArgs : EventArgs
    {
        public DataReceivedEventArgs(string ipPort, ArraySegment<byte> data)
        {
            IpPort = ipPort;
            Data = data;
        }

        public string IpPort { get; }

        public ArraySegment<byte> Data { get; }
    }

    public class SimpleTcpClientEvents
    {
        public event EventHandler<ConnectionEventArgs> Connected;

        public event EventHandler<ConnectionEventArgs> Disconnected;

        public event EventHandler<DataReceivedEventArgs> DataReceived;

        internal void OnConnected(object sender, string ipPort) => Connected?.Invoke(sender, new ConnectionEventArgs(ipPort));

        internal void OnDisconnected(object sender, string ipPort) => Disconnected?.Invoke(sender, new ConnectionEventArgs(ipPort));

        internal void OnDataReceived(object sender, string ipPort, ArraySegment<byte> data) => DataReceived?.Invoke(sender, new DataReceivedEventArgs(ipPort, data));
    }

    public class SimpleTcpClient
    {
        private readonly TcpClient _client = new TcpClient();
        private int _disconnected;

        /// <summary>
        /// The package checks and parses ipPort here, but this stub only stores it, so a bad value
        /// throws later, in Connect.
        /// </summary>
        public SimpleTcpClient(string ipPort)
        {
            ServerIpPort = ipPort;
        }

        public string ServerIpPort { get; }

        public SimpleTcpClientEvents Events { get; } = new SimpleTcpClientEvents();

        public bool IsConnected => _client.Connected && _disconnected == 0;

        public void Connect()
        {
            var separator = ServerIpPort.LastIndexOf(':');
            _client.Connect(ServerIpPort.Substring(0, separator), int.Parse(ServerIpPort.Substring(separator + 1)));
            Events.OnConnected(this, ServerIpPort);
            Task.Run(Receive);
        }

        public void Send(byte[] data)
        {
            // The package refuses empty data and an unconnected client before it writes; this stub
            // writes straight to the stream.
            _client.GetStream().Write(data, 0, data.Length);
        }

        public void Disconnect()
        {
            if (Interlocked.Exchange(ref _disconnected, 1) == 0)
            {
                _client.Close();
                Events.OnDisconnected(this, ServerIpPort);
            }
        }

        private async Task Receive()
        {
            var buffer = new byte[65536];
            try
            {
                int read;
                while ((read = await _client.GetStream().ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    Events.OnDataReceived(this, ServerIpPort, new ArraySegment<byte>(buffer, 0, read));
                }
            }
            catch (Exception)
            {
                // the socket was closed by Disconnect or by the server
            }

            Disconnect();
        }
    }
}
