// Stand-in for Unity's legacy networking (Network, NetworkView and their types): not Unity's. It
// carries connections and RPCs between processes of the example over TCP on loopback addresses.
// What arrives is handed to the next frame on the main thread. No RPC is buffered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public enum RPCMode { Server }

    public enum NetworkConnectionError { NoError, ConnectionFailed, TooManyConnectedPlayers, CreateSocketOrThreadFailure }

    public struct NetworkPlayer
    {
        public NetworkPlayer(string _ipAddress, string _guid)
        {
            ipAddress = _ipAddress;
            guid = _guid;
        }

        public string ipAddress { get; private set; }
        public string guid { get; private set; }
    }

    public struct NetworkViewID
    {
        internal int mId;
    }

    public struct NetworkMessageInfo
    {
        public NetworkPlayer sender { get; internal set; }
    }

    public class NetworkView : Behaviour
    {
        internal static int sNextViewId;

        public NetworkView() { viewID = new NetworkViewID { mId = ++sNextViewId }; }

        public NetworkViewID viewID { get; private set; }

        /// <summary>
        /// The table.
        /// </summary>
        public NetworkPlayer owner { get { return Network.sServer; } }

        public void RPC(string _name, RPCMode _mode, params object[] _args) { Network.Send(Network.sServer.guid, viewID.mId, _name, _args); }
        public void RPC(string _name, NetworkPlayer _target, params object[] _args) { Network.Send(_target.guid, viewID.mId, _name, _args); }
    }

    public static class Network
    {
        class Link
        {
            public TcpClient Tcp;
            public NetworkPlayer Player;

            public void Write(byte[] _data)
            {
                lock (this)
                {
                    try { Tcp.GetStream().Write(_data, 0, _data.Length); } catch (Exception) { }
                }
            }
        }

        static readonly Dictionary<string, Link> sLinks = new Dictionary<string, Link>();
        static object sSession;
        static TcpListener sListener;
        static int sNextGuid;
        internal static NetworkPlayer sServer;

        /// <summary>
        /// This device. Its address is a setting of the example's start; its guid is the one that the
        /// table gave this connection.
        /// </summary>
        public static NetworkPlayer player { get; set; } = new NetworkPlayer("127.0.0.1", string.Empty);

        /// <summary>
        /// Does nothing here; in Unity it sets up the security layer for later connections.
        /// </summary>
        public static void InitializeSecurity() { }

        /// <summary>
        /// Listens on this device's address; at most _maxConnections phones are taken.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int _maxConnections, int _port, bool _useNat)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(player.ipAddress), _port);
            try
            {
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                listener.Start();
            }
            catch (SocketException e)
            {
                Debug.Log(e.Message);
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            object session = sSession = new object();
            sListener = listener;
            player = sServer = new NetworkPlayer(player.ipAddress, "1");
            sNextGuid = 1;
            Post(session, () => Player.Broadcast("OnServerInitialized", null));
            Run(() =>
            {
                while (true)
                {
                    Link link = new Link { Tcp = listener.AcceptTcpClient() };
                    string ip = ((IPEndPoint)link.Tcp.Client.RemoteEndPoint).Address.ToString();
                    lock (sLinks)
                    {
                        if (sLinks.Count >= _maxConnections)
                        {
                            link.Write(Pack(w => { w.Write((byte)'F'); w.Write((int)NetworkConnectionError.TooManyConnectedPlayers); }));
                            link.Tcp.Close();
                            continue;
                        }
                        link.Player = new NetworkPlayer(ip, (++sNextGuid).ToString());
                        sLinks[link.Player.guid] = link;
                    }
                    link.Write(Pack(w => { w.Write((byte)'W'); w.Write(link.Player.guid); w.Write(sServer.ipAddress); w.Write(sServer.guid); }));
                    Run(() => Read(link, session, new BinaryReader(link.Tcp.GetStream()), "OnPlayerDisconnected"));
                }
            });
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// Connects from this device's address. The outcome comes in a later frame:
        /// OnConnectedToServer, or OnFailedToConnect with the error.
        /// </summary>
        public static NetworkConnectionError Connect(string _ip, int _port)
        {
            object session = sSession = new object();
            string myIp = player.ipAddress;
            Run(() =>
            {
                NetworkConnectionError error = NetworkConnectionError.ConnectionFailed;
                Link link = null;
                BinaryReader input = null;
                try
                {
                    TcpClient tcp = new TcpClient(new IPEndPoint(IPAddress.Parse(myIp), 0));
                    tcp.Connect(IPAddress.Parse(_ip), _port);
                    input = new BinaryReader(tcp.GetStream());
                    if (input.ReadByte() == 'F')
                    {
                        error = (NetworkConnectionError)input.ReadInt32();
                        tcp.Close();
                    }
                    else
                    {
                        string guid = input.ReadString();
                        link = new Link { Tcp = tcp, Player = new NetworkPlayer(input.ReadString(), input.ReadString()) };
                        Post(session, () =>
                        {
                            player = new NetworkPlayer(myIp, guid);
                            sServer = link.Player;
                            lock (sLinks) sLinks[sServer.guid] = link;
                            Player.Broadcast("OnConnectedToServer", null);
                        });
                    }
                }
                catch (Exception) { }
                if (link == null)
                {
                    Post(session, () => Player.Broadcast("OnFailedToConnect", error));
                    return;
                }
                Read(link, session, input, "OnDisconnectedFromServer");
            });
            return NetworkConnectionError.NoError;
        }

        /// <summary>
        /// Closes the table, or this phone's connection.
        /// </summary>
        public static void Disconnect()
        {
            sSession = null;
            if (sListener != null) sListener.Stop();
            sListener = null;
            lock (sLinks)
            {
                foreach (Link link in sLinks.Values) link.Tcp.Close();
                sLinks.Clear();
            }
        }

        /// <summary>
        /// Both do nothing here; Unity's remove buffered RPCs sent by that player or with that view
        /// ID.
        /// </summary>
        public static void RemoveRPCs(NetworkPlayer _player) { }
        public static void RemoveRPCs(NetworkViewID _viewID) { }

        /// <summary>
        /// No object is instantiated over the network here, so a player owns none.
        /// </summary>
        public static void DestroyPlayerObjects(NetworkPlayer _player) { }

        /// <summary>
        /// Destroys only this process's copy, at the next destroy pass of a frame; Unity's also
        /// destroys the object on every connection.
        /// </summary>
        public static void Destroy(NetworkViewID _viewID)
        {
            foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView)))
            {
                if (view.viewID.mId == _viewID.mId) Object.Destroy(view.gameObject, 0f);
            }
        }

        internal static void Send(string _guid, int _viewId, string _name, object[] _args)
        {
            Link link;
            lock (sLinks)
            {
                if (!sLinks.TryGetValue(_guid ?? string.Empty, out link)) return;
            }
            link.Write(Pack(w =>
            {
                w.Write((byte)'R');
                w.Write(_viewId);
                w.Write(_name);
                w.Write(_args.Length);
                foreach (object arg in _args)
                {
                    if (arg is int) { w.Write((byte)'i'); w.Write((int)arg); }
                    else if (arg is NetworkPlayer) { w.Write((byte)'p'); w.Write(((NetworkPlayer)arg).ipAddress); w.Write(((NetworkPlayer)arg).guid); }
                    else { w.Write((byte)'s'); w.Write((string)arg); }
                }
            }));
        }

        static byte[] Pack(Action<BinaryWriter> _write)
        {
            MemoryStream stream = new MemoryStream();
            _write(new BinaryWriter(stream));
            return stream.ToArray();
        }

        static void Run(Action _action)
        {
            new Thread(() => { try { _action(); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        static void Post(object _session, Action _action)
        {
            Player.Post(() => { if (sSession == _session) _action(); });
        }

        /// <summary>
        /// Hands each RPC that arrives to the next frame; when the link closes, _lost goes to every
        /// behaviour with the player at the other end.
        /// </summary>
        static void Read(Link _link, object _session, BinaryReader _input, string _lost)
        {
            try
            {
                while (true)
                {
                    _input.ReadByte();
                    int viewId = _input.ReadInt32();
                    string name = _input.ReadString();
                    object[] args = new object[_input.ReadInt32()];
                    for (int i = 0; i < args.Length; i++)
                    {
                        byte kind = _input.ReadByte();
                        if (kind == 'i') args[i] = _input.ReadInt32();
                        else if (kind == 'p') args[i] = new NetworkPlayer(_input.ReadString(), _input.ReadString());
                        else args[i] = _input.ReadString();
                    }
                    Post(_session, () => Deliver(viewId, name, args, _link.Player));
                }
            }
            catch (Exception) { }
            lock (sLinks)
            {
                Link known;
                if (sLinks.TryGetValue(_link.Player.guid, out known) && known == _link) sLinks.Remove(_link.Player.guid);
            }
            // OnDisconnectedFromServer gets the server's NetworkPlayer here, where Unity passes a
            // NetworkDisconnection; OnPlayerDisconnected gets the phone's player in both.
            Post(_session, () => Player.Broadcast(_lost, _link.Player));
        }

        /// <summary>
        /// Calls the [RPC] method _name on every behaviour of the object whose view has _viewId, with a
        /// trailing NetworkMessageInfo where the method takes one.
        /// </summary>
        static void Deliver(int _viewId, string _name, object[] _args, NetworkPlayer _sender)
        {
            foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView)))
            {
                if (view.viewID.mId != _viewId) continue;
                foreach (MonoBehaviour b in view.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = Player.Find(b.GetType(), _name, x => x.IsDefined(typeof(RPC), false));
                    if (m == null) continue;
                    object[] args = m.GetParameters().Length > _args.Length
                        ? _args.Concat(new object[] { new NetworkMessageInfo { sender = _sender } }).ToArray() : _args;
                    Player.Invoke(b, m, args);
                }
            }
        }
    }
}
