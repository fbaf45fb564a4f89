using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Xunit;
using XnaStubs;

namespace BikeGame.Tests
{
    /// <summary>
    /// Runs one Game1 as Program.Main does (with the virtual controller attached) on its own thread
    /// for the whole test run. Tests hand it work that runs inside the game loop, between frames.
    /// </summary>
    public sealed class GameHost : GameComponent
    {
        static GameHost instance;
        static readonly object Gate = new object();
        public static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "bikegame-tests-" + Environment.ProcessId);

        public new Game1 Game { get { return (Game1)base.Game; } }
        public VirtualXboxController Pad;
        readonly ConcurrentQueue<Action> work = new ConcurrentQueue<Action>();

        GameHost(Game1 game) : base(game) { }

        public static GameHost Instance
        {
            get
            {
                lock (Gate)
                {
                    if (instance == null)
                        Start();
                    return instance;
                }
            }
        }

        static void Start()
        {
            Environment.SetEnvironmentVariable("BIKEGAME_SAVE_DIR", SaveDir);
            var ready = new ManualResetEventSlim();
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    Game1 game = new Game1();
                    instance = new GameHost(game);
                    game.Components.Add(instance);
                    instance.Pad = VirtualXboxController.Attach();
                    ready.Set();
                    game.Run();
                }
                catch (Exception e) { error = e; ready.Set(); }
            });
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            if (error != null) throw error;
            Assert.True(instance.WaitFor(g => Field<bool>(g, "LoadingContent") == false, 3000), "loading never finished");
        }

        public override void Update(GameTime gameTime)
        {
            Action a;
            while (work.TryDequeue(out a))
                a();
        }

        /// <summary>Runs f inside the game loop and returns its result.</summary>
        public T Do<T>(Func<Game1, T> f)
        {
            T result = default(T);
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Enqueue(() => { try { result = f(Game); } catch (Exception e) { error = e; } done.Set(); });
            if (!done.Wait(TimeSpan.FromSeconds(60))) throw new TimeoutException("the game loop stopped");
            if (error != null) throw new Exception("in the game loop", error);
            return result;
        }

        public void Do(Action<Game1> f) { Do<bool>(g => { f(g); return true; }); }

        public void Frames(int n) { for (int i = 0; i < n; i++) Do(g => { }); }

        /// <summary>Runs frames until cond holds (checked inside the loop); false after maxFrames.</summary>
        public bool WaitFor(Func<Game1, bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
                if (Do(cond)) return true;
            return false;
        }

        /// <summary>
        /// Holds a pad button until the game has read it down, then lets go until it has read it
        /// up (under load the game may run several updates per input poll).
        /// </summary>
        public void Press(Buttons b)
        {
            Pad.Press(b);
            Assert.True(WaitFor(g => GamePad.GetState(PlayerIndex.One).IsButtonDown(b), 120), "the game never saw " + b);
            Frames(1);
            Pad.Release(b);
            Assert.True(WaitFor(g => GamePad.GetState(PlayerIndex.One).IsButtonUp(b), 120), "the game never saw " + b + " let go");
            Frames(1);
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }
    }
}
