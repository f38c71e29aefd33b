/*
 * Tests NetWorkClient against the GameServer stub, started once on a free loopback port, and
 * against bare listeners that play an absent or misbehaving peer. Events that may fire after a
 * call returns are awaited with a ten second timeout. Connected blocks until ConnectingSuccessed
 * fires, so later sends go over a live connection.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using ObdaRio;
using ObdaRio.Stubs;
using Xunit;

public class NetWorkClientTests
{
    static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
    /// <summary>
    /// The static initialiser starts the stub once for all tests. Port 0 lets the system pick a
    /// free port, which is read back from LocalEndpoint.
    /// </summary>
    static readonly int ServerPort = ((IPEndPoint)GameServer.Start(0).LocalEndpoint).Port;

    static NetWorkClient Connected(int port)
    {
        NetWorkClient client = new NetWorkClient(IPAddress.Loopback, port, "test");
        ManualResetEventSlim connected = new ManualResetEventSlim();
        client.ConnectingSuccessed += (s, e) => connected.Set();
        client.ConnectToServer();
        // If ConnectingSuccessed never fires, the test fails here after ten seconds. A
        // ConnectingFailed event also ends as this timeout.
        Assert.True(connected.Wait(Wait));
        return client;
    }

    [Fact]
    public void ConnectToServerSucceedsAgainstTheServerAndFailsWhereNobodyListens()
    {
        Connected(ServerPort);

        // Binding port 0 and then stopping the listener yields a port that was free a moment ago,
        // so a connect to it should be refused and raise ConnectingFailed.
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int closedPort = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        NetWorkClient client = new NetWorkClient(IPAddress.Loopback, closedPort, "test");
        ManualResetEventSlim failed = new ManualResetEventSlim();
        client.ConnectingFailed += (s, e) => failed.Set();
        client.ConnectToServer();
        Assert.True(failed.Wait(Wait));
    }

    [Fact]
    public void SendCommandFailsBeforeConnectingAndIsSentWhileConnected()
    {
        NetWorkClient idle = new NetWorkClient(IPAddress.Loopback, ServerPort, "test");
        bool failed = false;
        idle.CommandFailed += (s, e) => failed = true;
        idle.SendCommand(new Proto_Game_Start_req());
        // This is checked at once with no wait, so the test needs CommandFailed raised before
        // SendCommand returns on a client that never connected.
        Assert.True(failed);

        NetWorkClient client = Connected(ServerPort);
        ManualResetEventSlim sent = new ManualResetEventSlim();
        client.CommandSent += (s, e) => sent.Set();
        client.SendCommand(new Proto_Game_Start_req());
        Assert.True(sent.Wait(Wait));
    }

    [Fact]
    public void MatchStartNoticeArrivesAfterLoginAndMatchRequest()
    {
        NetWorkClient client = Connected(ServerPort);
        Proto_Game_Match_Start_notice notice = null;
        ManualResetEventSlim received = new ManualResetEventSlim();
        client.CommandReceived += (s, e) => { notice = e.Command as Proto_Game_Match_Start_notice; received.Set(); };
        // Both requests go back to back without waiting for CommandSent. The stub sends nothing
        // for the login and answers the match request with MyTeam 1 and two players.
        client.SendCommand(new Proto_Server_Login_req { PlayerName = "player", PlayerPass = "secret" });
        client.SendCommand(new Proto_Game_Match_req());
        Assert.True(received.Wait(Wait));
        Assert.Equal(1, notice.MyTeam);
        Assert.NotNull(notice.Player1);
        Assert.NotNull(notice.Player2);
    }

    [Fact]
    public void ServerHangUpAfterGameEndIsReportedAsServerDisconnected()
    {
        NetWorkClient client = Connected(ServerPort);
        ManualResetEventSlim disconnected = new ManualResetEventSlim();
        ManualResetEventSlim failed = new ManualResetEventSlim();
        client.ServerDisconnected += (s, e) => disconnected.Set();
        client.ConnectingFailed += (s, e) => failed.Set();
        client.SendCommand(new Proto_Game_End_req());
        Assert.True(disconnected.Wait(Wait));
        // The stub closes the socket after reading the end request. This 500 ms wait checks that
        // the hang-up is not also reported as a connection failure.
        Assert.False(failed.Wait(500));
    }

    [Fact]
    public void PeerSendingANonProtocolTypeIsDroppedWithoutCommandReceived()
    {
        TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
        peer.Start();
        NetWorkClient client = Connected(((IPEndPoint)peer.LocalEndpoint).Port);
        bool received = false;
        ManualResetEventSlim disconnected = new ManualResetEventSlim();
        client.CommandReceived += (s, e) => received = true;
        client.ServerDisconnected += (s, e) => disconnected.Set();
        using (TcpClient accepted = peer.AcceptTcpClient())
        {
            MemoryStream hashtable = new MemoryStream();
            // A Hashtable deserialises fine but is no ProtoBase, so the client must drop the peer
            // without raising CommandReceived.
            new BinaryFormatter().Serialize(hashtable, new Hashtable { { "MyTeam", 1 } });
            accepted.GetStream().Write(hashtable.ToArray());   // in one write: the client drops the peer at once
            Assert.True(disconnected.Wait(Wait));
        }
        peer.Stop();
        Assert.False(received);
    }

    [Fact]
    public void DisconnectRaisesDisconnectedFromServer()
    {
        NetWorkClient client = Connected(ServerPort);
        bool disconnected = false;
        client.DisconnectedFromServer += (s, e) => disconnected = true;
        // The flag is read with no wait, so DisconnectedFromServer must be raised before
        // Disconnect returns.
        Assert.True(client.Disconnect());
        Assert.True(disconnected);
    }
}
