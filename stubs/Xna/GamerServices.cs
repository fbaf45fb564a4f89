// Stands in for Microsoft.Xna.Framework.GamerServices of XNA 4.0 (the Xbox guide, gamer sign-in,
// friends, presence and marketplace), which MonoGame lacks. Nobody is signed in at start;
// Guide.ShowSignIn signs one local gamer in, named after the operating system's user. The game is
// a trial: Guide.IsTrialMode is true and the marketplace buys nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        private static bool paid;

        // Kept only: setting it, true or false, does not make the trial a paid game.
        public static bool SimulateTrialMode { get; set; }

        public static bool IsTrialMode
        {
            get { return !paid; }
        }

        // Game updates left while the sign-in pane shows. Nothing is drawn; the pane is "visible"
        // for the next game update after ShowSignIn, as the guide is while the player signs in.
        internal static int visibleUpdates;

        public static bool IsVisible
        {
            get { return visibleUpdates > 0; }
        }

        // For tests only; nothing in the game calls it.
        public static void SetPaidForTest(bool isPaid)
        {
            paid = isPaid;
        }

        // Signs the operating system's user in on the pad whose A is held (the one that confirmed
        // the title screen), or on pad one when Enter did.
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            PlayerIndex player = PlayerIndex.One;
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (GamePad.GetState(i).Buttons.A == ButtonState.Pressed)
                {
                    player = i;
                    break;
                }
            }
            Gamer.SignedInGamers.SignIn(player, Environment.UserName);
            visibleUpdates = 2;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        // No keyboard input is ever started, so there is never text: null, as for a cancel.
        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return null;
        }
    }

    public abstract class Gamer
    {
        private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection(new List<SignedInGamer>());
        private readonly string gamertag;

        internal Gamer(string gamertag)
        {
            this.gamertag = gamertag;
        }

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag
        {
            get { return gamertag; }
        }
    }

    public sealed class SignedInGamer : Gamer
    {
        internal readonly PlayerIndex playerIndex;
        private readonly GamerPrivileges privileges = new GamerPrivileges();
        private readonly GamerPresence presence = new GamerPresence();

        internal SignedInGamer(string gamertag, PlayerIndex playerIndex)
            : base(gamertag)
        {
            this.playerIndex = playerIndex;
        }

        public bool IsSignedInToLive
        {
            get { return true; }
        }

        public GamerPrivileges Privileges
        {
            get { return privileges; }
        }

        public GamerPresence Presence
        {
            get { return presence; }
        }

        public FriendCollection GetFriends()
        {
            return new FriendCollection(new List<FriendGamer>());
        }
    }

    public sealed class FriendGamer : Gamer
    {
        private FriendGamer()
            : base(null)
        {
        }
    }

    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection(IList<T> list)
            : base(list)
        {
        }
    }

    public sealed class SignedInGamerCollection : GamerCollection<SignedInGamer>
    {
        private readonly List<SignedInGamer> gamers;

        internal SignedInGamerCollection(List<SignedInGamer> gamers)
            : base(gamers)
        {
            this.gamers = gamers;
        }

        // null when nobody is signed in on that pad.
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                lock (gamers)
                {
                    foreach (SignedInGamer gamer in gamers)
                    {
                        if (gamer.playerIndex == index)
                            return gamer;
                    }
                    return null;
                }
            }
        }

        internal void SignIn(PlayerIndex index, string gamertag)
        {
            lock (gamers)
            {
                if (this[index] == null)
                    gamers.Add(new SignedInGamer(gamertag, index));
            }
        }
    }

    public sealed class FriendCollection : GamerCollection<FriendGamer>
    {
        internal FriendCollection(IList<FriendGamer> friends)
            : base(friends)
        {
        }
    }

    public sealed class GamerPrivileges
    {
        public bool AllowOnlineSessions
        {
            get { return true; }
        }

        public bool AllowPurchaseContent
        {
            get { return true; }
        }
    }

    public sealed class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }

        public int PresenceValue { get; set; }
    }

    public enum GamerPresenceMode
    {
        Multiplayer
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }

        // Closes the sign-in pane one game update after it opened.
        public override void Update(GameTime gameTime)
        {
            if (Guide.visibleUpdates > 0)
                Guide.visibleUpdates--;
        }
    }
}
