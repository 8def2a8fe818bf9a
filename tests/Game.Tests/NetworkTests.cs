/*
 * Tests the client networking against an EchoServer run in this process on port 6699. The
 * constructor starts the server, and Dispose closes any client, resets the player loop and stops
 * the server. Connection tests drive PlayerLoop frames with real sleeps in RunUntil, because
 * socket data arrives in real time. Other tests stop the server or put a raw TcpListener on the
 * port to force a failed, stalled or reset connect. The last tests round-trip values through
 * PacketBuffer and MyMemoryStream with no network at all.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// SocketConnection, PendingSend and NetworkClient against the game-server stand-in on
    /// 127.0.0.1:6699 (the port the code names), run in-process; then the framing rules.
    /// </summary>
    public class NetworkTests : IDisposable
    {
        private const int Port = 6699;

        /// <summary>
        /// One server per test instance; xUnit builds a new instance for each test.
        /// </summary>
        private readonly EchoServer server = new EchoServer();
        /// <summary>
        /// Set only by tests that make a NetworkClient, so that Dispose can close it.
        /// </summary>
        private NetworkClient client;

        public NetworkTests()
        {
            StartServer();
        }

        /// <summary>
        /// The client is closed before the server stops, and the port is freed for the next test.
        /// </summary>
        public void Dispose()
        {
            if (client != null)
            {
                client.Close();
            }
            PlayerLoop.Reset();
            server.Stop();
        }

        [Fact]
        public void SocketConnectionGetsBackTwoMessagesSentBackToBack()
        {
            // Creating the connection already connects; with no server it throws, as the next test
            // shows.
            SocketConnection connection = World.Fresh<SocketConnection>();
            NetMessage sent = new NetMessage { msgType = 3, index = 7, bigIndex = 9, content = new byte[] { 1, 2, 3 } };

            connection.SendMessage(sent);
            // The echo of this send also arrives on connection, as the second received message.
            new PendingSend(4, 8, 10, new byte[] { 5, 6 }).Send();

            RunUntil(() => connection.ReceivedMessages.Count >= 2, "both messages came back");
            AssertMessage(connection.ReceivedMessages[0], 3, 7, 9, new byte[] { 1, 2, 3 });
            AssertMessage(connection.ReceivedMessages[1], 4, 8, 10, new byte[] { 5, 6 });
        }

        [Fact]
        public void SocketConnectionWithNoServerThrowsTheConnectError()
        {
            server.Stop();

            // The connect error may come wrapped in another exception, so GetBaseException unwraps
            // it. e?. turns a missing exception into a failed type check instead of a null
            // reference.
            Exception e = Record.Exception(() => World.Fresh<SocketConnection>());

            Assert.IsType<SocketException>(e?.GetBaseException());
        }

        [Fact]
        public void NetworkClientThatCannotConnectSaysSoAndStops()
        {
            server.Stop();
            client = World.Fresh<NetworkClient>();
            client.Init("127.0.0.1", Port, NetworkClient.ServerRole.Gate);

            // The failure line names the host and port, and the client disables itself.
            string printed = World.Printed(() => RunUntil(() => !client.isEnabled, "the client stopped"));

            Assert.Contains("connect to 127.0.0.1:" + Port + " failed", printed);
        }

        /// <summary>
        /// A backlog of 0, with one client already queued, leaves no room for the NetworkClient's
        /// connect, which the test expects to time out.
        /// </summary>
        [Fact]
        public void APausedNetworkClientWhoseConnectTimesOutStops()
        {
            server.Stop();
            TcpListener peer = new TcpListener(IPAddress.Loopback, Port);
            peer.Start(0);
            TcpClient queued = new TcpClient("127.0.0.1", Port);
            try
            {
                client = World.Fresh<NetworkClient>();
                client.isPaused = true;
                client.Init("127.0.0.1", Port, NetworkClient.ServerRole.Gate);

                RunUntil(() => !client.isEnabled, "the connect timed out and the client stopped");
            }
            finally
            {
                // Runs even if the wait fails, so the port is freed.
                queued.Close();
                peer.Stop();
            }
        }

        [Fact]
        public void NetworkClientConnectsAndItsPingComesBackAsPacketZero()
        {
            StartClient(false);

            // The first ping comes back with id 0 and an empty body; packetIds and streamPool are
            // parallel lists.
            Assert.Equal(0, client.packetIds[0]);
            Assert.Equal(0, client.streamPool[0].Length);
        }

        [Fact]
        public void TwoPacketsInOneReadBothKeepTheirBodies()
        {
            StartClient(false);

            // Both packets go out in one write, so one read can hold both. Each body must be cut
            // by its own length field: 11 bytes, then 10.
            SendThroughClient(Packet(5, 1, 2, 3).Concat(Packet(6, 9, 9)).ToArray());

            RunUntil(() => client.packetIds.Contains(6), "both packets came back");
            // The two parallel lists must stay the same length.
            Assert.Equal(client.packetIds.Count, client.streamPool.Count);
            Assert.Equal(new byte[] { 1, 2, 3 }, client.streamPool[client.packetIds.IndexOf(5)].ToArray());
            Assert.Equal(new byte[] { 9, 9 }, client.streamPool[client.packetIds.IndexOf(6)].ToArray());
        }

        [Fact]
        public void NetworkClientReconnectsWhenTheServerIsStoppedAndStartedAgain()
        {
            StartClient(true);

            server.Stop();
            // Clearing the lists means only a ping over the new connection can end the wait.
            client.packetIds.Clear();
            client.streamPool.Clear();
            StartServer();

            RunUntil(() => client.packetIds.Contains(0), "the ping came back over a new connection");
            Assert.True(client.isEnabled);
        }

        [Fact]
        public void NetworkClientConnectsAgainAfterThePeerResetsTheConnection()
        {
            server.Stop();
            TcpListener peer = new TcpListener(IPAddress.Loopback, Port);
            peer.Start();
            client = World.Fresh<NetworkClient>();
            // The final true is isReconnect.
            client.Init("127.0.0.1", Port, NetworkClient.ServerRole.Gate, true);
            // One frame starts the connect before AcceptTcpClient blocks.
            PlayerLoop.Frame(0.05f);
            TcpClient accepted = peer.AcceptTcpClient();
            // The ping is 8 bytes: a length of 8 and an id, with no body.
            RunUntil(() => accepted.Available >= 8, "the first ping arrived");
            accepted.Client.Receive(new byte[8]);
            // Linger on with a 0 timeout makes Close send a reset instead of a normal shutdown.
            accepted.Client.LingerState = new LingerOption(true, 0);
            accepted.Client.Close();
            peer.Stop();
            // Gives the reset time to arrive before the client runs a frame and notices it.
            Thread.Sleep(50);
            PlayerLoop.Frame(0.05f);

            StartServer();
            RunUntil(() => client.packetIds.Contains(0), "the client connected again");
        }

        [Fact]
        public void APartialPacketWaitsForTheRest()
        {
            StartClient(false);
            // The packet is 11 bytes (4 for the length, 4 for the id, 3 of body), so the first 10
            // bytes leave one body byte missing.
            byte[] packet = Packet(7, 4, 5, 6);

            SendThroughClient(packet.Take(10).ToArray());
            // receivedBytes counts the bytes held for an unfinished packet.
            RunUntil(() => client.receivedBytes == 10, "the first part was read");
            Assert.DoesNotContain(7, client.packetIds);

            SendThroughClient(packet.Skip(10).ToArray());
            RunUntil(() => client.packetIds.Contains(7), "the rest came");
            Assert.Equal(new byte[] { 4, 5, 6 }, client.streamPool[client.packetIds.IndexOf(7)].ToArray());
            // Completing the packet leaves nothing buffered.
            Assert.Equal(0, client.receivedBytes);
        }

        [Fact]
        public void APacketLengthUnderEightClosesTheConnection()
        {
            StartClient(false);

            // A length of 4 is below the 8-byte header, followed by id 1. The client closes and
            // drops what it held.
            SendThroughClient(BitConverter.GetBytes(4).Concat(BitConverter.GetBytes(1)).ToArray());

            RunUntil(() => !client.isEnabled, "the client closed");
            Assert.Equal(0, client.receivedBytes);
        }

        [Fact]
        public void PacketBufferReadsBackEachTypeItWrote()
        {
            PacketBuffer buffer = new PacketBuffer();
            buffer.WriteInt(-5);
            buffer.WriteByte(200);
            buffer.WriteBool(true);
            buffer.WriteDouble(1.25);
            buffer.WriteFloat(2.5f);
            buffer.WriteLong(long.MaxValue);
            buffer.WriteString("密室 room");
            buffer.WriteBytes(new byte[] { 1, 2 });
            // Moves the read position back to the start.
            buffer.Rewind();

            buffer.ReadInt(out int i);
            buffer.ReadByte(out byte b);
            buffer.ReadBool(out bool flag);
            buffer.ReadDouble(out double d);
            buffer.ReadFloat(out float f);
            buffer.ReadLong(out long l);
            buffer.ReadString(out string s);
            buffer.ReadBytes(out byte[] bytes, 2);

            Assert.Equal((-5, (byte)200, true, 1.25, 2.5f, long.MaxValue, "密室 room"), (i, b, flag, d, f, l, s));
            Assert.Equal(new byte[] { 1, 2 }, bytes);
            // Nothing remains, so every value read back exactly as many bytes as it wrote.
            Assert.False(buffer.HasRemaining);
        }

        [Fact]
        public void PacketBufferMadeFromBytesGivesThemBack()
        {
            Assert.Equal(new byte[] { 1, 2, 3 }, new PacketBuffer(new byte[] { 1, 2, 3 }).ToArray());
        }

        [Fact]
        public void MyMemoryStreamReadsBackEachTypeItWrote()
        {
            MyMemoryStream stream = new MyMemoryStream();
            stream.WriteInt16(-2);
            stream.WriteUInt16(65000);
            stream.WriteInt32(-3);
            stream.WriteUInt32(4000000000);
            stream.WriteInt64(-4);
            stream.WriteUInt64(ulong.MaxValue);
            stream.WriteSingle(0.5f);
            stream.WriteDouble(-0.25);
            stream.WriteBool(true);
            stream.WriteString("小哥1号");
            stream.Position = 0;

            Assert.Equal(-2, stream.ReadInt16());
            Assert.Equal(65000, stream.ReadUInt16());
            Assert.Equal(-3, stream.ReadInt32());
            // 4000000000 is above int.MaxValue but fits in an unsigned 32-bit value.
            Assert.Equal(4000000000, stream.ReadUInt32());
            Assert.Equal(-4, stream.ReadInt64());
            Assert.Equal(ulong.MaxValue, stream.ReadUInt64());
            Assert.Equal(0.5f, stream.ReadSingle());
            Assert.Equal(-0.25, stream.ReadDouble());
            Assert.True(stream.ReadBool());
            Assert.Equal("小哥1号", stream.ReadString());
            // Position equals Length, so all bytes were consumed.
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void MyMemoryStreamTakesAStringOfAtMost65535Bytes()
        {
            MyMemoryStream stream = new MyMemoryStream();

            stream.WriteString(new string('a', 65535));
            Assert.Throws<InvalidCastException>(() => stream.WriteString(new string('a', 65536)));
            // The 2-byte length prefix caps a string at 65535 bytes. The failed write added
            // nothing, so Length stays 2 + 65535.
            Assert.Equal(2 + 65535, stream.Length);
        }

        [Fact]
        public void MyMemoryStreamReadsABoolByteOtherThanOneAsFalse()
        {
            MyMemoryStream stream = new MyMemoryStream(new byte[] { 2 });

            // Only the byte 1 reads as true.
            Assert.False(stream.ReadBool());
        }

        /// <summary>
        /// Starts the in-process server on the port the code names, or fails saying it is busy.
        /// </summary>
        private void StartServer()
        {
            try
            {
                server.Start(Port);
            }
            catch (SocketException e)
            {
                // Keeps the SocketException as the inner exception.
                throw new InvalidOperationException("port " + Port + " is busy (is the game server stand-in running?): " + e.Message, e);
            }
        }

        /// <summary>
        /// A new NetworkClient on a cleared player loop, connected: its first ping is back.
        /// </summary>
        private void StartClient(bool isReconnect)
        {
            // Clears anything an earlier part of the test left on the player loop.
            PlayerLoop.Reset();
            client = World.Fresh<NetworkClient>();
            client.Init("127.0.0.1", Port, NetworkClient.ServerRole.Gate, isReconnect);
            RunUntil(() => client.packetIds.Contains(0), "the client connected and its ping came back");
        }

        /// <summary>
        /// Writes raw bytes on the client's own connection, so the server sends them back to it.
        /// </summary>
        private void SendThroughClient(byte[] bytes)
        {
            // Reflection reaches the private TcpClient, so the echo server sends these bytes back
            // to this same client.
            FieldInfo field = typeof(NetworkClient).GetField("mClient", BindingFlags.NonPublic | BindingFlags.Instance);
            ((TcpClient)field.GetValue(client)).GetStream().Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// A NetworkClient packet: [int length with the 8-byte header][int id][body].
        /// </summary>
        private static byte[] Packet(int id, params byte[] body)
        {
            // For example, id 5 with body {1, 2, 3} gives a length of 11. BitConverter uses the
            // machine's byte order.
            return BitConverter.GetBytes(8 + body.Length).Concat(BitConverter.GetBytes(id)).Concat(body).ToArray();
        }

        /// <summary>
        /// Runs frames, with real time between them for the sockets, until the condition holds;
        /// fails after five seconds.
        /// </summary>
        private static void RunUntil(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Checked before each sleep, so the failure message says what was awaited.
                Assert.True(watch.Elapsed.TotalSeconds < 5, "timed out waiting until " + what);
                Thread.Sleep(5);
                // Each frame advances the game clock by 0.05 s.
                PlayerLoop.Frame(0.05f);
            }
        }

        private static void AssertMessage(NetMessage message, byte msgType, int index, int bigIndex, byte[] content)
        {
            Assert.Equal((msgType, index, bigIndex), (message.msgType, message.index, message.bigIndex));
            // The content is compared as a byte array.
            Assert.Equal(content, (byte[])message.content);
        }
    }
}
