// Stands in for Microsoft.Xna.Framework.Net of XNA 4.0 (Xbox LIVE network sessions), which
// MonoGame lacks. Sessions live in this process only: BeginFind finds the open sessions created in
// this process, BeginCreate hosts one with the signed-in gamer and BeginJoin joins one; packets
// pass from gamer to gamer in memory. Every Begin... call runs its callback before it returns. As
// in XNA, the events GamerJoined, GamerLeft, GameStarted and GameEnded are raised from Update.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using XnaStubs;

namespace Microsoft.Xna.Framework.Net
{
    /// <summary>
    /// Every view of a session shares the host's member list, so joining, leaving, StartGame and
    /// EndGame queue events on each view, and each view's Update raises them later on the caller's
    /// thread. This enum has only PlayerMatch, unlike XNA, which also has other session types;
    /// sessionType is ignored here.
    /// </summary>
    public enum NetworkSessionType
    {
        PlayerMatch
    }

    public enum SendDataOptions
    {
        ReliableInOrder
    }

    /// <summary>
    /// Empty in this stub, so searches cannot be narrowed; in XNA this holds integer session
    /// properties that Find matches against.
    /// </summary>
    public sealed class NetworkSessionProperties
    {
    }

    // One gamer's view of a session. All views of a session share one member list.
    public sealed class NetworkSession : IDisposable
    {
        private static readonly object sync = new object();
        // The host views of the sessions created in this process and not disposed.
        private static readonly List<NetworkSession> hosted = new List<NetworkSession>();

        private readonly List<NetworkSession> members;
        private readonly NetworkSession host;
        private readonly int maxGamers;
        private readonly LocalNetworkGamer localGamer;
        private readonly List<LocalNetworkGamer> localList = new List<LocalNetworkGamer>();
        private readonly List<NetworkGamer> remoteList = new List<NetworkGamer>();
        private readonly GamerCollection<LocalNetworkGamer> localGamers;
        private readonly GamerCollection<NetworkGamer> remoteGamers;
        private readonly Queue<EventArgs> pendingEvents = new Queue<EventArgs>();
        private bool playing;
        private bool disposed;

        private NetworkSession(NetworkSession host, int maxGamers)
        {
            this.host = host ?? this;
            this.maxGamers = maxGamers;
            members = host == null ? new List<NetworkSession>() : host.members;
            // Only the first signed-in gamer becomes this view's local gamer, whatever
            // maxLocalGamers is; in XNA several local gamers can share one session.
            localGamer = new LocalNetworkGamer(SignedInGamertag());
            localList.Add(localGamer);
            localGamers = new GamerCollection<LocalNetworkGamer>(localList);
            remoteGamers = new GamerCollection<NetworkGamer>(remoteList);
            // Every gamer already in the session joins this view, then this view's gamer joins all.
            foreach (NetworkSession member in members)
            {
                remoteList.Add(member.localGamer);
                pendingEvents.Enqueue(new GamerJoinedEventArgs());
                member.remoteList.Add(localGamer);
                member.pendingEvents.Enqueue(new GamerJoinedEventArgs());
            }
            members.Add(this);
            pendingEvents.Enqueue(new GamerJoinedEventArgs());
        }

        private static string SignedInGamertag()
        {
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                return gamer.Gamertag;
            throw new InvalidOperationException("No gamer is signed in.");
        }

        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, AsyncCallback callback, object asyncState)
        {
            return CompletedResult.Run(() =>
            {
                lock (sync)
                {
                    NetworkSession session = new NetworkSession(null, maxGamers);
                    hosted.Add(session);
                    return session;
                }
            }, callback, asyncState);
        }

        public static NetworkSession EndCreate(IAsyncResult result)
        {
            return (NetworkSession)CompletedResult.End(result);
        }

        public static IAsyncResult BeginFind(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties, AsyncCallback callback, object asyncState)
        {
            return CompletedResult.Run(() =>
            {
                lock (sync)
                {
                    List<AvailableNetworkSession> found = new List<AvailableNetworkSession>();
                    // Every open session made in this process is listed; sessionType,
                    // maxLocalGamers and searchProperties are ignored here, where XNA filters by
                    // them.
                    foreach (NetworkSession session in hosted)
                    {
                        if (session.IsOpen)
                            found.Add(new AvailableNetworkSession(session));
                    }
                    return new AvailableNetworkSessionCollection(found);
                }
            }, callback, asyncState);
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return (AvailableNetworkSessionCollection)CompletedResult.End(result);
        }

        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession, AsyncCallback callback, object asyncState)
        {
            return CompletedResult.Run(() =>
            {
                lock (sync)
                {
                    NetworkSession host = availableSession.host;
                    if (host.disposed || !host.IsOpen)
                        throw new InvalidOperationException("The session is no longer available.");
                    return new NetworkSession(host, host.maxGamers);
                }
            }, callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result)
        {
            return (NetworkSession)CompletedResult.End(result);
        }

        // A session can be joined while it has room and its game has not started, or joins in
        // progress are allowed.
        private bool IsOpen
        {
            get { return members.Count < maxGamers && (!playing || AllowJoinInProgress); }
        }

        /// <summary>
        /// Only stored in this stub: when the host's view is disposed, no other view ever becomes
        /// host.
        /// </summary>
        public bool AllowHostMigration { get; set; }

        public bool AllowJoinInProgress { get; set; }

        public bool IsHost
        {
            get { return host == this; }
        }

        public bool IsEveryoneReady
        {
            get
            {
                lock (sync)
                {
                    foreach (NetworkSession member in members)
                    {
                        if (!member.localGamer.IsReady)
                            return false;
                    }
                    return true;
                }
            }
        }

        public bool IsDisposed
        {
            get { return disposed; }
        }

        public GamerCollection<LocalNetworkGamer> LocalGamers
        {
            get { return localGamers; }
        }

        public GamerCollection<NetworkGamer> RemoteGamers
        {
            get { return remoteGamers; }
        }

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<GameStartedEventArgs> GameStarted;
        public event EventHandler<GameEndedEventArgs> GameEnded;

        public void StartGame()
        {
            lock (sync)
            {
                foreach (NetworkSession member in members)
                {
                    member.playing = true;
                    member.pendingEvents.Enqueue(new GameStartedEventArgs());
                }
            }
        }

        public void EndGame()
        {
            lock (sync)
            {
                foreach (NetworkSession member in members)
                {
                    member.playing = false;
                    member.pendingEvents.Enqueue(new GameEndedEventArgs());
                }
            }
        }

        // Raises the events that happened since the last Update. A handler may dispose the session.
        public void Update()
        {
            while (!disposed)
            {
                EventArgs e;
                lock (sync)
                {
                    if (pendingEvents.Count == 0)
                        break;
                    e = pendingEvents.Dequeue();
                }
                if (e is GamerJoinedEventArgs)
                {
                    if (GamerJoined != null)
                        GamerJoined(this, (GamerJoinedEventArgs)e);
                }
                else if (e is GamerLeftEventArgs)
                {
                    if (GamerLeft != null)
                        GamerLeft(this, (GamerLeftEventArgs)e);
                }
                else if (e is GameStartedEventArgs)
                {
                    if (GameStarted != null)
                        GameStarted(this, (GameStartedEventArgs)e);
                }
                else if (GameEnded != null)
                {
                    GameEnded(this, (GameEndedEventArgs)e);
                }
            }
        }

        // This view's gamer leaves: the others see GamerLeft.
        public void Dispose()
        {
            lock (sync)
            {
                if (disposed)
                    return;
                disposed = true;
                hosted.Remove(this);
                members.Remove(this);
                foreach (NetworkSession member in members)
                {
                    member.remoteList.Remove(localGamer);
                    member.pendingEvents.Enqueue(new GamerLeftEventArgs());
                }
            }
        }
    }

    public sealed class AvailableNetworkSession
    {
        internal readonly NetworkSession host;
        private readonly string hostGamertag;

        internal AvailableNetworkSession(NetworkSession host)
        {
            this.host = host;
            hostGamertag = host.LocalGamers[0].Gamertag;
        }

        public string HostGamertag
        {
            get { return hostGamertag; }
        }
    }

    public sealed class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions)
            : base(sessions)
        {
        }
    }

    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(string gamertag)
            : base(gamertag)
        {
        }
    }

    // The gamer of one view. The other views of the session hold the same object among their
    // RemoteGamers, so a packet sent to it lands in its own queue.
    public sealed class LocalNetworkGamer : NetworkGamer
    {
        private readonly Queue<KeyValuePair<NetworkGamer, byte[]>> received = new Queue<KeyValuePair<NetworkGamer, byte[]>>();

        internal LocalNetworkGamer(string gamertag)
            : base(gamertag)
        {
        }

        public bool IsReady { get; set; }

        public bool IsDataAvailable
        {
            get
            {
                lock (received)
                {
                    return received.Count > 0;
                }
            }
        }

        // As in XNA, sending empties the writer.
        public void SendData(PacketWriter data, SendDataOptions options, NetworkGamer recipient)
        {
            byte[] packet = data.TakePacket();
            // options is ignored: the packet goes straight into the recipient's in-memory queue,
            // so every send arrives whole and in order.
            LocalNetworkGamer to = (LocalNetworkGamer)recipient;
            lock (to.received)
            {
                to.received.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(this, packet));
            }
        }

        // Puts the next packet in the reader, from its start; 0 when none has arrived.
        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> packet;
            lock (received)
            {
                if (received.Count == 0)
                {
                    sender = null;
                    return 0;
                }
                packet = received.Dequeue();
            }
            data.Load(packet.Value);
            sender = packet.Key;
            return packet.Value.Length;
        }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter()
            : base(new MemoryStream())
        {
        }

        public void Write(Vector2 value)
        {
            Write(value.X);
            Write(value.Y);
        }

        internal byte[] TakePacket()
        {
            Flush();
            MemoryStream stream = (MemoryStream)OutStream;
            byte[] packet = stream.ToArray();
            stream.SetLength(0);
            return packet;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader()
            : base(new MemoryStream())
        {
        }

        public Vector2 ReadVector2()
        {
            float x = ReadSingle();
            return new Vector2(x, ReadSingle());
        }

        internal void Load(byte[] packet)
        {
            MemoryStream stream = (MemoryStream)BaseStream;
            stream.SetLength(0);
            stream.Write(packet, 0, packet.Length);
            stream.Position = 0;
        }
    }

    /// <summary>
    /// Empty in this stub, so a handler cannot tell which gamer joined; XNA's GamerJoinedEventArgs
    /// carries the Gamer.
    /// </summary>
    public class GamerJoinedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Carries no Gamer either, unlike XNA's GamerLeftEventArgs.
    /// </summary>
    public class GamerLeftEventArgs : EventArgs
    {
    }

    public class GameStartedEventArgs : EventArgs
    {
    }

    public class GameEndedEventArgs : EventArgs
    {
    }
}
