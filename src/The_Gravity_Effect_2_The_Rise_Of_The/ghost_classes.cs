/*
 * Records the bike frame's position and rotation during a run as time-stamped segments, keeps the
 * best run per level as a personal best and as a high score, and draws stored runs as translucent
 * ghosts interpolated between segments. A run goes through Reset, which loads matching ghosts
 * through LoadGhostRun and starts a fresh CurrentRun through ClearTemp. Repeated Update calls then
 * sample the bike, Draw calls replay the ghosts against the time-trial timer, and End closes the
 * run and replaces stored entries when its final time is lower. Runs are compared only by the
 * timestep of their last segment, read without a check, so stored segment lists must not be empty.
 * Draw's cursor also needs them in time order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Net;


namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// One sample of a run: the time in milliseconds at which it was taken, plus the frame's
    /// position and rotation.
    /// </summary>
    public struct GhostSegmentData
    {

        public float timestep;
        public Vector2 Pos;
        public float Rotation;

        /// <summary>
        /// Both constructors copy the same three values; this one takes them by reference, which
        /// GhostData uses, but changes none of them.
        /// </summary>
        public GhostSegmentData(ref float time,ref Vector2 thepos,ref float rot)
        {

            timestep = time;
            Pos = thepos;
            Rotation = rot;

        }

        public GhostSegmentData(float time, Vector2 thepos, float rot)
        {

            timestep = time;
            Pos = thepos;
            Rotation = rot;

        }

    }

    /// <summary>
    /// Single users ghost Data
    /// </summary>
    public struct GhostDataStru
    {
        public List<GhostSegmentData> Segments;
        public string LevelName;
        public byte Bike;

        /// <summary>
        /// Gives the struct its own empty list, since a default struct value would leave Segments
        /// null.
        /// </summary>
        public GhostDataStru(string lvlname,byte thebike)
        {


            Segments = new List<GhostSegmentData>();
            LevelName = lvlname;
            Bike = thebike;


        }

    }
    /// <summary>
    /// Single users ghost Data
    /// </summary>
    public class GhostData
    {
        /// <summary>
        /// Samples in the order they were added; playback and comparisons read the last one as the
        /// run's finishing time.
        /// </summary>
        public List<GhostSegmentData> Segments = new List<GhostSegmentData>();
        public string LevelName;
        public byte Bike;
        /// <summary>
        /// Set by End so the closing sample is added only once per run.
        /// </summary>
        public bool Ended;

        public GhostData(string lvlname,byte thebike)
        {


            LevelName = lvlname;
            Bike = thebike;
            Ended = false;


        }

        public void AddSegment(float time,Vector2 thepos,float rot)
        {

            Segments.Add(new GhostSegmentData(ref time, ref thepos, ref rot));

        }

        public void AddSegment(GhostSegmentData G)
        {

            // Copies the sample's three values into a new struct, so a list built this way is
            // separate from the source list.
            Segments.Add(new GhostSegmentData(ref G.timestep, ref G.Pos, ref G.Rotation));

        }


        public void End(float time, Vector2 thepos, float rot)
        {

            if (!Ended)
            {
                Ended = true;
                // Brings a negative rotation into the non-negative range by whole turns, e.g. -1.0
                // becomes about 5.28; values above 2π are left as they are.
                while (rot < 0)
                {
                    rot += MathHelper.TwoPi;
                }
                Segments.Add(new GhostSegmentData(ref time, ref thepos, ref rot));
               
            }
        }


    }


    /// <summary>
    /// Handles personal best and high score ghost data
    /// </summary>
    public class GhostDataHandler
    {
        /// <summary>
        /// Stored personal-best runs; OveridePb replaces the first entry with a matching level name
        /// and adds a new one only when none matches.
        /// </summary>
        public List<GhostData> PersonalData = new List<GhostData>();
        /// <summary>
        /// High-score runs kept by the same rule; every access in this class is wrapped in a lock
        /// on the list itself.
        /// </summary>
        public List<GhostData> HighScoresData = new List<GhostData>();


        /// <summary>
        /// Copies of the stored runs for the current level, made by the Copy_ methods; Draw plays
        /// these, not the stored lists.
        /// </summary>
        private GhostData GhostPersonalBest;
        private GhostData GhostHighScore;
        /// <summary>
        /// The run being recorded; ClearTemp creates it, so Update and End must not run before
        /// ClearTemp or Reset.
        /// </summary>
        private GhostData CurrentRun;
        private Game1 Parent;

        // Ghost texture Data

        private Texture2D TextureWheels;
        private Texture2D TextureFrame;
        private Texture2D TextureShock;

        /// <summary>
        /// Textures for the high-score ghost; the unprefixed ones above belong to the personal-best
        /// ghost.
        /// </summary>
        private Texture2D HTextureWheels;
        private Texture2D HTextureFrame;
        private Texture2D HTextureShock;
       

        /// <summary>
        /// Whether Draw shows each ghost; LoadGhostRun sets them from whether a run for the current
        /// level was found.
        /// </summary>
        private bool PlayPersonBest;
        private bool PlayHighScore;

        public bool ShowPbGhots = true;
        public bool ShowFirstGhost = true;
        /// <summary>
        /// Milliseconds of the last sample that Update took; ClearTemp resets it to 0.
        /// </summary>
        private float lasttimestep = 0;
        /// <summary>
        /// Set by End so a finished run is written to the stored lists at most once until
        /// ClearTemp.
        /// </summary>
        private bool OveridedPb = false;


        public GhostDataHandler(Game1 theparent)
        {

            Parent = theparent;

        }

        

        /// <summary>
        /// Picks which ghosts to play for Parent.Menus.CurrentLevel and loads their bike textures
        /// from a path built from the bike's texture id. When both exist and the personal best
        /// finishes sooner, only the personal best is played; with equal final times both play.
        /// </summary>
        public void LoadGhostRun()
        {
            
            PlaybackCursor = 0;

            // Both copies are made while holding the high-score list's lock.
            lock(HighScoresData)
            {
            PlayPersonBest = Copy_Pb_To_Lvl();
            PlayHighScore = Copy_HighScore_To_Lvl();
            }

            if (PlayPersonBest)
            {

                TextureWheels = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + Parent.Player1.BikesLoc[Parent._BikeSet[GhostPersonalBest.Bike]._TextureId] + "\\Wheel Small");
                TextureFrame = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + Parent.Player1.BikesLoc[Parent._BikeSet[GhostPersonalBest.Bike]._TextureId] + "\\Bike Small");
                TextureShock = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + Parent.Player1.BikesLoc[Parent._BikeSet[GhostPersonalBest.Bike]._TextureId] + "\\Shock");

            }
            if (PlayHighScore)
            {

                HTextureWheels = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + Parent.Player1.BikesLoc[Parent._BikeSet[GhostHighScore.Bike]._TextureId] + "\\Wheel Small");
                HTextureFrame = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + Parent.Player1.BikesLoc[Parent._BikeSet[GhostHighScore.Bike]._TextureId] + "\\Bike Small");
                HTextureShock = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + Parent.Player1.BikesLoc[Parent._BikeSet[GhostHighScore.Bike]._TextureId] + "\\Shock");

                if (PlayPersonBest && GhostPersonalBest.Segments[GhostPersonalBest.Segments.Count-1].timestep < GhostHighScore.Segments[GhostHighScore.Segments.Count - 1].timestep)
                {
                    PlayHighScore = false;
                }

            }

        }

        /// <summary>
        /// Samples the frame about every 500 ms of the given time. With samples at 0 and 520 ms, a
        /// call at 900 ms adds nothing, while one at 1030 ms adds a third sample. The first call
        /// after ClearTemp always samples, because the list is empty.
        /// </summary>
        public void Update(TimeSpan timestep)
        {

            if (timestep.TotalMilliseconds > lasttimestep + 500 || CurrentRun.Segments.Count == 0)
            {

                lasttimestep = (float)timestep.TotalMilliseconds;
                CurrentRun.AddSegment((float)timestep.TotalMilliseconds, Parent.Player1.Frame_body.Position, Parent.Player1.Frame_body.Rotation);
            
            }

        }

        /// <summary>
        /// Starts a fresh recording for the current menu level and bike and lets End save again.
        /// </summary>
        public void ClearTemp()
        {

            lasttimestep = 0;
            OveridedPb = false;
            CurrentRun = new GhostData(Parent.Menus.CurrentLevel, Parent.Menus.CurrentBike);

        }

        /// <summary>
        /// LoadGhostRun runs before ClearTemp; both read the current level from Parent.Menus.
        /// </summary>
        public void Reset()
        {

            LoadGhostRun();
            ClearTemp();
        }

        /// <summary>
        /// Find pb ghost iwth correct level name
        /// </summary>
        /// <returns>if a ghost was found for the current level</returns>
        private bool Copy_Pb_To_Lvl()
        {

            // Takes the first entry whose level name matches and copies it segment by segment;
            // later matches are ignored.
            for (int i = 0; i < PersonalData.Count; i++)
            {
                if (PersonalData[i].LevelName == Parent.Menus.CurrentLevel)
                {
                    GhostPersonalBest = new GhostData(Parent.Menus.CurrentLevel, PersonalData[i].Bike);
                    foreach (GhostSegmentData G in PersonalData[i].Segments)
                    {
                        GhostPersonalBest.AddSegment(G);
                    }
                    PlaybackCursor = 0;
                    return true;

                }




            }
            return false;

        }

        /// <summary>
        /// Find highscvore ghost with correct lvl name
        /// </summary>
        /// <returns>if a ghost was found for the current level</returns>
        private bool Copy_HighScore_To_Lvl()
        {

            // Same first-match copy as Copy_Pb_To_Lvl, for the high-score list.
            for (int i = 0; i < HighScoresData.Count; i++)
            {
                if (HighScoresData[i].LevelName == Parent.Menus.CurrentLevel)
                {
                    GhostHighScore = new GhostData(Parent.Menus.CurrentLevel, HighScoresData[i].Bike);
                    foreach (GhostSegmentData G in HighScoresData[i].Segments)
                    {
                        GhostHighScore.AddSegment(G);
                    }
                    PlaybackCursor = 0;
                    return true;
                }

            }
            return false;

        }

        /// <summary>
        /// Adds the closing sample and then, the first time per run, offers the run to both stored
        /// lists. Runs on the listed levels are closed but never saved, yet OveridedPb is still
        /// set, so a second End adds nothing.
        /// </summary>
        public void End(float time)
        {
            CurrentRun.End(time, Parent.Player1.Frame_body.Position, Parent.Player1.Frame_body.Rotation);
            if (!OveridedPb)
            {
                if (Parent.Menus.CurrentLevel != "wheely" && Parent.Menus.CurrentLevel != "ball" && Parent.Menus.CurrentLevel != "coin dash" && Parent.Menus.CurrentLevel != "rotator" && Parent.Menus.CurrentLevel != "long jump" && Parent.Menus.CurrentLevel != "flip")
                {

                    OveridePb();
                    OverideScore();

                }
                OveridedPb = true;

            }

        }

        
        /// <summary>
        /// Replaces the matching entry only when its final time is greater than this run's; a
        /// stored 42000 ms loses to 39500 ms, while an equal time keeps the stored run. If no entry
        /// matches, the run is added as new, labelled with the current menu level and bike.
        /// </summary>
        private void OveridePb()
        {
            bool found = false;
            for (int i = 0; i < PersonalData.Count; i++)
            {
                if (PersonalData[i].LevelName == CurrentRun.LevelName)
                {

                    if (PersonalData[i].Segments[PersonalData[i].Segments.Count - 1].timestep > CurrentRun.Segments[CurrentRun.Segments.Count - 1].timestep)
                    {
                        PersonalData[i] = new GhostData(Parent.Menus.CurrentLevel, Parent.Menus.CurrentBike);
                        foreach (GhostSegmentData G in CurrentRun.Segments)
                        {
                            PersonalData[i].Segments.Add(G);
                        }
                    }
                    found = true;
                    break;
                }



            }
            if (!found)
            {
                PersonalData.Add(new GhostData(Parent.Menus.CurrentLevel, Parent.Menus.CurrentBike));
                foreach (GhostSegmentData G in CurrentRun.Segments)
                {
                    PersonalData[PersonalData.Count - 1].Segments.Add(G);
                }
            }

        }

        /// <summary>
        /// Same rule as OveridePb, applied to the high-score list for a run the caller supplies,
        /// keeping that run's own level name and bike.
        /// </summary>
        public void OverideScore(GhostData Data)
        {
            lock (HighScoresData)
            {
                bool found = false;
                for (int i = 0; i < HighScoresData.Count; i++)
                {
                    if (HighScoresData[i].LevelName == Data.LevelName)
                    {

                        if (HighScoresData[i].Segments[HighScoresData[i].Segments.Count - 1].timestep > Data.Segments[Data.Segments.Count - 1].timestep)
                        {
                            HighScoresData[i] = new GhostData(Data.LevelName, Data.Bike);

                            foreach (GhostSegmentData G in Data.Segments)
                            {
                                HighScoresData[i].Segments.Add(G);
                            }
                        }
                        found = true;
                        break;
                    }



                }
                if (!found)
                {
                    HighScoresData.Add(new GhostData(Data.LevelName, Data.Bike));
                    foreach (GhostSegmentData G in Data.Segments)
                    {
                        HighScoresData[HighScoresData.Count - 1].Segments.Add(G);
                    }
                }
            }   

        }


        /// <summary>
        /// Same as the public overload, but for CurrentRun, labelled with the current menu level
        /// and bike.
        /// </summary>
        private void OverideScore()
        {
            lock (HighScoresData)
            {
            
        
                bool found = false;
                for (int i = 0; i < HighScoresData.Count; i++)
                {
                    if (HighScoresData[i].LevelName == CurrentRun.LevelName)
                    {

                        if (HighScoresData[i].Segments[HighScoresData[i].Segments.Count - 1].timestep > CurrentRun.Segments[CurrentRun.Segments.Count - 1].timestep)
                        {
                            HighScoresData[i] = new GhostData(Parent.Menus.CurrentLevel, Parent.Menus.CurrentBike);

                            foreach (GhostSegmentData G in CurrentRun.Segments)
                            {
                                HighScoresData[i].Segments.Add(G);
                            }
                        }
                        found = true;
                        break;
                    }



                }
                if (!found)
                {
                    HighScoresData.Add(new GhostData(Parent.Menus.CurrentLevel, Parent.Menus.CurrentBike));
                    foreach (GhostSegmentData G in CurrentRun.Segments)
                    {
                        HighScoresData[HighScoresData.Count-1].Segments.Add(G);
                    }
                }
            }
        }



        /// <summary>
        /// Drops every personal best and stops the personal-best ghost drawing; GhostPersonalBest
        /// keeps its copy until the next LoadGhostRun.
        /// </summary>
        public void ClearPb()
        {
            PersonalData = new List<GhostData>();
            PlayPersonBest = false;

        }
        
        /// <summary>
        /// Index of the segment the ghost is moving towards; Draw interpolates between the segment
        /// before it and this one. It is zeroed on load and shared by both ghosts.
        /// </summary>
        private int PlaybackCursor = 0;

        public void Draw(ref SpriteBatch sb)
        {

            if (PlayPersonBest)
            {

                // Moves the cursor forward by at most one segment per call: the first segment
                // whose time the timer has passed sets the cursor one beyond it. With samples at
                // 0, 500 and 1000 ms and the timer at 700, the first call sets 1 and the next sets
                // 2.
                for (int i = PlaybackCursor; i < GhostPersonalBest.Segments.Count; i++)
                {


                    if (Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds > GhostPersonalBest.Segments[i].timestep)
                    {
                        PlaybackCursor = i + 1;
                        break;
                    }


                }


                
                
                // Nothing is drawn before the cursor reaches 1 or once it passes the last segment.
                if (ShowPbGhots && PlaybackCursor > 0 && PlaybackCursor < GhostPersonalBest.Segments.Count)
                {
                    Vector2 DrawPos = Vector2.Zero;

                    // The blend fraction is the share of the segment interval already elapsed;
                    // with samples at 500 and 1000 ms and the timer at 700 it is 0.4, placing the
                    // ghost 40% of the way along.
                    DrawPos.X = MathHelper.Lerp(GhostPersonalBest.Segments[PlaybackCursor - 1].Pos.X, GhostPersonalBest.Segments[PlaybackCursor].Pos.X, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep) / (GhostPersonalBest.Segments[PlaybackCursor].timestep - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep));
                    DrawPos.Y = MathHelper.Lerp(GhostPersonalBest.Segments[PlaybackCursor - 1].Pos.Y, GhostPersonalBest.Segments[PlaybackCursor].Pos.Y, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep) / (GhostPersonalBest.Segments[PlaybackCursor].timestep - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep));

                    float rot = 0;

                    // Rotations more than π apart are blended the short way round by adding a full
                    // turn to the smaller one. Going from 0.2 to 6.1, the 0.2 becomes about 6.48,
                    // so the ghost turns 0.38 back instead of 5.9 forward.
                    if (MathHelper.Distance(GhostPersonalBest.Segments[PlaybackCursor - 1].Rotation, GhostPersonalBest.Segments[PlaybackCursor].Rotation) <= MathHelper.Pi)
                    {

                        rot = MathHelper.Lerp(GhostPersonalBest.Segments[PlaybackCursor - 1].Rotation, GhostPersonalBest.Segments[PlaybackCursor].Rotation, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep) / (GhostPersonalBest.Segments[PlaybackCursor].timestep - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep));

                    }
                    else
                    {

                        if (GhostPersonalBest.Segments[PlaybackCursor - 1].Rotation < GhostPersonalBest.Segments[PlaybackCursor].Rotation)
                        {

                            rot = MathHelper.Lerp(GhostPersonalBest.Segments[PlaybackCursor - 1].Rotation + MathHelper.TwoPi, GhostPersonalBest.Segments[PlaybackCursor].Rotation, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep) / (GhostPersonalBest.Segments[PlaybackCursor].timestep - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep));

                        }
                        else
                        {

                            rot = MathHelper.Lerp(GhostPersonalBest.Segments[PlaybackCursor - 1].Rotation, GhostPersonalBest.Segments[PlaybackCursor].Rotation + MathHelper.TwoPi, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep) / (GhostPersonalBest.Segments[PlaybackCursor].timestep - GhostPersonalBest.Segments[PlaybackCursor - 1].timestep));

                        }
                    }

                    // Drawn gray at half opacity, offset by the camera position, rotating about a
                    // fixed origin in the frame texture.
                    sb.Draw(TextureFrame, DrawPos - Parent.camera.pos, null, Color.Gray * 0.5f,
                                rot, new Vector2(70, 37.5f), 1, SpriteEffects.None, 0);
                }

            }
            if (PlayHighScore)
            {

                // Advances the same shared cursor against the high-score run.
                for (int i = PlaybackCursor; i < GhostHighScore.Segments.Count; i++)
                {


                    if (Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds > GhostHighScore.Segments[i].timestep)
                    {
                        PlaybackCursor = i + 1;
                        break;
                    }

                }

                for (int i = PlaybackCursor; i < GhostHighScore.Segments.Count; i++)
                {


                    if (Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds > GhostHighScore.Segments[i].timestep)
                    {
                        PlaybackCursor = i + 1;
                        break;
                    }


                }



                // The position is worked out here, but ShowFirstGhost decides below whether
                // anything is drawn.
                if (PlaybackCursor > 0 && PlaybackCursor < GhostHighScore.Segments.Count)
                {
                    Vector2 DrawPos = Vector2.Zero;

                    DrawPos.X = MathHelper.Lerp(GhostHighScore.Segments[PlaybackCursor - 1].Pos.X, GhostHighScore.Segments[PlaybackCursor].Pos.X, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostHighScore.Segments[PlaybackCursor - 1].timestep) / (GhostHighScore.Segments[PlaybackCursor].timestep - GhostHighScore.Segments[PlaybackCursor - 1].timestep));
                    DrawPos.Y = MathHelper.Lerp(GhostHighScore.Segments[PlaybackCursor - 1].Pos.Y, GhostHighScore.Segments[PlaybackCursor].Pos.Y, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostHighScore.Segments[PlaybackCursor - 1].timestep) / (GhostHighScore.Segments[PlaybackCursor].timestep - GhostHighScore.Segments[PlaybackCursor - 1].timestep));

                    if (ShowFirstGhost) { 

                        float rot = 0;

                        // Same short-way blending as the personal-best ghost uses.
                        if (MathHelper.Distance(GhostHighScore.Segments[PlaybackCursor - 1].Rotation, GhostHighScore.Segments[PlaybackCursor].Rotation) <= MathHelper.Pi)
                        {

                            rot = MathHelper.Lerp(GhostHighScore.Segments[PlaybackCursor - 1].Rotation, GhostHighScore.Segments[PlaybackCursor].Rotation, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostHighScore.Segments[PlaybackCursor - 1].timestep) / (GhostHighScore.Segments[PlaybackCursor].timestep - GhostHighScore.Segments[PlaybackCursor - 1].timestep));

                        }
                        else
                        {

                            if (GhostHighScore.Segments[PlaybackCursor - 1].Rotation < GhostHighScore.Segments[PlaybackCursor].Rotation)
                            {

                                rot = MathHelper.Lerp(GhostHighScore.Segments[PlaybackCursor - 1].Rotation + MathHelper.TwoPi, GhostHighScore.Segments[PlaybackCursor].Rotation, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostHighScore.Segments[PlaybackCursor - 1].timestep) / (GhostHighScore.Segments[PlaybackCursor].timestep - GhostHighScore.Segments[PlaybackCursor - 1].timestep));

                            }
                            else
                            {

                                rot = MathHelper.Lerp(GhostHighScore.Segments[PlaybackCursor - 1].Rotation, GhostHighScore.Segments[PlaybackCursor].Rotation + MathHelper.TwoPi, (float)(Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds - GhostHighScore.Segments[PlaybackCursor - 1].timestep) / (GhostHighScore.Segments[PlaybackCursor].timestep - GhostHighScore.Segments[PlaybackCursor - 1].timestep));

                            }
                        }
                        sb.Draw(HTextureFrame, DrawPos - Parent.camera.pos, null, Color.Gray * 0.5f,
                                    rot, new Vector2(70, 37.5f), 1, SpriteEffects.None, 0);
                    }
                }

            }
        }
    }
}
