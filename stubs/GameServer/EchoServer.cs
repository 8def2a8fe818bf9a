// Stand-in for the game's TCP server: on 127.0.0.1, sends every byte it receives back to the sender.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// Echo server on 127.0.0.1; usable in-process (the tests) or through Program.
    /// </summary>
    public class EchoServer
    {
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;

        /// <summary>
        /// Listens on 127.0.0.1:port; throws a SocketException when the port is taken.
        /// </summary>
        public void Start(int port)
        {
            TcpListener started = new TcpListener(IPAddress.Loopback, port);
            started.Start();
            lock (clients)
            {
                listener = started;
            }
            Task.Run(() => AcceptLoop(started));
        }

        /// <summary>
        /// Stops listening and closes every connection.
        /// </summary>
        public void Stop()
        {
            lock (clients)
            {
                if (listener != null)
                {
                    listener.Stop();
                    listener = null;
                }
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
        }

        private async Task AcceptLoop(TcpListener from)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await from.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                lock (clients)
                {
                    if (listener != from)
                    {
                        client.Close();
                        return;
                    }
                    clients.Add(client);
                }
                _ = Echo(client);
            }
        }

        private async Task Echo(TcpClient client)
        {
            byte[] buffer = new byte[64 * 1024];
            try
            {
                NetworkStream stream = client.GetStream();
                int read;
                while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                {
                    await stream.WriteAsync(buffer, 0, read);
                }
            }
            catch (Exception)
            {
            }
            lock (clients)
            {
                clients.Remove(client);
            }
            client.Close();
        }
    }

    /// <summary>
    /// The console server: port from the first argument, else GAME_SERVER_PORT, else 6699; runs until Ctrl+C.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = 6699;
            if (!string.IsNullOrEmpty(setting) && !int.TryParse(setting, out port))
            {
                Console.Error.WriteLine("not a port: " + setting);
                return 1;
            }
            EchoServer server = new EchoServer();
            try
            {
                server.Start(port);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("cannot listen on 127.0.0.1:" + port + ": " + e.Message);
                return 1;
            }
            Console.WriteLine("game server stand-in: echoing on 127.0.0.1:" + port + " (Ctrl+C stops it)");
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            server.Stop();
            Console.WriteLine("stopped");
            return 0;
        }
    }
}
