/*
 * Event payload that NetWorkClient passes when it reports its own disconnection.
 */
using System;

using System.Net.Sockets;

namespace ObdaRio
{
    public class ClientEventArgs : EventArgs
    {
        private Socket socket;
        private int nIndex;
    }
}
