/*
 * Keeps one TCP connection to a server, runs the connect, send and receive work on
 * BackgroundWorker threads, and reports each outcome through events rather than return values.
 * ConnectToServer opens the socket on a worker. On success that worker wraps the socket in a
 * NetworkStream and starts a receive worker, which reads messages through Packet and raises
 * CommandReceived for each one. SendCommand gives every message its own worker, which writes under
 * a one-slot semaphore so writes do not interleave on the shared stream. CommandReceived and
 * ServerDisconnected fire on the receive worker's thread, so handlers must marshal to a UI thread
 * themselves.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;
using System.IO;

using System.ComponentModel;
using System.Threading;

namespace ObdaRio
{
    /**
    * 클라이언트 멀티스레드로 돌아간다.
    * 클라이언트 모듈에 상관없이 소켓을 연결하고 관리한다.
    */
    public class NetWorkClient
    {
        // 네트워크를 위한 멤버
        private Socket clientSocket;            // 클라이언트 소켓
        private NetworkStream networkStream;    // 통신을위한 스트림
        private BackgroundWorker bwReceiver;    // 수신 이벤트 감지를 위한 스레드
        private IPEndPoint serverEP;            // 클라이언트-서버 간 포인트
        private String networkName;        // 클라이언트가 사용하는 네트워크명

        /// <summary>
        /// Created with one free slot and a maximum of one, so at most one send writes to
        /// networkStream at a time. SendCommandToServer releases it on both the success path and
        /// the failure path.
        /// </summary>
        private Semaphore semaphor = new Semaphore(1, 1);   // 스탠바이 상태를 위한 세마포어

        #region Constructor

        // 생성자
        public NetWorkClient(IPAddress serverIP, int port, String netName)
        {
            // Only stores the endpoint. No socket exists until ConnectToServer runs, so calling
            // SendCommand before that reports CommandFailed.
            serverEP = new IPEndPoint(serverIP, port);
            networkName = netName;

            // 네트워크 단절 감지
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkChange_NetworkAvailabilityChanged);
        }

        /// <summary>
        /// Framework callback for machine-wide availability changes. On loss it raises NetworkDead
        /// and then DisconnectedFromServer without closing the socket. When the network returns it
        /// raises only NetworkAlived.
        /// </summary>
        void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            if (e.IsAvailable == false)
            {
                OnNetworkDead(new EventArgs());
                OnDisconnectedFromServer(new EventArgs());
            }
            else
                OnNetworkAlived(new EventArgs());
        }

        #endregion

        #region Overrided Methods

        #region Receiver에 관련된 메소드

        /// <summary>
        /// Receive loop run on bwReceiver. It stops when the socket no longer reports connected or
        /// when RecvCommand returns null, then raises ServerDisconnected and calls Disconnect.
        /// Disconnect raises DisconnectedFromServer only if the socket still counts as connected.
        /// An exception other than SerializationException ends the worker with an error instead and
        /// skips both of those steps.
        /// </summary>
        void StartReceive(object sender, DoWorkEventArgs e)
        {
            ProtoBase cmd;

            while (clientSocket.Connected)
            {
                // Blocks until a whole message has been deserialized from the stream.
                cmd = Packet.RecvCommand(networkStream);
                if (null == cmd)
                    break;
                OnCommandReceived(new CommandEventArgs(cmd));   // 제공할 명령
            }

            OnServerDisconnected(new ServerEventArgs(clientSocket));
            this.Disconnect();
        }

        #endregion

        #region Sender 에 관련된 메소드

        private void bwSender_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled and Error are checked first because reading Result after a cancelled or
            // failed worker throws. The short-circuit keeps the cast from running in those cases.
            if (!e.Cancelled && (e.Error == null) && ((bool)e.Result) == true)
                OnCommandSent(new EventArgs());
            else
                OnCommandFailed(new EventArgs());

            GC.Collect();
        }

        private void bwSender_DoWork(object sender, DoWorkEventArgs e)
        {
            ProtoBase cmd = (ProtoBase)e.Argument;
            e.Result = this.SendCommandToServer(cmd);
        }

        // 명령을 보내다.
        private bool SendCommandToServer(ProtoBase cmd)
        {
            // Any exception from the write yields false, which bwSender_RunWorkerCompleted turns
            // into CommandFailed.
            try
            {
                semaphor.WaitOne();
                Packet.SendCommand(cmd, networkStream);
                semaphor.Release();
                return true;
            }
            catch { semaphor.Release(); return false; }
        }
        #endregion

        #region Client에 관련된 메소드

        /// <summary>
        /// Returns at once, and the result arrives later as ConnectingSuccessed or
        /// ConnectingFailed. Each call builds a new socket and replaces clientSocket.
        /// </summary>
        public void ConnectToServer()
        {
            BackgroundWorker bwConnector = new BackgroundWorker();
            bwConnector.DoWork += new DoWorkEventHandler(bwConnector_DoWork);
            bwConnector.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwConnector_RunWorkerCompleted);

            bwConnector.RunWorkerAsync();
        }

        void bwConnector_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // bwConnector_DoWork catches every exception itself, so e.Error is null here and the
            // failure event's error field is null as well.
            if(((bool)e.Result) == false)
                OnConnectingFailed(new NetworkEventArg(e.Error));
            else
                OnConnectingSuccessed(new EventArgs());
        }
        /// <summary>
        /// Has an error only when something other than a SerializationException escapes the read
        /// loop, such as an IO failure. That case is reported as ConnectingFailed carrying the
        /// exception.
        /// </summary>
        void bwReceiver_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if(e.Error != null)
            {
                OnConnectingFailed(new NetworkEventArg(e.Error));
            }
        }

        /// <summary>
        /// AddressFamily.InterNetwork makes this an IPv4 socket, so an IPv6 serverEP makes Connect
        /// throw and the result false.
        /// </summary>
        void bwConnector_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // 소켓을 만든다.
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                clientSocket.Connect(serverEP);
                // Set before the stream and the receiver are built. If either of them throws, the
                // catch overwrites it with false.
                e.Result = true;


                // 수신을 위한 스레드.
                networkStream = new NetworkStream(clientSocket);

                bwReceiver = new BackgroundWorker();
                // CancelAsync in Disconnect only sets CancellationPending. StartReceive never
                // reads that flag, so the loop ends only through its own exit conditions.
                bwReceiver.WorkerSupportsCancellation = true;
                bwReceiver.DoWork += new DoWorkEventHandler(StartReceive);
                bwReceiver.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwReceiver_RunWorkerCompleted);

                bwReceiver.RunWorkerAsync();
            }
            catch
            {
                e.Result = false;
            }
        }

        /// <summary>
        /// A missing or unconnected socket fails at once on the caller's thread. Otherwise each
        /// send runs on its own worker, and the semaphore gives no ordering guarantee, so two
        /// messages sent back to back may go out in either order.
        /// </summary>
        public void SendCommand(ProtoBase cmd)
        {
            // 소켓 오류 또는 연결 끊어짐
            if (clientSocket == null || !clientSocket.Connected)
            {
                OnCommandFailed(new EventArgs());
                return;
            }

            BackgroundWorker bwSender = new BackgroundWorker();
            bwSender.DoWork += new DoWorkEventHandler(bwSender_DoWork);
            bwSender.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwSender_RunWorkerCompleted);
            bwSender.WorkerSupportsCancellation = true;

            bwSender.RunWorkerAsync(cmd);
        }

        // 연결을 끊는다.
        public bool Disconnect()
        {
            // A socket that was never connected or is already closed counts as success and raises
            // no event.
            if (clientSocket == null || !clientSocket.Connected)
                return true;

            try
            {
                // Shutdown stops both directions, then Disconnect(false) closes the connection
                // without allowing the socket to be reused.
                clientSocket.Shutdown(SocketShutdown.Both);
                clientSocket.Disconnect(false);
                bwReceiver.CancelAsync();

                // Raised only when this method itself closes the socket. Any exception above
                // returns false with no event.
                OnDisconnectedFromServer(new EventArgs());
                return true;
            }
            catch { return false; }
        }

        #endregion


        #endregion

        #region Event handling

        #region 수신 이벤트 수신


        public event CommandReceivedEventHandler CommandReceived;
        protected virtual void OnCommandReceived(CommandEventArgs e)
        {
            if (CommandReceived != null)
            {
                CommandReceived(this, e);
            }
        }

        #endregion
        #region 전송에 관한 이벤트

        public event CommandSentEventHandler CommandSent;
        protected virtual void OnCommandSent(EventArgs e)
        {
            if (CommandSent != null)
            {
                CommandSent(this, e);
            }
        }

        /// <summary>
        /// Raised both for an unconnected socket in SendCommand and for a failed send worker.
        /// </summary>
        public event CommandSendingFailedEventHandler CommandFailed;
        protected virtual void OnCommandFailed(EventArgs e)
        {
            if (CommandFailed != null)
            {
                CommandFailed(this, e);
            }
        }


        #endregion

        #region 서버접속 이벤트

        public event ServerDisconnectedEventHandler ServerDisconnected;
        protected virtual void OnServerDisconnected(ServerEventArgs e)
        {
            if (ServerDisconnected != null)
            {
                ServerDisconnected(this, e);
            }
        }

        public event DisconnectedEventHandler DisconnectedFromServer;
        protected virtual void OnDisconnectedFromServer(EventArgs e)
        {
            if (DisconnectedFromServer != null)
            {
                // The passed argument is not used, and handlers always receive a new, empty
                // ClientEventArgs.
                DisconnectedFromServer(this, new ClientEventArgs());
            }
        }

        public event ConnectingSuccessedEventHandler ConnectingSuccessed;
        protected virtual void OnConnectingSuccessed(EventArgs e)
        {
            if (ConnectingSuccessed != null)
            {
                ConnectingSuccessed(this, e);
            }
        }

        public event ConnectingFailedEventHandler ConnectingFailed;
        protected virtual void OnConnectingFailed(EventArgs e)
        {
            if (ConnectingFailed != null)
            {
                ConnectingFailed(this, e);
            }
        }

        #endregion

        #region 네트워크 상태에 대한 이벤트
        public event NetworkDeadEventHandler NetworkDead;
        protected virtual void OnNetworkDead(EventArgs e)
        {
            if (NetworkDead != null)
            {
                NetworkDead(this, e);
            }
        }

        public event NetworkAlivedEventHandler NetworkAlived;
        protected virtual void OnNetworkAlived(EventArgs e)
        {
            if (NetworkAlived != null)
            {
                NetworkAlived(this, e);
            }
        }

        #endregion
        #endregion

    }

    // 오류 어규먼트
    public class NetworkEventArg : EventArgs
    {
        /// <summary>
        /// The exception behind a failed connection or receive. It is null when the connect worker
        /// caught the exception itself.
        /// </summary>
        public Exception error;

        public NetworkEventArg(Exception error_) { error = error_; }

    }

}
