/*
 * Drives music through the XACT audio engine and holds an EffectsSystemClass for one-shot and
 * looping sound effects. The constructor loads the engine and banks, fetches one cue per entry in
 * tracklist and sets the category volumes from the 0 to 10 settings. Update must run every frame:
 * it updates the effect system and the engine, then, while music is on, picks the next track
 * whenever the mode string changes or the current cue stops. lasttracks remembers the choice for
 * each mode, so menu and game2 alternate between two tracks and game1 cycles through five, and
 * every switch mutes the music for a few updates before restoring MusicVolume.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class SoundSystem
    {
        /// <summary>
        /// Built first in the constructor so that EffectVolume is ready for the enginesounds
        /// category further down.
        /// </summary>
        public EffectsSystemClass EffectSystem;
        public AudioEngine engine;
        public SoundBank soundBank;
        public WaveBank waveBank;
        /// <summary>
        /// One cue per tracklist entry, at the same indices; a stopped cue is replaced with a fresh
        /// GetCue result, because an XACT cue cannot be played again once it has stopped.
        /// </summary>
        public Cue[] Tracks;
        const int NumberOfTracks = 7;
        /// <summary>
        /// Last track chosen per mode: index 0 for menu, 1 for game1 and 2 for game2; Update reads
        /// only these three.
        /// </summary>
        byte[] lasttracks;
        string[] tracklist;
        AudioCategory MusicLevel;
        AudioCategory EngineLevel;
        /// <summary>
        /// Compared with LastMode in Update; because LastMode starts empty, the first Update with
        /// music on always performs a mode switch.
        /// </summary>
        string Mode = "Menu";
        string LastMode = "";
        bool MusicOn;
        public Cue Bike1Cue;


        // <summary>
        // Create a new instance of the sound.xap content file at a file path and create an instance of the that sound manager
        // </summary>
        // <param name="Content"></param>
        public SoundSystem(ContentManager Content, Game1 theparent)
        {
            EffectSystem = new EffectsSystemClass(Content, theparent);
            // MusicVolume is read here before its field initializer is overridden, so it is always
            // 10 at this point and MusicOn always starts true.
            if (MusicVolume == 0)
            {
                MusicOn = false;
            }
            else
            {
                MusicOn = true;
            }
            Tracks = new Cue[NumberOfTracks];

            //Tracks name in sound xap file
            tracklist = new string[NumberOfTracks];
            lasttracks = new byte[4];
            // The sound and wave banks must be created against this engine before any cue can be
            // fetched from them.
            engine = new AudioEngine(@"Content\Audio\AudioEngin.xgs");
            soundBank = new SoundBank(engine, @"Content\audio\Sound Bank.xsb");
            waveBank = new WaveBank(engine, @"Content\audio\Wave Bank.xwb");

            //Name of tracks need to match like this
            tracklist[0] = "Beach Bum";
            tracklist[1] = "menu";
            tracklist[2] = "The Whip Theme (Extended Version)";
            tracklist[3] = "Chipper";
            tracklist[4] = "Big Rock";
            tracklist[5] = "Rocket";
            tracklist[6] = "Down Home Rockin";
            for (int i = 0; i < NumberOfTracks; i++)
            {
                // GetCue needs names that match the cue names in the sound bank exactly.
                Tracks[i] = soundBank.GetCue(tracklist[i]);
            }
            for (int i = 0; i < 4; i++)
			{
                lasttracks[i] = 0;
			}
            // Seeds game1's cycle so that its first track is index 2 (1 + 1).
            lasttracks[1] = 1;

            MusicLevel = engine.GetCategory("Music");
            // Volume settings run from 0 to 10 and categories take a fraction, e.g. 7 becomes 0.7.
            MusicLevel.SetVolume((float)MusicVolume / 10);

            EngineLevel = engine.GetCategory("enginesounds");
            EngineLevel.SetVolume((float)EffectSystem.EffectVolume / 10);


            
            // The lowercase value is the one Update compares against; the field initializer's
            // value never reaches those checks.
            Mode = "menu";

        }

        /// <summary>
        /// Starts at 1, the menu track, and indexes both Tracks and tracklist.
        /// </summary>
        public byte currenttrack = 1;

        System.Random NextTrack = new System.Random();

        public int MusicVolume = 10;

        public void SkipTrack()
        {
            // Update sees the stopped cue and starts the mode's next track.
            Tracks[currenttrack].Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// Mode changes are ignored while MusicOn is false, so no music switch is queued then.
        /// </summary>
        public void setmode(string inmode)
        {
            if (MusicOn)
            {
                Mode = inmode;
            }
        }

        /// <summary>
        /// Reapplies both settings to their categories and also sets the SoundEffect master volume,
        /// which covers effects played outside XACT.
        /// </summary>
        public void UpdateVolume()
        {
            MusicLevel.SetVolume((float)MusicVolume / 10);
            EngineLevel.SetVolume((float)EffectSystem.EffectVolume / 10);
            SoundEffect.MasterVolume = (float)EffectSystem.EffectVolume / 10;
        }
        //changes the volume
        public void SetVolume(int volume)
        {
            MusicLevel.SetVolume((float)volume / 10);
        }
        //Changes Engin volume
        public void SetEngineVolume(int volume)
        {
            EngineLevel.SetVolume((float)volume / 10);
        }
        /// <summary>
        /// Set whenever a new track starts; Update then keeps the music muted until the counter
        /// passes 10, so the 11th following Update restores MusicVolume.
        /// </summary>
        private bool _Reset_Volume = false;

        private byte _Reset_Volume_Counter = 0;
        // <summary>
        // if the song stop play next song
        // </summary>
        public void Update()
        {
            EffectSystem.UpdateEffectSystem();
            // The cues' states (IsStopped below) move on only when the audio engine is updated.
            engine.Update();
            if (MusicOn)
            {
                 
                if (_Reset_Volume)
                {
                    _Reset_Volume_Counter++;
                    if(_Reset_Volume_Counter>10)
                    {
                        SetVolume(MusicVolume);
                        _Reset_Volume = false;
                        _Reset_Volume_Counter = 0;
                    }
                }
                // Mode change: the old cue is stopped immediately and replaced with a fresh one so
                // that its index can be played again later.
                if (Mode != LastMode)
                {
                    SetVolume(0);
                    _Reset_Volume = true;

                    Tracks[currenttrack].Stop(AudioStopOptions.Immediate);
                    Tracks[currenttrack] = soundBank.GetCue(tracklist[currenttrack]);
                    
                    // if it the main menu
                    if(Mode =="menu")
                    {
                        // Menu alternates between tracks 1 and 0 across visits; the first visit
                        // gets 1 because lasttracks[0] starts at 0.
                        if (lasttracks[0] == 0)
                            currenttrack = 1;
                        else 
                            currenttrack = 0;
                        lasttracks[0] = currenttrack;
                    }

                    //game mode
                    if (Mode == "game1")
                    {
                        // game1 cycles through 2, 3, 4, 5, 6 and back to 2, e.g. a last track of 6
                        // gives 7, which wraps to 2.
                        currenttrack = (byte)(lasttracks[1] + 1);
                        if (currenttrack >= 7)
                            currenttrack = 2;

                        lasttracks[1] = currenttrack;
                    }

                    if (Mode == "game2")
                    {
                        // game2 alternates between 4 and 5, starting with 4.
                        if (lasttracks[2] == 4)
                            currenttrack = 5;
                        else
                            currenttrack = 4;

                        lasttracks[2] = currenttrack;
                    }

                    if(Mode == "leveleditor")
                    {
                        // The level editor steps through every track from 0 to 6, starting from
                        // wherever currenttrack was.
                        currenttrack++;
                        if (currenttrack > 6)
                            currenttrack = 0;
                    }
                    if (Mode == "credits")
                    {
                        currenttrack = 6;
                        if (currenttrack > 6)
                            currenttrack = 0;
                    }

                    // For a mode string that matches none of the cases, currenttrack is unchanged
                    // and the freshly fetched cue of the same track is played.
                    Tracks[currenttrack].Play();
                }
                else if (Tracks[currenttrack].IsStopped)
                {
                    // The track ended on its own, so the spent cue is replaced and the next track
                    // is chosen by the same per-mode rules, except that menu and game2 toggle from
                    // currenttrack rather than lasttracks, and credits, which has no case here,
                    // replays track 6.
                    Tracks[currenttrack] = soundBank.GetCue(tracklist[currenttrack]);
                    if(Mode =="menu")
                    {
                        if (currenttrack == 0)
                            currenttrack = 1;
                        else 
                            currenttrack = 0;
                        lasttracks[0] = currenttrack;
                    }

                    if (Mode == "game1")
                    {
                        currenttrack = (byte)(lasttracks[1] + 1);
                        if (currenttrack >= 7)
                            currenttrack = 2;

                        lasttracks[1] = currenttrack;
                    }

                    if (Mode == "game2")
                    {
                        if (currenttrack == 4)
                            currenttrack = 5;
                        else
                            currenttrack = 4;

                        lasttracks[2] = currenttrack;
                    }

                    if(Mode == "leveleditor")
                    {
                        currenttrack++;
                        if (currenttrack > 6)
                            currenttrack = 0;
                    }
                    // Muting also happens on natural track changes, so every new track reaches the
                    // full music volume 11 updates after it starts.
                    SetVolume(0);
                    _Reset_Volume = true;
                    Tracks[currenttrack].Play();
                }
                // Recorded only while music is on.
                LastMode = Mode;
            }
            else
            {
                // With music off, any track still playing is stopped on each Update.
                if (Tracks[currenttrack].IsPlaying)
                {
                    Tracks[currenttrack].Stop(AudioStopOptions.Immediate);
                }
            }
        }

        /// <summary>
        /// Loads every effect sound up front and plays them at volumes derived from EffectVolume;
        /// through parent it reads Player1's state and Soundsystem's bike engine cue.
        /// </summary>
        public class EffectsSystemClass
        {
            /// <summary>
            /// Scale of 0 to 10; the default 7 gives a master volume of 0.7.
            /// </summary>
            public int EffectVolume = 7;
            public SoundEffect SplashScreenStart;
            public SoundEffect Ui_Move;
            public SoundEffect Ui_Error;
            public SoundEffect Buy_Sound;
            public SoundEffect Crash_Sound;
            public SoundEffectInstance Fire;
            public SoundEffect Start_Sound;
            public SoundEffect TurretFire;
            public SoundEffect TickSound;
            public SoundEffect TokenPickup;
            public SoundEffect MenuForward;
            public SoundEffect EngineStarting;


            SoundEffect JumpEffect;
            SoundEffect[] Walking;
            public SoundEffect[] Exsplotions;


            byte currentWalkingEffect;
            double walkingDt = 0;

            Game1 parent;

            public SoundEffect Land;
            public List<SoundEffect> BreakSounds;
            public List<SoundEffect> HitSounds;
            public List<SoundEffect> BikeHit;
            public List<SoundEffect> CreakSounds;

            public Random randomNumber = new Random();

            /// <summary>
            /// Sliding window of the last 12 engine readings, averaged to smooth the bike cue's
            /// pitch and volume.
            /// </summary>
            Queue<float> EngineSamples = new Queue<float>();

          
            public EffectsSystemClass(ContentManager Content, Game1 theparent)
            {
                parent = theparent;
                MenuForward = Content.Load<SoundEffect>(@"audio\effects\ui\ScrollE");
                TokenPickup = Content.Load<SoundEffect>(@"audio\effects\tokenpickup");
                Buy_Sound = Content.Load<SoundEffect>(@"audio\effects\ui\cash-register-05");
                Crash_Sound = Content.Load<SoundEffect>(@"audio\effects\ui\car-brake-crash-04");
                Start_Sound = Content.Load<SoundEffect>(@"audio\effects\ui\bigrig-ignition-01");
                EngineStarting = Content.Load<SoundEffect>(@"audio\effects\ui\enginestart");
                // Kept as a looping instance so callers can start and stop it, unlike the one-shot
                // Play calls.
                Fire = Content.Load<SoundEffect>(@"audio\effects\fire-01").CreateInstance();
                Fire.IsLooped = true;
                Ui_Move = Content.Load<SoundEffect>(@"Audio\Effects\ui\UI_Misc17");
                Ui_Error = Content.Load<SoundEffect>(@"Audio\Effects\ui\UIerror4");
                TickSound = Content.Load<SoundEffect>(@"Audio\Effects\Tick");
                SplashScreenStart = Content.Load<SoundEffect>(@"Audio\Effects\start");
                TurretFire = Content.Load<SoundEffect>(@"Audio\Effects\turretfire");
                BreakSounds = new List<SoundEffect>();



                BreakSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\break\bone crack"));
                BreakSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\break\carrot1"));
                BreakSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\break\muffledsnap"));
                BreakSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\break\neck crack"));
                BreakSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\break\snap neck"));
                HitSounds = new List<SoundEffect>();
                HitSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\hit\body_hit_17"));
                HitSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\hit\body_hit_18"));
                HitSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\hit\body_hit_19"));
                HitSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\hit\body_hit_20"));
                HitSounds.Add(Content.Load<SoundEffect>(@"audio\effects\human\hit\body_hit_21"));
                CreakSounds = new List<SoundEffect>();

                CreakSounds.Add(Content.Load<SoundEffect>(@"audio\effects\bike\creak1"));
                CreakSounds.Add(Content.Load<SoundEffect>(@"audio\effects\bike\creak2"));
                CreakSounds.Add(Content.Load<SoundEffect>(@"audio\effects\bike\creak3"));


                BikeHit = new List<SoundEffect>();
                BikeHit.Add(Content.Load<SoundEffect>(@"audio\effects\bike\body_hit_04"));
                BikeHit.Add(Content.Load<SoundEffect>(@"audio\effects\bike\body_hit_08"));
                BikeHit.Add(Content.Load<SoundEffect>(@"audio\effects\bike\body_hit_09"));

                Walking = new SoundEffect[5];
                Walking[0] = Content.Load<SoundEffect>(@"audio\effects\concrete\Footstep_Concrete_01");
                Walking[1] = Content.Load<SoundEffect>(@"audio\effects\concrete\Footstep_Concrete_02");
                Walking[2] = Content.Load<SoundEffect>(@"audio\effects\concrete\Footstep_Concrete_03");
                Walking[3] = Content.Load<SoundEffect>(@"audio\effects\concrete\Footstep_Concrete_04");
                Walking[4] = Content.Load<SoundEffect>(@"audio\effects\concrete\Footstep_Concrete_05");

                Exsplotions = new SoundEffect[4];
                Exsplotions[0] = Content.Load<SoundEffect>(@"audio\effects\explo\explo1");
                Exsplotions[1] = Content.Load<SoundEffect>(@"audio\effects\explo\explo2");
                Exsplotions[2] = Content.Load<SoundEffect>(@"audio\effects\explo\explo3");
                Exsplotions[3] = Content.Load<SoundEffect>(@"audio\effects\explo\explo4");

                Land = Content.Load<SoundEffect>(@"audio\effects\concrete\Footstep_Concrete_01");
                JumpEffect = Content.Load<SoundEffect>(@"audio\effects\jumpeffect");
                SoundEffect.MasterVolume = (float)EffectVolume / 10;
            }

             /// <summary>
             /// Plays one footstep once more than 500 ms has built up, going through the five
             /// samples in order at 30% of the effect volume, e.g. EffectVolume 7 gives 0.21. The
             /// call that plays a step resets the timer without adding that frame's time.
             /// </summary>
             public void WalingSound(ref GameTime time)
            {
                if (walkingDt > 500)
                {
                    walkingDt = 0;
                    Walking[currentWalkingEffect++].Play((EffectVolume / 10f) * 0.3f, 0.0f, 0.0f);
                    if(currentWalkingEffect>=5)
                    {
                        currentWalkingEffect = 0;
                    }
                }
                else
                    walkingDt += time.ElapsedGameTime.TotalMilliseconds;
            }


            public void JumpSound()
            {
                // Pitch is NextDouble() - 1, a random value from -1 up to 0, so jumps only vary
                // downward in pitch.
                JumpEffect.Play((EffectVolume / 10f) * 0.6f, (float)randomNumber.NextDouble() - 1, 0.0f);
            }

            /// <summary>
            /// Layers two explosion samples, both at full volume and at pitch -1.
            /// </summary>
            public void BigExsplotion()
            {
                Exsplotions[0].Play(1, -1f, 0.0f);
                Exsplotions[3].Play(1, -1f, 0.0f);

            }

            /// <summary>
            /// idnum must be 0 to 3, the size of Exsplotions.
            /// </summary>
            public void PlayExplotion(int idnum)
            {
                Exsplotions[idnum].Play(1, -1f, 0.0f);
            }
            public void PlayExplotion()
            {
                // Next(0, 3) picks index 0, 1 or 2, played at normal pitch.
                Exsplotions[randomNumber.Next(0, 3)].Play(1, -0.0f, 0.0f);

            }

            /// <summary>
            /// Takes the absolute speed and weights it by 8 while the wheel is on the ground and by
            /// 4 otherwise, e.g. speed 10 on the ground adds 80; the average of the window is
            /// written to both the Pitch and Volume cue variables.
            /// </summary>
            public void PlayBikeEnign(float speed)
            {
                speed = Math.Abs(speed);
                if (parent.Player1._Acutual_Wheel1_Ground)
                {
                    EngineSamples.Enqueue(speed * 8);
                    
                }
                else
                {
                    EngineSamples.Enqueue(speed * 4);
                }
                if (EngineSamples.Count > 12)
                {
                    EngineSamples.Dequeue();
                }
                if (parent.Soundsystem.Bike1Cue != null)
                {
                    if (EngineSamples.Count > 0)
                    {
                        parent.Soundsystem.Bike1Cue.SetVariable("Pitch", EngineSamples.Average());
                        parent.Soundsystem.Bike1Cue.SetVariable("Volume", EngineSamples.Average());
                    }

                }

            }


            /// <summary>
            /// Resumes the bike cue only in game mode with no in-game menu and pauses it otherwise;
            /// the off-bike or dead check runs last, so in that state it pauses the cue even in a
            /// call that has just resumed it.
            /// </summary>
            public void UpdateEffectSystem()
            {
                if (parent.Soundsystem.Bike1Cue != null)
                {
                    if (parent.GameMode && !parent.InGameMenu)
                    {
                        if (parent.Soundsystem.Bike1Cue.IsPaused)
                        {
                            parent.Soundsystem.Bike1Cue.Resume();
                        }
                    }
                    else
                    {
                        if (parent.Soundsystem.Bike1Cue.IsPlaying)
                        {
                            parent.Soundsystem.Bike1Cue.Pause();
                        }
                    }
                    if (parent.Player1._Off_Bike || !parent.Player1.Alive)
                    {
                        if (!parent.Soundsystem.Bike1Cue.IsPaused)
                        {
                            parent.Soundsystem.Bike1Cue.Pause();
                        }
                    }
                    
                  
                    
                }
                
            }


        }
    }
}
