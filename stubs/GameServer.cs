// A plain stand-in for the game server, not the real one: it only lets the ObdaRio client run.
// It listens on 127.0.0.1, prints the type of each command a client sends, answers a match request
// with a match start notice and closes the client's connection after a game end request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using Common.Models;

namespace ObdaRio.Stubs
{
    public static class GameServer
    {
        // dotnet run --project stubs -- <port>
        public static void Main(string[] args)
        {
            TcpListener listener = Start(int.Parse(args[0]));
            Console.WriteLine("Game server stand-in listening on " + listener.LocalEndpoint);
            Thread.Sleep(Timeout.Infinite);
        }

        // Port 0 takes a free port: the listener's LocalEndpoint tells which.
        public static TcpListener Start(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Task.Run(() => Serve(client));
                }
            });
            return listener;
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                BinaryFormatter formatter = new BinaryFormatter();
                ProtoBase cmd;
                do
                {
                    cmd = (ProtoBase)formatter.Deserialize(stream);
                    Console.WriteLine("read " + cmd.GetType().Name);
                    if (cmd is Proto_Game_Match_req)
                        formatter.Serialize(stream, new Proto_Game_Match_Start_notice { MyTeam = 1, Player1 = Player(0), Player2 = Player(3) });
                } while (!(cmd is Proto_Game_End_req));
            }
        }

        static T_Player Player(int firstCard)
        {
            List<T_Card> cards = new List<T_Card>();
            for (int i = firstCard; i < firstCard + 3; i++)
                cards.Add(new T_Card { CardId = i, UnitIdx = i, PosIdx = i % 3 });
            return new T_Player { Cards = cards };
        }
    }
}
