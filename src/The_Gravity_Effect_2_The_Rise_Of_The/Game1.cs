/*
 * Holds the shared state of the main XNA game class and runs its startup. The constructor sets a
 * 1280x720 back buffer, a content manager rooted at "Content", the gamer services component, the
 * score board and the level data. XNA then calls Initialize, whose base call leads to LoadContent.
 * Initialize builds the clamp sampler, the gravity modifiers and the Farseer simulator.
 * LoadContent loads fonts, the GUI batch and the splash screen, then starts LoadContentThread.
 * That thread loads the rest, raises LoadingPer to 100, starts the physics and network threads and
 * clears LoadingContent last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;


namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    /// 

    partial class Game1 : Microsoft.Xna.Framework.Game
    {

        // engina varables
        public string storageloc;

        public float checkpointhelth = 0;
        public float checkpointstaminer = 0;

        

        // game hander effects
        public Effect Game_NightShader;
        public Effect Post_Proccessing_Effect;
        public Effect Planet_Shader;
        public Texture2D Planet_Post_Render;
        ShaderSetClass Shaders;


        // day and night night systen parts
        public Texture2D Game_Night_Shader_Texture;
        public Texture2D Game_Sun_Texture;
        public Texture2D Game_Moon;
        public Vector2 Game_Sun_Pos = Vector2.Zero;
        public Vector2 Game_Moon_Pos = Vector2.Zero;
        public byte Day_System = 0;

        


        public int LevelPart = 0;

        public bool GameMode_Coin_Dash = false;
        public bool GameMode_Spinner = false;
        public bool GameMode_LongJump = false;
        public bool GameMode_Wheely = false;
        public bool GameMode_Flip = false;
        public bool GameMode_Ball = false;
        public float GameMode_Distance = 0;
        public int GameMode_LongJump_Count = 0;
        public int GameMode_Coins_Collected = 0;

        // bool timmer variable
        public bool _Showing_Boost_Tutorials = false;
        public byte _Tutorial_Timer = 0;

        public string _currentfilepath;

        // check points and lap systen
        public ParticleEffect SnowEffect;
        public Texture2D PadLockIcon;


        // storage handaling
        public string Storage_Loc;

        // threading systen
        public Thread PhysicsWorkerThread, NetworkWorkerThread;
        
        public float viewtimer = 0.0f;

        public TimeSpan Game_Time_Trial_Mode_Timer = new TimeSpan(0);
        public int Game_Lap_Counter = 0;
        public int Game_Current_Lap = 0;

        public SoundSystem Soundsystem;
        private bool PrintScreenMode = false;



        public MessageBoxClass MessageBoxHander;
        public bool NewHighScoreSaveLoc = false;
        public bool ResetScoreBoard = false;

        public ProfileHandlerClass ProfileOne;
        public ProfileData ProflieSaving;
        public float viewoffset = 0;


        public int NumberOfSaves = 0;

        /// <summary>
        /// Fixes the length of _BikeSet. LoadContentThread fills indices 0 through 9, which matches
        /// this value of 10. Raising it leaves the extra slots null unless more entries are added
        /// there.
        /// </summary>
        const byte _Max_Bikes = 10;
        public byte _Get_Max_Bikes { get { return _Max_Bikes; } }
        public byte _Number_Of_Bikes_Own = 1;
        public BikeSetClasses[] _BikeSet = new BikeSetClasses[_Max_Bikes];

        public bool _Showing_Tutorial = true;
        public byte _Showing_Tutorial_Number = 1;

        private List<TurfStruc> TurfPos = new List<TurfStruc>();

        public Vector2[] CloudPos = new Vector2[40];
        public int RumbleLevel = 6;
        public bool Game_In_Time_Trial_Mode = true;
        public bool DebugMode = true;


        public OutputMSGClass OutputHandler;

        public MenuClass Menus;
        public Level_Saving_And_Loading.GetDeviceClass DeviceHander;
        public Level_Saving_And_Loading.LevelData LevelSavingLoading;

        const int TotalNumberOfLevels = 30;
        const string LevelExtention = ".map";

        int circulorGravityFieldEmitterPointer = 0;

        /// <summary>
        /// Sizes GravMod and bounds both emitter loops in LoadContentThread. Those loops index
        /// BuildEmiters.GravityFieldEmiters and CircleGravityFieldEmitters up to this count, so
        /// those arrays must hold at least this many entries.
        /// </summary>
        const int MaxGravityFieldEmitters = 10;
        public RectEmitter TeleporterEmitter;
        public ConeEmitter CheckPointEmitter;
        public CircleEmitter Emitter_Get_Token;
        public LineEmitter SelectionEmitter;
        int gravityfieldemitterpointer = 0;
        CircleEmitter TurretParticalRing;
        public RectEmitter ForceEmitter;
        /// <summary>
        /// Every slot stays null until Initialize fills all ten.
        /// </summary>
        private LinearGravityModifier[] GravMod = new LinearGravityModifier[MaxGravityFieldEmitters];
        public const int MaxRecordedTimes = 50;

        // game tutorila settings
        public TutorialClass Tutorials = new TutorialClass();
        

        Vector2 CheckPointPlayer1StartLoc;

        /// <summary>
        /// the display window
        /// </summary>
        public Rectangle ViewPort;

        /// <summary>
        /// Positive Y points down the screen in XNA coordinates, so this vector pulls downward.
        /// Initialize gives the physics simulator the same vector.
        /// </summary>
        public Vector2 NormalGravity = new Vector2(0, 9.81f);

        public SpriteBatchRenderer SpriteBatchRender;
        Matrix MovementMatrix;

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;


        public bool InGameMenu = false;
        public int InGameMenuOpt = 0;
        public bool GameMode;

        
        Texture2D dottexture;
        public Texture2D SwitchTexture;
        public Texture2D SwitchTextureOn;
        public Texture2D buttonA;
        public Texture2D buttonB, buttonX, buttonY, buttonRT, buttonLT;
        public SpriteBatch gameBatch;
        public SpriteBatch guiBatch;
        public bool GotCheckPoint = false;

        public TextureList TexturePack;
        public FarseerGames.FarseerPhysics.PhysicsSimulator physicsSimulator;
        
        public FarseerGames.FarseerPhysics.Controllers.InactivityController InactivControler;


        public GamePadState Pad1;
        public GamePadState Pad2;

        public GamePadState LastPad1;
        public GamePadState LastPad2;

        public KeyboardState kb;
        public KeyboardState lastkb;


        Matrix ScalingMatrix;
        public float Zoom;

        public global::BelreRo.Networking.ScoreBoard GloableScores;

        public int tokenpointer;
        public int SwitchPointer;
        public int TeleporterPointer;
        public bool HaveStartLocPlayer1;
        public bool HaveStartLocPlayer2;


        public FontClass FontPack;

        public CameraClass camera;

        public PlayerClass Player1;

        public float Game_Sun_Angle = 3.0f;

        public bool drawStats = true;

        Texture2D Light_Bike_Texture;
        /// <summary>
        /// Capacity limits. Each array below is allocated once at its limit, so these values bound
        /// how many items of a kind a level can hold.
        /// </summary>
        const int MaxTokens = 20;
        const int MaxSwitches = 20;
        const int MaxTeleporters = 50;
        const int MaxGravityFields = 50;
        const int MaxObjects = 300;
        const int MaxJoints = 50;
        const int MaxBackDrops = 250;
        const int MaxTurrets = 10;
        const int MaxRegions = 20;
        const int MaxRollingStones = 20;
        const int MaxLights = 30;
        /// <summary>
        /// Only six of the up to thirty lights get a slot in RenderLights at one time.
        /// </summary>
        const int Max_Lights_Rendered = 6;
        const int MaxSolders = 20;
        const int MaxEnginePlatformPresets = 150;
        const int MaxParticalTriggers = 50;

        public GhostDataHandler GhostLevelData;
        SamplerState Sampler;

        /// <summary>
        /// Loading progress from 0 to 100, written step by step by LoadContentThread.
        /// </summary>
        int LoadingPer = 0;

        public float Difficulty = 1;


        
        public Texture2D Post_Proccessing_Texture;

        private Texture2D Light_Map_Texture;

        /// <summary>
        /// All three targets are created in LoadContentThread, so they stay null until that thread
        /// reaches them.
        /// </summary>
        private RenderTarget2D Post_Proccessing_Render_Target;
        private RenderTarget2D Light_Map_Render_Target;
        private RenderTarget2D Planet_Proccessing_Render_Target;
        private Texture2D SplashScreen;
        
        byte TurfToDraw = 0;



        /// <summary>
        /// Each of these request and status flags starts false. _Thread_Physics_SavePath and
        /// _Req_thecurrentlevel start null.
        /// </summary>
        private bool _Thread_Load_CheckPoints = false;
        public bool _Thread_CreateLevelStart = false;
        public bool _Thread_CreateCheckPoint = false;
        public bool _Thread_LoadCheckPoint = false;
        

        public bool _Thread_LoadLevelStart = false;
        public bool _Thread_Physics_LoadMapRequest = false;
        public bool _Thread_Physics_SaveMapRequest = false;
        public string _Thread_Physics_SavePath;
        public bool _Thread_Phyiscs_Prossesing_Load = false;
        public bool _Thread_Phyiscs_Prossesing_Save = false;
        public bool _Can_Operate = false;
        public bool _Can_Load = false;
        public string _Req_thecurrentlevel;

        public bool _Req_Get_Top_50 = false;
        public bool _Has_Got_Getting_Top_50 = false;
        public bool _Req_Add_Score = false;
        public long _Req_Score_To_Add = 0;

        /// <summary>
        /// Both events start unsignaled. An AutoResetEvent releases one waiting thread per Set and
        /// then resets itself.
        /// </summary>
        AutoResetEvent PhysicsStartThread = new AutoResetEvent(false);
        public AutoResetEvent NetworkStartThread = new AutoResetEvent(false);

        byte cyclecount = 0;

        Vector2 clickLoc;

        public bool loadreq = false;

        public bool _Create_Fake_Scores = true;

        Rectangle dragarea = Rectangle.Empty;

        public bool ActiveCam = true;
        Queue<Vector2> ActiveCamSmothStep = new Queue<Vector2>();

        public GameTime GloableTimeSpan;

        /// <summary>
        /// Sizes Level_Editor_Points, so the editor point array holds 100 entries.
        /// </summary>
        const byte Level_Editor_Max_Points = 100;

        bool deleteobj = false;
        byte TypeSelected = 0;

        /// <summary>
        /// Starts true, so the game reads as loading from construction onward. LoadContentThread
        /// sets it true again on entry and false as its final step.
        /// </summary>
        bool LoadingContent = true;
        PlayerIndex PlayerTwo = PlayerIndex.Two;

        float damage = 0;

        bool IsGettingKeyboardInput = false;
        bool SaveCompleate = false;

        bool WaitForUsrConfermation = false;
        string UsrPathname;

        string WaitForUsrPathName;
        bool waitforcontainer = false;

        Microsoft.Xna.Framework.Storage.StorageContainer LevelsContainer;

        public bool LoadFromFile = false;
        public bool DeleteFile = false;
        string[] filenames;
        bool LoadAMapFile = false;
        string xboxsubstring="";
        bool leveleditorloadreq = false;
        bool leveleditosavereq = false;
        string leveleditorcurrentfilename;

        public bool CompletedLevel = false;

        int Level_Editor_Presets_Offset = 0;
        bool Level_Editor_Is_Selecting_Moving_Start = false;
        bool Level_Editor_Is_Selecting_Moving_End = false;
        bool Level_Editor_Adding_Joint = false;

        float AutoSave = 0;
        int AutoSaveNumber =0;
        public bool isdieing = false;

        bool Movingview = false;

        public float LevelEditorZoom = 1.0f;

        bool restart = false;
        bool exitgame = false;

        float timesincetick = 0;

        bool Level_Editor_Generate_Poligons = false;


        // gravity feilds
        public int rollingstonepointer = 0;
        public int gravityfieldpointer = 0;
        public int BackdropPointer = 0;
        public int ObjectPointer = 0;
        public int JointPointer = 0;
        public int LightPointer = 0;
        public int RenderLightPointer =0;
        public int RegionPointer = 0;
        public int SolderPointer = 0;
        public int ParticalTriggerPointer = 0;

        int _tokensgot = 0;
        int _totaltokens = 0;


       

        int frame = 0;

        public bool Level_Editor_Planet = false;
        public byte Level_Editor_Texture_Set = 0;
        public float Level_Editor_PlanetAngle = 3.14f;

        public bool Level_Editor_Platform_Selected = false;
        public byte Level_Editor_Platform_Set = 0;
        

        byte Level_Editor_Number_Of_Tiles = 40;
        Vector2[] Level_Editor_Points = new Vector2[Level_Editor_Max_Points];
        public byte Level_Editor_Layer_Offset = 0;

        int Level_editor_Points_Poiner = 0;
        bool Level_Editor_PoligonMode = false;

        byte Level_Editor_Tile_Selected = 0;

        byte Level_Editor_Current_Tile_Layer_Selected = 0;

        public int Platform_Presents_Pointer = 0;
        int Level_Editor_Curren_Platform_Selected = 0;

        public Presets_Saving_Loading_Class Platform_Presents_File_Handler;
        public EnginPlatformPresetClass[] Platform_Presents = new EnginPlatformPresetClass[MaxEnginePlatformPresets];

        int filenumberselected = 0;
        int filenameoffset = 0;


        public Vector2[] TurretPos = new Vector2[MaxTurrets];
        /// <summary>
        /// Mirrors TurretPos slot for slot, because both arrays are sized by MaxTurrets.
        /// </summary>
        public Vector2[] CheckPointTurretPos=new Vector2[MaxTurrets];

        //remember world stores load

        public Vector2[] GameObjectPos = new Vector2[MaxObjects];
        public float[] GameObjectRotatin = new float[MaxObjects];
        public float[] GameObjectRotatinspeed = new float[MaxObjects];
        
        public bool[] GameSwitchsActiveated = new bool[MaxSwitches];
        public bool[] GameGravityFieldsOn = new bool[MaxGravityFields];
        public bool[] GameTokensColledted = new bool[MaxTokens];

        /// <summary>
        /// Checkpoint twins of the live arrays. Each is sized by the same constant as its live
        /// counterpart, so an index valid in one is valid in the other. For example,
        /// CheckPointGameObjectPos and GameObjectPos both hold MaxObjects (300) entries.
        /// </summary>
        public Vector2[] CheckPointGameObjectPos = new Vector2[MaxObjects];
        public float[] CheckPointGameObjectRotatin = new float[MaxObjects];
        public float[] CheckPointGameObjectRotatinspeed = new float[MaxObjects];
        public bool[] GameObjectGameActivated = new bool[MaxObjects];
        public bool[] CheckPointGameSwitchsActiveated = new bool[MaxSwitches];
        public bool[] CheckPointGameGravityFieldsOn = new bool[MaxGravityFields];
        public bool[] CheckPointRegionsActivated = new bool[MaxRegions];

        public Vector2[] CheckPointRollingStonesPos = new Vector2[MaxRollingStones];
        public Vector2[] CheckPointRollingStonesVel = new Vector2[MaxRollingStones];
        public Vector2[] RollingStonesPos = new Vector2[MaxRollingStones];
        public Vector2[] RollingStonesVel = new Vector2[MaxRollingStones];

        public float[] CheckPointSolderInfection = new float[MaxSolders];
        public float[] SolderInfection = new float[MaxSolders];
        

        public Vector2[] GameLayers3 = new Vector2[4];
        public Vector2[] GameLayers2 = new Vector2[8];
        public Vector2[] GameLayers1 = new Vector2[10];
        public bool[] CheckPointTokenColected = new bool[MaxTokens];

        public Vector2 CheckPointStartLoc = Vector2.Zero;

        public TokenClass[] GameTokens = new TokenClass[MaxTokens];
        public SwitchesClass[] GameSwitchs = new SwitchesClass[MaxSwitches];
        public TeliporterClass[] GameTeleporters = new TeliporterClass[MaxTeleporters];
        public Vector2 Player1StartLoc = Vector2.Zero;
        public Vector2 Player2StartLoc = Vector2.Zero;

        public RollingStoneClass[] GameRollingStones = new RollingStoneClass[MaxRollingStones];
        public GravityFieldClass[] GameGravityFields = new GravityFieldClass[MaxGravityFields];
        
        public backdropclass[] GameBackDrops = new backdropclass[MaxBackDrops];

        

        public GameObjectsClass[] GameObjects = new GameObjectsClass[MaxObjects];

        /// <summary>
        /// A growable list, unlike the fixed arrays around it, so nothing here caps the number of
        /// coins.
        /// </summary>
        public List<CoinClass> CoinPos = new List<CoinClass>();

        public JointClass[] GameJoints = new JointClass[MaxJoints];
        public LightClass[] GameLights = new LightClass[MaxLights];
        public LightClass[] RenderLights = new LightClass[Max_Lights_Rendered];
        public RegionClass[] GameRegions = new RegionClass[MaxRegions];
        public EnimyPlayerClass[] GameSolders = new EnimyPlayerClass[MaxSolders];
        public ParticalEffectClass[] GameParticalTrigger = new ParticalEffectClass[MaxParticalTriggers];
        int _night_amout = 0;

        public TimeSpan CurrentTimeRun = TimeSpan.Zero;
        public TimeSpan MemCurrentTimeRun = TimeSpan.Zero;

        bool ShowingControlePresets = false;
        public byte CurrentPlayerPreset=0;

        int FlashTimer = 0;

        public bool Update_Sumbit_Screen = false;

        Rectangle Game_Draw_Platform_Buffer;

        /// <summary>
        /// Sets up only what needs no graphics device. GraphicsDevice does not exist until the
        /// GraphicsDeviceManager creates it after construction, so device-bound work waits for
        /// LoadContent and its thread.
        /// </summary>
        public Game1()
        {
            // Makes Guide.IsTrialMode report true, so trial-only behaviour runs without a real
            // trial licence.
            Microsoft.Xna.Framework.GamerServices.Guide.SimulateTrialMode = true;
            

            graphics = new GraphicsDeviceManager(this);
            
            // Requests a 1280x720 back buffer. Initialize divides this width by 1280 to get Zoom,
            // so with these values Zoom is 1.0.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            
            // Replaces the default content manager with a new one on the same service provider.
            // Every Content.Load below resolves paths under the "Content" root.
            Content = new ContentManager(Services);
            Content.RootDirectory = "Content";


            // Guide and profile calls need the gamer services component in Components. Adding it
            // here lets base.Initialize initialize it with the other components.
            Microsoft.Xna.Framework.GamerServices.GamerServicesComponent GamerServiesChip = new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(this);
            Components.Add(GamerServiesChip);


            // Receives the content manager created above, so Content must be assigned before this
            // line.
            GloableScores = new global::BelreRo.Networking.ScoreBoard(false, Content, this);
            GloableScores.NetworkMode = true;

            

            // Builds the default level path from the application's base directory rather than the
            // working directory, so it resolves the same wherever the process starts.
            LevelSavingLoading = new Level_Saving_And_Loading.LevelData(this, System.IO.Path.Combine(AppContext.BaseDirectory, "Content", "levels", "blank.map"));
            DeviceHander = new Level_Saving_And_Loading.GetDeviceClass(Content, null, this);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            
            // Clamping on all three axes makes reads outside 0..1 take the edge texel instead of
            // wrapping to the far side of the texture.
            Sampler = new SamplerState();
            Sampler.AddressV = TextureAddressMode.Clamp;
            Sampler.AddressU = TextureAddressMode.Clamp;
            Sampler.AddressW = TextureAddressMode.Clamp;

            for (int i = 0; i < MaxGravityFieldEmitters; i++)
            {

                GravMod[i] = new LinearGravityModifier();
            }
           

            // Built here, before LoadContent runs, so the simulator exists when LoadContentThread
            // later starts the physics worker thread.
            physicsSimulator = new FarseerGames.FarseerPhysics.PhysicsSimulator(new Vector2(0, 9.81f));
            InactivControler = new FarseerGames.FarseerPhysics.Controllers.InactivityController(physicsSimulator);
            InactivControler.ActivationDistance = 780000;
            InactivControler.MaxIdleTime = 1000;
            InactivControler.Enabled = true;

            // Starts 100 pixels above the origin and is 820 tall, 100 more than the 720 back
            // buffer. It therefore spans y from -100 to 720.
            ViewPort = new Rectangle(0, -100, 1280, 820);

            // With the width set in the constructor this is 1280 / 1280f = 1.0. The float literal
            // avoids integer division, so a 1920 width would give 1.5 rather than 1.
            Zoom = graphics.PreferredBackBufferWidth / 1280f;

            GhostLevelData = new GhostDataHandler(this);
            base.Initialize();
        }

        

        /// <summary>
        /// Runs on the thread started by LoadContent, so LoadContent returns before this finishes.
        /// It relies on FontPack, ViewPort and the simulator already being set. Its steps keep
        /// creation order: Soundsystem before setmode, Menus before the token count, and
        /// BuildEmiters.Create before the gravity emitter loops. All of these come before the
        /// worker threads start.
        /// </summary>
        private void LoadContentThread()
        {
            LoadingContent = true;

            Light_Bike_Texture = Content.Load<Texture2D>(@"imgs\shaders\light");

            // LoadingPer climbs by ones between fixed checkpoints (10, 12, 15, 30, 36, 45, 70, 80,
            // 100). Each run of increments stays below the next checkpoint, so the value never
            // goes backward. For example, 15 plus ten steps reaches 25 before being set to 30, and
            // 45 plus eighteen steps reaches 63 before 70.
            LoadingPer +=1;

            MessageBoxHander = new MessageBoxClass(Content);

            LoadingPer += 1;

            PadLockIcon = Content.Load<Texture2D>(@"imgs\gui\padlock");
            LoadingPer += 1;

            Soundsystem = new SoundSystem(Content, this);
            LoadingPer = 10;

            ProfileOne = new ProfileHandlerClass(this);
            LoadingPer = 12;

            ProflieSaving = new ProfileData(this);
            LoadingPer = 15;

            
            // The snow effect is loaded, given its content and then initialised, in that order.
            // Each emitter below likewise gets its ParticleTexture before Initialise is called.
            SnowEffect = Content.Load<ParticleEffect>(@"particals\Snow");
            LoadingPer += 1;
          
            SnowEffect.LoadContent(Content);
            LoadingPer += 1;

            SnowEffect.Initialise();
            LoadingPer += 1;

            Planet_Shader = Content.Load<Effect>(@"Shaders\PlanetShader");
            LoadingPer += 1;

            Shaders = new ShaderSetClass(this);
            LoadingPer += 1;

            Game_Sun_Texture = Content.Load<Texture2D>(@"imgs\backdrops\sun");
            LoadingPer += 1;

            Game_Moon = Content.Load<Texture2D>(@"imgs\backdrops\moon");
            LoadingPer += 1;

            Game_NightShader = Content.Load<Effect>(@"nightpixleshader");
            LoadingPer += 1;

            Game_Night_Shader_Texture = Content.Load<Texture2D>(@"imgs\gui\nightshader");
            LoadingPer += 1;

            Post_Proccessing_Effect = Content.Load<Effect>(@"shaders\postshader");
            LoadingPer += 1;


            spriteBatch = new SpriteBatch(GraphicsDevice);
            LoadingPer = 30;

            gameBatch = new SpriteBatch(GraphicsDevice);
            LoadingPer = 36;


            LoadingPer = 45;

            // Receives ViewPort, which Initialize assigned earlier, so the camera is built with
            // the -100..720 rectangle.
            camera = new CameraClass(Vector2.Zero, ViewPort);
            LoadingPer += 1;

            TurretParticalRing = BuildEmiters.TurretEmitter;
            LoadingPer += 1;

            TurretParticalRing.ParticleTexture = Content.Load<Texture2D>(@"particals\flowerburst");
            LoadingPer += 1;

            TurretParticalRing.Initialise();
            LoadingPer += 1;

            LinearGravityModifier gravmod = new LinearGravityModifier();
            LoadingPer += 1;

            gravmod.Gravity = new Vector2(300, 300);
            LoadingPer += 1;



            


            SelectionEmitter = BuildEmiters.lineemitter;
            LoadingPer += 1;

            SelectionEmitter.ParticleTexture = Content.Load<Texture2D>(@"particals\flowerburst");
            LoadingPer += 1;

            SelectionEmitter.Initialise();
            LoadingPer += 1;



            ForceEmitter = BuildEmiters.forceemitter;
            LoadingPer += 1;

            ForceEmitter.ParticleTexture = Content.Load<Texture2D>(@"particals\flowerburst");
            LoadingPer += 1;

            ForceEmitter.Initialise();
            LoadingPer += 1;

            

            // CheckPointEmitter and Emitter_Get_Token are read from content files rather than
            // taken from BuildEmiters. They are then textured and initialised the same way.
            CheckPointEmitter = Content.Load<ConeEmitter>(@"particals\checkpoint");
            LoadingPer += 1;

            CheckPointEmitter.ParticleTexture = Content.Load<Texture2D>(@"particals\flowerburst");
            LoadingPer += 1;

            CheckPointEmitter.Initialise();
            LoadingPer += 1;

            

            Emitter_Get_Token = Content.Load<CircleEmitter>(@"particals\getcoinemitter");
            LoadingPer += 1;


            Emitter_Get_Token.ParticleTexture = Content.Load<Texture2D>(@"particals\flowerburst01");
            LoadingPer += 1;

            Emitter_Get_Token.Initialise();
            LoadingPer += 1;

            // Must run before the two loops below, which index both BuildEmiters gravity emitter
            // arrays from 0 to MaxGravityFieldEmitters - 1.
            BuildEmiters.Create(this);
            LoadingPer = 70;

            // ContentManager caches by asset name, so the repeated loads of the same flowerburst
            // path return one shared texture for every slot.
            for (int i = 0; i < MaxGravityFieldEmitters; i++)
            {

                BuildEmiters.GravityFieldEmiters[i].ParticleTexture = Content.Load<Texture2D>(@"particals\flowerburst");
                BuildEmiters.GravityFieldEmiters[i].Initialise();
            }

            for (int i = 0; i < MaxGravityFieldEmitters; i++)
            {

                BuildEmiters.CircleGravityFieldEmitters[i].ParticleTexture = Content.Load<Texture2D>(@"particals\flowerburst");
                BuildEmiters.CircleGravityFieldEmitters[i].Initialise();
            }

            

            LoadingPer = 80;

            
            LoadingPer += 1;

            


            TexturePack = new TextureList(this);
LoadingPer += 1;

            LoadingPer += 1;

             LoadingPer+= 1;




            buttonA = Content.Load<Texture2D>(@"imgs\buttons\buttona");
            LoadingPer += 1;

            buttonB = Content.Load<Texture2D>(@"imgs\buttons\buttonb");
            LoadingPer += 1;

            buttonX = Content.Load<Texture2D>(@"imgs\buttons\buttonX");
            buttonY = Content.Load<Texture2D>(@"imgs\buttons\buttonY");
            buttonRT = Content.Load<Texture2D>(@"imgs\buttons\rt");
            buttonLT = Content.Load<Texture2D>(@"imgs\buttons\lt");



            SwitchTexture = Content.Load<Texture2D>(@"imgs\objs\switch");
            SwitchTextureOn = Content.Load<Texture2D>(@"imgs\objs\switchon");

            LoadingPer += 1;
            dottexture = Content.Load<Texture2D>(@"imgs\gui\dot");
            

             


            // Built here because the token count near the end of this method reads
            // Menus.TokenHandler.
            Menus = new MenuClass(this);
            LoadingPer += 1;
            



            // Reads FontPack.DebugFont, which is set because LoadContent creates FontPack before
            // starting this thread.
            OutputHandler = new OutputMSGClass(FontPack.DebugFont, new Vector2(100, 300));
            LoadingPer += 1;
            



            

            SpriteBatchRender = new SpriteBatchRenderer();
            LoadingPer += 1;

            SpriteBatchRender.GraphicsDeviceService = graphics;
            LoadingPer += 1;

            SpriteBatchRender.LoadContent(Content);
            LoadingPer += 1;

           

            Soundsystem.setmode("menu");
            LoadingPer += 1;



            BelreRo.FadeTexture = Content.Load<Texture2D>(@"imgs\gui\black");

            // All three render targets copy the back buffer's width and height and the display
            // mode's format. They have no mipmaps and a 24-bit depth buffer.
            PresentationParameters pp = GraphicsDevice.PresentationParameters;

            // Create a new render target to copy our scene into
            Post_Proccessing_Render_Target = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight,
                false, GraphicsDevice.DisplayMode.Format, DepthFormat.Depth24);
            Light_Map_Render_Target = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight,
                false, GraphicsDevice.DisplayMode.Format, DepthFormat.Depth24);
            Planet_Proccessing_Render_Target = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight,
                false, GraphicsDevice.DisplayMode.Format, DepthFormat.Depth24);

            LoadingPer += 1;


            

            // Created before the worker threads start, so it is assigned by the time those threads
            // run.
            Player1 = new PlayerClass(this,Vector2.Zero);
            LoadingPer += 1;
            
            // Background threads do not keep the process alive, so exiting the game ends the
            // physics and network loops without anything joining them.
            PhysicsWorkerThread = new Thread(PhysicsThread);
            PhysicsWorkerThread.IsBackground = true;
            PhysicsWorkerThread.Start();
            LoadingPer += 1;

            NetworkWorkerThread = new Thread(NetworkThread);
            NetworkWorkerThread.IsBackground = true;
            NetworkWorkerThread.Start();
            LoadingPer += 1;

            // ProfileOne was created near the top of this method, so the handlers can be attached
            // here.
            ProfileOne.SignedIn += new ProfileHandlerClass.SignIn(OnSignIn);
            ProfileOne.SignedOut += new ProfileHandlerClass.SignOut(OnSignOut);

            Platform_Presents_File_Handler = new Presets_Saving_Loading_Class(this); LoadingPer += 1;

            ParticalEffectClass.Build_Effects(Content);
            LoadingPer += 1;

            // This count scales the eighth constructor argument of bikes 2 to 9 below.
            int totaltokens = Menus.TokenHandler.GetNumberOfTokens();
            

            // Bikes 0 and 1 use fixed 0 and 4 for that argument. The others multiply totaltokens
            // by a rising fraction and cast to byte, which truncates toward zero. With 20 tokens,
            // 0.13f * 20 = 2.6 becomes 2 and 0.5f * 20 = 10 stays 10. A product of 256 or more
            // does not fit in a byte.
            _BikeSet[0] = new BikeSetClasses(0, 700000, 0f, 90f, 23000f, 1f, 10f,0,0);
            _BikeSet[1] = new BikeSetClasses(1200, 400000, 1.3f, 150f, 18000f, 1f, 18f, 4, 1);
            _BikeSet[2] = new BikeSetClasses(1300, 1000000, 1.3f, 95f, 26000f, 1f, 26f, (byte)(0.13f * totaltokens), 2);
            _BikeSet[3] = new BikeSetClasses(1600, 700000, 1.5f, 130f, 19000f, 1f, 16f, (byte)(0.26f * totaltokens), 3);
            _BikeSet[4] = new BikeSetClasses(1600, 800000, 1.5f, 110f, 19000f, 1f, 20f, (byte)(0.39f * totaltokens), 4);
            _BikeSet[5] = new BikeSetClasses(1400, 900000, 1.5f, 115f, 23000f, 1f, 20f, (byte)(0.5f * totaltokens), 0);
            _BikeSet[6] = new BikeSetClasses(2800, 600000, 2.1f, 175f, 19000f, 1f, 21f, (byte)(0.63f * totaltokens), 1);
            _BikeSet[7] = new BikeSetClasses(1900, 1400000, 1.8f, 107f, 30000f, 1f, 32f, (byte)(0.76f * totaltokens), 2);
            _BikeSet[8] = new BikeSetClasses(2200, 800000, 1.8f, 155f, 22000f, 1f, 18f, (byte)(0.88f * totaltokens), 3);
            _BikeSet[9] = new BikeSetClasses(2200, 1000000, 1.9f, 135f, 25000f, 1f, 26f, (byte)(0.95 * totaltokens), 4);

            

            LoadingPer += 1;
            ControlesPresset.Inisilize(this);

            // The increment just above already reaches 100. This assignment pins the final value
            // at 100 even if steps above change.
            LoadingPer = 100;
            // Cleared last, after every assignment above and after both worker threads have
            // started.
            LoadingContent = false;
        }

        /// <summary>
        /// Loads only the font pack, GUI batch and splash screen on the calling thread. The
        /// remaining loading goes to LoadContentThread, and this method returns without waiting for
        /// it.
        /// </summary>
        protected override void LoadContent()
        {
            


            // Created before the thread start below, because later steps in that thread depend on
            // it.
            FontPack = new FontClass(Content);

            //basic buissiness
            guiBatch = new SpriteBatch(GraphicsDevice);

            // Loaded synchronously, so the splash screen is available while the content thread is
            // still running.
            SplashScreen = Content.Load<Texture2D>(@"imgs\gui\splashscreen");

            // Until this thread finishes, the fields it assigns can still be null while Update and
            // Draw already run. These include Menus, Player1 and the render targets.
            Thread contentThread = new Thread(LoadContentThread);
            contentThread.Start();
            
            base.LoadContent();
        }

        

        



        private Vector2 Game_Draw_Temp = Vector2.Zero;
    }
}
