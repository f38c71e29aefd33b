/*
 * Event payload holding the socket of the ended server connection, kept private with no accessor.
 */
using System;
using System.Net.Sockets;

namespace ObdaRio
{
    public class ServerEventArgs : EventArgs
    {
        private Socket socket;

        #region 생성자 && 파괴자
        public ServerEventArgs(Socket clientSocket)
        {
            socket = clientSocket;
        }
        #endregion

    }
}
