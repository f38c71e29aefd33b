/*
 * Declares the delegate signatures for the NetWorkClient events. Only command receipt, server
 * disconnect and client disconnect have their own argument types. The rest take plain EventArgs,
 * although connection failures are raised with a NetworkEventArg that holds the exception.
 */
using System;

using System.Net.Sockets;

namespace ObdaRio
{
    public delegate void CommandReceivedEventHandler(object sender, CommandEventArgs e);
    public delegate void CommandSentEventHandler(object sender, EventArgs e);
    public delegate void CommandSendingFailedEventHandler(object sender, EventArgs e);
    public delegate void ServerDisconnectedEventHandler(object sender, ServerEventArgs e);
    public delegate void DisconnectedEventHandler(object sender, ClientEventArgs e);
    public delegate void ConnectingSuccessedEventHandler(object sender, EventArgs e);
    public delegate void ConnectingFailedEventHandler(object sender, EventArgs e);
    public delegate void NetworkDeadEventHandler(object sender, EventArgs e);
    public delegate void NetworkAlivedEventHandler(object sender, EventArgs e);
}
