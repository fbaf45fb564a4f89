/*
 * Saves and restores the level's moving state so a run can restart from the level start or from
 * the last checkpoint. The public methods set `_Thread_*` request flags and do small resets. The
 * matching `*Data` methods do the work and clear those flags. `CreateLevelStartData` records
 * objects, switches, gravity fields, rolling stones, soldiers and tokens in parallel arrays, and
 * `LoadLevelStartData` writes those arrays back. `CreateCheckPointData` and `LoadCheckPointData`
 * do the same with the `CheckPoint*` arrays, plus the player position and run time.
 * `CreateLevelStartData` also builds the turf decoration list, the parallax layer positions and
 * the per-texture-set dust emitters.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using The_Gravity_Effect_2_The_Rise_Of_The;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using ProjectMercury.Emitters;
using Microsoft.Xna.Framework.Media;
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public partial class Game1 : Game
    {
        /// <summary>
        /// The worker threads are background threads, so they end with the process.
        /// </summary>
        protected override void UnloadContent() 
          {


          }

        /// <summary>
        /// Asks for a restart from the level start. It only sets flags and clears the time-trial
        /// timer, ghost data and checkpoint flag. The restore itself is done by
        /// `LoadLevelStartData`, which reads these flags. `_LoadCheckpoint` decides whether tokens
        /// are rolled back as well.
        /// </summary>
        public void LoadLevelStart(bool _LoadCheckpoint)
        {
           

            // Stays true until `LoadLevelStartData` reaches its last line and clears it.
            _Thread_LoadLevelStart = true;
            // Read in `LoadLevelStartData`: only when this is true are token `Collected` flags
            // reset to the values saved by `CreateLevelStartData`.
            _Thread_Load_CheckPoints = _LoadCheckpoint;
            
           
            Game_Time_Trial_Mode_Timer = new TimeSpan();
            GhostLevelData.Reset();
            GotCheckPoint = false;
           
        }
        /// <summary>
        /// Puts the level back to the state recorded by `CreateLevelStartData`, using
        /// `GameObjectPos`, `GameObjectGameActivated`, `GameSwitchsActiveated`,
        /// `GameGravityFieldsOn`, `RollingStonesPos/Vel`, `SolderInfection` and
        /// `GameTokensColledted`. Each loop runs up to its own pointer count and skips null slots,
        /// so the snapshot arrays must be at least that long. It also clears per-run counters,
        /// shows each mode's help message once, and finally clears `_Thread_LoadLevelStart`.
        /// </summary>
        private void LoadLevelStartData()
        {
            // Counts every restart from the level start. Checkpoint loads do not increment it.
            Player1._Number_Of_Attemps++;

            GameMode_Coins_Collected = 0;

            // Every coin becomes collectable again, matching the zeroed coin count above.
            for (int q = 0; q < CoinPos.Count; q++)
             {
                 CoinPos[q].Collected = false;
             }

            OutputHandler.Clear();
            GotCheckPoint = false;
            
            this.CheckPointStartLoc = Vector2.Zero;
            // The player goes back to the level's own start location, not the checkpoint one.
            // `CheckPointStartLoc` is zeroed just before.
            this.Player1.Reset(this.Player1StartLoc);
            this.Player1.Frame_body.LinearVelocity = Vector2.Zero;
            // `ResetDynamics` runs before position, rotation and velocities are assigned, so any
            // leftover motion is cleared before the saved pose is applied.
            for (int i = 0; i < this.ObjectPointer; i++)
            {
                if (this.GameObjects[i] != null)
                {
                    this.GameObjects[i].body.ResetDynamics();
                    this.GameObjects[i].body.Position = GameObjectPos[i];
                    // Rotation is set to 0 rather than read from `GameObjectRotatin`.
                    // `CreateLevelStartData` also stores 0 there.
                    this.GameObjects[i].body.Rotation = 0f;
                    this.GameObjects[i].body.LinearVelocity = Vector2.Zero;
                    this.GameObjects[i].body.AngularVelocity = 0f;
                    this.GameObjects[i]._Is_Moving_To_End = true;
                    // Objects disabled when the snapshot was taken stay disabled after the
                    // restart.
                    this.GameObjects[i].body.Enabled = GameObjectGameActivated[i];
                }
            }

            // `Activated` is restored first, and `LastState` is copied from it, so both hold the
            // saved value when `Reset()` is called.
            for (int i = 0; i < this.SwitchPointer; i++)
            {
                if (this.GameSwitchs[i] != null)
                {

                    this.GameSwitchs[i].Activated = GameSwitchsActiveated[i];
                    this.GameSwitchs[i].LastState = GameSwitchs[i].Activated;
                    this.GameSwitchs[i].Reset();

                }
            }
            // Each field's on/off state returns to the snapshot, and `TimeOfFlip` is zeroed so any
            // flip timing starts fresh.
            for (int i = 0; i < gravityfieldpointer; i++)
            {
                if (this.GameGravityFields[i] != null)
                {
                    GameGravityFields[i].on = GameGravityFieldsOn[i];
                    GameGravityFields[i].TimeOfFlip = 0f;
                }
            }

            // Only position and linear velocity are restored for rolling stones. Rotation and
            // angular velocity keep whatever they had.
            for (int i = 0; i < rollingstonepointer; i++)
            {
                if (GameRollingStones[i] != null)
                {
                    this.GameRollingStones[i].body.Position = RollingStonesPos[i];
                    this.GameRollingStones[i].body.LinearVelocity = RollingStonesVel[i];
                }
            }


            // The saved infection level is written before `Reset()`. Because `IsInfected` is
            // assigned afterwards, its final value follows that level: any level above 0 means
            // infected, and 0 or less means not infected.
            for (int i = 0; i < SolderPointer; i++)
            {
                if (GameSolders[i] != null)
                {
                    GameSolders[i].InfectionLevel = SolderInfection[i];
                    GameSolders[i].Reset();

                    if (GameSolders[i].InfectionLevel > 0)
                    {
                        GameSolders[i].IsInfected = true;
                    }
                    else
                    {
                        GameSolders[i].IsInfected = false;
                    }
                }

            }
            

            // Without the checkpoint flag, tokens keep their current `Collected` state across the
            // restart.
            if (_Thread_Load_CheckPoints)
            {
                for (int i = 0; i < tokenpointer; i++)
                {
                    if (GameTokens[i] != null)
                    {
                        GameTokens[i].Collected = GameTokensColledted[i];
                    }
                }
            }
            //reset timer
            if (GameMode)
            {
                // The run timer is cleared only while `GameMode` is set. The time-trial timer
                // below is cleared either way.
                CurrentTimeRun = new TimeSpan();
            }

            Game_Time_Trial_Mode_Timer = new TimeSpan();

            // setup the player
            this.Player1.Frame_body.LinearVelocity = Vector2.Zero;
            this.Player1.Frame_body.Enabled = true;

            // Regions are not in the level-start snapshot. They are simply all deactivated.
            for (int i = 0; i < RegionPointer; i++)
            {
                if(GameRegions[i] != null)
                {
                    GameRegions[i].Activated = false;
                }
            }
            // Particle triggers are all deactivated so they can fire again during the new attempt.
            for (int i = 0; i < this.ParticalTriggerPointer;i++)
            {
                if(GameParticalTrigger[i] != null)
                {
                    GameParticalTrigger[i].Activated = false;
                }
            }


            // Planet levels need 3 laps. Every other level sets the counter to 0.
            if (Level_Editor_Planet)
            {
                Game_Lap_Counter = 3;
            }
            else
            {
                Game_Lap_Counter = 0;
            }

            Game_Current_Lap = 0;

            // Each mode's help message is shown once. The matching `Player1` flag is set right
            // after, so later restarts skip it.
            if (!Player1.ShowenBall && GameMode_Ball)
            {
                MessageBoxHander.NewMsg("ball", "Get to the end of the level as", "fast as you Can without", "touching the ground.");
                Player1.ShowenBall = true;
            }
            if (!Player1.ShowenCoinDash && GameMode_Coin_Dash)
            {
                MessageBoxHander.NewMsg("coin dash", "Collect as may coins as", "possible in 30 seconds.");
                Player1.ShowenCoinDash = true;
                
            }
            if (!Player1.ShowenPlanetoid && Level_Editor_Planet)
            {
                MessageBoxHander.NewMsg("planet", "This is a very small planet.", "you need to complete 3 laps." ,"The lap counter is on the right.");
                Player1.ShowenPlanetoid = true;
            }
            if (!Player1.ShowenRotator && GameMode_Spinner)
            {
                MessageBoxHander.NewMsg("rotator","Survive for as long as you","can on the tiny rotating","planet without falling off.");
                Player1.ShowenRotator = true;

            }
            if (!Player1.ShowLongJump && GameMode_LongJump)
            {
                MessageBoxHander.NewMsg("long jump", "Rotate the right thumbstick", "to accelerate your bike", "off the ramp.");
                Player1.ShowLongJump = true;
            }

            // The score is cleared last. The request flag is dropped only after all state has been
            // restored.
            Player1.Score = 0;

            _Thread_LoadLevelStart = false;
        }
        /// <summary>
        /// Requests a checkpoint restore. `LoadCheckPointData` performs it and clears the flag.
        /// </summary>
        public void LoadCheckPointLoc()
        {

            _Thread_LoadCheckPoint = true;

        }

        /// <summary>
        /// Restores the state saved by `CreateCheckPointData`. That covers the player position,
        /// object pose and spin, switches, gravity fields, regions, rolling stones, soldier
        /// infection and the run time. Object enabled flags come from the level-start snapshot,
        /// because the checkpoint does not record them. Tokens are left as they are. Unlike
        /// `LoadLevelStartData`, this clears its request flag on the first line.
        /// </summary>
        private void LoadCheckPointData()
        {

            _Thread_LoadCheckPoint = false;

            this.CheckPointStartLoc = Vector2.Zero;
            // `Reset` is given the checkpoint location. The body is then reset and placed there
            // explicitly, with zero velocity.
            this.Player1.Reset(this.CheckPointPlayer1StartLoc);
            this.Player1.Frame_body.ResetDynamics();
            this.Player1.Frame_body.Position = CheckPointPlayer1StartLoc;
            this.Player1.Frame_body.LinearVelocity = Vector2.Zero;
            // Objects get the rotation and angular velocity saved at the checkpoint. A spinning
            // platform resumes at the same angle and speed it had when the checkpoint was taken.
            for (int i = 0; i < this.ObjectPointer; i++)
            {
                if (this.GameObjects[i] != null)
                {
                    this.GameObjects[i].body.ResetDynamics();
                    this.GameObjects[i].body.Position = CheckPointGameObjectPos[i];
                    this.GameObjects[i].body.Rotation = CheckPointGameObjectRotatin[i];
                    this.GameObjects[i].body.AngularVelocity = CheckPointGameObjectRotatinspeed[i];
                    this.GameObjects[i]._Is_Moving_To_End = true;
                    // `GameObjectGameActivated` is the level-start array, so an object enabled
                    // after the level start comes back as it was at the start.
                    this.GameObjects[i].body.Enabled = GameObjectGameActivated[i];
                }
            }

            // Both `Activated` and `LastState` take the checkpoint value before `Reset()`, so the
            // switch starts from its checkpoint state.
            for (int i = 0; i < this.SwitchPointer; i++)
            {
                if (this.GameSwitchs[i] != null)
                {
                    
                    this.GameSwitchs[i].Activated = CheckPointGameSwitchsActiveated[i];
                    this.GameSwitchs[i].LastState = CheckPointGameSwitchsActiveated[i];
                    this.GameSwitchs[i].Reset();
                    
                }
            }
            for (int i = 0; i < gravityfieldpointer; i++)
            {
                if (this.GameGravityFields[i] != null)
                {
                    GameGravityFields[i].on = CheckPointGameGravityFieldsOn[i];
                    GameGravityFields[i].TimeOfFlip = 0f;
                }
            }

            // Regions are restored from the checkpoint. Regions already triggered before the
            // checkpoint stay triggered.
            for (int i = 0; i < RegionPointer; i++)
            {
                if (GameRegions[i] != null)
                {
                    GameRegions[i].Activated = CheckPointRegionsActivated[i];
                }
            }

            for (int i = 0; i < rollingstonepointer; i++)
            {
                if (GameRollingStones[i] != null)
                {
                    this.GameRollingStones[i].body.Position = CheckPointRollingStonesPos[i];
                    this.GameRollingStones[i].body.LinearVelocity = CheckPointRollingStonesVel[i];
                }
            }

            // Same order as the level-start restore: the saved level is written, `Reset()` runs,
            // then `IsInfected` is derived from the level being above 0.
            for (int i = 0; i < SolderPointer; i++)
            {
                if (GameSolders[i] != null)
                {
                    GameSolders[i].InfectionLevel = CheckPointSolderInfection[i];
                    GameSolders[i].Reset();

                    if (GameSolders[i].InfectionLevel > 0)
                    {
                        GameSolders[i].IsInfected = true;
                    }
                    else
                    {
                        GameSolders[i].IsInfected = false;
                    }
                }

            }
            
            //reset timer
                CurrentTimeRun = MemCurrentTimeRun;

            // setup the player
            this.Player1.Frame_body.LinearVelocity = Vector2.Zero;


            // Particle triggers are always cleared rather than restored, so they can fire again
            // after the respawn.
            for (int i = 0; i < this.ParticalTriggerPointer; i++)
            {
                if (GameParticalTrigger[i] != null)
                {
                    GameParticalTrigger[i].Activated = false;
                }
            }
        }
        /// <summary>
        /// Requests that the current layout be recorded as the level start. It clears the
        /// checkpoint flag and any live dust particles. `CreateLevelStartData` does the recording.
        /// </summary>
        public void CreateLevelStart()
        {
           
            _Thread_CreateLevelStart = true;

            GotCheckPoint = false;

            

                // The null checks allow this call before `CreateLevelStartData` has ever assigned
                // the emitters.
                if (BuildEmiters.DustCloudEmitter != null)
                {
                    BuildEmiters.DustCloudEmitter.Clear();
                }
                if (BuildEmiters.DustEmitter != null)
                {
                    BuildEmiters.DustEmitter.Clear();
                }
            
        }

        /// <summary>
        /// Records the current layout as the level-start snapshot and rebuilds what depends on the
        /// layout. It picks the game mode from the coins, loads the dust emitters for the texture
        /// set, fills the snapshot arrays read by `LoadLevelStartData`, builds `TurfPos`, and
        /// places the three backdrop layers from the level bounds. When `restartgamemode` is true,
        /// `GameMode` is false while this runs and set true at the end.
        /// </summary>
        public void CreateLevelStartData(bool restartgamemode)
        {
            // reset the game mode
            if (CoinPos.Count > 0)
            {
                // Coin-dash mode is on exactly when the level has at least one coin position.
                GameMode_Coin_Dash = true;
            }
            else
            {
                GameMode_Coin_Dash = false;
            }
            this.GameMode_Coins_Collected = 0;

             for (int q = 0; q < CoinPos.Count; q++)
             {
                 CoinPos[q].Collected = false;
             }

            // Texture set 3 uses the snow effects, 1 the sand/dust ones, 2 the cave ones, and any
            // other value the bike-dust default. Each branch assigns both emitters, so both are
            // non-null for the calls below unless loading fails.
            if (Level_Editor_Texture_Set == 3)
            {
                BuildEmiters.DustCloudEmitter = Content.Load<ParticleEffect>("Particals\\snowdust");
                // Set to null and then replaced on the next line, so the final value is the newly
                // loaded effect.
                BuildEmiters.DustEmitter = null;
                BuildEmiters.DustEmitter = Content.Load<ParticleEffect>("Particals\\hitgroundsnow");
            }
            else if (Level_Editor_Texture_Set == 1)
            {
                BuildEmiters.DustCloudEmitter = Content.Load<ParticleEffect>("Particals\\sandparticlas");
                BuildEmiters.DustEmitter = null;
                BuildEmiters.DustEmitter = Content.Load<ParticleEffect>("Particals\\hitgrounddust");
            }
            else if (Level_Editor_Texture_Set == 2)
            {
                BuildEmiters.DustCloudEmitter = Content.Load<ParticleEffect>("Particals\\rockeffect");
                BuildEmiters.DustEmitter = null;
                BuildEmiters.DustEmitter = Content.Load<ParticleEffect>("Particals\\hitgroundcave");

            }
            else
            {
                BuildEmiters.DustCloudEmitter = Content.Load<ParticleEffect>("Particals\\bikedust");
                BuildEmiters.DustEmitter = Content.Load<ParticleEffect>("Particals\\hitgrounddust");
            }
            
            
            // Each freshly loaded effect is given the content manager and initialised before use.
            BuildEmiters.DustCloudEmitter.LoadContent(this.Content);
            BuildEmiters.DustCloudEmitter.Initialise();

            BuildEmiters.DustEmitter.LoadContent(this.Content);
            BuildEmiters.DustEmitter.Initialise();

            // Only with `restartgamemode` is `GameMode` turned off here. It is set back to true at
            // the end of this method.
            if (restartgamemode)
            {
                GameMode = false;
            }
            InGameMenu = false;
            CheckPointStartLoc = Vector2.Zero;
            Player1._Is_Boosting_Timer = 0f;

            // The request flag is cleared here, before the snapshot and turf work below.
            _Thread_CreateLevelStart = false;

            Game_Time_Trial_Mode_Timer = new TimeSpan();

            int object_pointer;
            // Object positions and enabled flags are recorded, and rotation is stored as 0. A null
            // slot gets a zero position and rotation, but its enabled flag is not written.
            for (object_pointer = 0; object_pointer < this.ObjectPointer; object_pointer++)
            {
                if (this.GameObjects[object_pointer] != null)
                {
                    this.GameObjects[object_pointer].body.LinearVelocity = Vector2.Zero;
                    this.GameObjectPos[object_pointer] = this.GameObjects[object_pointer].body.Position;
                    GameObjectGameActivated[object_pointer] = this.GameObjects[object_pointer].body.Enabled;
                    this.GameObjectRotatin[object_pointer] = 0f;
                }
                else
                {
                    this.GameObjectPos[object_pointer] = Vector2.Zero;
                    this.GameObjectRotatin[object_pointer] = 0f;
                }
            }
            int switch_pointer;
            // Null switch and gravity-field slots are stored as false, so `LoadLevelStartData`,
            // which skips nulls, never depends on them.
            for (switch_pointer = 0; switch_pointer < this.SwitchPointer; switch_pointer++)
            {
                if (this.GameSwitchs[switch_pointer] != null)
                {
                    this.GameSwitchsActiveated[switch_pointer] = this.GameSwitchs[switch_pointer].Activated;
                }
                else
                {
                    this.GameSwitchsActiveated[switch_pointer] = false;
                }
            }
            int GravField_pointer;
            for (GravField_pointer = 0; GravField_pointer < this.gravityfieldpointer; GravField_pointer++)
            {
                if (this.GameGravityFields[GravField_pointer] != null)
                {
                    this.GameGravityFieldsOn[GravField_pointer] = this.GameGravityFields[GravField_pointer].on;
                }
                else
                {
                    this.GameGravityFieldsOn[GravField_pointer] = false;
                }
            }
            int rollingstone_pointer;
            // Null rolling-stone and soldier slots are skipped, so their array entries keep any
            // earlier value.
            for (rollingstone_pointer = 0; rollingstone_pointer < this.rollingstonepointer; rollingstone_pointer++)
            {
                if (this.GameRollingStones[rollingstone_pointer] != null)
                {
                    this.RollingStonesPos[rollingstone_pointer] = this.GameRollingStones[rollingstone_pointer].body.Position;
                    this.RollingStonesVel[rollingstone_pointer] = this.GameRollingStones[rollingstone_pointer].body.LinearVelocity;
                }
            }
            int solder_pointer;
            for (solder_pointer = 0; solder_pointer < this.SolderPointer; solder_pointer++)
            {
                if (this.GameSolders[solder_pointer] != null)
                {
                    this.SolderInfection[solder_pointer] = this.GameSolders[solder_pointer].InfectionLevel;
                }
            }

            int _RegionPointer;
            // Regions are deactivated rather than recorded. `LoadLevelStartData` also deactivates
            // them.
            for (_RegionPointer = 0; _RegionPointer < this.RegionPointer; _RegionPointer++)
            {
                if (this.GameRegions[_RegionPointer] != null)
                {
                    this.GameRegions[_RegionPointer].Activated = false;
                }
            }

            int _tokenPointer;
            // These token values are restored only when `LoadLevelStart` is called with `true`.
            for (_tokenPointer = 0; _tokenPointer < this.tokenpointer; _tokenPointer++)
            {
                if (this.GameTokens[_tokenPointer] != null)
                {
                    this.GameTokensColledted[_tokenPointer] = this.GameTokens[_tokenPointer].Collected;
                }
            }
            // find the farthest x and y points in the level
            float maxY = float.NegativeInfinity;
            // These start at the opposite infinities so the first object sets them. With no
            // objects they are set to 0 after the loop, so the backdrop layers stay finite.
            float minX = float.PositiveInfinity;
            float minY = float.PositiveInfinity;
            // The turf list is rebuilt from scratch on every call, so calling this again does not
            // duplicate entries.
            this.TurfPos.Clear();
            for (int k = 0; k < this.ObjectPointer; k++)
            {
                if (this.GameObjects[k] != null)
                {
                    if (maxY < this.GameObjects[k].body.Position.Y)
                    {
                        maxY = this.GameObjects[k].body.Position.Y;
                    }
                    if (minX > this.GameObjects[k].body.Position.X)
                    {
                        minX = this.GameObjects[k].body.Position.X;
                    }
                    if (minY > this.GameObjects[k].body.Position.Y)
                    {
                        minY = this.GameObjects[k].body.Position.Y;
                    }
                    // A `Random` instance is created per object. It supplies a 0-or-1 pixel jitter
                    // on each axis for every turf position of that object.
                    Random R = new Random();
                    // Texture sets 0, 3 and 1 map to turf styles 0, 1 and 2. For any other set,
                    // `TurfToDraw` keeps its previous value, and no turf is added below.
                    if (Level_Editor_Texture_Set == 0)
                    {
                        this.TurfToDraw = 0;
                    }
                    else if (Level_Editor_Texture_Set == 3)
                    {
                        this.TurfToDraw = 1;
                    }
                    else if (Level_Editor_Texture_Set == 1)
                    {
                        this.TurfToDraw = 2;
                    }
                    // Create the turf
                    for (byte x = 0; x < this.GameObjects[k]._Tiles_X; x++)
                    {
                        for (byte y = 0; y < this.GameObjects[k]._Tiles_Y; y++)
                        {
                            // Rotating objects are skipped, and only static bodies get turf, so
                            // turf is placed only on level geometry that does not move.
                            if (this.GameObjects[k] != null && !this.GameObjects[k].IsRotating)
                            {
                                if (this.GameObjects[k].body.IsStatic)
                                {
                                    // Tile position = jitter + body position + tile offset (64 ×
                                    // column, 64 × row) rotated by the body's angle. Example: body
                                    // at (1000, 500), rotation 0, tile x=2, y=1, jitter (1, 0)
                                    // gives (1000+128+1, 500+64+0) = (1129, 564).
                                    this.Game_Draw_Temp = new Vector2(R.Next(2), R.Next(2)) + this.GameObjects[k].body.Position + Vector2.Transform(new Vector2(64 * x, 64 * y), Matrix.CreateRotationZ(this.GameObjects[k].body.Rotation));
                                    if (Level_Editor_Texture_Set == 0 || Level_Editor_Texture_Set == 3 || Level_Editor_Texture_Set == 1)
                                    {
                                    // Each tile id and layer pair picks a turf kind (the second
                                    // `TurfStruc` argument) and one or two fixed pixel offsets.
                                    // Continuing the example, tile 0 on layer 2 adds one kind-0
                                    // entry at (1129, 564) − (0, 20) = (1129, 544).
                                    if ((this.GameObjects[k].Tiles[x, y] == 0 && this.GameObjects[k].Tiles_Layer[x, y] == 2) || (this.GameObjects[k].Tiles[x, y] == 4 && this.GameObjects[k].Tiles_Layer[x, y] == 0) || (this.GameObjects[k].Tiles[x, y] == 8 && this.GameObjects[k].Tiles_Layer[x, y] == 2) || (this.GameObjects[k].Tiles[x, y] == 11 && this.GameObjects[k].Tiles_Layer[x, y] == 0) || (this.GameObjects[k].Tiles[x, y] == 19 && this.GameObjects[k].Tiles_Layer[x, y] == 2) || (this.GameObjects[k].Tiles[x, y] == 20 && this.GameObjects[k].Tiles_Layer[x, y] == 2) || (this.GameObjects[k].Tiles[x, y] >= 22 && this.GameObjects[k].Tiles_Layer[x, y] == 2 && this.GameObjects[k].Tiles[x, y] < 26))
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(0f, 20f), 0, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if (this.GameObjects[k].Tiles[x, y] == 1 && this.GameObjects[k].Tiles_Layer[x, y] == 1)
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp + new Vector2(-6f, 20f), 1, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp + new Vector2(16f, 10f), 1, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if (this.GameObjects[k].Tiles[x, y] == 2 && this.GameObjects[k].Tiles_Layer[x, y] == 1)
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(-4f, 16f), 1, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if ((this.GameObjects[k].Tiles[x, y] == 3 && this.GameObjects[k].Tiles_Layer[x, y] == 0) || (this.GameObjects[k].Tiles[x, y] == 10 && this.GameObjects[k].Tiles_Layer[x, y] == 0) || (this.GameObjects[k].Tiles[x, y] == 18 && this.GameObjects[k].Tiles_Layer[x, y] == 2))
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(10f, -6f), 2, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(-10f, 8f), 2, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if ((this.GameObjects[k].Tiles[x, y] == 9 && this.GameObjects[k].Tiles_Layer[x, y] == 1) || (this.GameObjects[k].Tiles[x, y] == 14 && this.GameObjects[k].Tiles_Layer[x, y] == 2) || (this.GameObjects[k].Tiles[x, y] == 15 && this.GameObjects[k].Tiles_Layer[x, y] == 0))
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(-18f, 0f), 3, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if ((this.GameObjects[k].Tiles[x, y] == 9 && this.GameObjects[k].Tiles_Layer[x, y] == 2) || (this.GameObjects[k].Tiles[x, y] == 15 && this.GameObjects[k].Tiles_Layer[x, y] == 1) || (this.GameObjects[k].Tiles[x, y] == 14 && this.GameObjects[k].Tiles_Layer[x, y] == 3))
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(10f, 10f), 3, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(26f, -20f), 3, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if ((this.GameObjects[k].Tiles[x, y] == 13 && this.GameObjects[k].Tiles_Layer[x, y] == 2) || (this.GameObjects[k].Tiles[x, y] == 16 && this.GameObjects[k].Tiles_Layer[x, y] == 1) || (this.GameObjects[k].Tiles[x, y] == 17 && this.GameObjects[k].Tiles_Layer[x, y] == 3))
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(-10f, 10f), 4, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(-26f, -20f), 4, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if ((this.GameObjects[k].Tiles[x, y] == 13 && this.GameObjects[k].Tiles_Layer[x, y] == 1) || (this.GameObjects[k].Tiles[x, y] == 17 && this.GameObjects[k].Tiles_Layer[x, y] == 2) || (this.GameObjects[k].Tiles[x, y] == 16 && this.GameObjects[k].Tiles_Layer[x, y] == 0))
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(18f, 0f), 4, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if ((this.GameObjects[k].Tiles[x, y] == 5 && this.GameObjects[k].Tiles_Layer[x, y] == 0) || (this.GameObjects[k].Tiles[x, y] == 12 && this.GameObjects[k].Tiles_Layer[x, y] == 0) || (this.GameObjects[k].Tiles[x, y] == 21 && this.GameObjects[k].Tiles_Layer[x, y] == 2))
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(-10f, -6f), 5, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(10f, 8f), 5, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if (this.GameObjects[k].Tiles[x, y] == 6 && this.GameObjects[k].Tiles_Layer[x, y] == 1)
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp - new Vector2(4f, 16f), 6, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if (this.GameObjects[k].Tiles[x, y] == 7 && this.GameObjects[k].Tiles_Layer[x, y] == 1)
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp + new Vector2(6f, 20f), 6, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp + new Vector2(-16f, 10f), 6, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else if (this.GameObjects[k].Tiles[x, y] == 1 && this.GameObjects[k].Tiles_Layer[x, y] == 0)
                                    {
                                        this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp + new Vector2(20f, 0f), 8, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                    }
                                    else
                                    {
                                        // Pairs that match none of the cases above add no turf.
                                        if (this.GameObjects[k].Tiles[x, y] == 2 && this.GameObjects[k].Tiles_Layer[x, y] == 0)
                                        {
                                            this.TurfPos.Add(new TurfStruc(this.Game_Draw_Temp + new Vector2(-18f, 0f), 7, this.GameObjects[k].body.Rotation, this.GameObjects[k].center));
                                        }
                                    }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // `minX` stays infinite only if no non-null object was seen. In that case all three
            // bounds become 0. Otherwise all three were set together by the first object.
            if (float.IsInfinity(minX))
            {
                maxY = minX = minY = 0f;
            }

            // The camera is moved to the level start before the backdrop layers are placed.
            this.camera.Update(this.Player1StartLoc);
            // Each layer's tiles are spaced 1280 apart starting at `minX − 800`, then shifted by
            // −(`minX`, `maxY`) × factor. Cave levels (set 2) use factors 0.6, 0.4 and 0.2, and
            // the front layer takes its height from `minY`. Other sets use 0.9, 0.8 and 0.7.
            if (Level_Editor_Texture_Set == 2)
            {
                for (int i = 0; i < 4; i++)
                {
                    // With `minX` = 1000 and `maxY` = 2000, tile i is at (1000 + 1280i − 800 −
                    // 600, 2000 − 120 − 1200), which is (1280i − 400, 680).
                    this.GameLayers3[i] = new Vector2(minX + 1280 * i - 800, maxY - 120) - new Vector2(minX, maxY) * 0.6f;
                }
                for (int j = 0; j < 8; j++)
                {
                    this.GameLayers2[j] = new Vector2(minX + (1280 * j) - 800, maxY + 100) - new Vector2(minX, maxY) * 0.4f;
                }
                for (int k = 0; k < 10; k++)
                {
                    // On texture set 2 the front layer uses the minY value for its vertical
                    // position, while the other layers use maxY.
                    this.GameLayers1[k] = new Vector2(minX + (1280 * k) - 800, minY + 100) - new Vector2(minX, minY) * 0.2f;
                }
            }
            else
            {
                // Example for layer 3 with `minX` = 1000 and `maxY` = 2000: (1000 + 1280i − 800 −
                // 900, 2000 + 20 − 1800) = (1280i − 700, 220).
                for (int i = 0; i < 4; i++)
                {
                    this.GameLayers3[i] = new Vector2(minX + 1280 * i - 800, maxY + 20) - new Vector2(minX, maxY) * 0.9f;
                }
                for (int j = 0; j < 8; j++)
                {
                    this.GameLayers2[j] = new Vector2(minX + (1280 * j) - 800, maxY + 100) - new Vector2(minX, maxY) * 0.8f;

                }
                for (int k = 0; k < 10; k++)
                {
                    this.GameLayers1[k] = new Vector2(minX + (1280 * k) - 800, maxY + 100) - new Vector2(minX, maxY) * 0.7f;
                
                }
            }
            // The backdrop textures for the texture set are loaded only after the layer positions
            // have been set.
            this.TexturePack.LoadBackdropSet(Level_Editor_Texture_Set,this.Content,this);

            // reset game score and time
            this.CurrentTimeRun = new TimeSpan();
            // This matches the earlier `GameMode = false`. After a `restartgamemode` call, game
            // mode is always on.
            if (restartgamemode)
            {
                GameMode = true;
            }
            // Same lap setup as `LoadLevelStartData`: 3 laps on planet levels, otherwise 0.
            if (Level_Editor_Planet)
            {
                Game_Lap_Counter = 3;
            }
            else
            {
                Game_Lap_Counter = 0;
            }

            Game_Current_Lap = 0;
            Player1.Score = 0;
            
        }

        /// <summary>
        /// Requests a checkpoint capture. `CreateCheckPointData` does it and clears the flag.
        /// </summary>
        public void CreateCheckPoint()
        {
            _Thread_CreateCheckPoint = true;
        }
        /// <summary>
        /// Records the current state into the `CheckPoint*` arrays read by `LoadCheckPointData`:
        /// run time, player body position, object pose and spin, switches, gravity fields, regions,
        /// rolling stones and soldier infection. It sets `GotCheckPoint`, which `LoadLevelStart`
        /// and `CreateLevelStart` clear again. Each loop runs up to its own pointer count.
        /// </summary>
        public void CreateCheckPointData()
        {
            _Thread_CreateCheckPoint = false;

            // The run time at the checkpoint is stored so that a checkpoint load restores it
            // instead of zeroing the timer.
            MemCurrentTimeRun = CurrentTimeRun;

            this.GotCheckPoint = true;
            // The player's physics body position becomes the respawn point used by
            // `LoadCheckPointData`.
            this.CheckPointPlayer1StartLoc = this.Player1.Frame_body.Position;

           int object_pointer;
            // Rotation and angular velocity are stored along with position, so moving objects
            // resume mid-motion.
            for (object_pointer = 0; object_pointer < this.ObjectPointer; object_pointer++)
            {
                if (this.GameObjects[object_pointer] != null)
                {
                    
                    this.CheckPointGameObjectPos[object_pointer] = this.GameObjects[object_pointer].body.Position;
                    this.CheckPointGameObjectRotatin[object_pointer] = this.GameObjects[object_pointer].body.Rotation;
                    this.CheckPointGameObjectRotatinspeed[object_pointer] = this.GameObjects[object_pointer].body.AngularVelocity;
                }
                else
                {
                    // A null slot gets a zero position and rotation. Its angular-velocity entry is
                    // not written.
                    this.CheckPointGameObjectPos[object_pointer] = Vector2.Zero;
                    this.CheckPointGameObjectRotatin[object_pointer] = 0f;
                }
            }
             int switch_pointer;
            // Null switch, gravity-field and region slots are stored as false.
            for (switch_pointer = 0; switch_pointer < this.SwitchPointer; switch_pointer++)
            {
                if (this.GameSwitchs[switch_pointer] != null)
                {
                    this.CheckPointGameSwitchsActiveated[switch_pointer] = this.GameSwitchs[switch_pointer].Activated;
                }
                else
                {
                    this.CheckPointGameSwitchsActiveated[switch_pointer] = false;
                }
            }
             int GravField_pointer;
            for (GravField_pointer = 0; GravField_pointer < this.gravityfieldpointer; GravField_pointer++)
            {
                if (this.GameGravityFields[GravField_pointer] != null)
                {
                    this.CheckPointGameGravityFieldsOn[GravField_pointer] = this.GameGravityFields[GravField_pointer].on;
                }
                else
                {
                    this.CheckPointGameGravityFieldsOn[GravField_pointer] = false;
                }
            }

            // Unlike the level-start snapshot, the checkpoint records which regions are active.
            int _RegionPointer;
            for (_RegionPointer = 0; _RegionPointer < this.RegionPointer; _RegionPointer++)
            {
                if (this.GameRegions[_RegionPointer] != null)
                {
                    this.CheckPointRegionsActivated[_RegionPointer] = this.GameRegions[_RegionPointer].Activated;
                }
                else
                {
                    this.CheckPointRegionsActivated[_RegionPointer] = false;
                }
            }

             // Null rolling-stone and soldier slots are skipped, leaving their checkpoint entries
             // unchanged.
             int rollingstone_pointer;
            for (rollingstone_pointer = 0; rollingstone_pointer < this.rollingstonepointer; rollingstone_pointer++)
            {
                if (this.GameRollingStones[rollingstone_pointer] != null)
                {
                    this.CheckPointRollingStonesPos[rollingstone_pointer] = this.GameRollingStones[rollingstone_pointer].body.Position;
                    this.CheckPointRollingStonesVel[rollingstone_pointer] = this.GameRollingStones[rollingstone_pointer].body.LinearVelocity;
                }
            }
             // Only the infection level is stored. `LoadCheckPointData` derives `IsInfected` from
             // it when restoring.
             int solder_pointer;
            for (solder_pointer = 0; solder_pointer < this.SolderPointer; solder_pointer++)
            {
                if (this.GameSolders[solder_pointer] != null)
                {
                    this.CheckPointSolderInfection[solder_pointer] = this.GameSolders[solder_pointer].InfectionLevel;
                }
            }

            
        }

    }
}
