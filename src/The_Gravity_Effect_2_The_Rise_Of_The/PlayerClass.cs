/*
 * Simulates a motorbike and ragdoll rider as Farseer bodies, geoms and joints in the simulator
 * owned by Game1, and reads that state back for sound, rumble, scoring and drawing. The
 * constructor makes the rider and calls BuildBike. BuildBike creates the shocks, wheels and a
 * frame traced from its texture, joins them, pins the rider's torso to the frame, and leaves the
 * frame static. Each frame, the input methods (Accelerate, Reverse, ReverseBreak, Break, Boost and
 * the Flip methods) apply torques and set per-frame flags, and update then reads and clears those
 * flags, so input calls must come before update. Wheel and head collision callbacks record ground
 * contact or throw the rider off by removing the rider joints; update times out contact, counts
 * flips, handles boost overheating and respawns through Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics.Springs;
using ProjectMercury.Emitters;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Holds every physics object of one bike and rider plus the timers and flags that tie input,
    /// collisions and update together; the physics objects live in Parent.physicsSimulator, so this
    /// class must remove them itself before building again.
    /// </summary>
    public class PlayerClass //class for building a bike and rider
    {
        #region player info
        /// <summary>
        /// Running statistics: update adds elapsed seconds to _Time_Spent, OnDeathCheck raises
        /// _Crashes and adds to _BonesBroken while the rider is off the bike, and a boost overheat
        /// in update raises _Engine_Blowups and adds 1 to 8 broken bones.
        /// </summary>
        public int _Crashes = 0;
        public int _Engine_Blowups = 0;
        public float _Time_Spent = 0;
        public int _Number_Of_Attemps = 0;
        public int _RankingPoints = 0;
        public int _BonesBroken = 0;
        #endregion
        #region Locals for Text info
        public bool ShowenEndGame = false;
        public bool ShowenPlanetoid = false;
        public bool ShowLongJump = false;
        public bool ShowenFlip = false;
        public bool ShowenBall = false;
        public bool ShowenRotator = false;
        public bool ShowenCoinDash = false;
        
        #endregion
        #region Bike var Max values
        /// <summary>
        /// These defaults apply only to the bike the constructor builds; Reset overwrites all five
        /// from Parent._BikeSet for the current bike before it rebuilds, so the first BuildBike
        /// sets wheel friction from the default grip of 10.
        /// </summary>
        public float _Max_Accelaration = 1000000f; //used to store the bike's acceleration  val
        public float _Top_Speed = 100; //used to store the bikes top speed val
        public float _Handleing = 20000; //used to sotre the bike's handleing val
        public float _Breaking = 1f; // used to store the bikes breaking val
        public float _Grip = 10; // used to store the bike's grip
        #endregion
        #region Engine Sound Fade
        /// <summary>
        /// Value passed to PlayBikeEnign when not boosting; update raises it by 0.5 per update up
        /// to 12 while accelerating, otherwise copies the rear wheel's angular velocity, and
        /// OnWheelCollison cuts it by 20% when the rear wheel lands.
        /// </summary>
        public float EngineSpeed = 0;
        #endregion
        #region Boosting test
        /// <summary>
        /// Flame sprite with 4 frames; Accelerate switches animate on while any boost is active,
        /// and Draw shows it behind the frame only while animate is true.
        /// </summary>
        public AnimatedTexture2D FlamesAniamtion;
        /// <summary>
        /// Frame position and rotation saved by update only in an update where both wheels reported
        /// a fresh contact since the previous update.
        /// </summary>
        Vector2 LastGroundPos = new Vector2();
        float LastRot = 0;
        /// <summary>
        /// Milliseconds of boost used, not clamped above: Accelerate adds frame time only for a
        /// normal boost, update drains it at _Max_Boosting_Time/3000 per millisecond per draining
        /// branch, and the engine blows up once it exceeds _Max_Boosting_Time.
        /// </summary>
        public float _Is_Boosting_Timer = 0; //used to store the amount of time spent boosting since last ground
        /// <summary>
        /// Zero turns off boosting: Boost refuses to start, and update skips both the overheat
        /// check and the drain.
        /// </summary>
        public float _Max_Boosting_Time = 0; // used to set the max time allowed whilst boosting
        /// <summary>
        /// Multiplier on drive torque and on the speed cap while boosting; a flip boost uses this
        /// value plus 0.1, or 1.1 when it is zero.
        /// </summary>
        public float Max_Boost_Power = 0;
        private bool _Is_Boosting = false;

        /// <summary>
        /// update counts _Flip_Boosting_Timer down by game milliseconds and clears
        /// _Flip_Is_Boosting once the timer is zero or below, so a flip boost lasts as long as the
        /// timer value given to it.
        /// </summary>
        public bool _Flip_Is_Boosting = false;

        public float _Flip_Boosting_Timer = 0;
        #endregion
        private Vector2 startLoc = Vector2.Zero;
        /// <summary>
        /// Source of the simulator, content loader, bike set, menus, sound, camera, controller
        /// profile and checkpoint data used throughout.
        /// </summary>
        Game1 Parent; //gloable to store the parant of the class to access the physics sim
        /// <summary>
        /// Cleared by Give_Damage or after 30 seconds off the bike; the next update then respawns
        /// at the checkpoint or restarts the level, and Reset sets it back to true.
        /// </summary>
        public bool Alive = true; //used to store the player's current state
        public Body Frame_body; //used to store the frame body
        public Geom Frame_Collision_Detector; 
        private LinearSpring sp1; // used to store a spring (not used)
        private LinearSpring sp2; //used to store a spring (not used)
        /// <summary>
        /// Filled by CreateFrame; Frame_Center is the centroid of the traced outline and is the
        /// origin Draw uses for the frame sprite.
        /// </summary>
        Vector2 Frame_Size; //used to store the size of the Frame
        Vector2 Frame_Center; //used to store the center of the frame
        public PlayerBody Rider; //used to store the rider of a bike

        public Body RearShock_body; //used to store the body of the rear shock
        Geom RearShock_Collision_Detector;
        Vector2 RearShock_Size; //used to store the size of the rear shock (not used)
        /// <summary>
        /// Half the shock texture size, used by Draw as the sprite origin so the texture turns
        /// about the body's centre.
        /// </summary>
        Vector2 RearShock_Center; // used to store the center of the rear shock

        public Body FrontShock_body; //used to store the body of the Front shock
        Geom FrontShock_Collision_Detector;
        Vector2 FrontShock_Size; //usued to store the size of the front shock(Not used)
        Vector2 FrontShock_Center; //used to store the center of the front shock

        public Body Wheel1_body; //used to store the first wheel in the physics sim
        public Geom Wheel1_Collision_Detector; 
        Vector2 Wheel1_Size; //used to store the size of the wheel (not used)
        /// <summary>
        /// Half the wheel texture size, the draw origin that keeps the wheel sprite spinning about
        /// its centre.
        /// </summary>
        Vector2 Wheel1_Center; //used to store the center of the wheel

        public Body Wheel2_body; //used to store the second wheel in the physics sim
        public Geom Wheel2_Collision_Detector;
        Vector2 Wheel2_Size; //used to store the size of the wheel (not used)
        Vector2 Wheel2_Center; // used to store the center of the wheel

        /// <summary>
        /// Created only by CreateDeathCheck, which routes its contacts to OnDeathCheck.
        /// </summary>
        Body Death_Body; //used to store the death body for the player
        Geom Death_Col; //used to store the collision detector for the player dying
        private Vector2 Death_Center = new Vector2(); //used to store the location of the collision detecter for death

        AngleLimitJoint DiskBreak1 = null; // used to store the first break joint for the bike
        AngleLimitJoint DiskBreak2 = null; // used to store the second break joint for the bike

        /// <summary>
        /// Milliseconds left of the respawn blink; update sets it to 1000 after a checkpoint
        /// respawn and Draw counts it down.
        /// </summary>
        float FlashingTimer = 0f; //used to store when we are flashing

        /// <summary>
        /// Draw adds frame time to this and wraps it at 250, hiding the bike while it is 125 or
        /// more, so it blinks at a 250 ms period until FlashingTimer runs out.
        /// </summary>
        public float Flasher = 0f; //used to flash the bike if we die and respawn

        public Texture2D TextureFrame;
        public Texture2D TextureWheels;
        public Texture2D TextureShock;
        /// <summary>
        /// Turns counted by update on landing: each landing after at least 0.65 of a turn adds
        /// turns plus 0.35, so one full turn adds 1.35.
        /// </summary>
        public float Flip_Counter = 0;

        RevoluteJoint Frame_To_RearShock;
        RevoluteJoint Frame_To_FrontShock;
        RevoluteJoint rj3;
        RevoluteJoint RearShock_To_Wheel1;
        RevoluteJoint FrontShock_To_Wheel2;

        AngleLimitJoint RearShock_Angle_Limit;
        AngleLimitJoint FrontShock_Angle_Limit;
        AngleLimitJoint Rider_To_Bike_Angle_Limit;

        AngleJoint RearJoint;
        AngleJoint FrontJoint;

        AngleJoint aj1;
        AngleJoint aj2;
        AngleJoint aj3;
        AngleJoint aj4;
        AngleJoint aj5;
        AngleJoint aj6;
        AngleJoint aj7;
        AngleJoint aj8;
        AngleJoint aj9;
        AngleJoint aj10;

        RevoluteJoint Rider_To_Bike_J1;
        RevoluteJoint Rider_To_Bike_J2;
        RevoluteJoint Rider_To_Bike_J3;
        RevoluteJoint Rider_To_Bike_J4;
        RevoluteJoint Rider_To_Bike_J5;
        /// <summary>
        /// Furthest frame X reached while riding and not static; BuildBike resets it to
        /// Int32.MinValue so the first moving update records the current X.
        /// </summary>
        public int LastPosX = Int32.MinValue;
        /// <summary>
        /// Set by the flip methods and cleared at the end of update; while either is set, update
        /// leaves the lean animation where the flip input put it.
        /// </summary>
        bool _Is_Flipping_Left = false;
        bool _Is_Flipping_Right = false;


        /// <summary>
        /// Last contact data from OnWheelCollison; the normal angles are kept in the range 0 to 2π.
        /// </summary>
        Vector2 Wheel1_Partical_Contact = Vector2.Zero;
        public float Wheel1_Normal_Contact = 0;
        Vector2 Wheel2_Partical_Contact = Vector2.Zero;
        float Wheel2_Normal_Contact = 0;
        /// <summary>
        /// Per-frame input flags cleared at the end of update, so they only describe what the input
        /// methods did since the previous update.
        /// </summary>
        bool _Is_Acclelerating =false;
        public bool _Is_Reversing =false;
        bool Breaking = false;
        /// <summary>
        /// Zeroed by every wheel contact and raised by one in each update, so it counts updates
        /// since either wheel last touched anything.
        /// </summary>
        int Updates_Since_Wheel_Contact = 0;
        /// <summary>
        /// Latched by a wheel contact and cleared by update once 300 ms pass with no new contact,
        /// because each contact resets the matching grounded time to zero.
        /// </summary>
        public bool Wheel1_Grounded = false;
        public bool Wheel2_Grounded = false;
        float Wheel1_Grounded_Time = 0;
        float Wheel2_Grounded_Time = 0;
        /// <summary>
        /// Wheelie timers grow in update while only one wheel is grounded and are zeroed once both
        /// are grounded.
        /// </summary>
        bool Is_Doing_Rear_Wheely = false;
        float Rear_Wheely_Timer = 0;
        float Front_Wheely_Timer = 0;
        bool Is_Doing_Front_Wheely = false;
        float Rear_Score = 0;
        float Front_Score = 0;
        /// <summary>
        /// Largest rise of the frame above Last_Ground_Loc beyond 100 units, zeroed whenever a
        /// wheel is grounded.
        /// </summary>
        float Hight_Score = 0;
        /// <summary>
        /// Y of the ground under the bike: update sets it to the rear wheel's Y and then lowers it
        /// to the front wheel's Y if that is smaller.
        /// </summary>
        float Last_Ground_Loc = 0;
        public float Score = 0;
        /// <summary>
        /// True for the first 100 ms after a rear-wheel contact, since update clears it once
        /// Wheel1_Grounded_Time passes 100.
        /// </summary>
        bool Break_Wheel_Grounded= false;

        /// <summary>
        /// Unlike Wheel1_Grounded and Wheel2_Grounded, these are cleared in every update, so they
        /// mean a contact since the last update with no 300 ms latch.
        /// </summary>
        public bool _Acutual_Wheel1_Ground = false;
        bool _Acutual_Wheel2_Ground = false;

        /// <summary>
        /// Total frame rotation saved in the first update without ground contact, so update can
        /// compare it with the rotation on landing.
        /// </summary>
        float Last_Ground_Angle = 0;
        bool Got_Last_Angle = false;
        int Last_Check_Point = -1;

        /// <summary>
        /// Texture folder names indexed by the bike's _TextureId, so that id must be 0 to 4.
        /// </summary>
        public string[] BikesLoc =new string[] { "bike1", "bike2", "bike3", "bike4", "bike5" };

        /// <summary>
        /// Set at the end of update only when both wheel latches are set; code earlier in the next
        /// update sees the previous frame's value.
        /// </summary>
        public bool Grounded = false;
        /// <summary>
        /// Collected state of the first 10 game tokens, copied by Reset, with false for empty
        /// slots.
        /// </summary>
        bool[] tmptokens = new bool[10];
        /// <summary>
        /// False while the constructor runs and set for good by Reset; while true, every
        /// front-wheel contact adds π to its normal angle.
        /// </summary>
        bool HaveRest = false;
        bool Wheel1_On_Static_Ground = false; //used to store if the ground under the rear wheel is static
        /// <summary>
        /// Counts milliseconds down in update; OnDeathCheck plays a crash sound only when it is
        /// zero or below and then sets it to 600.
        /// </summary>
        public float timesincelastplayeffet = 0; //used to stop crash sounds playing too often
        /// <summary>
        /// Reset zeroes this, and OnDeathCheck adds broken bones only while it is below 60.
        /// </summary>
        public byte numberofsoundeffect = 0;
        int curframe = 0; //current frame of the rider lean animation
        float frameTimer = 0; //time since the last rider animation frame change

        /// <summary>
        /// The order matters: Parent must be set before the rider and bike are made, because both
        /// use its simulator, and the rider must exist before BuildBike, which removes, rebuilds
        /// and joins it.
        /// </summary>
        public PlayerClass(Game1 theparent, Vector2 pos)
        {
            HaveRest = false;
            Parent = theparent;
            // The rider takes the simulator by reference, so its parts go into the same simulation
            // as the bike.
            Rider = new PlayerBody(ref Parent.physicsSimulator, Parent);
            BuildBike(pos);
            // The flame sprite is loaded once here; the bike textures are reloaded on every
            // BuildBike because they depend on the current bike.
            FlamesAniamtion = new AnimatedTexture2D(Parent.Content.Load<Texture2D>("imgs\\bikes\\flames"), 4, 30f);
            Score = 0;
        }

        /// <summary>
        /// Loads the current bike's stats, removes every bike body, geom and stored joint from the
        /// simulator, and builds a new bike at pos; the update respawn path calls this at the
        /// checkpoint location.
        /// </summary>
        public void Reset(Vector2 pos)
        {
            // The light flag is cleared on every reset; this class does not read it.
            TurningLightOn = false;
             
            // A bike whose frame is still static, as BuildBike leaves it, keeps its score; once it
            // is moving, wheely mode takes 50 points off, so 120 becomes 70, and other modes clear
            // the score.
            if (!Frame_body.IsStatic)
            {
                if (Parent.GameMode_Wheely == true)
                {
                    Score = Score - 50;
                }
                else
                    Score = 0;
            }
            // The sound limit and engine sound value start again from zero for the new bike.
            numberofsoundeffect = 0;
            EngineSpeed = 0;
            // Parent.GameTokens must hold at least 10 entries, because all 10 slots are read.
            for (int i = 0; i < 10; i++)
            {
                if (Parent.GameTokens[i] != null)
                    tmptokens[i] = Parent.GameTokens[i].Collected;
                else
                    tmptokens[i] = false;

            }
            // Flip tracking is cleared so a rotation from before the reset is not counted as a
            // flip on the first landing.
            Last_Check_Point = -1;
            _Flip_Is_Boosting = false;
            
            Last_Ground_Angle = 0;
            Got_Last_Angle = false;
            Flip_Counter = 0;
            // Every stat comes from Parent._BikeSet for the current bike; unlike BuildBike, this
            // code has no null fallback for that entry.
            _Max_Accelaration =Parent._BikeSet[Parent.Menus.CurrentBike]._Acceleration;
            _Max_Boosting_Time = Parent._BikeSet[Parent.Menus.CurrentBike]._Boost_Length;
            Max_Boost_Power = Parent._BikeSet[Parent.Menus.CurrentBike]._Boost_Power;
            _Top_Speed =Parent._BikeSet[Parent.Menus.CurrentBike]._Top_Speed;
            _Handleing = Parent._BikeSet[Parent.Menus.CurrentBike]._Handling;
            _Breaking =Parent._BikeSet[Parent.Menus.CurrentBike]._Breaking;
            _Grip = Parent._BikeSet[Parent.Menus.CurrentBike]._Grip;
            
            // From here on, HaveRest makes OnWheelCollison turn the front wheel's normal by π.
            HaveRest = true;
            Alive = true;
            #region reset All

            // BuildBike always creates these bodies and geoms, so they are removed without null
            // checks; the stored joints are checked before removal.
            Parent.physicsSimulator.Remove(Wheel1_body);
            Parent.physicsSimulator.Remove(Wheel2_body);

            Parent.physicsSimulator.Remove(Wheel1_Collision_Detector);
            Parent.physicsSimulator.Remove(Wheel2_Collision_Detector);

            Parent.physicsSimulator.Remove(Frame_body);

            Parent.physicsSimulator.Remove(Frame_Collision_Detector);
            Parent.physicsSimulator.Remove(RearShock_body);
            Parent.physicsSimulator.Remove(RearShock_Collision_Detector);
            Parent.physicsSimulator.Remove(FrontShock_body);

            Parent.physicsSimulator.Remove(FrontShock_Collision_Detector);

            if (Frame_To_RearShock != null)
                Parent.physicsSimulator.Remove(Frame_To_RearShock);
            if (Frame_To_FrontShock != null)
                Parent.physicsSimulator.Remove(Frame_To_FrontShock);
            if (rj3 != null)
                Parent.physicsSimulator.Remove(rj3);
            if (RearShock_To_Wheel1 != null)
                Parent.physicsSimulator.Remove(RearShock_To_Wheel1);
            if (FrontShock_To_Wheel2 != null)
                Parent.physicsSimulator.Remove(FrontShock_To_Wheel2);
            if (Rider_To_Bike_J1 != null)
                Parent.physicsSimulator.Remove(Rider_To_Bike_J1);
            if (sp1 != null)
                Parent.physicsSimulator.Remove(sp1);
            if (sp2 != null)
                Parent.physicsSimulator.Remove(sp2);
            if (RearShock_Angle_Limit != null)
                Parent.physicsSimulator.Remove(RearShock_Angle_Limit);
            if (FrontShock_Angle_Limit != null)
                Parent.physicsSimulator.Remove(FrontShock_Angle_Limit);
            if (Rider_To_Bike_Angle_Limit != null)
                Parent.physicsSimulator.Remove(Rider_To_Bike_Angle_Limit);
            if (aj1 != null)
                Parent.physicsSimulator.Remove(aj1);
            if (aj2 != null)
                Parent.physicsSimulator.Remove(aj2);
            if (aj3 != null)
                Parent.physicsSimulator.Remove(aj3);
            if (aj4 != null)
                Parent.physicsSimulator.Remove(aj4);
            if (aj5 != null)
                Parent.physicsSimulator.Remove(aj5);
            if (aj6 != null)
                Parent.physicsSimulator.Remove(aj6);
            if (aj7 != null)
                Parent.physicsSimulator.Remove(aj7);
            if (aj8 != null)
                Parent.physicsSimulator.Remove(aj8);
            if (aj9 != null)
                Parent.physicsSimulator.Remove(aj9);
            if (aj10 != null)
                Parent.physicsSimulator.Remove(aj10);

            if (DiskBreak1 != null)
                Parent.physicsSimulator.Remove(DiskBreak1);
            if (DiskBreak2 != null)
                Parent.physicsSimulator.Remove(DiskBreak2);
            #endregion
            // The bike is rebuilt only after the old objects are gone; boost state is then cleared
            // so the new bike starts with an empty boost timer.
            BuildBike(pos);
            _Is_Boosting = false;
            _Is_Boosting_Timer = 0;
        }

        /// <summary>
        /// Makes a circular body and geom with the sprite's half width as radius, using integer
        /// division, so a width of 33 gives 16; its contacts go to OnDeathCheck.
        /// </summary>
        public void CreateDeathCheck(Vector2 Pos, int mass, float inRotation,Texture2D sprite) //used to create the collision box for deaths
        {
            #region Create the collsion detection for the player if they hit something


            // Half the sprite size is kept as the draw origin in the same way as for the bike
            // parts.
            Death_Center = new Vector2(sprite.Width, sprite.Height) / 2;

            Death_Body = BodyFactory.Instance.CreateCircleBody(Parent.physicsSimulator, sprite.Width / 2, mass);

            Death_Col = GeomFactory.Instance.CreateCircleGeom(Parent.physicsSimulator, Death_Body, (sprite.Width / 2), 16);
            
                
            Death_Body.Position = Pos;
            Death_Body.Rotation = inRotation;
            Death_Col.FrictionCoefficient = 0.2f;
            Parent.physicsSimulator.Add(Death_Body);
            Parent.physicsSimulator.Add(Death_Col);
            Death_Body.RotationalDragCoefficient = 0.1f;
            // The same category and mask as the bike parts: it sits in Cat10 and ignores Cat10 and
            // Cat1, so it does not hit the bike or the wheels.
            Death_Col.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat10 & ~CollisionCategory.Cat1;
            Death_Col.CollisionCategories = CollisionCategory.Cat10;

            // Any contact this geom accepts runs OnDeathCheck, which can throw the rider off.
            Death_Col.OnCollision += OnDeathCheck;
            #endregion
        }
       
        /// <summary>
        /// Method to build the bike for the player
        /// </summary>
        /// <param name="pos"></param>
        public void BuildBike(Vector2 pos)
        {
            // LastPosX is reset so the furthest X tracked by update restarts from the new spawn.
            LastPosX = Int32.MinValue;
            // The rider is removed and built again 40 units left of and 130 above pos, where the
            // torso joint below fixes it to the frame.
            Rider.Remove();
            Rider.Build(pos - new Vector2(40f, 130f));
            Rear_Score = 0;
            Front_Score = 0;
            #region Get bike
            // The wheel height histories used by Draw start empty for each new bike.
            wheel1tot = 0;
            wheel2tot = 0;
            wheel1queue.Clear();
            wheel2queue.Clear();
            // A null bike entry falls back to the bike1 textures, the default wheel placement and
            // a 500 mass frame.
            if (Parent._BikeSet[Parent.Menus.CurrentBike] != null)
            {

                // Texture paths are built from the BikesLoc folder picked by _TextureId; shock,
                // wheel and frame bodies are all sized from these textures.
                TextureWheels = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + BikesLoc[Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId] + "\\Wheel Small");
                            TextureFrame = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + BikesLoc[Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId] + "\\Bike Small");
                            TextureShock = Parent.Content.Load<Texture2D>("imgs\\bikes\\" + BikesLoc[Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId] + "\\Shock");

                // The shocks and wheels are built before the frame, and every joint is made after
                // all the parts exist, because each joint needs both of its bodies.
                CreateRearShock(new Vector2(90, 53) + pos, 250, TextureShock); //create the rear shock
                CreateFrontShock(new Vector2(110, 40) + pos, 250, TextureShock); //create the front shock
                // Wheel centres are offset per texture id to line up with each bike's art; for id
                // 2 the rear wheel sits at (27, 35) and the front at (122, 28) from pos.
                if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 2)
                    CreateWheels(new Vector2(22+5, 10 + 25) + pos, new Vector2(105 + 17, 16 + 12) + pos, 100, TextureWheels); //create the wheels for the bike
                else if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 3)
                    CreateWheels(new Vector2(22, 14 + 30) + pos, new Vector2(105 + 22, 16 + 15) + pos, 100, TextureWheels); //create the wheels for the bike
                    else if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 4)
                        CreateWheels(new Vector2(22, 2+30) + pos, new Vector2(105 + 22, 16 + 15) + pos, 100, TextureWheels); //create the wheels for the bike
                else //create the wheels for the bike
                    CreateWheels(new Vector2(22, 0 + 30) + pos, new Vector2(105 + 22, 16 + 15) + pos, 100, TextureWheels); //create the wheels for the bike
            }
            else
            {
                #region Converted 
                TextureWheels = Parent.Content.Load<Texture2D>("imgs\\bikes\\bike1\\Wheel Small");
                TextureFrame = Parent.Content.Load<Texture2D>("imgs\\bikes\\bike1\\Bike Small");
                TextureShock = Parent.Content.Load<Texture2D>("imgs\\bikes\\bike1\\Shock");
                #endregion
                CreateRearShock(new Vector2(90, 53) + pos, 250, TextureShock); //create the rear shock
                CreateFrontShock(new Vector2(110, 40) + pos, 250, TextureShock); //create the front shock
                CreateWheels(new Vector2(22, 0 + 30) + pos, new Vector2(105 + 22, 16 + 15) + pos, 100, TextureWheels);
                 //create the wheels for the bike
            }
            // Frame mass depends on the texture id: 0 gives 400, 1 gives 520, 2 gives 600, 3 gives
            // 550, and any other id gives 500; CreateFrame derives the frame's inertia and spin
            // drag from it.
            if (Parent._BikeSet[Parent.Menus.CurrentBike] != null)
            {
                if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 1)
                    CreateFrame(new Vector2(75, 0) + pos, 520, TextureFrame); //create the frame for the bike
                else if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 0)
                    CreateFrame(new Vector2(75, 0) + pos, 400, TextureFrame); //create the frame for the bike
                else if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 2)
                    CreateFrame(new Vector2(75, 0) + pos, 600, TextureFrame); //create the frame for the bike
                else if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 3)
                    CreateFrame(new Vector2(75, 0) + pos, 550, TextureFrame); //create the frame for the bike
                else
                    CreateFrame(new Vector2(75, 0) + pos, 500, TextureFrame); //create the frame for the bike
            }
            else
            {
                CreateFrame(new Vector2(75, 0) + pos, 500, TextureFrame); //create the frame for the bike
            }

            

            // The frame starts static, holding the whole bike at the spawn point; while it is
            // static, update keeps every grounded flag false and gives no score.
            Frame_body.IsStatic = true;
            // The shocks pivot on the frame at fixed world points offset from pos, so pos must be
            // where the frame is being placed.
            Frame_To_RearShock = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, Frame_body, RearShock_body, new Vector2(51, 30) + pos); //connect the rear shock
            Frame_To_FrontShock = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, Frame_body, FrontShock_body, new Vector2(100, 25) + pos); //connect the front shock
            
            
            // Limits the shocks' angle to the frame: 0.1 to 0.6 rad at the rear and -0.4 to 0 at
            // the front; update pushes the two shocks in opposite directions every frame, holding
            // them against these limits as the suspension.
            RearShock_Angle_Limit = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Frame_body, RearShock_body, 0.1f, 0.6f); //stop the rear shock from rotatiung too far
            FrontShock_Angle_Limit = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Frame_body, FrontShock_body, -0.4f,0f); //stop the front shock from rotatiung too far
            

            DiskBreak1 = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Wheel1_body, RearShock_body, float.NegativeInfinity, float.PositiveInfinity); //make the first disk break
            DiskBreak2 = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Wheel1_body, FrontShock_body, float.NegativeInfinity, float.PositiveInfinity); //make the second disk break
           
           
            // Each wheel pivots at its own centre on its shock, so the wheels spin freely while
            // the shocks carry them.
            RearShock_To_Wheel1 = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, RearShock_body, Wheel1_body, Wheel1_body.Position); //connect the first wheel to the rear shock
            FrontShock_To_Wheel2 = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, FrontShock_body, Wheel2_body, Wheel2_body.Position); //connect the second wheel to the front shock


            // On texture set 3 wheel friction is a tenth of the grip, so a grip of 10 gives 1
            // there and 10 elsewhere; restitution is 0 in both cases.
            if (Parent.Level_Editor_Texture_Set == 3) //do no-return walls
            {
                Wheel1_Collision_Detector.FrictionCoefficient = _Grip/10; //set the wheels grip
                Wheel1_Collision_Detector.RestitutionCoefficient = 0.0f; //no bounce back

                Wheel2_Collision_Detector.FrictionCoefficient = _Grip/10; //set the wheels grip
                Wheel2_Collision_Detector.RestitutionCoefficient = 0.0f; //no bounce back
            }
            else
            {
                Wheel1_Collision_Detector.FrictionCoefficient = _Grip; //set the wheels grip
                Wheel1_Collision_Detector.RestitutionCoefficient = 0.0f; //no bounce back

                Wheel2_Collision_Detector.FrictionCoefficient = _Grip; //set the wheels grip
                Wheel2_Collision_Detector.RestitutionCoefficient = 0.0f; //no bounce back
            }


            // OnWheelCollison tells the wheels apart only by these tags, so renaming them breaks
            // ground detection.
            Wheel1_Collision_Detector.Tag = "wheel1"; //the wheels have a tag
            Wheel2_Collision_Detector.Tag = "wheel2";

            Frame_Collision_Detector.Tag = "bike"; //the bikes frame has a tag
            RearShock_Collision_Detector.Tag = "shock"; //the shocks have tags
            FrontShock_Collision_Detector.Tag = "shock";



            // The handlers are attached to the new geoms each time BuildBike runs, since Reset
            // replaces the geoms.
            Wheel1_Collision_Detector.OnCollision += OnWheelCollison;
            Wheel2_Collision_Detector.OnCollision += OnWheelCollison;

            // The torso is pinned to the frame at the torso's current position, so the rider stays
            // where Rider.Build put it.
            Rider_To_Bike_J1 = JointFactory.Instance.CreateRevoluteJoint(Parent.physicsSimulator, Rider._Torso_Body, Frame_body, Rider._Torso_Body.Position - new Vector2(0, 0)); //connect the riders torso to the bike
            Rider_To_Bike_J1.Softness = 0f;
            // Minimum and maximum are both -0.4, which fixes the torso at that angle to the frame;
            // softness 0 and a 0.3 bias factor make it correct its error firmly.
            Rider_To_Bike_Angle_Limit = JointFactory.Instance.CreateAngleLimitJoint(Parent.physicsSimulator, Rider._Torso_Body, Frame_body, -0.4f, -0.4f); //keep the rider upright
            Rider_To_Bike_Angle_Limit.Softness = 0f;
            Rider_To_Bike_Angle_Limit.BiasFactor = 0.3f;
            // These angle joints hold the limbs and head in a riding pose; every throw-off path
            // removes them together with the torso joints so the ragdoll can go limp.
            aj2 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Left_Leg_Top); //connect the leg to the torso
            aj2.TargetAngle = -2; //stop the leg bending into odd shapes
            aj3 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Left_Leg_Top, Rider._Left_Leg_Bottom); //connect the lower leg to the top of the leg
            aj3.TargetAngle = 1; //stop the leg bending into odd shapes

            aj4 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Right_Leg_Top); //connect the leg to the torso
            aj4.TargetAngle = -2; //stop the leg bending into odd shapes
            aj5 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Right_Leg_Top, Rider._Right_Leg_Bottom); //connect the lower leg to the top of the leg
            aj5.TargetAngle = 1; //stop the leg bending into odd shapes

            aj6 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Head); //connect the head to the torso
           aj6.TargetAngle = 0; //stop the head twisting off

            aj7 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Left_Arm_Top); //connect the top part of the left arm to the torso
            aj7.TargetAngle = 0; //stop the arm from bending back
            aj8 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Left_Arm_Bottom); //connect the bottom part of the left arm to the torso
            aj8.TargetAngle = 2.5f; //stop the arm from bending back

            aj9 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Right_Arm_Top); //connect the top part of the right arm ot the torso
            aj9.TargetAngle = 0;//stop the arm from bending back
            aj10 = JointFactory.Instance.CreateAngleJoint(Parent.physicsSimulator, Rider._Torso_Body, Rider._Right_Arm_Bottom); //connect the bottom part of the right arm to the torso
            aj10.TargetAngle = 2.5f;//stop the arm from bending back

            // Leg collision stays off while riding and is turned back on by each path that throws
            // the rider off.
            Rider._Left_Leg_Bottom_Col.CollisionEnabled = false; //don't have the legs and arms colliding with the bike or each other
            Rider._Left_Leg_Top_Col.CollisionEnabled = false;
            Rider._Right_Leg_Bottom_Col.CollisionEnabled = false;
            Rider._Right_Leg_Top_Col.CollisionEnabled = false;

            // A head contact goes to OnDeathCheck, which ends the ride when the hit is hard
            // enough.
            Rider._Head_Col.OnCollision += OnDeathCheck; //if the head hits something we die not good

            // A new bike always starts with the rider seated and the off-bike timer cleared.
            _Off_Bike = false;
            _Off_Bike_Timer = 0;
            #endregion
        }
        
        /// <summary>
        /// One shared generator picks random crash sounds in OnDeathCheck.
        /// </summary>
        Random Rd = new Random();

        /// <summary>
        /// Set by every throw-off path; update counts _Off_Bike_Timer in milliseconds and ends the
        /// life after 30000 ms.
        /// </summary>
        public bool _Off_Bike = false;
        public float _Off_Bike_Timer = 0;
        /// <summary>
        /// Returns true so that the simulator goes on to resolve the contact; geom1 is the wheel
        /// this handler is attached to and geom2 is what it touched.
        /// </summary>
        bool OnWheelCollison(Geom geom1, Geom geom2, ContactList list)
        {
            #region Camera Effect
            // Short rumble strength follows the first contact's penetration depth: deeper than 5
            // gives 0.3, deeper than 3 gives 0.2, and shallower gives none.
            if (Math.Abs(list[0].Separation) > 5)
            {
                Parent.ProfileOne.SetSRumble(0.3f, 200f);
            }
            else if (Math.Abs(list[0].Separation) > 3)
            {
                Parent.ProfileOne.SetSRumble(0.2f, 200f);
            }
            #endregion
            // Dust is thrown up only when the rider is already off the bike and the wheel hits a
            // static body at a speed above 25, 25 units below the wheel centre.
            if (_Off_Bike&& geom1.Body.LinearVelocity.Length()>25&&geom2.Body.IsStatic)
            {
                BuildEmiters.DustEmitter.Trigger(geom1.Body.Position + new Vector2(0, 25));
            }
            if (geom2.Tag != null) //as long as its not null
            { 
                // A wheel touching a "hurt" geom throws the rider off in the same way as a crash,
                // but counts no crash and plays no sound.
                if (geom2.Tag == "hurt") //as long as its not a hell point
                {
                    if (Rider_To_Bike_J1 != null)
                        Parent.physicsSimulator.Remove(Rider_To_Bike_J1);
                    if (Rider_To_Bike_Angle_Limit != null)
                        Parent.physicsSimulator.Remove(Rider_To_Bike_Angle_Limit);
                    if (aj1 != null)
                        Parent.physicsSimulator.Remove(aj1);
                    if (aj2 != null)
                        Parent.physicsSimulator.Remove(aj2);
                    if (aj3 != null)
                        Parent.physicsSimulator.Remove(aj3);
                    if (aj4 != null)
                        Parent.physicsSimulator.Remove(aj4);
                    if (aj5 != null)
                        Parent.physicsSimulator.Remove(aj5);
                    if (aj6 != null)
                        Parent.physicsSimulator.Remove(aj6);
                    if (aj7 != null)
                        Parent.physicsSimulator.Remove(aj7);
                    if (aj8 != null)
                        Parent.physicsSimulator.Remove(aj8);
                    if (aj9 != null)
                        Parent.physicsSimulator.Remove(aj9);
                    if (aj10 != null)
                        Parent.physicsSimulator.Remove(aj10);

                    Rider._Left_Leg_Bottom_Col.CollisionEnabled = true;
                    Rider._Left_Leg_Top_Col.CollisionEnabled = true;
                    Rider._Right_Leg_Bottom_Col.CollisionEnabled = true;
                    Rider._Right_Leg_Top_Col.CollisionEnabled = true;

                    // The off-bike timer restarts only on the first throw-off, so repeated hurt
                    // contacts do not stretch out the 30 second limit in update.
                    if (!_Off_Bike)
                    {
                        _Off_Bike_Timer = 0;
                    }
                        _Off_Bike = true;


                }
            }
            // Updates_Since_Wheel_Contact is cleared on every wheel contact.
            Updates_Since_Wheel_Contact = 0;
            // This branch runs for wheel1 against untagged geometry or a "platform".
            if (geom1.Tag == "wheel1" && (geom2.Tag == null||geom2.Tag=="platform")) //the first wheel hits a solid object
            {
                // Landing the rear wheel after the 300 ms latch has run out cuts engine speed by
                // 20%, for example from 10 to 8.
                if (!Wheel1_Grounded)
                {
                    EngineSpeed = EngineSpeed * 0.8f;
                }
                // Fresh-contact flag for this update; update clears it after checking both wheels.
                _Acutual_Wheel1_Ground = true;

                Wheel1_Grounded = true; //the first wheel is grounded
                Break_Wheel_Grounded = true; //allow us to break
                // The first contact's normal is turned into an angle with Atan2 in the range -π to
                // π; a normal of (0, -1) gives -π/2, which the step below moves to 3π/2.
                Wheel1_Partical_Contact = list[0].Position; //find the partical contact positon
                Vector2 Normal = list[0].Normal; //get the contact normal
                Wheel1_Normal_Contact = (float)Math.Atan2(Normal.Y, Normal.X); //find the rotation of the normal

                Wheel1_Grounded_Time = 0; //the bike is grounded at 0 time

                if (Wheel1_Normal_Contact < 0) //make sure the rotation angle is in range
                {
                    Wheel1_Normal_Contact = Wheel1_Normal_Contact + MathHelper.TwoPi;
                }
                // Accelerate only triggers wheel dust while this is true, that is, while the rear
                // wheel last touched a static body.
                Wheel1_On_Static_Ground = geom2.Body.IsStatic;

            }

            // Unlike the rear-wheel branch, this one does not look at the other geom's tag, so a
            // tagged geom also grounds the front wheel.
            if (geom1.Tag == "wheel2")//the second wheel is grunded
            {
                _Acutual_Wheel2_Ground = true; //the second wheel is really grounded

                Wheel2_Grounded_Time = 0; //we are grounded right now
                Wheel2_Grounded = true; //the second wheel is grounded
                Vector2 Normal = list[0].Normal; //get the contact normal of the wheel
                Wheel2_Normal_Contact = (float)Math.Atan2(Normal.Y, Normal.X); //find the rotation of the normal

                
                // After the first Reset this adds π to every front contact; a normal of (0, -1)
                // gives -π/2 + π = π/2, already in range.
                if (HaveRest) //if the wheel is resting on the floor, we have to change the normal as it is werid
                {
                   
                        Wheel2_Normal_Contact = Wheel2_Normal_Contact + MathHelper.Pi; //change the angle
                  
                }

                // An angle still below zero is moved up by 2π so the result stays between 0 and
                // 2π.
                if (Wheel2_Normal_Contact < 0) //make sure its in range
                {
                    Wheel2_Normal_Contact = Wheel2_Normal_Contact + MathHelper.TwoPi;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Accepts every frame contact and changes no state.
        /// </summary>
        bool OnFrameCol(Geom geom1, Geom geom2, ContactList list)
        {
            return true;
        }
        
        /// <summary>
        /// Handles rider head and death-check contacts. When the rider is already off the bike, it
        /// only adds broken bones; when the rider is on the bike and the hit is deep enough, it
        /// throws the rider off.
        /// </summary>
        bool OnDeathCheck(Geom geom1, Geom geom2, ContactList list)
        {
            // Each contact while off the bike adds half the penetration depth, truncated, so a
            // separation of -7 adds 3 bones.
            if (_Off_Bike && numberofsoundeffect<60)
            {
                _BonesBroken += (int)(Math.Abs(list[0].Separation / 2));
            }
            // A crash needs all four: the other geom has collision response enabled, the player is
            // alive, the rider is still on the bike, and the first contact is deeper than 1.5.
            if (geom2.CollisionResponseEnabled && Alive && _Off_Bike == false && Math.Abs(list[0].Separation) > 1.5f) //as long as the player is still surving and on the bike
            {
                // The 600 ms cooldown, counted down in update, stops a pile of contacts from
                // playing a sound each.
                if (timesincelastplayeffet <= 0)
                {
                    // Hits deeper than 5 pick a random break sound and lighter ones a random hit
                    // sound; Random.Next(0, Count) picks an index below Count, so each list needs
                    // at least one sound.
                    if (Math.Abs(list[0].Separation) > 5)
                    {
                        Parent.Soundsystem.EffectSystem.BreakSounds[Rd.Next(0, Parent.Soundsystem.EffectSystem.BreakSounds.Count)].Play(0.4f, 0, 0);

                    }
                    else
                    {
                        Parent.Soundsystem.EffectSystem.HitSounds[Rd.Next(0, Parent.Soundsystem.EffectSystem.HitSounds.Count)].Play(0.4f, 0, 0);

                    }

                    timesincelastplayeffet = 600;
                }
                // Each crash counts once, because _Off_Bike blocks this branch until a rebuild
                // puts the rider back on.
                _Crashes++;
                

                // Removing the torso joints and pose joints frees the rider from the bike and lets
                // the ragdoll go limp; the shock and wheel joints stay, so the bike stays whole.
                if (Rider_To_Bike_J1 != null)
                    Parent.physicsSimulator.Remove(Rider_To_Bike_J1);
                if (Rider_To_Bike_Angle_Limit != null)
                    Parent.physicsSimulator.Remove(Rider_To_Bike_Angle_Limit);
                if (aj1 != null)
                    Parent.physicsSimulator.Remove(aj1);
                if (aj2 != null)
                    Parent.physicsSimulator.Remove(aj2);
                if (aj3 != null)
                    Parent.physicsSimulator.Remove(aj3);
                if (aj4 != null)
                    Parent.physicsSimulator.Remove(aj4);
                if (aj5 != null)
                    Parent.physicsSimulator.Remove(aj5);
                if (aj6 != null)
                    Parent.physicsSimulator.Remove(aj6);
                if (aj7 != null)
                    Parent.physicsSimulator.Remove(aj7);
                if (aj8 != null)
                    Parent.physicsSimulator.Remove(aj8);
                if (aj9 != null)
                    Parent.physicsSimulator.Remove(aj9);
                if (aj10 != null)
                    Parent.physicsSimulator.Remove(aj10);

                // The legs are made solid again now that they no longer have to pass through the
                // bike.
                Rider._Left_Leg_Bottom_Col.CollisionEnabled = true;
                Rider._Left_Leg_Top_Col.CollisionEnabled = true;
                Rider._Right_Leg_Bottom_Col.CollisionEnabled = true;
                Rider._Right_Leg_Top_Col.CollisionEnabled = true;
                // From here on update gives the rider parts mass 10 instead of 3, and the 30
                // second off-bike countdown starts.
                _Off_Bike = true;
                _Off_Bike_Timer = 0;

            }
            return true;
        }
        /// <summary>
        /// Method to create the rear shock
        /// </summary>
        /// <param name="Pos1">Location for Center</param>
        
        /// <param name="mass">Weight of Shock</param>
        private void CreateRearShock(Vector2 Pos1,  int mass,Texture2D sprite)
        {
            // The shock is a circle of half the texture width, using integer division, at its
            // given mass; its texture centre is the draw origin.
            RearShock_Size = new Vector2(sprite.Width, sprite.Height);
            RearShock_Center = RearShock_Size/2;
            // This factory overload takes no simulator, so the body and geom are added to the
            // simulator below.
            RearShock_body = BodyFactory.Instance.CreateCircleBody(sprite.Width / 2, mass); //build the shock's body
            RearShock_Collision_Detector = GeomFactory.Instance.CreateCircleGeom(RearShock_body, (sprite.Width / 2), 64); //build the shocks ball cast
            RearShock_body.Position = Pos1;
            RearShock_body.IsStatic = false;
            
            Parent.physicsSimulator.Add(RearShock_body); //add the shock to the sim
            Parent.physicsSimulator.Add(RearShock_Collision_Detector);
            
            
            
            
            
            // The shock geom is in Cat10, collides with nothing and has collision off, so the
            // shock moves only through its joints.
            RearShock_Collision_Detector.CollisionCategories = CollisionCategory.Cat10; //don't make it collide but track position for animation
            RearShock_Collision_Detector.CollidesWith = CollisionCategory.None;
            RearShock_Collision_Detector.CollisionEnabled = false;

        }
        /// <summary>
        /// Method to create the front shock
        /// </summary>
        /// <param name="Pos1">Location for Center</param>
        /// <param name="sprite">Texture to create Bouds From</param>
        /// <param name="mass">Weight of Shock</param>
        private void CreateFrontShock(Vector2 Pos1, int mass, Texture2D sprite)
        {
            // Built in the same way as the rear shock; the frame, wheel joint and angle limit are
            // attached to it later in BuildBike.
            FrontShock_Size = new Vector2(sprite.Width, sprite.Height);
            FrontShock_Center = FrontShock_Size / 2;
            FrontShock_body = BodyFactory.Instance.CreateCircleBody(sprite.Width / 2, mass);//build the shocks body
            FrontShock_Collision_Detector = GeomFactory.Instance.CreateCircleGeom(FrontShock_body, (sprite.Width / 2), 64);//build the shocks ball cast
            FrontShock_body.Position = Pos1;
            FrontShock_body.IsStatic = false;
            // It starts at -0.3 rad, inside the -0.4 to 0 range that BuildBike sets for the front
            // shock against an unrotated frame.
            FrontShock_body.Rotation = -0.3f;

            Parent.physicsSimulator.Add(FrontShock_body);//add the shock to the sim
            Parent.physicsSimulator.Add(FrontShock_Collision_Detector);

            
           
            
            
            FrontShock_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            FrontShock_Collision_Detector.CollidesWith = CollisionCategory.None;
            FrontShock_Collision_Detector.CollisionEnabled = false;
        }
        /// <summary>
        /// Method to create the wheels
        /// </summary>
        /// <param name="Pos1">Location For Background Wheel's Center</param>
        /// <param name="Pos2">Location For Foreground Wheel's Ceneter</param>
        /// <param name="mass">Mass Of Wheels</param>
        /// <param name="sprite">Texture2d for Wheel Size used in bounds</param>
        private void CreateWheels(Vector2 Pos1, Vector2 Pos2, int mass, Texture2D sprite)
        {
            
            // Both wheels use the same sprite and mass, so they have the same radius of half the
            // texture width, using integer division, and 64 outline points.
            Wheel1_Size = new Vector2(sprite.Width, sprite.Height);
            Wheel1_Center = Wheel1_Size/2;
            Wheel1_body = BodyFactory.Instance.CreateCircleBody((sprite.Width / 2), mass);//build the wheels body
            Wheel1_Collision_Detector = GeomFactory.Instance.CreateCircleGeom(Wheel1_body, (sprite.Width / 2), 64);//build the wheels ball cast


            Wheel1_body.Position = Pos1;
            Wheel1_body.IsStatic = false;


            Wheel2_Size = new Vector2(sprite.Width, sprite.Height);
            Wheel2_Center = Wheel2_Size/2;
            Wheel2_body = BodyFactory.Instance.CreateCircleBody((sprite.Width / 2), mass);//build the wheels body
            Wheel2_Collision_Detector = GeomFactory.Instance.CreateCircleGeom(Wheel2_body, (sprite.Width / 2), 64);//build the wheels ball cast

            Wheel2_body.Position = Pos2;
            Wheel2_body.IsStatic = false;


            // The bodies and geoms go into the simulator before their collision masks are set.
            Parent.physicsSimulator.Add(Wheel1_body); //add the wheel body to the sim
            Parent.physicsSimulator.Add(Wheel1_Collision_Detector);


            Parent.physicsSimulator.Add(Wheel2_body);
            Parent.physicsSimulator.Add(Wheel2_Collision_Detector);


            // The wheels sit in Cat10 and ignore Cat10 and Cat1, so they never touch the frame or
            // each other, only the level and anything outside those two categories.
            Wheel1_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            Wheel1_Collision_Detector.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat10 & ~CollisionCategory.Cat1;

            Wheel2_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            Wheel2_Collision_Detector.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat10 & ~CollisionCategory.Cat1;
            
            
        }

         
        /// <summary>
        /// Method to create the frame
        /// </summary>
        /// <param name="Pos">Location for the Body</param>
        /// <param name="mass">Mass of the Bike</param>
        /// <param name="sprite">Texture2D for to make bounds from</param>
        private void CreateFrame(Vector2 Pos, int mass, Texture2D sprite)
        {
            // The frame's collision shape is traced from the texture's pixels, so changing the art
            // changes the physics outline.
            Frame_Size = new Vector2(sprite.Width, sprite.Height); //get the size of the texture
            uint[] data = new uint[sprite.Width * sprite.Height]; //create an array store the texture2d
            // GetData needs an array of exactly width times height entries, one uint per pixel.
            sprite.GetData(data); //get the data from the texture
            // CreatePolygon builds the outline polygon from the pixel data at the texture's size.
            Vertices FrameBody = FarseerGames.FarseerPhysics.Collisions.Vertices.CreatePolygon(data, sprite.Width, sprite.Height); //convert the data to a vertices body
            // Edges longer than 40 units are split into shorter ones, which gives the collision
            // more points along long sides.
            FrameBody.SubDivideEdges(40f); //make sure the bike Ois more stable
            // The centroid of the outline is both the body's reference point and the sprite origin
            // used in Draw.
            Frame_Center = FrameBody.GetCentroid(); //find the center of the bike's bounds
            Frame_body = BodyFactory.Instance.CreatePolygonBody(FrameBody, mass); //create the bodies properties
            Frame_Collision_Detector = GeomFactory.Instance.CreatePolygonGeom(Frame_body, FrameBody, 0); //create the colllision detection properties

            Frame_body.Position = Pos;

            Parent.physicsSimulator.Add(Frame_body); //add the bike to the sim
            Parent.physicsSimulator.Add(Frame_Collision_Detector);
            
           



            Frame_Collision_Detector.CollisionCategories = CollisionCategory.Cat10;
            
            Frame_Collision_Detector.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat10 & ~CollisionCategory.Cat1;
            // Inertia grows with mass: a 500 mass frame gets 500 × 29044 / 6, about 2,420,333.
            Frame_body.MomentOfInertia = (Frame_body.Mass * 29044f) / 6;

            // This works out to the frame mass itself, so a 500 mass frame has a rotational drag
            // of 500 and heavier bikes lose spin faster.
            Frame_body.RotationalDragCoefficient = 0.1f * Frame_body.Mass * 10; //sort this out so you can't spin for too long (if you are applying more mass)
            
            // Frame contacts go through OnFrameCol, which accepts them all.
            Frame_Collision_Detector.OnCollision += OnFrameCol; //track collison changes
        }
        #region logic for moving the bike
        /// <summary>
        /// Method to make the bike accelerate through the level
        /// </summary>
        /// <param name="amount">The percentage of power provided</param>
        public void Accelerate(float amount)
        {
            // The wheels are set back to normal inertia, 250 × 250 / 2 = 31250, because update
            // raises them to 999999 while braking holds a wheel.
            Wheel1_body.MomentOfInertia=((250f*250f)) / 2;
            // Drive power is cut to 70% once the wheel's angular velocity passes 5% of _Top_Speed,
            // and to 40% once it passes 15%.
            if (Wheel1_body.AngularVelocity / _Top_Speed > 0.15f)
            {
                // With a top speed of 100, a rear-wheel angular velocity of 20 gives a ratio of
                // 0.2 and keeps 40% of the input; 10 gives 0.1 and keeps 70%.
                amount *= 0.4f;
            }
            else if (Wheel1_body.AngularVelocity / _Top_Speed > 0.05f)
            {
                amount *= 0.7f;
            }
            Wheel2_body.MomentOfInertia = ((250f*250f)) / 2;
                // Nothing is driven in a frame where Break has already run, because Break sets
                // Breaking and only update clears it.
                if (Breaking == false)
                {
                    //Start Dust
                    if (_Acutual_Wheel1_Ground == true)
                    {
                        // Dust is sized only while the rear wheel touched something since the last
                        // update; the release count is the wheel's whole-number spin with a
                        // minimum of 1.
                        if (BuildEmiters.DustCloudEmitter.Count > 0)
                        {
                            // While boosting, the first emitter releases three times the spin
                            // value, so a spin of 4 gives 12, 4 and 4 from emitters 0, 1 and 2.
                            if (_Is_Boosting || _Flip_Is_Boosting)
                            {
                                int Vaule = (int)Math.Abs(Wheel1_body.AngularVelocity);
                                if (Vaule < 1)
                                    Vaule =1;
                                BuildEmiters.DustCloudEmitter[0].ReleaseQuantity = Vaule * 3;
                                if (BuildEmiters.DustCloudEmitter.Count > 1)
                                {
                                    BuildEmiters.DustCloudEmitter[1].ReleaseQuantity = Vaule;
                                    if (BuildEmiters.DustCloudEmitter.Count > 2)
                                    {
                                        BuildEmiters.DustCloudEmitter[2].ReleaseQuantity = Vaule;
                                    }
                                }
                                
                            }
                            else
                            {
                                int Vaule = (int)Math.Abs(Wheel1_body.AngularVelocity);
                                if (Vaule < 1)
                                    Vaule = 1;
                                // Texture set 1 gets five times as much dust, so a spin of 4
                                // releases 20 from each emitter.
                                if (Parent.Level_Editor_Texture_Set == 1)
                                    Vaule = Vaule * 5;
                                BuildEmiters.DustCloudEmitter[0].ReleaseQuantity = Vaule;
                                if (BuildEmiters.DustCloudEmitter.Count > 1)
                                {
                                    BuildEmiters.DustCloudEmitter[1].ReleaseQuantity = Vaule;
                                    if (BuildEmiters.DustCloudEmitter.Count > 2)
                                    {
                                        BuildEmiters.DustCloudEmitter[2].ReleaseQuantity = Vaule;
                                    }
                                }

                            }
                        }
                        // Dust is emitted only while the wheel turns faster than 0.02 on static
                        // ground, 30 units from the wheel centre along the frame's turned local Y
                        // axis.
                        if (Math.Abs(Wheel1_body.AngularVelocity) > 0.02f)
                        {
                            if (Wheel1_On_Static_Ground)
                                BuildEmiters.DustCloudEmitter.Trigger(Wheel1_body.Position + Vector2.Transform(new Vector2(0, 30), Matrix.CreateRotationZ(Frame_body.Rotation)));

                        }

                    }
                    //End Dust
                    #region Bike power Forumla
                    float Realamount = amount;
                    // A normal boost scales drive by Max_Boost_Power; a flip boost scales by that
                    // value plus 0.1, or by 1.1 when it is zero.
                    if (_Is_Boosting||_Flip_Is_Boosting)
                    {
                        FlamesAniamtion.animate = true;
                        if (_Flip_Is_Boosting )
                        {
                            if (Max_Boost_Power == 0)
                                Realamount = Realamount * 1.1f;
                            else
                                Realamount = Realamount * (Max_Boost_Power + 0.1f);
                        }
                        else
                        {
                            Realamount = Realamount * Max_Boost_Power;
                        }
                        // Only a normal boost uses up the boost timer; flip boosting is limited by
                        // its own countdown in update.
                        if (_Flip_Is_Boosting == false)
                            _Is_Boosting_Timer += (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;

                    }
                    // The speed cap gets the same boost factor but never passes 1.2 times
                    // _Top_Speed, so a top speed of 100 with a power of 1.5 gives 150 and is
                    // capped at 120.
                    float Top = _Top_Speed;
                    if (_Is_Boosting || _Flip_Is_Boosting)
                    {
                        if (_Flip_Is_Boosting)
                        {
                            if (Max_Boost_Power == 0)
                                Top = Top * 1.1f;
                            else
                                Top = Top * (Max_Boost_Power + 0.1f);
                        }
                        else
                        {
                            Top = Top * Max_Boost_Power;
                        }

                        if (Top > _Top_Speed * 1.2f)
                            Top = _Top_Speed * 1.2f;

                    }
                    // Angular velocity is scaled by 10 before it is compared with the cap, so a
                    // top speed of 100 is reached at a wheel spin of 10.
                    float newVel = Wheel1_body.AngularVelocity * 10;
                    if (Wheel1_Grounded)
                    {
                        if (newVel < Top)
                        {
                            // Torque shrinks linearly to zero at the cap: with the default
                            // 1,000,000 acceleration, an input of 1, a cap of 100 and a spin of 5,
                            // torque is 1,000,000 × (100 - 50) / 100 = 500,000.
                            Wheel1_body.ApplyTorque(_Max_Accelaration * Realamount * ((Top - newVel) / Top));
                        }
                    }
                    else
                    {
                        // In the air the cap is 30% of Top and the factor is divided by Top and
                        // then scaled by 0.1: with a cap of 100 and no spin, torque is 1,000,000 ×
                        // 30 / 100 × 0.1 = 30,000.
                        if (newVel < Top * 0.3f)
                        {
                            Wheel1_body.ApplyTorque(_Max_Accelaration * Realamount * ((Top * 0.3f - newVel) / Top*0.1f));
                        }
                    }
                    #endregion
                    // Marks throttle for this update, which stops update from slowing the airborne
                    // rear wheel and makes engine speed ramp up.
                    _Is_Acclelerating = true;
                    
                    
                    
                }
        }
        /// <summary>
        /// Method to make the player reverse the bike
        /// </summary>
        public void Reverse()
        {
            // Reverse ignores Breaking and always sets normal wheel inertia before it drives.
            Wheel1_body.MomentOfInertia = ((250f*250f)) / 2;
            Wheel2_body.MomentOfInertia = ((250f * 250f)) / 2;
            // A fixed torque of 0.55 times the acceleration is applied until the wheel spins back
            // past a tenth of top speed, so -10 for a top speed of 100.
            if (Wheel1_body.AngularVelocity > -(_Top_Speed / 10))
            {
                Wheel1_body.ApplyTorque(-_Max_Accelaration * 0.55f);
            }
                // update and Reset leave this flag set, so later ReverseBreak calls go on down the
                // reverse path.
                _Is_Reversing = true;
            
            
        }
        /// <summary>
        /// Reverses when the bike is already reversing or when the rear wheel is grounded and
        /// almost still, below 0.02; otherwise it brakes with the same amount.
        /// </summary>
        public void ReverseBreak(float amount)
        {
            if (_Is_Reversing || (Wheel1_Grounded == true && Math.Abs(Wheel1_body.AngularVelocity) < 0.02f))
            {
                Wheel1_body.MomentOfInertia = ((250f*250f)) / 2;
                Wheel2_body.MomentOfInertia = ((250f * 250f)) / 2;

                if (Wheel1_body.AngularVelocity > -(_Top_Speed / 10))
                {
                    // The reverse torque is scaled by amount, so half the input gives half the
                    // torque, and it stops once the wheel passes -_Top_Speed/10.
                    Wheel1_body.ApplyTorque(-_Max_Accelaration * 0.55f*amount);
                }
                _Is_Reversing = true;
                
            }
            else
            {
                // Braking here sets Breaking, so any Accelerate call later in the same frame does
                // nothing.
                Break(amount);
            }
        }
        /// <summary>
        /// Method to make the bike breakc
        /// </summary>
        /// <param name="amount"></param>
        public void Break(float amount)
        {
            // The input is scaled by the bike's braking stat before every factor below.
            amount = amount * _Breaking;

            // At an amount of 1 the rear wheel keeps 75% of its spin and the front wheel 55% in
            // each call.
            float Wheel1Amount = (1 - 0.25f * amount);

            float Wheel2Amount = (1 - 0.45f * amount);
            // Torques applied earlier this frame, such as from Accelerate or Reverse, are cleared
            // so braking is not fought by drive.
            Wheel1_body.ClearTorque();
            Wheel2_body.ClearTorque();


            // When both wheels are slower than amount, the factors become 0.4 and 0.6 at an amount
            // of 1; when both are slower than a tenth of amount, the next check sets both to 0.9.
            if (Math.Abs(Wheel1_body.AngularVelocity) < 1*amount && Math.Abs(Wheel2_body.AngularVelocity) < 1*amount)
            {
                Wheel1Amount =(1-0.6f*amount);
                Wheel2Amount =(1-0.4f*amount);
            }
            if (Math.Abs(Wheel1_body.AngularVelocity) < 0.1 *amount&& Math.Abs(Wheel2_body.AngularVelocity) < 0.1 * amount)
            {
                Wheel1Amount = (1 - 0.1f * amount);
                Wheel2Amount = (1 - 0.1f * amount);
            }
           
            // Spin is cut by multiplying, so it decays over repeated frames; for example 10
            // becomes 7.5 and then 5.6 on the rear wheel.
            Wheel1_body.AngularVelocity *= Wheel1Amount;
            Wheel2_body.AngularVelocity *= Wheel2Amount;
            // update reads this to lock slow grounded wheels with huge inertia, and clears it at
            // the end.
            Breaking = true; 
        }
        #endregion
        /// <summary>
        /// Starts boosting for this frame only, since update clears _Is_Boosting at the end; it has
        /// to be called every frame while held, and before Accelerate for the extra torque to apply
        /// in that frame.
        /// </summary>
        public void Boost()
        {
            // No boost while thrown off the bike or on a bike with no boost time.
            if (!_Off_Bike && _Max_Boosting_Time > 0)
            {
                _Is_Boosting = true;
            }
        }
        /// <summary>
        /// Method to logic the bike inflight or on the ground
        /// </summary>
        /// <param name="time"></param>
        public void update(ref GameTime time)
        {
            // update is the per-frame step: it reads the flags the input methods and collision
            // callbacks set since the last call and clears the per-frame ones at the end, so it
            // must run once per frame after input.
            _Time_Spent += (float)time.ElapsedGameTime.TotalSeconds;
            if (timesincelastplayeffet > 0)
            {
                timesincelastplayeffet -= (float)time.ElapsedGameTime.TotalMilliseconds;
            }

            // The flip boost countdown uses the game's global time span, not the time argument;
            // once it reaches zero the flip boost ends.
            if (_Flip_Boosting_Timer > 0)
            {
                _Flip_Boosting_Timer -= (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                _Flip_Is_Boosting = false;
            }



            // Grounded still holds the previous update's value here; the first update off the
            // ground saves the total frame rotation, which does not wrap, so several turns add up.
            if (!Grounded)
            {
                if (!Got_Last_Angle)
                {
                    Got_Last_Angle = true;
                   
                    Last_Ground_Angle = Frame_body.TotalRotation;
                }
            }
            else if (Got_Last_Angle == true)
            {
                Got_Last_Angle = false;

                // A landing counts as a flip once the rotation is at least 0.65 of a turn, since
                // turns + 0.35 must pass 1: a full 2π turn adds 1.35, while half a turn gives 0.85
                // and adds nothing.
                if (MathHelper.Distance(Last_Ground_Angle, Frame_body.TotalRotation) / MathHelper.TwoPi + 0.35f > 1)
                {
                    Flip_Counter += MathHelper.Distance(Last_Ground_Angle, Frame_body.TotalRotation) / MathHelper.TwoPi + 0.35f;
                    // A negative flip boost timer is clamped back to zero on a counted landing.
                    if (_Flip_Boosting_Timer < 0 )
                    {
                        _Flip_Boosting_Timer = 0;
                    }
                }

            }
            #region keep player mass in check
            // Rider part masses are set again in every update: 10 each while thrown off, 3 each
            // while riding, so the seated rider barely weighs the bike down.
            if (_Off_Bike)
            {
                Rider._Head.Mass = 10;
                Rider._Torso_Body.Mass = 10;
                Rider._Right_Arm_Top.Mass = 10;
                Rider._Right_Arm_Bottom.Mass = 10;
                Rider._Left_Arm_Top.Mass = 10;
                Rider._Left_Arm_Bottom.Mass = 10;
                Rider._Right_Leg_Top.Mass = 10;
                Rider._Right_Leg_Bottom.Mass = 10;
                Rider._Left_Leg_Bottom.Mass = 10;
                Rider._Left_Leg_Top.Mass = 10;
            }
            else
            {
                Rider._Head.Mass = 3;
                Rider._Torso_Body.Mass = 3;
                Rider._Right_Arm_Top.Mass = 3;
                Rider._Right_Arm_Bottom.Mass = 3;
                Rider._Left_Arm_Top.Mass = 3;
                Rider._Left_Arm_Bottom.Mass = 3;
                Rider._Right_Leg_Top.Mass = 3;
                Rider._Right_Leg_Bottom.Mass = 3;
                Rider._Left_Leg_Bottom.Mass = 3;
                Rider._Left_Leg_Top.Mass = 3;
            }
            #endregion
            // A static frame cannot be on the ground, so every contact latch is cleared while it
            // is frozen.
            if (Frame_body.IsStatic)
            {
                Grounded = false;
                Wheel1_Grounded = false;
                Wheel2_Grounded = false;
            }
            // With no flip input, the lean frame moves one step toward frame 6 every 25 ms, so the
            // rider settles back to the middle pose.
            if (!_Is_Flipping_Left && !_Is_Flipping_Right)
            {
                if (frameTimer > 25)
                {
                    if (curframe < 6)
                    {
                        curframe++;
                        frameTimer = 0;
                    }
                    else if (curframe > 6)
                    {
                        curframe--;
                        frameTimer = 0;
                    }
                }
            }
                frameTimer += (float)time.ElapsedGameTime.TotalMilliseconds;

                // After 30000 ms off the bike the life ends; the respawn below then runs in the
                // same update.
                if (_Off_Bike)
                {
                    _Off_Bike_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                    if (_Off_Bike_Timer > 30000)
                    {
                        _Off_Bike = false;
                        Alive = false;
                    }
                }
                // On death the bike respawns at the checkpoint when one is set (non-zero), and the
                // token states saved at that checkpoint are restored up to tokenpointer; otherwise
                // the level is reloaded and the time trial timer is cleared.
                if (!Alive)
                {
                    if (Parent.CheckPointStartLoc != Vector2.Zero)
                    {
                        Reset(Parent.CheckPointStartLoc);
                        for (int i = 0; i < Parent.tokenpointer; i++)
                        {
                            if (Parent.GameTokens[i] != null)
                            {
                                Parent.GameTokens[i].Collected = Parent.CheckPointTokenColected[i];
                            }
                        }
                        // A checkpoint respawn blinks for one second and starts upright and
                        // static, so the player has to get moving again.
                        FlashingTimer = 1000;
                        Flasher = 0;
                        Frame_body.Rotation = 0;
                        Frame_body.IsStatic = true;

                    }
                    else
                    {
                        Parent.LoadLevelStart(true);
                        Last_Check_Point = -1;
                        Parent.Game_Time_Trial_Mode_Timer = new TimeSpan(0);
                    }
                }
                else
                {
                    if (!_Off_Bike)
                    {
                        if (_Is_Boosting||_Flip_Is_Boosting)
                        {
                            // While boosting, the engine sound value follows how much boost is
                            // used: half of the maximum gives 10 + 8 = 18, and a full timer gives
                            // 28.
                            Parent.Soundsystem.EffectSystem.PlayBikeEnign(((_Is_Boosting_Timer / _Max_Boosting_Time) * 20) + 8);
                            // Long rumble is set only when the previous one has ended; it follows
                            // wheel spin, at half strength in the air, and boosting triples the
                            // spin term.
                            if (Parent.ProfileOne.Rumble_Large_Time <= 0)
                            {
                                if (Grounded)
                                    Parent.ProfileOne.SetLRumble((Math.Abs(Wheel1_body.AngularVelocity * 3) / 40), 33);
                                else
                                    Parent.ProfileOne.SetLRumble(Math.Abs(Wheel1_body.AngularVelocity * 3) / 80, 33);
                            }
                        }
                        else
                        {
                            Parent.Soundsystem.EffectSystem.PlayBikeEnign(EngineSpeed);
                            if (Parent.ProfileOne.Rumble_Large_Time <= 0)
                            {
                                if (Grounded)
                                    Parent.ProfileOne.SetLRumble((Math.Abs(Wheel1_body.AngularVelocity) / 20), 33);
                                else
                                    Parent.ProfileOne.SetLRumble(Math.Abs(Wheel1_body.AngularVelocity) / 40, 33);
                            }
                        }
                    }

                    // Only progress to the right is kept, so LastPosX holds the furthest X reached
                    // while riding.
                    if (!_Off_Bike && !Frame_body.IsStatic)
                    {
                        if (LastPosX < Frame_body.Position.X)
                        {
                            LastPosX = (int)Frame_body.Position.X;
                        }
                    }
                }
                // The last good position and rotation are saved only when both wheels touched
                // since the last update; both fresh-contact flags are cleared straight after, so
                // the next update needs new contacts.
                if (_Acutual_Wheel1_Ground == true && _Acutual_Wheel2_Ground == true)
                {
                    LastGroundPos = Frame_body.Position;
                    LastRot = Frame_body.Rotation;
                }
                _Acutual_Wheel2_Ground = false;
                _Acutual_Wheel1_Ground = false;
                #region Over Boost
                // Boosting past _Max_Boosting_Time blows the engine: stats, effects and rumble,
                // then every rider and bike joint is removed so the bike falls apart and the rider
                // flies free.
                if (_Is_Boosting && _Max_Boosting_Time > 0)
                {
                    if (_Is_Boosting_Timer > _Max_Boosting_Time)
                    {
                        _Engine_Blowups++;
                        // Random.Next(1, 9) excludes its upper bound, so a blowup adds 1 to 8
                        // bones.
                        _BonesBroken += new Random().Next(1, 9);
                        BuildEmiters.ExsplotionEmitter.Trigger(Frame_body.Position);
                        Parent.ProfileOne.SetSRumble(1, 1000, false);
                        Parent.ProfileOne.SetLRumble(0.3f, 1000, false);
                        _Off_Bike = true;
                        _Off_Bike_Timer = 0;
                        Parent.Soundsystem.EffectSystem.PlayExplotion(3);
                        #region Old Bik Force
                        #region stop the player
                        // Unlike a crash, the shock and wheel joints are removed too, so the
                        // wheels and shocks come away from the frame.
                        Parent.camera.ShakeCam(20);

                        if (Rider_To_Bike_J1 != null)
                            Parent.physicsSimulator.Remove(Rider_To_Bike_J1);
                        if (Rider_To_Bike_Angle_Limit != null)
                            Parent.physicsSimulator.Remove(Rider_To_Bike_Angle_Limit);
                        if (aj1 != null)
                            Parent.physicsSimulator.Remove(aj1);
                        if (aj2 != null)
                            Parent.physicsSimulator.Remove(aj2);
                        if (aj3 != null)
                            Parent.physicsSimulator.Remove(aj3);
                        if (aj4 != null)
                            Parent.physicsSimulator.Remove(aj4);
                        if (aj5 != null)
                            Parent.physicsSimulator.Remove(aj5);
                        if (aj6 != null)
                            Parent.physicsSimulator.Remove(aj6);
                        if (aj7 != null)
                            Parent.physicsSimulator.Remove(aj7);
                        if (aj8 != null)
                            Parent.physicsSimulator.Remove(aj8);
                        if (aj9 != null)
                            Parent.physicsSimulator.Remove(aj9);
                        if (aj10 != null)
                            Parent.physicsSimulator.Remove(aj10);


                        if (Frame_To_RearShock != null)
                            Parent.physicsSimulator.Remove(Frame_To_RearShock);
                        if (Frame_To_FrontShock != null)
                            Parent.physicsSimulator.Remove(Frame_To_FrontShock);
                        if (rj3 != null)
                            Parent.physicsSimulator.Remove(rj3);
                        if (RearShock_To_Wheel1 != null)
                            Parent.physicsSimulator.Remove(RearShock_To_Wheel1);
                        if (FrontShock_To_Wheel2 != null)
                            Parent.physicsSimulator.Remove(FrontShock_To_Wheel2);
                        if (sp1 != null)
                            Parent.physicsSimulator.Remove(sp1);
                        if (sp2 != null)
                            Parent.physicsSimulator.Remove(sp2);

                        if (RearJoint != null)
                            Parent.physicsSimulator.Remove(RearJoint);
                        if (FrontJoint != null)
                            Parent.physicsSimulator.Remove(FrontJoint);







                        Rider._Left_Leg_Bottom_Col.CollisionEnabled = true;
                        Rider._Left_Leg_Top_Col.CollisionEnabled = true;
                        Rider._Right_Leg_Bottom_Col.CollisionEnabled = true;
                        Rider._Right_Leg_Top_Col.CollisionEnabled = true;
                        // Forces scaled by mass give the frame a spin from a point 150 units
                        // behind its centre and throw the torso, so the explosion works the same
                        // at any mass.
                        Frame_body.ApplyForceAtLocalPoint(new Vector2(100, -300) * Frame_body.Mass, new Vector2(-150, 0));
                        Rider._Torso_Body.ApplyForce(new Vector2(1150, -3600) * Rider._Torso_Body.Mass);
                        #endregion
                        #endregion
                        Parent.LastPad1 = Parent.Pad1;
                        
                    }
                }
                // The boost timer drains while not accelerating, and again while not boosting:
                // with both, a full timer empties in 1500 ms; with one, it takes 3000 ms.
                if (!_Is_Acclelerating && _Max_Boosting_Time > 0)
                {
                    _Is_Boosting_Timer -= (float)time.ElapsedGameTime.TotalMilliseconds * (_Max_Boosting_Time / 3000);
                    if (_Is_Boosting_Timer < 0)
                    {
                        _Is_Boosting_Timer = 0;
                    }
                }

                if (!_Is_Boosting && _Max_Boosting_Time > 0)
                {
                    _Is_Boosting_Timer -= (float)time.ElapsedGameTime.TotalMilliseconds * (_Max_Boosting_Time / 3000);
                    if (_Is_Boosting_Timer < 0)
                    {
                        _Is_Boosting_Timer = 0;
                    }
                }
                // Boosting has to be asked for again each frame through Boost.
                _Is_Boosting = false;
                #endregion
                #region Bike score finder
                // The frame rising more than 100 units above Last_Ground_Loc, meaning a smaller Y,
                // raises Hight_Score to that height when it beats the stored value.
                if (MathHelper.Distance(Last_Ground_Loc, Frame_body.Position.Y) > 100 && Last_Ground_Loc > Frame_body.Position.Y && MathHelper.Distance(Last_Ground_Loc, Frame_body.Position.Y) > Hight_Score)
                {
                    Hight_Score = MathHelper.Distance(Last_Ground_Loc, Frame_body.Position.Y);
                }
                // Rear-wheel wheelie: score grows by elapsed ms times horizontal speed / 1000, so
                // 16 ms at a speed of 50 adds 0.8.
                if (Wheel1_Grounded == true && Wheel2_Grounded == false && _Off_Bike == false)
                {

                    Rear_Wheely_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;
                    Score += ((float)time.ElapsedGameTime.TotalMilliseconds * Math.Abs(Frame_body.LinearVelocity.X) / 1000);

                }
                // An airborne rear wheel with no throttle loses 5% of its spin per update.
                if (Wheel1_Grounded == false && _Off_Bike == false && _Is_Acclelerating == false)
                {
                    Wheel1_body.AngularVelocity *= 0.95f;
                }
                // The zero set for a static, dead or thrown rider is followed in the same update
                // by the accelerating ramp or the copy of wheel spin below.
                if (Frame_body.IsStatic == true || Alive == false || _Off_Bike == true)
                    EngineSpeed = 0;
                if (_Is_Acclelerating == true)
                {
                    if (EngineSpeed < 12)
                    {
                        EngineSpeed +=0.5f;
                    }
                }
                else
                {
                    EngineSpeed =  Wheel1_body.AngularVelocity ;
                }
                // A front-wheel wheelie scores with the same formula as the rear one.
                if (Wheel1_Grounded == false && Wheel2_Grounded == true && _Off_Bike == false)
                {
                    Score += ((float)time.ElapsedGameTime.TotalMilliseconds * Math.Abs(Frame_body.LinearVelocity.X) / 1000);
                    Front_Wheely_Timer += (float)time.ElapsedGameTime.TotalMilliseconds;

                }
                // With both wheels down, both wheelie timers and the trick scores start again from
                // zero.
                if (Wheel1_Grounded == true && Wheel2_Grounded == true)
                {
                    Rear_Wheely_Timer = 0;
                    Front_Wheely_Timer = 0;
                    Rear_Score = 0;
                    Front_Score = 0;
                    Hight_Score = 0;
                }


                #endregion
                // Opposite angular impulses every update push the shocks against their angle
                // limits, giving spring-like suspension; the frame also loses 5% of its spin per
                // update.
                FrontShock_body.ApplyAngularImpulse(36000);
                RearShock_body.ApplyAngularImpulse(-36000);
                Frame_body.AngularVelocity *= 0.95f;
                // The 300 ms timeout turns a stream of contact callbacks into a steady grounded
                // state, and the 100 ms one sets how long braking counts as grounded.
                if (Wheel1_Grounded == true)
                {
                    Wheel1_Grounded_Time += (float)time.ElapsedGameTime.TotalMilliseconds;
                    if (Wheel1_Grounded_Time > 300)
                    {
                        Wheel1_Grounded = false;
                    }
                    if (Wheel1_Grounded_Time > 100)
                    {
                        Break_Wheel_Grounded = false;
                    }
                    Last_Ground_Loc = Wheel1_body.Position.Y;
                    Hight_Score = 0;
                }

                if (Wheel2_Grounded == true)
                {
                    Wheel2_Grounded_Time += (float)time.ElapsedGameTime.TotalMilliseconds;
                    if (Wheel2_Grounded_Time > 300)
                    {
                        Wheel2_Grounded = false;
                    }
                    // Last_Ground_Loc becomes the smaller of the two wheel Y values, which the
                    // height score compares against.
                    if (Last_Ground_Loc > Wheel2_body.Position.Y)
                    {
                        Last_Ground_Loc = Wheel2_body.Position.Y;
                    }
                    Hight_Score = 0;
                }

                // While grounded and not static, a held Keys.Right pushes the frame along its
                // turned local Y axis: 40 × mass on the two named levels and 20 × mass elsewhere,
                // with 60 and 30 for texture id 2.
                if (Frame_body.IsStatic == false && Grounded == true && Parent.kb.IsKeyDown(Keys.Right))
                {
                    if (Parent.Menus.CurrentLevel == "dont get burnt" || Parent.Menus.CurrentLevel == "skipping stones")
                    {
                        if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 2)
                        {
                            Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 60 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
                        }
                        else
                        {
                            Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 40 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
                        }
                    }
                    else
                    {
                        if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 2)
                        {
                            Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 30 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
                        }
                        else
                        {
                            Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 20 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
                        }
                    }
                }
                // The stick applies the same push when tilted past 0.1, separately from the key
                // check, so both together double it.
                if (Frame_body.IsStatic == false && Grounded == true)
                {
                    if (Parent.Pad1.ThumbSticks.Left.X > 0.1f)
                    {
                        if (Parent.Menus.CurrentLevel == "dont get burnt" || Parent.Menus.CurrentLevel == "skipping stones")
                        {
                            if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 2)
                            {
                                Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 60 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
                            }
                            else
                            {
                                Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 40 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
                            }
                        }
                        else
                        {
                            if (Parent._BikeSet[Parent.Menus.CurrentBike]._TextureId == 2)
                            {
                                Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 30 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
                            }
                            else
                            {
                                Frame_body.ApplyForce(Vector2.Transform(new Vector2(0, 20 * Frame_body.Mass), Matrix.CreateRotationZ(Frame_body.Rotation)));
                            }
                        }
                    }
                }
                // While braking, a grounded wheel below 0.3 spin, including any backward spin,
                // gets an inertia of 999999 so it nearly stops turning; otherwise the normal
                // inertias return, 31250 at the rear and 32250 at the front.
                if (Breaking == true && _Off_Bike == false)
                {
                    if (Wheel1_body.AngularVelocity < 0.3f && Wheel1_Grounded == true)
                        Wheel1_body.MomentOfInertia = 999999f;
                    else
                        Wheel1_body.MomentOfInertia = ((250f*250f)) / 2;
                    if (Wheel2_body.AngularVelocity < 0.3f && Wheel2_Grounded == true)
                        Wheel2_body.MomentOfInertia = 999999f;
                    else
                        Wheel2_body.MomentOfInertia = ((250f * 250f) + 2000) / 2;
                }
                else
                {

                    Wheel1_body.MomentOfInertia = ((250f*250f)) / 2;
                    Wheel2_body.MomentOfInertia = ((250f * 250f) + 2000) / 2;
                }
                // Counts updates since the last wheel contact; OnWheelCollison sets it back to
                // zero.
                Updates_Since_Wheel_Contact++;
                // The whole bike counts as grounded only while both wheel latches are set.
                if (Wheel1_Grounded == true && Wheel2_Grounded == true)
                {
                    Grounded = true;
                    
                }
                else
                {
                    Grounded = false;
                }
                // Per-frame input flags are cleared last, so the input methods must run again
                // before the next update for throttle, braking or flip input to carry on.
                _Is_Acclelerating = false;
                Breaking = false;
                _Is_Flipping_Left = false;
                _Is_Flipping_Right = false;
        }
        /// <summary>
        /// Tilts the frame in the negative direction and steps the lean frame up toward 11 every 25
        /// ms; update clears the flip flag.
        /// </summary>
        public void FlipLeft()
        {
            _Is_Flipping_Left = true;
            if (frameTimer > 25)
            {
                if (curframe < 11)
                {
                    curframe++;
                    frameTimer = 0;
                }
            }
            // With the rear wheel down, each call gives a fixed impulse of -2.5 × handling, which
            // is -50000 with the default handling of 20000.
            if (Wheel1_Grounded == true)
            { Frame_body.ApplyAngularImpulse(-_Handleing * 2.5f); }
            else
            {
                // In the air, an existing negative spin slower than -2 gets 3.5 × handling × (spin
                // - 1), which is -140000 at a spin of -1 with the default handling; at -2 or
                // faster nothing is added.
                if (Frame_body.AngularVelocity <0)
                {
                    if (Frame_body.AngularVelocity > -2)
                    { Frame_body.ApplyAngularImpulse(_Handleing * 3.5f * (Frame_body.AngularVelocity - 1)); }
                }
                else
                {
                    
                    Frame_body.ApplyAngularImpulse(-_Handleing * 2.5f);
                }
            }
        }
        /// <summary>
        /// Mirror of FlipLeft with no ground check: the lean frame steps down toward 0, positive
        /// spin below 2 gets 2.5 × handling × (spin + 1), so 100000 at a spin of 1, and zero or
        /// negative spin gets +2.5 × handling.
        /// </summary>
        public void FlipRight()
        {
            _Is_Flipping_Right = true;
            if (frameTimer > 25)
            {
                if (curframe > 0)
                {
                    curframe--;
                    frameTimer = 0;
                }
            }
            if (Frame_body.AngularVelocity > 0)
            {
                if (Frame_body.AngularVelocity < 2)
                    Frame_body.ApplyAngularImpulse(_Handleing * 2.5f * (Frame_body.AngularVelocity + 1)); 
            }
            else
            {
                Frame_body.ApplyAngularImpulse(_Handleing * 2.5f);
            }
        }
        /// <summary>
        /// Analog tilt: positive input tilts like FlipRight and zero or negative input like
        /// FlipLeft, with no effect while the rider is off the bike.
        /// </summary>
        public void Flip(float amount)
        {
            if (!_Off_Bike)
            {


                // Cubing keeps the sign and softens small input: 0.5 becomes 0.125 and -0.5
                // becomes -0.125.
                amount *= amount* amount;

                if (amount > 0)
                {


                    _Is_Flipping_Left = true;
                    // Positive input steps the lean frame down once every 50 ms; the timer is
                    // reset even when the frame is already 0.
                    if (frameTimer > 50)
                    {
                        if (curframe > 0)
                        {
                            curframe--;
                        }
                        frameTimer = 0;

                    }
                    // With the whole bike or the front wheel down, the impulse is handling × (spin
                    // + 1) × amount while spin is below 1; at a spin of 0, an input of 0.125 and
                    // the default handling, that is 2500.
                    if (Grounded == true || Wheel2_Grounded == true)
                    {
                        if (Frame_body.AngularVelocity < 1)
                        {
                            Frame_body.ApplyAngularImpulse(_Handleing * (Frame_body.AngularVelocity + 1) * amount);
                        }
                    }
                    else
                    {
                        // In the air the formula is FlipRight's, scaled by the cubed input.
                        if (Frame_body.AngularVelocity>0)
                        
                        {
                            if(Frame_body.AngularVelocity < 2)
                                Frame_body.ApplyAngularImpulse(_Handleing * 2.5f * (Frame_body.AngularVelocity + 1) * amount);
                        }
                    
                        else 
                        {
                            Frame_body.ApplyAngularImpulse(_Handleing * 2.5f * amount);
                        }
                    }
                }

                else
                {

                    _Is_Flipping_Right = true;
                    if (frameTimer > 25)
                    {
                        if (curframe < 11)
                        {
                            curframe++;
                            frameTimer = 0;
                        }
                    }
                    // The input is made positive so the signs below match FlipLeft's.
                    amount *= -1;
                    if (Wheel1_Grounded == true)
                    {
                        Frame_body.ApplyAngularImpulse(-_Handleing * 2.5f * amount);

                        // With both wheels down, an extra -handling × amount impulse is added on
                        // top of the rear-wheel impulse.
                        if (Grounded == true)
                        {
                            Frame_body.ApplyAngularImpulse(-_Handleing * amount); //gives more controll in air
                        }

                    }
                    else
                    {
                        // In the air the formula is FlipLeft's, but scaled by 2.5 instead of 3.5
                        // and by the cubed input.
                        if (Frame_body.AngularVelocity < 0)
                        {
                            if (Frame_body.AngularVelocity > -2)
                            {
                                Frame_body.ApplyAngularImpulse(_Handleing * 2.5f * (Frame_body.AngularVelocity - 1) * amount);
                            }
                        }
                        else
                        {
                            Frame_body.ApplyAngularImpulse(-_Handleing * 2.5f * amount);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Running sums of recent wheel Y positions, kept with the queues below; Draw adds to them
        /// and subtracts the oldest entry, and BuildBike clears them.
        /// </summary>
        float wheel1tot = 0;
        float wheel2tot =0;
        private Queue<float> wheel1queue=new Queue<float>();
        private Queue<float> wheel2queue=new Queue<float>();
        float avg;
        /// <summary>
        /// Draws the wheels, rear shock, flames, frame and rider in that order, so later parts
        /// appear on top, all offset by the camera position.
        /// </summary>
        public void Draw(ref SpriteBatch sb)
        {
            wheel1queue.Enqueue(Wheel1_body.Position.Y);
            wheel2queue.Enqueue(Wheel2_body.Position.Y);
            wheel1tot += Wheel1_body.Position.Y;
            wheel2tot +=Wheel2_body.Position.Y;
            // After a respawn, Flasher runs up to 250 and wraps; frames with Flasher of 125 or
            // more are skipped, which gives about four blinks over the 1000 ms timer.
            if (FlashingTimer > 0)
            {
                FlashingTimer -= (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
                Flasher += (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {
                FlashingTimer = 0;
                Flasher = 0;
            }
            if (Flasher > 250)
            {
                Flasher = 0;
            }
            if (Flasher < 125)
            {
                avg = wheel1tot / wheel1queue.Count;
                sb.Draw(TextureWheels, new Vector2(Wheel1_body.Position.X, Wheel1_body.Position.Y) - Parent.camera.pos, null, Color.White, Wheel1_body.Rotation, Wheel1_Center, 1f, SpriteEffects.None, 0);
                avg = wheel2tot / wheel2queue.Count;
                sb.Draw(TextureWheels, new Vector2(Wheel2_body.Position.X, Wheel2_body.Position.Y) - Parent.camera.pos, null, Color.White, Wheel2_body.Rotation, Wheel2_Center, 1f, SpriteEffects.None, 0);

                sb.Draw(TextureShock, RearShock_body.Position - Parent.camera.pos, null, Color.White, RearShock_body.Rotation, RearShock_Center, 1f, SpriteEffects.None, 0);
                // The flames are drawn 70 units behind and 14 above the frame centre in the
                // frame's rotated space, turned 0.2 rad more than the frame.
                if (FlamesAniamtion.animate == true)
                {

                    FlamesAniamtion.Draw(Parent.GloableTimeSpan, sb, Frame_body.Position - Parent.camera.pos - Vector2.Transform(new Vector2(70, 14), Matrix.CreateRotationZ(Frame_body.Rotation)), Color.White, Vector2.One, Frame_body.Rotation + 0.2f, SpriteEffects.None);
                }
            

                sb.Draw(TextureFrame, Frame_body.Position - Parent.camera.pos, null, Color.White, Frame_body.Rotation, Frame_Center, 1f, SpriteEffects.None, 0);




                #region draw the rider if they are alive

                // A thrown rider is drawn as the ragdoll; a seated rider is one frame of the lean
                // animation, drawn only for frames 0 to 11, at an offset rotated with the frame.
                if (_Off_Bike == true)
                {
                    Rider.Draw(ref sb, ref Parent.camera.pos);
                }
                else
                {
                    if (curframe >=0 && curframe < 12)
                    Parent.TexturePack.Player_Lean_Back_Animation.DrawFrame((byte)curframe, ref sb, Frame_body.Position - Parent.camera.pos - Vector2.Transform(new Vector2(10, 30), Matrix.CreateRotationZ(Frame_body.Rotation)), Color.White, new Vector2(Parent.TexturePack.Texture_Rider.Width / 2, Parent.TexturePack.Texture_Rider.Height / 2), Frame_body.Rotation);
                }
                // The queues hold three entries while the average is read and two after this trim,
                // so the sums cover at most the last three frames.
                if (wheel1queue.Count > 2)
                {
                    wheel1tot -= wheel1queue.Dequeue();
                    wheel2tot -= wheel2queue.Dequeue();
                }
                #endregion
            }
        }
        /// <summary>
        /// Marks the player dead; the next update then respawns at the checkpoint or restarts the
        /// level.
        /// </summary>
        public void Give_Damage(float amount, bool slowdonw)
        {
            Alive = false;
        }




        /// <summary>
        /// Cleared by Reset on every respawn.
        /// </summary>
        public bool TurningLightOn=false;
        public float LightTimer = 0;
    }
}
