/*
 * Keeps per-level high score tables, loads and saves them with ghost replay data through a storage
 * container, and trades shared scores with other players over peer-to-peer sessions. Callers queue
 * scores through Add_Score and call Update once per frame, which either runs ScoreBoardUpdate
 * inline or wakes a worker thread that runs it. Each pass merges the score queue into Levels,
 * loads once at start, re-sorts and prunes, starts a save, then steps the network state machine.
 * Sort rebuilds LevelScores as a separate copy of Levels for display, and deleted scores stay in
 * RemoveList so they are saved and shared. Storage and session calls finish in asynchronous
 * callbacks that set _Busy and Status, which the next pass reads.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.GamerServices;
using The_Gravity_Effect_2_The_Rise_Of_The;
using System.Linq;

namespace BelreRo.Networking
{
    /// <summary>
    /// Shared state is touched by the caller's thread and, when enabled, by the worker thread; the
    /// incoming score queue is the only member taken under a lock.
    /// </summary>
    public class ScoreBoard
    {

        /// <summary>
        /// Scores waiting to be merged into Levels. Add_Score and network receives fill it, and
        /// only ScoreBoardUpdate empties it. Every enqueue and dequeue takes the lock because the
        /// worker thread may be draining it.
        /// </summary>
        Queue<HighScoreLevel> Scores_To_Add = new Queue<HighScoreLevel>();
        /// <summary>
        /// Reads the count without taking the queue lock, so the value is only a snapshot.
        /// </summary>
        public int Scores_To_Be_Added { get { return Scores_To_Add.Count; } }
        /// <summary>
        /// Index into Gamer.SignedInGamers, used to check online privileges and to fetch the friend
        /// list when a session is chosen.
        /// </summary>
        public PlayerIndex ControlingPlayer;
        /// <summary>
        /// Working score tables keyed by level name. Only the update pass changes them, and Sort
        /// reorders and prunes them in place.
        /// </summary>
        public Dictionary<string, LevelScoreCollection> Levels = new Dictionary<string, LevelScoreCollection>();
        /// <summary>
        /// Display copy rebuilt from Levels after each sort and load. Its HighScore objects are
        /// separate from those in Levels, so readers see the values copied at the end of the last
        /// pass.
        /// </summary>
        public Dictionary<string, LevelScoreCollection> LevelScores = new Dictionary<string, LevelScoreCollection>();
        private bool Run_On_New_Thread;
        /// <summary>
        /// In this declaration only LoadSoon starts true, so the first update pass loads from
        /// storage. SaveSoon and SortScores start false.
        /// </summary>
        private bool SaveSoon, SortScores, LoadSoon = true;
        /// <summary>
        /// Entries marked deleted, kept after their removal. They are saved to their own file and
        /// sent to peers, and Sort uses their primary keys to delete matching scores that arrive
        /// again.
        /// </summary>
        private List<HighScoreLevel> RemoveList = new List<HighScoreLevel>();
        /// <summary>
        /// When false, the network state machine is never stepped.
        /// </summary>
        public bool NetworkMode = true;

        private Game1 Parent;

        /// <summary>
        /// Subscribes the handlers after a session is created or joined. The GameStarted handler is
        /// what moves the state machine from InLobby to InSession.
        /// </summary>
        private void _HookSessionEvents()
        {
            _networkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(_networkSession_Join);
            _networkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(_networkSession_Left);
            _networkSession.GameEnded += new EventHandler<GameEndedEventArgs>(_networkSession_End);
            _networkSession.GameStarted += new EventHandler<GameStartedEventArgs>(OnGameStarted); 
        }
        void OnGameStarted(object sender, GameStartedEventArgs e)
        {
            Status = Network_Status.InSession;            
        }
        void _networkSession_Join(object sender, GamerJoinedEventArgs e)
        {            
        }
        void _networkSession_Left(object sender, GamerLeftEventArgs e)
        {            
        }

        /// <summary>
        /// Runs when the game ends. Resetting NetworkTime makes UpdateNetwork wait a full CoolOff
        /// period before it searches again. Clearing both attempt flags lets the next Joining or
        /// Start_Hosting step issue a fresh request.
        /// </summary>
        void _networkSession_End(object sender, GameEndedEventArgs e)
        {
            _networkSession.Dispose();
            Status = Network_Status.None;
            NetworkTime = 0;
            AttemptingJoin = false;
            CreatingSession = false;
            RemoveBadScores = true;
        }

        /// <summary>
        /// Completion callback for BeginCreate. Host migration and joining in progress are turned
        /// off, so only gamers who arrive while the lobby is open take part. Status passes through
        /// Hosting and ends on InLobby, where UpdateNetwork times the wait for peers. On failure
        /// Status returns to None and NetworkTime is cleared, which delays the next search by
        /// CoolOff.
        /// </summary>
        private void _On_Created_Session(IAsyncResult result)
        {           
            try
            {
                _networkSession = NetworkSession.EndCreate(result);
                _networkSession.AllowHostMigration = false;
                _networkSession.AllowJoinInProgress = false;
                _HookSessionEvents();
                Status = Network_Status.Hosting;
                CreatingSession = false;
                SessionTimer = 0;
                // Marks every local gamer ready, so IsEveryoneReady can become true once the
                // remote gamers also report ready.
                for (int i = 0; i < _networkSession.LocalGamers.Count; i++)
                {
                    _networkSession.LocalGamers[i].IsReady=true;
                }
                Status = Network_Status.InLobby;                
            }
            catch
            {
                Status = Network_Status.None;
                NetworkTime = 0;                
            }
        }
        /// <summary>
        /// Completion callback for BeginFind. Any result moves the machine to Joining, while an
        /// empty result makes this machine host instead. The collection is kept for the Joining
        /// step, which picks one entry by index.
        /// </summary>
        private void Find_All_Avalible_Sessions(IAsyncResult result)
        {                       
            try
            {
                Avalable_Sessions = NetworkSession.EndFind(result);
                if (Avalable_Sessions.Count > 0)
                {
                    Status = Network_Status.Joining;
                }
                else
                {
                    Status = Network_Status.Start_Hosting;
                }
            }
            catch
            {
                Status = Network_Status.None;
                NetworkTime = 0;
            }
        }

        /// <summary>
        /// Completion callback for BeginJoin. Only the first local gamer is marked ready, which
        /// matches the single local gamer requested in BeginFind. AttemptingJoin is cleared whether
        /// or not the join succeeded.
        /// </summary>
        private void On_Join_Session(IAsyncResult result)
        {            
            try
            {
                _networkSession = NetworkSession.EndJoin(result);
                Status = Network_Status.InLobby;
                _networkSession.LocalGamers[0].IsReady = true;
                _HookSessionEvents();
            }
            catch (Exception)
            {
                Status = Network_Status.None;
                NetworkTime = 0;                
            }
            AttemptingJoin = false;
        }
        /// <summary>
        /// Delay before the state machine runs at all, counted in the same units as dt. NetworkTime
        /// must climb past it, and each failure path resets NetworkTime to zero, which starts the
        /// wait again.
        /// </summary>
        private const float CoolOff = 20000f;
        private string GamerTag;
        private string LastGamerTag;
        /// <summary>
        /// Accumulates dt. It is compared with CoolOff and reset to zero on failures and when a
        /// game ends.
        /// </summary>
        private float NetworkTime;
        /// <summary>
        /// Frame delta stored by Update and used by every network timer.
        /// </summary>
        private float dt;
        private Network_Status Status;
        private AvailableNetworkSessionCollection Avalable_Sessions;
        private NetworkSession _networkSession;
        private float SessionTimer;
        bool CreatingSession = false;
        bool AttemptingJoin = false;
        /// <summary>
        /// True until the first InSession pass sends the local data. It is set again each time the
        /// machine passes through None, so each new session sends everything.
        /// </summary>
        bool SendData = false;
        private PacketReader _packetReader = new PacketReader();
        private PacketWriter _packetWriter = new PacketWriter();

        /// <summary>
        /// Longest gap between received packets during a session before the host ends the game.
        /// </summary>
        private const float TimeToWaitForData = 5000f;
        private float WaitForDataTimer;

        /// <summary>
        /// Time the host waits in the lobby. When it runs out, the host either starts the game or
        /// abandons the session.
        /// </summary>
        private const float TimeToWaitForPeerConnection = 30000f;
        private float WaitForPeers;

        private float WaitForPeersToJoin = 200000f;
        /// <summary>
        /// Host gamertags mapped to the RunningTime after which that host may be joined again.
        /// </summary>
        private Dictionary<string,double> PreviousHosts = new Dictionary<string,double>();
        /// <summary>
        /// Total of dt seen by UpdateNetwork. It is never reset and drives the PreviousHosts
        /// expiry.
        /// </summary>
        private double RunningTime = 0;
        /// <summary>
        /// Index into Avalable_Sessions of the session picked on the last join attempt. It advances
        /// by one per attempt, so repeated attempts rotate through the results.
        /// </summary>
        private int _LastSessionJoined = 0;
        /// <summary>
        /// Batch size. The sender sends after this many score records, and the receiver reads at
        /// most this many records from one packet.
        /// </summary>
        private int NumberOfScoresToSenderPerPacket = 30;
        /// <summary>
        /// Steps matchmaking and score exchange by one frame. None starts a search, and the find
        /// callback picks Joining or Start_Hosting. Those states issue a join or create whose
        /// callbacks land in InLobby. The GameStarted event moves to InSession, and GameEnded
        /// returns to None. Nothing runs until NetworkTime exceeds CoolOff, and the session's own
        /// Update is pumped only past that point.
        /// </summary>
        private void UpdateNetwork()
        {
            
            NetworkTime += dt;
            RunningTime += dt;
            if (NetworkTime > CoolOff)
            {
                
                // A missing sign-in, no gamer at ControlingPlayer, or a lack of online privilege
                // or Live sign-in resets the machine and disposes the session. The tests
                // short-circuit left to right, so the indexer is not reached when no gamer is
                // signed in.
                if (Gamer.SignedInGamers.Count==0 || Gamer.SignedInGamers[ControlingPlayer]==null ||  !( Gamer.SignedInGamers[ControlingPlayer].Privileges.AllowOnlineSessions && Gamer.SignedInGamers[ControlingPlayer].IsSignedInToLive))
                {
                    NetworkTime = 0;
                    Status = Network_Status.None;
                    WaitForPeers = 0;                    
                    if (_networkSession != null && !_networkSession.IsDisposed)
                    {
                        _networkSession.Dispose();
                    }
                }
                else
                {
                    switch (Status)
                    {
                        // Disposes any leftover session and clears both attempt flags before the
                        // search, so a flag left from an earlier attempt cannot block the next
                        // join or create. SendData is raised so the next session sends the full
                        // local data.
                        case Network_Status.None:
                            if (_networkSession != null && !_networkSession.IsDisposed)
                            {
                                _networkSession.Dispose();
                            }
                            SendData = true;
                            AttemptingJoin=false;
                            CreatingSession=false;                            
                            // Status is changed before BeginFind, and Finding has no case of its
                            // own, so later passes issue no second search while this one is
                            // pending. The search asks for player matches for one local gamer with
                            // no property filter.
                            Status = Network_Status.Finding;
                            NetworkSession.BeginFind(NetworkSessionType.PlayerMatch, 1, null, Find_All_Avalible_Sessions, null);
                            
                            break;

                        case Network_Status.Joining:
                            // AttemptingJoin keeps a single BeginJoin outstanding; On_Join_Session
                            // clears it.
                            if (!AttemptingJoin)
                            {                                
                                AttemptingJoin = true;
                                
                                // Expired hosts are gathered first and removed after the loop,
                                // because a Dictionary cannot be changed while it is being
                                // enumerated.
                                Queue<string> key_to_remove = new Queue<string>();

                                foreach (KeyValuePair<string,double> key in  PreviousHosts)
                                {
                                    if (key.Value < RunningTime)
                                    {
                                        key_to_remove.Enqueue(key.Key);
                                    }
                                }
                                
                                while (key_to_remove.Count>0)
                                {
                                    string k = key_to_remove.Dequeue();
                                    if (PreviousHosts.ContainsKey(k))
                                    {
                                        PreviousHosts.Remove(k);
                                    }
                                }
                                // Rotates to the next result and wraps to zero. With three
                                // sessions, successive attempts pick 1, 2, 0, 1.
                                _LastSessionJoined = _LastSessionJoined + 1;
                                if (_LastSessionJoined > Avalable_Sessions.Count - 1)
                                {
                                    _LastSessionJoined = 0;
                                }
                                // A session hosted by a friend who is not in PreviousHosts
                                // overrides the rotation. When there are several, the last
                                // matching index wins. A failure to read the friend list is
                                // swallowed, and the rotated index stands.
                                try
                                {
                                    FriendCollection Friends = Gamer.SignedInGamers[ControlingPlayer].GetFriends();
                                    for (int j = 0; j < Avalable_Sessions.Count; j++)
                                    {
                                        for (int i = 0; i < Friends.Count; i++)
                                        {
                                            if (Friends[i].Gamertag == Avalable_Sessions[j].HostGamertag && !PreviousHosts.ContainsKey(Friends[i].Gamertag))
                                            {
                                                _LastSessionJoined = j;
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                }
                                try
                                {
                                    // A host is blocked for 300000 units of RunningTime once a
                                    // join to it begins. For example, a join at RunningTime 1000
                                    // blocks that host until RunningTime passes 301000. If the
                                    // chosen host is still blocked, the machine returns to None
                                    // and searches again after CoolOff.
                                    if (!PreviousHosts.ContainsKey(Avalable_Sessions[_LastSessionJoined].HostGamertag))
                                    {
                                        NetworkSession.BeginJoin(Avalable_Sessions[_LastSessionJoined], On_Join_Session, null);
                                        PreviousHosts.Add(Avalable_Sessions[_LastSessionJoined].HostGamertag, RunningTime + 300000.0);
                                    }
                                    else
                                    {
                                        Status = Network_Status.None;
                                        _networkSession.Dispose();
                                        NetworkTime = 0;                                        
                                    }
                                }
                                catch
                                {
                                    // Any failure while joining falls back to None. The inner try
                                    // swallows a failure from Dispose.
                                    try
                                    {
                                        Status = Network_Status.None;
                                        _networkSession.Dispose();
                                        NetworkTime = 0;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                                                        
                            break;

                        case Network_Status.Start_Hosting:
                            // CreatingSession keeps a single BeginCreate outstanding. The
                            // arguments ask for a player match with one local gamer and at most 31
                            // gamers.
                            if (!CreatingSession)
                            {
                                CreatingSession = true;
                                NetworkSession.BeginCreate(NetworkSessionType.PlayerMatch, 1, 31,_On_Created_Session, null);
                                
                            }
                            break;

                        case Network_Status.InLobby:
                            // The host waits TimeToWaitForPeerConnection in the lobby. At that
                            // point it starts the game if at least one remote gamer is present and
                            // everyone is ready; otherwise it disposes the session and searches
                            // again. Starting resets WaitForPeers, so the abort test after it does
                            // not fire in the same pass.
                            if (_networkSession.IsHost)
                            {
                                WaitForPeers += dt;
                                if (_networkSession.IsEveryoneReady && _networkSession.RemoteGamers.Count>0 && WaitForPeers > TimeToWaitForPeerConnection)
                                {
                                    _networkSession.StartGame();
                                    WaitForPeers = 0;
                                }
                                if (WaitForPeers > TimeToWaitForPeerConnection)
                                {
                                    WaitForPeers = 0;
                                    //abort, invalid network, reset.
                                    _networkSession.Dispose();
                                    Status = Network_Status.None;
                                    
                                }
                            }
                            else
                            {
                                // A client left with no remote gamers leaves the lobby and
                                // searches again.
                                if (_networkSession.RemoteGamers.Count == 0)
                                {
                                    _networkSession.Dispose();
                                    Status = Network_Status.None; 
                                }
                            }

                            break;
                        // Status reaches InSession only through OnGameStarted. A single
                        // Packet_Score instance is reused for every record written and read in
                        // this pass.
                        case Network_Status.InSession:
                            
                            #region ForEachSession Block
                            Packet_Score _pack = new Packet_Score();

                        // Runs once per session. Each ghost goes out in its own packet, then
                        // shared scores and every RemoveList entry go out in batches, and an
                        // EndOfDate record closes the stream. Each send is reliable and in order,
                        // and goes to each remote gamer in turn.
                        if (SendData)//first time sending
                        {
                        #region SendData
                                //send all levels/object                            
                                for (int i = 0; i < Parent.GhostLevelData.HighScoresData.Count; i++)
                                {
                                    _pack._Type = Date_Type.Object;
                                    _pack.Ghost = Parent.GhostLevelData.HighScoresData[i];
                                    _pack.Write(ref _packetWriter);
                                    foreach (NetworkGamer rg in _networkSession.RemoteGamers)
                                    {
                                        _networkSession.LocalGamers[0].SendData(_packetWriter, SendDataOptions.ReliableInOrder, rg);
                                    }
                                }
                                
                                int scoresInPacket = 0;
                                int packetsSent = 0; 
                                // Flattens the shared scores from every level into HighScoreLevel
                                // records, so each record carries its level name. Scores with
                                // Share false stay local.
                                List<HighScoreLevel> list = new List<HighScoreLevel>();
                                foreach (KeyValuePair<string, LevelScoreCollection> level in Levels)
                                {
                                    for (int i = 0; i < level.Value.Scores.Count; i++)
                                    {
                                        if (level.Value.Scores[i].Share)
                                        {
                                            HighScoreLevel hsl = new HighScoreLevel();
                                            _pack._Type = Date_Type.Score;
                                            hsl.Level = level.Key;
                                            hsl.Date = level.Value.Scores[i].Date;
                                            hsl.DeleteScore = level.Value.Scores[i].DeleteScore;
                                            hsl.Name = level.Value.Scores[i].Name;
                                            hsl.Score = level.Value.Scores[i].Score;
                                            hsl.PrimaryKey = level.Value.Scores[i].PrimaryKey;
                                            list.Add(hsl);
                                        }
                                    }
                                }
                                // Deletions are sent as well, so peers drop the same primary keys.
                                for (int i = 0; i < RemoveList.Count; i++)
                                {
                                    list.Add(RemoveList[i]);
                                }
                                for (int i = 0; i < list.Count; i++)
                                {
                                    _pack._Type = Date_Type.Score;
                                    _pack.Level = list[i].Level;
                                    _pack.Score.Date = list[i].Date;
                                    _pack.Score.DeleteScore = list[i].DeleteScore;
                                    _pack.Score.Name = list[i].Name;
                                    _pack.Score.PrimaryKey = list[i].PrimaryKey;
                                    _pack.Score.Score = list[i].Score;
                                    // Share is forced true on every outgoing record, whatever the
                                    // source entry held.
                                    _pack.Score.Share = true;
                                    _pack.Write(ref _packetWriter);
                                    scoresInPacket++;
                                    // With 65 records, sends happen after records 30 and 60. The
                                    // last 5 go out together with the EndOfDate record, so
                                    // packetsSent ends at 3.
                                    if (scoresInPacket >= NumberOfScoresToSenderPerPacket)
                                    {
                                        foreach (NetworkGamer rg in _networkSession.RemoteGamers)
                                        {
                                            _networkSession.LocalGamers[0].SendData(_packetWriter, SendDataOptions.ReliableInOrder, rg);
                                        }
                                        packetsSent++;
                                        scoresInPacket = 0;
                                    }
                                }
                                _pack._Type = Date_Type.EndOfDate;
                                _pack.Write(ref _packetWriter);
                                foreach (NetworkGamer rg in _networkSession.RemoteGamers)
                                {
                                    _networkSession.LocalGamers[0].SendData(_packetWriter, SendDataOptions.ReliableInOrder, rg);
                                }
                                packetsSent++;

                                list.Clear();
                            }
                            #endregion

                        
                            #region RecieveData
                            // Cleared here, so later passes in the same session only receive.
                            SendData = false;
                            WaitForDataTimer += dt;

                            // With no local gamer there is nobody to receive for, so the machine
                            // returns to None.
                            if (_networkSession.LocalGamers.Count == 0)
                            {
                                Status = Network_Status.None;
                            }
                            else
                            {
                                // Reads one packet per pass, and its first record decides what
                                // follows. An Object record replaces the ghost for its level.
                                // Otherwise up to NumberOfScoresToSenderPerPacket records are
                                // read, Score records are queued, and reading stops at EndOfDate.
                                if (_networkSession.LocalGamers[0].IsDataAvailable)
                                {
                                    // Any arriving packet restarts the silence timer.
                                    WaitForDataTimer = 0;                                    
                                    NetworkGamer sender;                                    
                                    _networkSession.LocalGamers[0].ReceiveData(_packetReader, out sender);
                                    int counter = 0;
                                    _pack.Read(ref _packetReader);
                                    if (_pack._Type == Date_Type.Object)
                                    {
                                        Parent.GhostLevelData.OverideScore(_pack.Ghost);
                                    }
                                    else
                                    {
                                        for (int i = 0; i < NumberOfScoresToSenderPerPacket; i++)
                                        {
                                            if (_pack._Type == Date_Type.Score)
                                            {
                                                HighScoreLevel hsl = new HighScoreLevel();
                                                // Received scores take the local receive time rather
                                                // than the sender's date, so Sort marks them New
                                                // until they pass the age limit there.
                                                hsl.Date = DateTime.Now;
                                                hsl.DeleteScore = _pack.Score.DeleteScore;
                                                hsl.Level = _pack.Level;
                                                hsl.Name = _pack.Score.Name;
                                                hsl.PrimaryKey = _pack.Score.PrimaryKey;
                                                hsl.Score = _pack.Score.Score;
                                                hsl.Share = _pack.Score.Share;

                                                // Queued rather than merged at once.
                                                // ScoreBoardUpdate does not drain the queue while
                                                // Status is InSession, so these records wait until
                                                // the session ends.
                                                lock (Scores_To_Add) Scores_To_Add.Enqueue(hsl);

                                                counter++;
                                            }
                                            // The next record is read after each one is handled,
                                            // so the loop ends at EndOfDate or once the batch size
                                            // is reached.
                                            _pack.Read(ref _packetReader);
                                            if (_pack._Type == Date_Type.EndOfDate)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Only the host ends the game, once no packet has arrived for
                                // longer than TimeToWaitForData. The GameEnded handler then resets
                                // this machine to None.
                                if (_networkSession.IsHost && WaitForDataTimer > TimeToWaitForData)
                                {
                                    _networkSession.EndGame();
                                }
                            }
                            #endregion
                            break;
                            #endregion

                    }



                    
                }
                // The session is pumped only after NetworkTime has passed CoolOff, and only while
                // it is not disposed.
                if (_networkSession != null && !_networkSession.IsDisposed)
                {
                    _networkSession.Update();
                }
            }
        }
        /// <summary>
        /// Stores the content root for the default-score fallback. With runonanewthread true, a
        /// worker thread starts at once and waits for Update to signal it. No load happens here;
        /// LoadSoon triggers it on the first pass.
        /// </summary>
        public ScoreBoard(bool runonanewthread, ContentManager Content, Game1 theparent)
        {
            Parent = theparent;
            ContentRootDir = Content.RootDirectory;           
            Run_On_New_Thread = runonanewthread;
            if (Run_On_New_Thread)
            {
                WorkerThread = new Thread(new ThreadStart(ThreadUpdate));
                WorkerThread.Start();
            }            
        }
        /// <summary>
        /// Stops the worker. WorkerThread is cleared before the signal, so ThreadUpdate wakes, sees
        /// null and returns. In single-thread mode this only leaves the event set.
        /// </summary>
        public void UnloadContent()
        {
            WorkerThread = null;
            _WaitOn.Set();
        }
        /// <summary>
        /// Stores the frame delta and runs one pass, either inline or by signalling the worker. The
        /// event is auto-reset, so several signals before the worker wakes produce one pass, and
        /// that pass uses the latest dt.
        /// </summary>
        public void Update(float Dt)
        {
            dt = Dt;
            if (Run_On_New_Thread)
            {
                _WaitOn.Set();   
            }
            else
            {
                ScoreBoardUpdate();
            }
        }

        /// <summary>
        /// Auto-reset event that releases one ThreadUpdate wait per signal.
        /// </summary>
        private AutoResetEvent _WaitOn = new AutoResetEvent(false);
        /// <summary>
        /// Storage device for the score container. When it is null or disconnected, loading falls
        /// back to the content files and a requested save is dropped.
        /// </summary>
        public StorageDevice HardDisk;
        private Thread WorkerThread;

        /// <summary>
        /// Queues a shared score for the next pass. The primary key is the current time as text
        /// followed by the name; Sort and peers match deletions by this key.
        /// </summary>
        public void Add_Score(string Name, float Score, string Level_Name)
        {
            HighScoreLevel hsl = new HighScoreLevel();
            hsl.Name = Name;
            hsl.Score = Score;
            hsl.Share = true;
            hsl.Date = DateTime.Now;
            hsl.PrimaryKey = DateTime.Now.ToString() + hsl.Name;
            hsl.Level = Level_Name;
            hsl.DeleteScore = false;
            lock (Scores_To_Add) Scores_To_Add.Enqueue(hsl);
        }
        /// <summary>
        /// Same as the three-argument overload, but lets the caller keep the score local. Share
        /// false keeps it out of the data sent to peers.
        /// </summary>
        public void Add_Score(string Name, float Score, string Level_Name,bool share)
        {
            HighScoreLevel hsl = new HighScoreLevel();
            hsl.Name = Name;
            hsl.Score = Score;
            hsl.Share = share;
            hsl.Date = DateTime.Now;
            hsl.PrimaryKey = DateTime.Now.ToString() + hsl.Name;
            hsl.Level = Level_Name;
            hsl.DeleteScore = false;
            lock (Scores_To_Add) Scores_To_Add.Enqueue(hsl);
        }
        /// <summary>
        /// Marks every entry in the level whose name and score both match exactly. The next Sort
        /// removes those entries and adds them to RemoveList. Stored names are lowercased, so a
        /// mixed-case name matches nothing. An unknown level only raises the sort and save flags.
        /// </summary>
        public void DeleteScore(string lvl, string name, double score)
        {
            if (Levels.Keys.Contains(lvl))
            {
                for (int i = 0; i < Levels[lvl].Scores.Count; i++)
                {
                    if (name == Levels[lvl].Scores[i].Name && score == Levels[lvl].Scores[i].Score)
                    {
                        HighScoreLevel remove = new HighScoreLevel();
                        remove.Level = lvl;
                        remove.Date = Levels[lvl].Scores[i].Date;
                        remove.DeleteScore = true;
                        remove.Name = Levels[lvl].Scores[i].Name;
                        remove.PrimaryKey = Levels[lvl].Scores[i].PrimaryKey;
                        remove.Score = Levels[lvl].Scores[i].Score;
                        remove.Share = Levels[lvl].Scores[i].Share;
                        Levels[lvl].Scores[i].DeleteScore = true;
                    }
                }
            }
            SortScores = true;
            SaveSoon = true;
        }
        /// <summary>
        /// Asks the next Sort to empty Levels and LevelScores. RemoveList is left as it is, and the
        /// save that follows writes the empty tables.
        /// </summary>
        public void ClearScores()
        {
            ClearAllScores = true;
            SortScores = true;
        }
        private bool ClearAllScores;
        /// <summary>
        /// Runs on the update pass whenever SortScores is set. The steps are: optional clear, fixed
        /// direction for named levels, per-level bubble sort, deletion by RemoveList keys, moving
        /// flagged entries into RemoveList, one entry per name, trimming to MaxNumberOfScores, then
        /// copying into LevelScores. Trimming after sorting keeps the top entries, and the name
        /// check after sorting keeps each name's first entry in sort order.
        /// </summary>
        private void Sort()
        {
            
            System.Diagnostics.Stopwatch sw = new Stopwatch();
            sw.Start();
            if (ClearAllScores)
            {
                ClearAllScores = false;
                Levels.Clear();
                LevelScores.Clear();
            }
            #region __Set_Sort_Category
            // These levels always sort by descending score, overriding whatever SortBy the
            // collection held.
            if (Levels.ContainsKey("crashes"))
            {
                Levels["crashes"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("attempts"))
            {
                Levels["attempts"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("time played"))
            {
                Levels["time played"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("bones broken"))
            {
                Levels["bones broken"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("bikes blownup"))
            {
                Levels["bikes blownup"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("coin dash"))
            {
                Levels["coin dash"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("flip"))
            {
                Levels["flip"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("long jump"))
            {
                Levels["long jump"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("rotator"))
            {
                Levels["rotator"].SortBy = Sort_By_Category.Score_Descending;
            }
            if (Levels.ContainsKey("wheely"))
            {
                Levels["wheely"].SortBy = Sort_By_Category.Score_Descending;
            }
            #endregion
            // Bubble sort by SortBy, running Count passes over adjacent pairs. Entries swap by
            // copying each field rather than the objects, so the HighScore instances keep their
            // positions. For example, descending on 3, 7, 5: the first pass gives 7, 3, 5 and then
            // 7, 5, 3. Scores merged from the queue land at the end and are moved into place here.
            foreach (KeyValuePair<string, LevelScoreCollection> pair in Levels)
            {
                HighScore Swap = new HighScore();
                switch (pair.Value.SortBy)
                {
                    case Sort_By_Category.Name_Ascending :
                        for (int pass = 0; pass < pair.Value.Scores.Count; pass++)
                        {
                            for (int i = 0; i < pair.Value.Scores.Count - 1; i++)
                            {
                                if (pair.Value.Scores[i].Name.CompareTo(pair.Value.Scores[i + 1].Name) > 0)
                                {
                                    Swap.Name = pair.Value.Scores[i].Name;
                                    Swap.Score = pair.Value.Scores[i].Score;
                                    Swap.Date = pair.Value.Scores[i].Date;
                                    Swap.PrimaryKey = pair.Value.Scores[i].PrimaryKey;
                                    Swap.Share = pair.Value.Scores[i].Share;
                                    Swap.DeleteScore = pair.Value.Scores[i].DeleteScore;

                                    pair.Value.Scores[i].Name = pair.Value.Scores[i+1].Name;
                                    pair.Value.Scores[i].Score = pair.Value.Scores[i + 1].Score;
                                    pair.Value.Scores[i].Date = pair.Value.Scores[i + 1].Date;
                                    pair.Value.Scores[i].PrimaryKey = pair.Value.Scores[i + 1].PrimaryKey;
                                    pair.Value.Scores[i].Share = pair.Value.Scores[i + 1].Share;
                                    pair.Value.Scores[i].DeleteScore = pair.Value.Scores[i + 1].DeleteScore;

                                    pair.Value.Scores[i+1].Name = Swap.Name;
                                    pair.Value.Scores[i+1].Score = Swap.Score;
                                    pair.Value.Scores[i+1].Date = Swap.Date;
                                    pair.Value.Scores[i+1].PrimaryKey = Swap.PrimaryKey;
                                    pair.Value.Scores[i+1].Share = Swap.Share;
                                    pair.Value.Scores[i+1].DeleteScore = Swap.DeleteScore;
                                }
                            }
                        }
                        break;
                    case Sort_By_Category.Name_Descending:
                        for (int pass = 0; pass < pair.Value.Scores.Count; pass++)
                        {
                            for (int i = 0; i < pair.Value.Scores.Count - 1; i++)
                            {
                                if (pair.Value.Scores[i].Name.CompareTo(pair.Value.Scores[i + 1].Name) < 0)
                                {
                                    Swap.Name = pair.Value.Scores[i].Name;
                                    Swap.Score = pair.Value.Scores[i].Score;
                                    Swap.Date = pair.Value.Scores[i].Date;
                                    Swap.PrimaryKey = pair.Value.Scores[i].PrimaryKey;
                                    Swap.Share = pair.Value.Scores[i].Share;
                                    Swap.DeleteScore = pair.Value.Scores[i].DeleteScore;

                                    pair.Value.Scores[i].Name = pair.Value.Scores[i + 1].Name;
                                    pair.Value.Scores[i].Score = pair.Value.Scores[i + 1].Score;
                                    pair.Value.Scores[i].Date = pair.Value.Scores[i + 1].Date;
                                    pair.Value.Scores[i].PrimaryKey = pair.Value.Scores[i + 1].PrimaryKey;
                                    pair.Value.Scores[i].Share = pair.Value.Scores[i + 1].Share;
                                    pair.Value.Scores[i].DeleteScore = pair.Value.Scores[i + 1].DeleteScore;

                                    pair.Value.Scores[i + 1].Name = Swap.Name;
                                    pair.Value.Scores[i + 1].Score = Swap.Score;
                                    pair.Value.Scores[i + 1].Date = Swap.Date;
                                    pair.Value.Scores[i + 1].PrimaryKey = Swap.PrimaryKey;
                                    pair.Value.Scores[i + 1].Share = Swap.Share;
                                    pair.Value.Scores[i + 1].DeleteScore = Swap.DeleteScore;
                                }
                            }
                        }
                        break;
                    case Sort_By_Category.Score_Ascending:
                        for (int pass = 0; pass < pair.Value.Scores.Count; pass++)
                        {
                            for (int i = 0; i < pair.Value.Scores.Count - 1; i++)
                            {
                                if (pair.Value.Scores[i].Score > pair.Value.Scores[i + 1].Score)
                                {
                                    Swap.Name = pair.Value.Scores[i].Name;
                                    Swap.Score = pair.Value.Scores[i].Score;
                                    Swap.Date = pair.Value.Scores[i].Date;
                                    Swap.PrimaryKey = pair.Value.Scores[i].PrimaryKey;
                                    Swap.Share = pair.Value.Scores[i].Share;
                                    Swap.DeleteScore = pair.Value.Scores[i].DeleteScore;

                                    pair.Value.Scores[i].Name = pair.Value.Scores[i + 1].Name;
                                    pair.Value.Scores[i].Score = pair.Value.Scores[i + 1].Score;
                                    pair.Value.Scores[i].Date = pair.Value.Scores[i + 1].Date;
                                    pair.Value.Scores[i].PrimaryKey = pair.Value.Scores[i + 1].PrimaryKey;
                                    pair.Value.Scores[i].Share = pair.Value.Scores[i + 1].Share;
                                    pair.Value.Scores[i].DeleteScore = pair.Value.Scores[i + 1].DeleteScore;

                                    pair.Value.Scores[i + 1].Name = Swap.Name;
                                    pair.Value.Scores[i + 1].Score = Swap.Score;
                                    pair.Value.Scores[i + 1].Date = Swap.Date;
                                    pair.Value.Scores[i + 1].PrimaryKey = Swap.PrimaryKey;
                                    pair.Value.Scores[i + 1].Share = Swap.Share;
                                    pair.Value.Scores[i + 1].DeleteScore = Swap.DeleteScore;
                                }
                            }
                        }
                        break;
                    case Sort_By_Category.Score_Descending:
                        for (int pass = 0; pass < pair.Value.Scores.Count; pass++)
                        {
                            for (int i = 0; i < pair.Value.Scores.Count - 1; i++)
                            {
                                if (pair.Value.Scores[i].Score < pair.Value.Scores[i + 1].Score)
                                {
                                    Swap.Name = pair.Value.Scores[i].Name;
                                    Swap.Score = pair.Value.Scores[i].Score;
                                    Swap.Date = pair.Value.Scores[i].Date;
                                    Swap.PrimaryKey = pair.Value.Scores[i].PrimaryKey;
                                    Swap.Share = pair.Value.Scores[i].Share;
                                    Swap.DeleteScore = pair.Value.Scores[i].DeleteScore;

                                    pair.Value.Scores[i].Name = pair.Value.Scores[i + 1].Name;
                                    pair.Value.Scores[i].Score = pair.Value.Scores[i + 1].Score;
                                    pair.Value.Scores[i].Date = pair.Value.Scores[i + 1].Date;
                                    pair.Value.Scores[i].PrimaryKey = pair.Value.Scores[i + 1].PrimaryKey;
                                    pair.Value.Scores[i].Share = pair.Value.Scores[i + 1].Share;
                                    pair.Value.Scores[i].DeleteScore = pair.Value.Scores[i + 1].DeleteScore;

                                    pair.Value.Scores[i + 1].Name = Swap.Name;
                                    pair.Value.Scores[i + 1].Score = Swap.Score;
                                    pair.Value.Scores[i + 1].Date = Swap.Date;
                                    pair.Value.Scores[i + 1].PrimaryKey = Swap.PrimaryKey;
                                    pair.Value.Scores[i + 1].Share = Swap.Share;
                                    pair.Value.Scores[i + 1].DeleteScore = Swap.DeleteScore;
                                }
                            }
                        }
                        break;
                }
            }
            // Drops duplicate primary keys from RemoveList. The walk runs from the end, so the
            // last copy of each key stays: keys A, B, A become B, A.
            List<string> SeenPrimaryKeys = new List<string>();
            for (int i = RemoveList.Count - 1; i >= 0; i--)// this function checks for bad data
            {
                if (!SeenPrimaryKeys.Contains(RemoveList[i].PrimaryKey))
                {
                    SeenPrimaryKeys.Add(RemoveList[i].PrimaryKey);
                }
                else
                {
                    RemoveList.RemoveAt(i);//double entry detected
                }
            }
            // Any live score whose key is in RemoveList is flagged, so a deleted score that comes
            // back from a peer or from the queue is removed again.
            for (int i = 0; i < RemoveList.Count; i++)
            {
                if (Levels.Keys.Contains(RemoveList[i].Level))
                {
                    for (int j = 0; j < Levels[RemoveList[i].Level].Scores.Count; j++)
                    {
                        if (Levels[RemoveList[i].Level].Scores[j].PrimaryKey == RemoveList[i].PrimaryKey)
                        {
                            Levels[RemoveList[i].Level].Scores[j].DeleteScore = true;
                        }
                    }
                }
            }
            RemoveBadScores = false;
            // Flagged entries are copied into RemoveList and then removed. The walk runs backwards
            // so that RemoveAt does not shift indices not yet visited.
            foreach (KeyValuePair<string, LevelScoreCollection> pair in Levels)
            {
                
                for (int j = pair.Value.Scores.Count-1 ; j >= 0 ; j-- )
                {
                    if (pair.Value.Scores[j].DeleteScore == true)
                    {
                        HighScoreLevel remove = new HighScoreLevel();
                        remove.Level = pair.Key;
                        remove.DeleteScore=true;
                        remove.Date = pair.Value.Scores[j].Date;
                        remove.Name = pair.Value.Scores[j].Name;
                        remove.PrimaryKey = pair.Value.Scores[j].PrimaryKey;
                        remove.Score = pair.Value.Scores[j].Score;
                        remove.Share = pair.Value.Scores[j].Share;
                        RemoveList.Add(remove);
                        pair.Value.Scores.RemoveAt(j);                        
                    }
                }
            }
            // For levels that allow one score per user, later entries for a name already seen,
            // compared in lower case, are flagged. After the sort, this keeps the first entry for
            // each name in the level's order. These entries are removed in the next loop but are
            // not added to RemoveList, because that step has already run.
            foreach (KeyValuePair<string, LevelScoreCollection> pair in Levels)
            {
                if (!pair.Value.AllowMoreThanOneScorePerUser)
                {
                    List<string> names = new List<string>();
                    for (int i = 0; i < pair.Value.Scores.Count; i++)
                    {
                        if (!names.Contains(pair.Value.Scores[i].Name.ToLower()))
                        {
                            names.Add(pair.Value.Scores[i].Name.ToLower());
                        }
                        else
                        {
                            pair.Value.Scores[i].DeleteScore = true;
                        }
                    }
                }
            }
            // Removes the flagged entries and everything at index MaxNumberOfScores or above. With
            // a limit of 10 and 12 entries, one of them flagged at index 3, indices 11 and 10 go
            // first and then 3, leaving 9.
            foreach (KeyValuePair<string, LevelScoreCollection> pair in Levels)
            {
                for (int i = pair.Value.Scores.Count-1; i >= 0; i--)
                {
                    if (pair.Value.Scores[i].DeleteScore || i >= pair.Value.MaxNumberOfScores)
                    {
                        //remove from level
                        pair.Value.Scores.RemoveAt(i);
                    }
                }
            }
            // Copies Levels into LevelScores field by field. Existing HighScore objects are
            // reused, new ones are added as needed, and extras are trimmed from the end.
            foreach (KeyValuePair<string, LevelScoreCollection> pair in Levels)
            {
                if (!LevelScores.ContainsKey(pair.Key))
                {
                    LevelScores.Add(pair.Key, new LevelScoreCollection());
                }
                for (int i = 0; i < Levels[pair.Key].Scores.Count; i++)
                {
                    if (i >= LevelScores[pair.Key].Scores.Count)
                    {
                        LevelScores[pair.Key].Scores.Add(new HighScore());
                    }
                    LevelScores[pair.Key].Scores[i].Date = Levels[pair.Key].Scores[i].Date;
                    LevelScores[pair.Key].Scores[i].DeleteScore = Levels[pair.Key].Scores[i].DeleteScore;
                    LevelScores[pair.Key].Scores[i].Name = Levels[pair.Key].Scores[i].Name;
                    LevelScores[pair.Key].Scores[i].PrimaryKey = Levels[pair.Key].Scores[i].PrimaryKey;
                    LevelScores[pair.Key].Scores[i].Score = Levels[pair.Key].Scores[i].Score;
                    LevelScores[pair.Key].Scores[i].Share = Levels[pair.Key].Scores[i].Share;
                    LevelScores[pair.Key].AllowMoreThanOneScorePerUser = Levels[pair.Key].AllowMoreThanOneScorePerUser;
                    LevelScores[pair.Key].MaxNumberOfScores = Levels[pair.Key].MaxNumberOfScores;
                    LevelScores[pair.Key].SortBy = Levels[pair.Key].SortBy;
                    // A tick is 100 ns, so 9,600,000,000 ticks is 960 seconds; a score younger
                    // than that is marked New.
                    if (DateTime.Now.Ticks - LevelScores[pair.Key].Scores[i].Date.Ticks > 9600000000.0)
                    {
                        //to old
                        LevelScores[pair.Key].Scores[i].New = false;
                    }
                    else
                    {
                        LevelScores[pair.Key].Scores[i].New = true;
                    }
                }
                while (Levels[pair.Key].Scores.Count < LevelScores[pair.Key].Scores.Count)
                {
                    LevelScores[pair.Key].Scores.RemoveAt(LevelScores[pair.Key].Scores.Count - 1);
                }            
            }
            sw.Stop();
        }

        #region Save/Load

        /// <summary>
        /// Completion callback for the BeginOpenContainer call in Load. The score file, the deleted
        /// list and the ghost data are read in that order inside one try, so a failure part way
        /// keeps what was already read and skips the rest. Loaded names are lowercased and appended
        /// to Levels, and LevelScores then gets copies. With no score file in the container, the
        /// default content files are read instead. Clearing _Busy lets ScoreBoardUpdate run again.
        /// </summary>
        private void OnLoad(IAsyncResult Result)
        {
            StorageContainer Rsc;
            Rsc = HardDisk.EndOpenContainer(Result);

            if (Rsc.FileExists(FileName))
            {
                try
                {
                    Stream s;
                    s = Rsc.OpenFile(FileName, FileMode.Open);
                    List<HighScoreLevel> fileScores = new List<HighScoreLevel>();
                    var serializer = new XmlSerializer(typeof(List<HighScoreLevel>));
                    fileScores = (List<HighScoreLevel>)serializer.Deserialize(s);
                    for (int i = 0; i < fileScores.Count; i++)
                    {
                        HighScore h = new HighScore();
                        // Lowercasing here keeps loaded names comparable with queued ones and with
                        // the name check in DeleteScore.
                        h.Name = fileScores[i].Name.ToLower();
                        h.Score = fileScores[i].Score;
                        h.Date = fileScores[i].Date;
                        h.DeleteScore = fileScores[i].DeleteScore;
                        h.Share = fileScores[i].Share;
                        h.PrimaryKey = fileScores[i].PrimaryKey;
                        if (!Levels.ContainsKey(fileScores[i].Level))
                        {
                            Levels.Add(fileScores[i].Level, new LevelScoreCollection());
                        }
                        Levels[fileScores[i].Level].Scores.Add(h);
                    }
                    s.Close();
                    //remove file
                    s = Rsc.OpenFile(RemoveFileName, FileMode.Open);
                    serializer = new XmlSerializer(typeof(List<HighScoreLevel>));
                    RemoveList = (List<HighScoreLevel>)serializer.Deserialize(s);
                    s.Close();

                    //ghost data file
                    s = Rsc.OpenFile(GhostDataFileName, FileMode.Open);
                    serializer = new XmlSerializer(typeof(List<GhostDataStru>));
                    List<GhostDataStru> list = (List<GhostDataStru>)serializer.Deserialize(s);
                    if (list != null)
                    {
                        // Replaces the parent's ghost list, rebuilding each entry from its stored
                        // level name, bike and segments.
                        Parent.GhostLevelData.HighScoresData = new List<GhostData>();
                        for (int i = 0; i < list.Count; i++)
                        {
                            Parent.GhostLevelData.HighScoresData.Add(new GhostData(list[i].LevelName, list[i].Bike));
                            for (int j = 0; j < list[i].Segments.Count; j++)
                            {
                                Parent.GhostLevelData.HighScoresData[i].AddSegment(list[i].Segments[j]);
                            }
                        }
                    }
                    s.Close();
                }
                catch{ }
                // Appends copies instead of reusing slots as Sort does, so each level's
                // LevelScores list gains one HighScore per loaded entry.
                foreach (KeyValuePair<string, LevelScoreCollection> pair in Levels)
                {
                    if (!LevelScores.ContainsKey(pair.Key))
                    {
                        LevelScores.Add(pair.Key, new LevelScoreCollection());
                    }
                    for (int i = 0; i < Levels[pair.Key].Scores.Count; i++)
                    {
                        LevelScores[pair.Key].Scores.Add(new HighScore());
                        LevelScores[pair.Key].Scores[i].Date = Levels[pair.Key].Scores[i].Date;
                        LevelScores[pair.Key].Scores[i].DeleteScore = Levels[pair.Key].Scores[i].DeleteScore;
                        LevelScores[pair.Key].Scores[i].Name = Levels[pair.Key].Scores[i].Name;
                        LevelScores[pair.Key].Scores[i].PrimaryKey = Levels[pair.Key].Scores[i].PrimaryKey;
                        LevelScores[pair.Key].Scores[i].Score = Levels[pair.Key].Scores[i].Score;
                        LevelScores[pair.Key].Scores[i].Share = Levels[pair.Key].Scores[i].Share;
                        LevelScores[pair.Key].AllowMoreThanOneScorePerUser = Levels[pair.Key].AllowMoreThanOneScorePerUser;
                        LevelScores[pair.Key].MaxNumberOfScores = Levels[pair.Key].MaxNumberOfScores;
                        LevelScores[pair.Key].SortBy = Levels[pair.Key].SortBy;
                    }
                    while (Levels[pair.Key].Scores.Count > LevelScores[pair.Key].Scores.Count)
                    {
                        LevelScores[pair.Key].Scores.RemoveAt(LevelScores[pair.Key].Scores.Count - 1);
                    }

                }
            }
            else
            {
                LoadDefaltFile();
            }
            _Busy = false;
            LoadSoon = false;
            Rsc.Dispose();
        }

        /// <summary>
        /// Reads the same three files from the content directory under the application base
        /// directory. It is used when storage is missing or holds no score file. Names are kept as
        /// written in the files. DefaltScoresLoaded becomes true only when all three files were
        /// read; any failure is swallowed, and the copy into LevelScores still runs on whatever
        /// Levels holds.
        /// </summary>
        private void LoadDefaltFile()
        {
            try
            {

                FileStream s;
                s = File.OpenRead(Path.Combine(AppContext.BaseDirectory, ContentRootDir, FileName));
                List<HighScoreLevel> fileScores = new List<HighScoreLevel>();
                var serializer = new XmlSerializer(typeof(List<HighScoreLevel>));
                fileScores = (List<HighScoreLevel>)serializer.Deserialize(s);
                for (int i = 0; i < fileScores.Count; i++)
                {
                    HighScore h = new HighScore();
                    h.Name = fileScores[i].Name;
                    h.Score = fileScores[i].Score;
                    h.Date = fileScores[i].Date;
                    h.DeleteScore = fileScores[i].DeleteScore;
                    h.Share = fileScores[i].Share;
                    h.PrimaryKey = fileScores[i].PrimaryKey;
                    if (!Levels.ContainsKey(fileScores[i].Level))
                    {
                        Levels.Add(fileScores[i].Level, new LevelScoreCollection());
                    }
                    Levels[fileScores[i].Level].Scores.Add(h);
                }
                s.Close();
                //remove file
                s = File.OpenRead(Path.Combine(AppContext.BaseDirectory, ContentRootDir, RemoveFileName));
                serializer = new XmlSerializer(typeof(List<HighScoreLevel>));
                RemoveList = (List<HighScoreLevel>)serializer.Deserialize(s);
                s.Close();


                //ghost data file
                s = File.OpenRead(Path.Combine(AppContext.BaseDirectory, ContentRootDir, GhostDataFileName));
                serializer = new XmlSerializer(typeof(List<GhostDataStru>));
                List<GhostDataStru> list = (List<GhostDataStru>)serializer.Deserialize(s);
                if (list != null)
                {
                    Parent.GhostLevelData.HighScoresData = new List<GhostData>();
                    for (int i = 0; i < list.Count; i++)
                    {
                        Parent.GhostLevelData.HighScoresData.Add(new GhostData(list[i].LevelName, list[i].Bike));
                        for (int j = 0; j < list[i].Segments.Count; j++)
                        {
                            Parent.GhostLevelData.HighScoresData[i].AddSegment(list[i].Segments[j]);
                        }
                    }
                }
                s.Close();

                DefaltScoresLoaded = true;
            }
            catch { }
            foreach (KeyValuePair<string, LevelScoreCollection> pair in Levels)
            {
                if (!LevelScores.ContainsKey(pair.Key))
                {
                    LevelScores.Add(pair.Key, new LevelScoreCollection());
                }
                for (int i = 0; i < Levels[pair.Key].Scores.Count; i++)
                {
                    LevelScores[pair.Key].Scores.Add(new HighScore());
                    LevelScores[pair.Key].Scores[i].Date = Levels[pair.Key].Scores[i].Date;
                    LevelScores[pair.Key].Scores[i].DeleteScore = Levels[pair.Key].Scores[i].DeleteScore;
                    LevelScores[pair.Key].Scores[i].Name = Levels[pair.Key].Scores[i].Name;
                    LevelScores[pair.Key].Scores[i].PrimaryKey = Levels[pair.Key].Scores[i].PrimaryKey;
                    LevelScores[pair.Key].Scores[i].Score = Levels[pair.Key].Scores[i].Score;
                    LevelScores[pair.Key].Scores[i].Share = Levels[pair.Key].Scores[i].Share;
                    LevelScores[pair.Key].AllowMoreThanOneScorePerUser = Levels[pair.Key].AllowMoreThanOneScorePerUser;
                    LevelScores[pair.Key].MaxNumberOfScores = Levels[pair.Key].MaxNumberOfScores;
                    LevelScores[pair.Key].SortBy = Levels[pair.Key].SortBy;
                }
                while (Levels[pair.Key].Scores.Count > LevelScores[pair.Key].Scores.Count)
                {
                    LevelScores[pair.Key].Scores.RemoveAt(LevelScores[pair.Key].Scores.Count - 1);
                }

            }
        }

        /// <summary>
        /// Completion callback for the BeginOpenContainer call in Save. It writes the flattened
        /// score tables, RemoveList and a serializable copy of the parent's ghost data, each to a
        /// newly created file. Errors are swallowed. The finally block closes the last stream and
        /// the container, and _Busy is cleared either way.
        /// </summary>
        private void OnSave(IAsyncResult Result)
        {
            StorageContainer Rsc = null;
            Stream s = null;
            try
            {
                Rsc = HardDisk.EndOpenContainer(Result);
                s = Rsc.CreateFile(FileName);

                List<HighScoreLevel> fileScores = new List<HighScoreLevel>();

                foreach (KeyValuePair<String, LevelScoreCollection> pair in Levels)
                {
                    for (int i = 0; i < pair.Value.Scores.Count; i++)
                    {
                        HighScoreLevel h = new HighScoreLevel();
                        h.Level = pair.Key;
                        h.Name = pair.Value.Scores[i].Name;
                        h.PrimaryKey = pair.Value.Scores[i].PrimaryKey;
                        h.Score = pair.Value.Scores[i].Score;
                        h.Share = pair.Value.Scores[i].Share;
                        h.Date = pair.Value.Scores[i].Date;
                        h.DeleteScore = pair.Value.Scores[i].DeleteScore;
                        fileScores.Add(h);
                    }
                }
                XmlSerializer serializer = new XmlSerializer(typeof(List<HighScoreLevel>));
                serializer.Serialize(s, fileScores);
                s.Close();
                s = Rsc.CreateFile(RemoveFileName);
                serializer = new XmlSerializer(typeof(List<HighScoreLevel>));
                serializer.Serialize(s, RemoveList);
                s.Close();
                s = Rsc.CreateFile(GhostDataFileName);
                serializer = new XmlSerializer(typeof(List<GhostDataStru>));
                List<GhostDataStru> newList = new List<GhostDataStru>();

                // Each ghost becomes a GhostDataStru, with its segments copied as timestep,
                // position and rotation.
                if (Parent.GhostLevelData.HighScoresData.Count != 0)
                {
                    for (int i = 0; i < Parent.GhostLevelData.HighScoresData.Count; i++)
                    {
                        newList.Add(new GhostDataStru(Parent.GhostLevelData.HighScoresData[i].LevelName, Parent.GhostLevelData.HighScoresData[i].Bike));
                        for (int j = 0; j < Parent.GhostLevelData.HighScoresData[i].Segments.Count; j++)
                        {
                            newList[newList.Count - 1].Segments.Add(new GhostSegmentData(Parent.GhostLevelData.HighScoresData[i].Segments[j].timestep,Parent.GhostLevelData.HighScoresData[i].Segments[j].Pos, Parent.GhostLevelData.HighScoresData[i].Segments[j].Rotation));
                        }
                    }
                }
                serializer.Serialize(s, newList);
            }
            catch { }
            finally
            {
                if (s != null)
                    s.Close();
                if (Rsc != null)
                    Rsc.Dispose();
            }
            _Busy = false;
        }
        /// <summary>
        /// SaveSoon is cleared whether or not a device is present, so without a device the request
        /// is dropped rather than retried. _Busy holds off further passes until OnSave runs.
        /// </summary>
        private void Save()
        {
            if (HardDisk == null || !HardDisk.IsConnected)
            {
                SaveSoon = false;
                return;
            }
            SaveSoon = false;
            _Busy = true;
            HardDisk.BeginOpenContainer(ContainerName, OnSave, null);
        }
        /// <summary>
        /// Without a connected device, the default content files are loaded at once on this thread.
        /// Otherwise the container opens asynchronously, and OnLoad finishes the work while _Busy
        /// holds off further passes.
        /// </summary>
        private void Load()
        {
            if (HardDisk == null || !HardDisk.IsConnected)
            {
                LoadSoon = false;
                LoadDefaltFile();
                return;
            }
            LoadSoon = false;
            _Busy = true;
            HardDisk.BeginOpenContainer(ContainerName, OnLoad, null);
        }
        #endregion
        
        #region Saving/Loading

        /// <summary>
        /// When false, the update pass never starts Load or Save.
        /// </summary>
        public bool AllowSavingLoading = true;
        #endregion

        #region Universal Score Board, thread compatible
        /// <summary>
        /// File names inside the storage container, also looked up under the content directory by
        /// LoadDefaltFile.
        /// </summary>
        private string FileName = "Scores.dat";
        private string RemoveFileName = "BadScores.dat";
        private string ContentRootDir = "";
        private string ContainerName = "HighScores";
        private string GhostDataFileName = "Ghosts.dat";
        /// <summary>
        /// One pass of the whole board, skipped entirely while a storage operation is pending.
        /// Queued scores are merged only while Status is not InSession, so scores received during a
        /// session wait in the queue. Each merged score raises both the sort and save flags. Load
        /// runs before Sort, and Save also requires LoadSoon to be clear and Parent.GameMode to be
        /// false.
        /// </summary>
        private void ScoreBoardUpdate()
        {
            if (!_Busy)
            {
                while (Scores_To_Add.Count > 0 && Status!=Network_Status.InSession)
                {
                    HighScoreLevel hsl = new HighScoreLevel();
                    // The lock covers only the dequeue; the loop test reads Count outside it, and
                    // only this method dequeues.
                    lock (Scores_To_Add) hsl = Scores_To_Add.Dequeue();
                    HighScore h = new HighScore();
                    // Names are lowercased on entry, which the exact name comparison in
                    // DeleteScore depends on.
                    h.Name = hsl.Name.ToLower();
                    h.Score = hsl.Score;
                    h.Date = hsl.Date;
                    h.DeleteScore = hsl.DeleteScore;
                    h.Share = hsl.Share;
                    h.PrimaryKey = hsl.PrimaryKey;
                    if (!Levels.ContainsKey(hsl.Level))
                    {
                        Levels.Add(hsl.Level, new LevelScoreCollection());
                    }
                    Levels[hsl.Level].Scores.Add(h);
                    SortScores = true;
                    SaveSoon = true; 
                }
                if (AllowSavingLoading && LoadSoon)
                {
                    Load();
                }
                if (SortScores)
                {
                    Sort();
                    SaveSoon = true;
                    SortScores = false;
                }
                if (AllowSavingLoading && SaveSoon && !LoadSoon && !Parent.GameMode)
                {
                    Save();
                }
                if (NetworkMode)
                {
                    UpdateNetwork();
                }
            }
        }
        /// <summary>
        /// Set while a container open is pending. ScoreBoardUpdate skips whole passes until the
        /// storage callback clears it.
        /// </summary>
        private bool _Busy = false;
        public bool DefaltScoresLoaded;
        private bool RemoveBadScores=false;
        #endregion
        #region Thread Code
        /// <summary>
        /// Worker loop. Each signal from Update or UnloadContent runs one pass, and a null
        /// WorkerThread ends the loop.
        /// </summary>
        public void ThreadUpdate()
        {
            while (true)
            {
                _WaitOn.WaitOne();
                if (WorkerThread == null)
                    return;
                ScoreBoardUpdate();     
            }
        }
        #endregion
    }
}
