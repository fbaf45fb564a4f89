/*
 * Tracks the sign-in state of the profile on one controller and drives that pad's rumble. Update
 * takes the frame's GameTime and does nothing until one second of total game time has passed.
 * After that it counts rumble down, raises SignedIn or SignedOut when the signed-in state changes,
 * and opens the sign-in guide on request. It also shows a message when an attempt ends without a
 * profile. Sign-in is requested through SignPlayerIn or by confirming the parent's "Saving"
 * message box. The large and small motors each keep an amount scaled by the parent's RumbleLevel,
 * a time left in milliseconds, and an overridable flag.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using BelreRo.Networking;
#endregion

namespace The_Gravity_Effect_2_The_Rise_Of_The 
{
    #region Profile Handler Class
    public class ProfileHandlerClass
    {
        #region Delegates
        public delegate void SignIn();
        public delegate void SignOut();
        #endregion

        #region Feilds
        public FriendCollection Gamer_Frends;
        public bool HaveControler;
        /// <summary>
        /// The pad whose profile and vibration are handled. It defaults to PlayerIndex.One.
        /// </summary>
        public PlayerIndex Controler;
        private bool SignInRequest;

        /// <summary>
        /// Both callbacks are invoked without a null check, so they must be assigned before Update
        /// sees a sign-in change.
        /// </summary>
        public SignOut SignedOut;
        public SignIn SignedIn;

        private Game1 parent;

        /// <summary>
        /// The state Update last reported. When IsSigedIn differs from it, SignedIn or SignedOut is
        /// raised.
        /// </summary>
        bool havesignedin;

        float Rumble_Large_Amount;
        float Rumble_Small_Amount;
        /// <summary>
        /// While a flag is false, Set calls for that motor are ignored. It becomes true again when
        /// that motor's time runs out or the pad disconnects.
        /// </summary>
        bool Rubmle_Large_Overidable;
        bool Rubmle_Small_Overidable;
        /// <summary>
        /// Milliseconds left, reduced by each frame's elapsed time in CheckRumbe.
        /// </summary>
        public float Rumble_Large_Time;
        public float Rumble_Small_Time;

        /// <summary>
        /// Set once the sign-in guide has been opened. If the guide closes with nobody signed in,
        /// Update shows the "Saving" message once.
        /// </summary>
        bool TrySignedIn;
        #endregion

        #region Constructor
        public ProfileHandlerClass(Game1 theparent)
        {
            parent = theparent;
        }
        #endregion

        #region Sets and gets
        /// <summary>
        /// Applies only if the large motor is overridable, and then leaves it overridable for the
        /// next call. The amount is scaled by RumbleLevel / 10, so 0.8 at level 5 gives 0.4.
        /// </summary>
        public void SetLRumble(float amount, float time)
        {
            if (Rubmle_Large_Overidable)
            {
                Rumble_Large_Amount = amount * (parent.RumbleLevel / 10.0f);
                Rumble_Large_Time = time;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
            }
            Rubmle_Large_Overidable = true;
        }
        /// <summary>
        /// Works like the two-argument form, but the flag passed in decides whether later calls may
        /// replace this one. False locks the motor until its time runs out. The flag is stored even
        /// when this call itself was ignored.
        /// </summary>
        public void SetLRumble(float amount, float time, bool Overridabe)
        {
            if (Rubmle_Large_Overidable)
            {
                Rumble_Large_Amount = amount * (parent.RumbleLevel / 10.0f);
                Rumble_Large_Time = time;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
            }
            Rubmle_Large_Overidable = Overridabe;
        }
        /// <summary>
        /// Stops both motors at once but leaves the overridable flags unchanged.
        /// </summary>
        public void ClearRumble()
        {
            GamePad.SetVibration(Controler, 0.0f, 0.0f);
            Rumble_Large_Time = 0.0f;
            Rumble_Large_Amount = 0.0f;
            Rumble_Small_Time = 0.0f;
            Rumble_Small_Amount = 0.0f;
        }
        /// <summary>
        /// The small-motor counterpart of SetLRumble. Each call also passes the other motor's
        /// current amount, so that motor keeps vibrating.
        /// </summary>
        public void SetSRumble(float amount, float time)
        {
            if (Rubmle_Small_Overidable)
            {
                Rumble_Small_Amount = amount * (parent.RumbleLevel / 10.0f);
                Rumble_Small_Time = time;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
            }
            Rubmle_Small_Overidable = true;
        }
        public void SetSRumble(float amount, float time, bool Overridabe)
        {
            if (Rubmle_Small_Overidable)
            {
                Rumble_Small_Amount = amount * (parent.RumbleLevel / 10.0f);
                Rumble_Small_Time = time;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
            }
            Rubmle_Small_Overidable = Overridabe;
        }
        /// <summary>
        /// True only when a gamer is signed in on Controler with a non-null gamertag. The count is
        /// checked first.
        /// </summary>
        public bool IsSigedIn
        {
            get
            {
                if (Gamer.SignedInGamers.Count > 0)
                {
                    if(Gamer.SignedInGamers[Controler] == null || Gamer.SignedInGamers[Controler].Gamertag == null)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }
        #endregion

        #region Over
        public void SignPlayerIn()
        {
            // This only sets a flag; Update opens the guide on a later frame.
            SignInRequest = true;
        }
        #endregion
        
        #region Update
        public void Update(ref GameTime time)
        {
            if (time.TotalGameTime.TotalMilliseconds > 1000)
            {
                CheckRumbe(ref time);

                // With the guide closed, sign-outs, failed attempts and pending requests are
                // handled. With it open, only state changes are tracked.
                if (!Guide.IsVisible)
                {
                    if (!IsSigedIn)
                    {
                        // Confirming the "Saving" message becomes a new sign-in request, and the
                        // confirm flag is cleared so it is used only once.
                        if (parent.MessageBoxHander.Confirm == true && parent.MessageBoxHander.Title == "Saving")
                        {
                            SignInRequest = true;
                            parent.MessageBoxHander.Confirm = false;
                        }
                        if (havesignedin)
                        {
                            SignedOut();
                            SignInRequest = false;
                            havesignedin = false;
                            TrySignedIn = false;
                        }
                        // If TrySignedIn is still set while nobody is signed in, the guide was
                        // closed without signing in. The message is then shown and the parent is
                        // told to create fake scores.
                        if (TrySignedIn)
                        {
                            TrySignedIn = false;
                            SignInRequest = false;
                            parent.MessageBoxHander.NewMsg("Saving","In order to save any progress","or access the hall of","fame you must signed in");
                            parent._Create_Fake_Scores = true;
                            TrySignedIn = false;
                            parent._Create_Fake_Scores = true;
                        }
                        if (SignInRequest)
                        {
                            try
                            {
                                // Opens a one-pane guide that is not limited to online profiles.
                                // If it throws, the request stays set and is tried again on the
                                // next frame.
                                Guide.ShowSignIn(1, false);
                                SignInRequest = false;
                                TrySignedIn = true;
                            }
                            catch { }
                        }
                    }
                    // Reached when a request is pending but someone is already signed in. The
                    // guide is skipped and SignedIn is raised directly.
                    if (!havesignedin && SignInRequest && IsSigedIn)
                    {
                        havesignedin = true;
                        SignedIn();
                        SignInRequest = false;
                        TrySignedIn = false;
                        try
                        {
                            // Friends are fetched only for a profile signed in to Live. Otherwise,
                            // or if the call throws, Gamer_Frends is null.
                            if (Gamer.SignedInGamers[Controler].IsSignedInToLive)
                            {
                                Gamer_Frends = Gamer.SignedInGamers[Controler].GetFriends();
                            }
                            else
                            {
                                Gamer_Frends = null;
                            }
                        }
                        catch
                        {
                            Gamer_Frends = null;
                        }
                    }
                }
                else
                {
                    // State changes are still noticed while the guide is open, so signing in
                    // through the guide raises SignedIn here.
                    if (!IsSigedIn && havesignedin)
                    {
                        SignedOut();
                        SignInRequest = false;
                        havesignedin = false;
                        TrySignedIn = false;
                    }
                    if (!havesignedin && IsSigedIn)
                    {
                        havesignedin = true;
                        SignedIn();
                        try
                        {
                            if (Gamer.SignedInGamers[Controler].IsSignedInToLive)
                            {
                                Gamer_Frends = Gamer.SignedInGamers[Controler].GetFriends();
                            }
                            else
                            {
                                Gamer_Frends = null;
                            }
                        }
                        catch
                        {
                            Gamer_Frends = null;
                        }
                        SignInRequest = false;
                    }
                }
            }
        }
        #endregion

        #region Over
        /// <summary>
        /// A disconnected pad has all its rumble state reset, and both timers still count down by
        /// the frame's elapsed milliseconds. When a timer is below zero, its motor's amount is
        /// zeroed, the pad is updated and the motor is made overridable again. This repeats every
        /// frame after the timer expires.
        /// </summary>
        public void CheckRumbe(ref GameTime time)
        {
            if (!GamePad.GetState(Controler).IsConnected)
            {
                Rumble_Large_Time = 0.0f;
                Rumble_Large_Amount = 0.0f;
                Rumble_Small_Amount = 0.0f;
                Rumble_Small_Time = 0.0f;
                Rubmle_Large_Overidable = true;
                Rubmle_Small_Overidable = true;
            }
            Rumble_Small_Time -= (float)time.ElapsedGameTime.TotalMilliseconds;
            Rumble_Large_Time -= (float)time.ElapsedGameTime.TotalMilliseconds;

            if (Rumble_Large_Time < 0.0f)
            {
                Rumble_Large_Amount = 0;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
                Rubmle_Large_Overidable = true;
            }
            if (Rumble_Small_Time < 0.0f)
            {
                Rumble_Small_Amount = 0;
                GamePad.SetVibration(Controler, Rumble_Small_Amount, Rumble_Large_Amount);
                Rubmle_Small_Overidable = true;
            }
        }
        #endregion
    }
    #endregion
}
