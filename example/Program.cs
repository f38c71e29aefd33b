// A short example client: connects, logs in, asks for a match, starts and ends the game,
// and prints every event of the NetWorkClient until the server hangs up.
// dotnet run --project example -- <host IP> <port> <player name> <password>
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using ObdaRio;

class Program
{
    static void Main(string[] args)
    {
        // IPAddress.Parse takes only a literal address, so a host name throws FormatException
        // here, as does a port that int.Parse cannot read.
        NetWorkClient client = new NetWorkClient(IPAddress.Parse(args[0]), int.Parse(args[1]), "example");
        Queue<ProtoBase> commands = new Queue<ProtoBase>(new ProtoBase[] {
            new Proto_Server_Login_req { PlayerName = args[2], PlayerPass = args[3] },
            new Proto_Game_Match_req(), new Proto_Game_Start_req(), new Proto_Game_End_req() });
        // Only ConnectingFailed and ServerDisconnected set this, and Main returns only once one of
        // them fires.
        ManualResetEvent ended = new ManualResetEvent(false);

        // Each command goes once the one before it is sent.
        Action sendNext = () =>
        {
            if (commands.Count == 0)
                return;
            ProtoBase cmd = commands.Dequeue();
            Console.WriteLine("sending " + cmd.CmdType);
            client.SendCommand(cmd);
        };

        client.ConnectingSuccessed += (s, e) => { Console.WriteLine("ConnectingSuccessed"); sendNext(); };
        client.ConnectingFailed += (s, e) => { Console.WriteLine("ConnectingFailed"); ended.Set(); };
        client.CommandSent += (s, e) => { Console.WriteLine("CommandSent"); sendNext(); };
        client.CommandFailed += (s, e) => Console.WriteLine("CommandFailed");
        client.CommandReceived += (s, e) =>
        {
            // For any other command type, as gives null and only the type name is printed.
            Proto_Game_Match_Start_notice notice = e.Command as Proto_Game_Match_Start_notice;
            Console.WriteLine("CommandReceived: " + e.Command.GetType().Name + (notice != null ? ", MyTeam " + notice.MyTeam : ""));
        };
        client.ServerDisconnected += (s, e) => { Console.WriteLine("ServerDisconnected"); ended.Set(); };
        client.DisconnectedFromServer += (s, e) => Console.WriteLine("DisconnectedFromServer");
        client.NetworkDead += (s, e) => Console.WriteLine("NetworkDead");
        client.NetworkAlived += (s, e) => Console.WriteLine("NetworkAlived");

        client.ConnectToServer();
        ended.WaitOne();
    }
}
