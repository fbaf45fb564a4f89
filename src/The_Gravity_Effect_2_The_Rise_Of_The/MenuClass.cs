/*
 * Drives the game's whole front end: splash screen, main menu, stage and level selection, bike
 * choice, per-level stats with medals and tokens, a per-level hall of fame and an elite ranking
 * screen. Update and Draw take the frame's GameTime and branch on the CurrentMenu string plus the
 * SelectingBike, DrawCredits, showhalloffame and ShowEliteHallOfFame flags. Menu choices arrive
 * through the ButtonHander event OnButtonPressed, which changes menus, lists level files from the
 * content folder and loads the chosen map before bike selection. After a run, OnCompleteLevel
 * compares the result with the personal best, checks medals, queues a score on Parent and records
 * tokens. The constructor fills the token, medal and unlock tables keyed by lower-case level
 * names, which must match the level file names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using The_Gravity_Effect_2_The_Rise_Of_The;
using BelreRo;
using Microsoft.Xna.Framework.Storage;
using BelreRo.Networking;
using Level_Saving_And_Loading;
using ProjectMercury;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Holds menu state between frames and shares input snapshots, game-mode flags, scores and the
    /// sprite batch with the Game1 instance passed to the constructor.
    /// </summary>
    public class MenuClass
    {
        /// <summary>
        /// Used as a plain count of 10 in several unrelated rules: the token total for two levels,
        /// the tokens needed for the games set, the position band in AddToEliteScore, and the extra
        /// rows in the elite scroll limit. Changing it changes all of these together.
        /// </summary>
        const int MaxButtons = 10;

        /// <summary>
        /// Burst played over the stats card after a new time-trial medal; OnCompleteLevel sets its
        /// release colour and DrawLevelStats triggers and renders it.
        /// </summary>
        ParticleEffect MedalEffect;


        /// <summary>
        /// The menu state machine's current state; the values compared in this class are
        /// "splashscreen", "mainmenu", "stageselect", "levelselect" and "play". The comparisons are
        /// case-sensitive.
        /// </summary>
        public string CurrentMenu = "splashscreen";

        public Texture2D TextureSplashScreen;
        Texture2D Gui_Press_A_To_Start;

        Texture2D Gui_Mode_Select;



        public Game1 Parent;
        public MenuHanderClass ButtonHander;

        Texture2D RightArrow;

        Texture2D Credits;



        public Texture2D TextureMainMenu;


        public Texture2D TextureBikeSelect;
        public Texture2D TextureStar;

        public Texture2D TextureStageSelect;


        /// <summary>
        /// Draws the level picture cards; its Scale and ZoomIn fields double as the level-select
        /// zoom state. Every check here treats Scale of 1.6 or more as the enlarged single-level
        /// view, where stats show and A starts a level, and anything lower as browsing.
        /// </summary>
        public LevelTextureHandlerClass TextureHandler;



        /// <summary>
        /// Per-level token totals and collected counts, used for the completion percentages, unlock
        /// checks and the token readouts.
        /// </summary>
        public TokenClassHand TokenHandler = new TokenClassHand();
        /// <summary>
        /// Per-level medal thresholds, personal bests and last attempts, filled in the constructor
        /// and updated in OnCompleteLevel.
        /// </summary>
        public MedalHanderClass MedalHandler = new MedalHanderClass();
        /// <summary>
        /// Collected-token counts needed to unlock each level or level set, checked through
        /// CanPlayLevel.
        /// </summary>
        public TokenReqHander TokensRequried = new TokenReqHander();


        bool finishedload = true;



        public Texture2D BlackLevel;


        /// <summary>
        /// One flag per entry of Parent._BikeSet; a false entry makes DrawBikeSelect flash "New"
        /// over an unlocked bike, and UpdateBikeSelect sets it once the bike is picked.
        /// </summary>
        public bool[] UsedBikes;

        /// <summary>
        /// Alpha of the game logo, 0 to 255; an int so a step can overshoot below 0 or above 255
        /// before Draw clamps it.
        /// </summary>
        int FadeMenu =255;
        bool FadeMenuTitleOut = false;

        /// <summary>
        /// Alpha of the mode-select image and the set completion readouts, stepped and clamped in
        /// Draw like FadeMenu.
        /// </summary>
        int FadeTitle = 0;
        bool FadeStageTitleOut = true;

        #region fade out

        /// <summary>
        /// Byte pulse for the splash prompt; DrawSplashScreen relies on byte wrap-around, so the
        /// type matters.
        /// </summary>
        byte OpacicTimer = 0;
        bool IncressOpacity = false;

        bool DrawCredits = false;

        public int _Total_Tokens_Collected;

        public int NumberOfBikesUnlocked = 0;

        public string CurrentLevelSet = "";

        bool havebetterscore = false;

        public string CurrentLevel = "";

        bool loadlevel = true;

        public int numberoftimeruns =0;


        public bool firstload = true;

        public long NextTime = 0;

        /// <summary>
        /// Index into Parent._BikeSet of the bike shown in bike select; reset to 0 when play starts
        /// from the splash screen.
        /// </summary>
        public byte CurrentBike = 0;

        public bool GotRank = false;
        public bool GetRank = false;

        /// <summary>
        /// Set by OnCompleteLevel only when a storage device is ready and the profile is signed in.
        /// </summary>
        public bool SaveSoon = false;




        #endregion




        /// <summary>
        /// First entry of the level's global board when a level is chosen, or positive infinity
        /// when the board is absent or cannot be read.
        /// </summary>
        public double BestTime = 0;



        #region Bike sel**************************************************************
        public bool SelectingBike = false;
        /// <summary>
        /// Scroll speed of the bike strip: each left or right press adds plus or minus 20, and each
        /// update moves it 2 toward zero while BikeOffset moves 40 pixels. So one press scrolls 10
        /// updates times 40, which equals the 400-pixel bike spacing.
        /// </summary>
        int BikeOffsetVel = 0;
        int BikeOffset = 0;


        Texture2D[] BikesTextures;
        private float BikeFlashTimer = 0;

        /// <summary>
        /// Source of names for MakeScores, which reads only indexes 0 to 49, so the array must keep
        /// at least 50 entries.
        /// </summary>
        string[] Names = {"Rider1912","zed","ag3nt sm1th","M3De","Gol","Robin02","Myster9874","Cleaver Clogs 1","Markshire","BBQ"
                            ,"PowerOfLove","Explorer", "YoYo34", "StickIt", "BlenderB", "G0t Ya", "N00b 888", "ModeMon", "bobject", "Mr Robith"
                            ,"LnOver", "Shib03", "00Creap", "Limbo22", "fox 0293", "WoWoImation", "Noramin", "PresenceTo", "How Much More", "Annoying 22"
                            ,"Nice Town", "Monk I Need", "Miw", "Disco D", "Test Me", "Best Shoot 22", "Sute It Up", "BlueCar 25", "PubBass", "Mute It Now"
                            ,"Th1ck0", "G0m3r", "Device976", "b1", "B1t3", "Mr Y3s 22", "LnColCh", "B1gg0r", "Better Than You", "Mast0r22"
                            ,"0r1an", "Bluegun 22", "Speakers 045", "Fed Up 03", "1m B0ard", "00TT00", "Yetty 038945", "My Number Is", "whatever 843", "What3v3r"
                            ,"G45486U", "0142423", "1111111", "sseropde", "MItem Sa"};


        /// <summary>
        /// Drives DrawStageSelect's preview cycle: negative while fading after an option change,
        /// then counts up to a 2000 ms hold before the next fade.
        /// </summary>
        float cycletimer = 0.0f;

        byte CurrentLevelToDraw = 0;

        byte lastoption = 0;

        byte tmppic = 0;

        /// <summary>
        /// Preview alpha stepped by 5 and compared with 0 and 255 exactly; this works because 255
        /// is 51 steps of 5 and the value starts at 255, so it stays a multiple of 5.
        /// </summary>
        byte FadeOut = 255;
        bool FadeDown = true;

        /// <summary>
        /// Pixels are added to each row's y, so it runs from 0 down to negative values as the list
        /// scrolls; the level hall of fame and the elite hall of fame share it.
        /// </summary>
        public float Offset; //ooffset for going up and down
        #endregion

        /// <summary>
        /// Indexed by bike position, so it covers at most 10 bikes; an entry turns true once that
        /// bike's padlock removal has played, and nothing in this class clears it again.
        /// </summary>
        bool[] drawbikeunlock = new bool[10];


        /// <summary>
        /// Live padlock animations; Draw plays each one and drops it when its sprite reaches frame
        /// 7.
        /// </summary>
        public List<PadLockAnitamionStru> PadLockAniamtions = new List<PadLockAnitamionStru>();


        int FlashTimer = 0;

        /// <summary>
        /// Scale of the medal icon on the stats card; OnCompleteLevel sets it to 10 and
        /// DrawLevelStats shrinks it back to 1.
        /// </summary>
        float MedalZoom = 1.0f;
        /// <summary>
        /// Milliseconds left before the medal burst fires; OnCompleteLevel sets it to 100, so the
        /// burst starts about 100 ms after the stats card draws.
        /// </summary>
        float MedalParticalTrigerCounter = 0;
        bool TrigerMedalParticals = false;

        /// <summary>
        /// Runs from -1 to 1 and is used through Math.Abs as the alpha of the "NEW" tags, so they
        /// fade out and back in.
        /// </summary>
        float newflasher = -1.0f;

        public bool showhalloffame = false;
        public bool ShowEliteHallOfFame = false;
        public byte CurrentEliteHallOfFameToDraw = 0;
        bool CalculatedRank = false;
        /// <summary>
        /// Requests a one-time scroll jump to the player's row on the next elite draw.
        /// </summary>
        bool LocateElitePos = false;

        /// <summary>
        /// Titles and board keys for the elite screen's pages 0 to 5; page 4, "elite rank", is
        /// built from RankScores rather than looked up as a board.
        /// </summary>
        public string[] EliteScoreBoards = { "crashes", "attempts", "time played", "bones broken", "elite rank", "bikes blownup" };

        /// <summary>
        /// Per-name ranking points summed by CalculateRank, sorted highest first.
        /// </summary>
        List<PlayStru> RankScores = new List<PlayStru>();




        /// <summary>
        /// Loads menu textures and the particle effect from Content, builds the first main-menu
        /// buttons and fills the token, medal and unlock tables. It also subscribes to the button
        /// handler's press and cleared events. The theparent argument's Content is used before
        /// Parent is assigned.
        /// </summary>
        public MenuClass(Game1 theparent)
        {
            
            BlackLevel = theparent.Content.Load<Texture2D>("imgs\\gui\\blacklevel");

            // One flag per bike in the parent's set, all false except the first bike, so only
            // unlocked bikes after the first show "New".
            UsedBikes = new bool[theparent._BikeSet.Length];

            for (int i = 0; i < theparent._BikeSet.Length; i++)
			{
			    UsedBikes[i] = false;
			}


            UsedBikes[0] = true;


            TextureHandler = new LevelTextureHandlerClass(theparent.Content, this);


            TextureBikeSelect = theparent.Content.Load<Texture2D>("imgs\\gui\\bike Menu");
            TextureStar = theparent.Content.Load<Texture2D>("imgs\\gui\\star");

            TextureStageSelect = theparent.Content.Load<Texture2D>("imgs\\gui\\stage select");


            // Indexed by each bike's _TextureId in DrawBikeSelect, so texture ids must stay in 0
            // to 4.
            BikesTextures = new Texture2D[5];

            BikesTextures[0] = theparent.Content.Load<Texture2D>("imgs\\bikes\\gui\\bike01");
            BikesTextures[1] = theparent.Content.Load<Texture2D>("imgs\\bikes\\gui\\bike02");
            BikesTextures[2] = theparent.Content.Load<Texture2D>("imgs\\bikes\\gui\\bike03");
            BikesTextures[3] = theparent.Content.Load<Texture2D>("imgs\\bikes\\gui\\bike04");
            BikesTextures[4] = theparent.Content.Load<Texture2D>("imgs\\bikes\\gui\\bike05");




            TextureMainMenu = theparent.Content.Load<Texture2D>("imgs\\gui\\main menu");
            TextureSplashScreen = theparent.Content.Load<Texture2D>("imgs\\gui\\splashscreen");

            Credits = theparent.Content.Load<Texture2D>("imgs\\gui\\credits");







            RightArrow = theparent.Content.Load<Texture2D>("imgs\\gui\\rightarrow");

            Gui_Press_A_To_Start = theparent.Content.Load<Texture2D>("imgs\\gui\\Gui_PressAToPlay");




            Parent = theparent;

            ButtonHander = new MenuHanderClass(Parent, new Vector2(480, 160));

            ButtonHander.Add_Menu_Item("Play", true);
            ButtonHander.Add_Menu_Item("credits", true);
            ButtonHander.Add_Menu_Item("Exit", true);

            // Trial builds get a fourth "Purchase" item; Update rebuilds the main menu without it
            // once the trial flag clears.
            if (Guide.IsTrialMode)
            {
                ButtonHander.Add_Menu_Item("Purchase", true);
            }



            // MedalHandler.Add takes three thresholds; the first pairs with Medals[0] and the last
            // with Medals[2]. Race levels list rising millisecond times, so the lowest time earns
            // Medals[0], for example 17000 ms, or 17 s, on darkness.
            TokenHandler.Add("darkness",5);
            MedalHandler.Add("darkness", 17000, 19200, 28800);

            TokenHandler.Add("speed bumps", 5);
            MedalHandler.Add("speed bumps", 24000, 29200, 38800);

            TokenHandler.Add("ascend", 6);
            MedalHandler.Add("ascend", 26000, 31200, 39800);
            MedalHandler.Add("dont get burnt", 20000, 28000, 37000);
            MedalHandler.Add("ride the plank", 26500, 31000, 41000);
            MedalHandler.Add("hello world", 76800, 91000, 149000);
            MedalHandler.Add("hill climb", 25800, 30000, 39000);
            MedalHandler.Add("loop the loop", 25500, 29000, 39000);
            MedalHandler.Add("now thats a drop!", 16800, 21000, 37000);
            MedalHandler.Add("skating ring", 20200, 25200, 44200);



            // Both levels get MaxButtons, 10, as their token total.
            TokenHandler.Add("ride the plank", MaxButtons);
            TokenHandler.Add("hello world", MaxButtons);
            TokenHandler.Add("hill climb", 4);
            TokenHandler.Add("loop the loop", 6);
            TokenHandler.Add("now thats a drop!", 6);
            TokenHandler.Add("skating ring", 7);
            TokenHandler.Add("dont get burnt", 3);
            TokenHandler.Add("lava world", 5);
            

            MedalHandler.Add("branch off", 18700, 26200, 38800);
            MedalHandler.Add("crusher", 22000, 27200, 33200);
            MedalHandler.Add("dominoes", 21000, 23200, 27000);
            MedalHandler.Add("drain pipes", 17600, 26000, 37000);

            MedalHandler.Add("enigmatic", 20000, 24000, 29000);
            MedalHandler.Add("hammer", 16000, 25400, 29100);
            MedalHandler.Add("slippery slope", 17000, 23000, 31000);
            MedalHandler.Add("which way is best", 21200, 24000, 34000);
            MedalHandler.Add("beginning",16700,17900,24000);
            MedalHandler.Add("free wheel",25000,44000,70000);
            MedalHandler.Add("icy conudrum",30000,35000,47000);


            TokenHandler.Add("branch off", 9);
            TokenHandler.Add("crusher", 7);
            TokenHandler.Add("dominoes", 5);
            TokenHandler.Add("drain pipes", 7);

            TokenHandler.Add("enigmatic", 6);
            TokenHandler.Add("hammer", 9);
            TokenHandler.Add("slippery slope", 7);
            TokenHandler.Add("which way is best", 6);
            TokenHandler.Add("beginning",5);
            TokenHandler.Add("free wheel",7);
            TokenHandler.Add("icy conudrum",8);



            MedalHandler.Add("high rollers", 20200, 25000, 41000);
            MedalHandler.Add("lava world", 20100, 28600, 34500);
            MedalHandler.Add("now thats weird", 28000, 34000, 38000);
            MedalHandler.Add("platformer", 13000, 17800, 29000);
            MedalHandler.Add("props", 17400, 21300, 28700);
            MedalHandler.Add("skipping stones", 14000, 17000, 29000);
            MedalHandler.Add("swings", 38000, 46000, 69000);
            MedalHandler.Add("stepping stones", 25000, 32000, 43000);



            TokenHandler.Add("high rollers", 7);
            TokenHandler.Add("now thats weird", 6);
            TokenHandler.Add("platformer", 6);
            TokenHandler.Add("props", 8);

            TokenHandler.Add("skipping stones", 4);
            TokenHandler.Add("swings", 7);
            TokenHandler.Add("stepping stones", 4);


            MedalHandler.Add("the hot planet", 35000, 40000, 55000);
            MedalHandler.Add("the planet of choice", 46000, 52000, 74400);


            TokenHandler.Add("the hot planet", 3);
            TokenHandler.Add("the planet of choice", 6);
            TokenHandler.Add("this is hard", 6);
            MedalHandler.Add("this is hard", 48000, 60000, 80000);



            
            // Game modes list falling thresholds because a higher result is better, for example
            // 3000 for long jump. Rotator also falls because OnCompleteLevel treats a longer
            // spinner time as the better result.
            MedalHandler.Add("long jump", 3000, 2000, 500);
            MedalHandler.Add("flip", 10, 8, 5);
            MedalHandler.Add("coin dash", 1000, 700, 300);
            MedalHandler.Add("wheely", 500, 400, 200);
            MedalHandler.Add("ball", 20000, 30000, 50000);
            MedalHandler.Add("rotator", 20000, 17000, 10000);




            // Collected tokens needed to open each level. "crazy levels" at 36 and "unhinged
            // levels" at 76 gate whole sets, and the names must equal the lower-cased file names
            // that become button texts.
            TokensRequried.Add("branch off", 3);
            TokensRequried.Add("darkness", 5);
            TokensRequried.Add("dont get burnt", 7);
            TokensRequried.Add("hello world", 8);

            TokensRequried.Add("hill climb", 15);
            TokensRequried.Add("loop the loop", 17);
            TokensRequried.Add("now thats a drop!", 20);
            TokensRequried.Add("ride the plank", 24);
            TokensRequried.Add("skating ring", 28);
            TokensRequried.Add("stepping stones", 30);
            TokensRequried.Add("the hot planet", 34);

            TokensRequried.Add("crazy levels", 36);
            TokensRequried.Add("crusher", 36);
            TokensRequried.Add("dominoes", 41);
            TokensRequried.Add("enigmatic", 45);


            TokensRequried.Add("hammer", 49);
            TokensRequried.Add("icy conudrum", 54);
            TokensRequried.Add("props", 58);
            TokensRequried.Add("skipping stones", 61);

            TokensRequried.Add("slippery slope", 64);
            TokensRequried.Add("speed bumps", 68);
            TokensRequried.Add("the planet of choice", 69);
            TokensRequried.Add("which way is best", 73);
            TokensRequried.Add("unhinged levels", 76);


            TokensRequried.Add("ascend", 76);
            TokensRequried.Add("drain pipes", 78);
            TokensRequried.Add("free wheel", 83);
            TokensRequried.Add("high rollers", 87);

            TokensRequried.Add("lava world", 92);
            TokensRequried.Add("now thats weird", 96);
            TokensRequried.Add("platformer", 103);
            TokensRequried.Add("swings", 106);
            TokensRequried.Add("this is hard", 113);





            // Selections and menu-cleared notices from the button handler come back into
            // OnButtonPressed and OnMenuCleared.
            ButtonHander.OnButtonPressed += new MenuHanderClass.ButtonPressed(OnButtonPressed);

            ButtonHander.ClearedMenu += new MenuHanderClass.MenuCleared(OnMenuCleared);


            Gui_Mode_Select = theparent.Content.Load<Texture2D>("imgs\\gui\\mode");

            // The effect is initialised and given the content manager right after loading, before
            // any Update or Trigger call uses it.
            MedalEffect = theparent.Content.Load<ParticleEffect>("particals\\medaleffect");
            MedalEffect.Initialise();
            MedalEffect.LoadContent(theparent.Content);
           
        }




        #region Updates
        /// <summary>
        /// Runs one frame of menu logic in a fixed order: debug toggle, trial-menu cleanup, Back
        /// handling, per-menu updates, button input, then bike selection and the particles. While
        /// the elite hall of fame is open, only its own update runs.
        /// </summary>
        public void Update(ref GameTime time)
        {

            // The debug toggle exists only for one fixed gamertag at the profile's controller,
            // signed in to Live, and fires on the frame D goes down.
            if (SignedInGamer.SignedInGamers.Count > 0)
            {
                if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                {
                    if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag.ToLower() == "lanvevio")
                    {

                        if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].IsSignedInToLive)
                        {
                            if (Parent.kb.IsKeyDown(Keys.D) && Parent.lastkb.IsKeyUp(Keys.D))
                            {
                                Parent.DebugMode = !Parent.DebugMode;
                                if (Parent.DebugMode == true)
                                {
                                    Parent.OutputHandler.WriteMsg("Debug Mode Enabled", ref time, Color.Red);
                                }
                                else
                                {
                                    Parent.OutputHandler.WriteMsg("Debug Mode Disabled", ref time, Color.Red);
                                }
                            }
                        }
                    }
                }
            }
            


            if (!ShowEliteHallOfFame)
            {
                if (!Guide.IsTrialMode)
                {
                    // After a trial becomes a full game, the main menu still has its fourth
                    // Purchase button. It is rebuilt with three items once the handler's input
                    // countdown has run out.
                    if (ButtonHander.Button_Texts.Count > 3 && CurrentMenu == "mainmenu")
                    {
                        if (ButtonHander.InputCountDown <= 0)
                        {
                            ButtonHander.Clear();
                            ButtonHander.Add_Menu_Item("Play", true);
                            ButtonHander.Add_Menu_Item("credits", true);
                            ButtonHander.Add_Menu_Item("Exit", true);
                        }
                    }
                }
                // Back is an edge: Backspace or B down now and up in the previous snapshot, so
                // holding it does not walk back through several menus.
                if ((Parent.kb.IsKeyDown(Keys.Back) && Parent.lastkb.IsKeyUp(Keys.Back)) || (Parent.Pad1.Buttons.B == ButtonState.Pressed && Parent.LastPad1.Buttons.B == ButtonState.Released))
                {
                    // Open credits absorb Back first, so one press never both closes credits and
                    // leaves the menu.
                    if (DrawCredits)
                    {
                        DrawCredits = false;
                    }
                    else
                    {
                        if (!SelectingBike)
                        {
                            if (ButtonHander.DelayTimer <= 0)
                            {
                                if (CurrentMenu == "stageselect")
                                {
                                    // Only when Clear_Buttons(1000) accepts the request does the
                                    // menu switch; the old texts then fly 3240 pixels (9 times
                                    // 360) left while spinning eight turns over 1000 ms.
                                    if (ButtonHander.Clear_Buttons(1000))
                                    {
                                        FadeStageTitleOut = true;


                                        for (int i = 0; i < ButtonHander.TextAni.Count; i++)
                                        {
                                            ButtonHander.AniEngine.Add(new global::BelreRo.Modifyers.ModifyerMovement(ButtonHander.TextAni[i], ButtonHander.TextAni[i]._Pos - new Vector2(9.0f * 360, 0), 0.0f, 1000.0f, global::BelreRo.ModifyerEffects.None));
                                            ButtonHander.AniEngine.Add(new global::BelreRo.Modifyers.ModifyerRotation(ButtonHander.TextAni[i], ButtonHander.TextAni[i]._Text_Animation[0]._Rot - (MathHelper.TwoPi * 8.0f), 0.0f, 1000.0f, global::BelreRo.ModifyerEffects.None));
                                        }

                                        ButtonHander.Add_Menu_Item("Play", false);
                                        ButtonHander.Add_Menu_Item("credits", false);
                                        ButtonHander.Add_Menu_Item("Exit", false);
                                        if (Guide.IsTrialMode)
                                        {
                                            ButtonHander.Add_Menu_Item("Purchase", false);
                                        }
                                        CurrentMenu = "mainmenu";
                                    }

                                }
                                else if (CurrentMenu == "levelselect")
                                {
                                    // While browsing, Back returns to stage select. In the
                                    // enlarged view it first closes the hall of fame, and
                                    // otherwise clears ZoomIn.
                                    if (TextureHandler.Scale < 1.6f)
                                    {

                                        if (ButtonHander.Clear_Buttons(1000))
                                        {
                                            TextureHandler.Scale = 1.0f;
                                            TextureHandler.ZoomIn = false;

                                            for (int i = 0; i < ButtonHander.TextAni.Count; i++)
                                            {
                                                ButtonHander.AniEngine.Add(new global::BelreRo.Modifyers.ModifyerMovement(ButtonHander.TextAni[i], ButtonHander.TextAni[i]._Pos - new Vector2(9.0f * 360, 0), 0.0f, 1000.0f, global::BelreRo.ModifyerEffects.None));
                                                ButtonHander.AniEngine.Add(new global::BelreRo.Modifyers.ModifyerRotation(ButtonHander.TextAni[i], ButtonHander.TextAni[i]._Text_Animation[0]._Rot - (MathHelper.TwoPi * 8.0f), 0.0f, 1000.0f, global::BelreRo.ModifyerEffects.None));
                                            }

                                            ButtonHander.Add_Menu_Item("Normal", false);
                                            ButtonHander.Add_Menu_Item("crazy", false);
                                            ButtonHander.Add_Menu_Item("unhinged", false);

                                            ButtonHander.Add_Menu_Item("Games", false);

                                            CurrentMenu = "stageselect";

                                            // Pre-selects the set just left, so its stage-select
                                            // row is highlighted: crazy is option 1, unhinged 2,
                                            // games 3, with normal keeping the default.
                                            if (CurrentLevelSet.ToLower() == "crazy")
                                                ButtonHander.SetDefautOption(1);
                                            if (CurrentLevelSet.ToLower() == "unhinged")
                                                ButtonHander.SetDefautOption(2);
                                            if (CurrentLevelSet.ToLower() == "games")
                                                ButtonHander.SetDefautOption(3);
                                        }
                                    }
                                    else
                                    {
                                        if (showhalloffame)
                                        {
                                            showhalloffame = false;
                                        }
                                        else
                                        {
                                            TextureHandler.ZoomIn = false;
                                        }
                                        

                                        
                                    }
                                }
                                else if (CurrentMenu == "mainmenu")
                                {
                                    // Back from the main menu returns to the splash screen, where
                                    // A starts play again through UpdateSplashScreen.
                                    CurrentMenu = "splashscreen";
                                }
                            }
                        }
                    }
                }
                if (!SelectingBike)
                {
                    #region UpdateMenu
                    if (CurrentMenu == "splashscreen")
                    {
                        UpdateSplashScreen();
                    }
                    else if (CurrentMenu == "levelselect")
                    {
                        UpdateLevelStats();
                    }

                    #endregion

                }
                // Button navigation is paused on the splash screen, during bike selection and
                // while credits cover the screen.
                if (CurrentMenu != "splashscreen")
                {
                    if (!SelectingBike)
                    {
                        if (!DrawCredits)
                        {
                            ButtonHander.Update(Parent.kb, Parent.lastkb, (float)time.ElapsedGameTime.TotalMilliseconds);
                        }
                    }
                }

                if (SelectingBike)
                {
                    UpdateBikeSelect();
                }

                // The particle effect is stepped in seconds even while the stats card is hidden,
                // so a burst keeps moving between screens.
                MedalEffect.Update((float)time.ElapsedGameTime.TotalSeconds);

            }
            else
            {
                UpdateEliteHallOfFame();
            }

        }

        private void UpdateOptions()
        {

        }

        private void DrawOptions()
        {

        }


        #endregion


        #region Draws
        /// <summary>
        /// Draws the current menu frame over a black clear and the main-menu backdrop.
        /// Parent.guiBatch must already be inside Begin on entry. Before the bottom prompts it ends
        /// the batch and begins it again with default settings, which drops the rotation matrix
        /// DrawLevelStats may have left active.
        /// </summary>
        public void Draw(GameTime time)
        {


            Parent.GraphicsDevice.Clear(Color.Black);
            Parent.guiBatch.Draw(TextureMainMenu, Vector2.Zero, Color.White);
            if (!ShowEliteHallOfFame)
            {
                if (CurrentMenu == "splashscreen")
                {
                    DrawSplashScreen();
                }
                else
                {
                    if (!SelectingBike)
                    {

                        if (CurrentMenu == "mainmenu")
                        {
                            DrawMainMenu();
                        }
                        else if (CurrentMenu == "play")
                        {
                            DrawPlayMenu();
                        }
                        else if (CurrentMenu == "stageselect")
                        {
                            DrawStageSelect();
                        }
                        else if (CurrentMenu == "levelselect")
                        {
                            DrawLevelStats(time);
                        }
                        if (!DrawCredits)
                        {
                            if (CurrentMenu != "levelselect")
                            {
                                ButtonHander.Draw(ref Parent.guiBatch);
                            }
                        }
                        else
                        {
                            // Credits replace the button list and get their own Back prompt at the
                            // bottom right.
                            Parent.guiBatch.Draw(Credits, new Vector2(0, -10), Color.White);

                              Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Back", new Vector2(952, 602), Color.Black);
                              Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Back", new Vector2(950, 600), Color.White);
                              Parent.guiBatch.Draw(Parent.buttonB, new Vector2(1100, 610), Color.White);
                        }
                        
                    }
                }
                    if (SelectingBike)
                    {
                        DrawBikeSelect();
                    }

                    #region fade things
                    // Fades step by the frame's elapsed milliseconds per frame; at 16 ms a frame a
                    // full 255-to-0 fade takes about 16 frames. The clamps below catch the
                    // overshoot.
                    if (FadeMenuTitleOut)
                    {
                        if (FadeMenu > 0)
                        {
                            FadeMenu -= (byte)time.ElapsedGameTime.TotalMilliseconds;

                        }
                        else
                        {
                            FadeMenu = 0;
                        }
                    }
                    else
                    {
                        if (FadeMenu < 255)
                        {
                            FadeMenu += (byte)time.ElapsedGameTime.TotalMilliseconds;
                        }
                        else
                        {
                            FadeMenu = 255;
                        }
                    }

                    if (FadeStageTitleOut)
                    {
                        if (FadeTitle > 0)
                        {
                            FadeTitle -= (byte)time.ElapsedGameTime.TotalMilliseconds;

                        }
                        else
                        {
                            FadeTitle = 0;
                        }
                    }
                    else
                    {
                        if (FadeTitle < 255)
                        {
                            FadeTitle += (byte)time.ElapsedGameTime.TotalMilliseconds;
                        }
                    }


                    if (FadeMenu > 255)
                    {
                        FadeMenu = 255;
                    }
                    if (FadeMenu < 0)
                    {
                        FadeMenu = 0;
                    }

                    if (FadeTitle > 255)
                    {
                        FadeTitle = 255;
                    }
                    if (FadeTitle < 0)
                    {
                        FadeTitle = 0;

                    }
                    #endregion




                    // The logo, mode image and set percentages show on every menu except splash
                    // and play, and not while credits are open.
                    if (CurrentMenu != "splashscreen" && CurrentMenu != "play" && !DrawCredits)
                    {

                        Parent.guiBatch.Draw(Parent.TexturePack.Gui_Logo,
                            new Vector2(170, 0),
                            null,
                            new Color(255, 255, 255) * (FadeMenu / 255.0f),
                            0.0f,
                            Vector2.Zero,
                            0.8f,
                            SpriteEffects.None,
                            0);


                        Parent.guiBatch.Draw(Gui_Mode_Select, new Vector2(190, 200), new Color(255, 255, 255) * (FadeTitle / 255.0f));


                        // Each component is a fraction per level set; times 100 and rounded to one
                        // place, 0.4567 becomes "45.7%". X, Y and Z fill the columns at x 130, 430
                        // and 710.
                        Vector4 SetCompletion = TokenHandler.GetPerCompleate();

                        SetCompletion *= 100;




                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, Math.Round(SetCompletion.X, 1).ToString() + "%", new Vector2(130 + 3, 490 + 3), new Color(0, 0, 0) * (FadeTitle / 255.0f));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, Math.Round(SetCompletion.X, 1).ToString() + "%", new Vector2(130, 490), new Color(255, 255, 255) * (FadeTitle / 255.0f));

                        // A locked set shows a padlock instead of its percentage, using the same
                        // token rule as OnButtonPressed.
                        if (!TokensRequried.CanPlayLevel("crazy levels", TokenHandler.GetNumberOfCollectedTokens()))
                        {
                            Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(450, 440), new Color(255, 255, 255) * (FadeTitle / 255.0f));
                        }
                        else
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, Math.Round(SetCompletion.Y, 1).ToString() + "%", new Vector2(430 + 3, 490 + 3), new Color(0, 0, 0) * (FadeTitle / 255.0f));
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, Math.Round(SetCompletion.Y, 1).ToString() + "%", new Vector2(430, 490), new Color(255, 255, 255) * (FadeTitle / 255.0f));
                        }
                        if (!TokensRequried.CanPlayLevel("unhinged levels", TokenHandler.GetNumberOfCollectedTokens()))
                        {
                            Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(740, 440), new Color(255, 255, 255) * (FadeTitle / 255.0f));
                        }
                        else
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, Math.Round(SetCompletion.Z, 1).ToString() + "%", new Vector2(710 + 3, 490 + 3), new Color(0, 0, 0) * (FadeTitle / 255.0f));
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, Math.Round(SetCompletion.Z, 1).ToString() + "%", new Vector2(710, 490), new Color(255, 255, 255) * (FadeTitle / 255.0f));
                        }
                        // The fourth column is locked in trial mode or with fewer than 10
                        // collected tokens, matching the "games" rule in OnButtonPressed.
                        if (Guide.IsTrialMode || TokenHandler.GetNumberOfCollectedTokens() < MaxButtons)
                        {
                            Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(1030, 440), new Color(255, 255, 255) * (FadeTitle / 255.0f));
                        }

                    }

                for (int i = 0; i < PadLockAniamtions.Count; i++)
                {
                    PadLockAniamtions[i].Draw(ref time, ref Parent.guiBatch);
                    
                    if (PadLockAniamtions[i].Sprite.getframe == 7)
                    {
                        // Stepping i back after RemoveAt keeps the loop from skipping the
                        // animation that moves into the freed slot.
                        PadLockAniamtions.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                DrawEliteHallOfFame(time);
            }

            if (CurrentMenu != "splashscreen" && !ShowEliteHallOfFame)
            {
                Parent.guiBatch.End();
                Parent.guiBatch.Begin();
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Continue", new Vector2(95 + 3, 630 + 3), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Continue", new Vector2(95, 630), Color.White);

                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Back", new Vector2(1000 + 3, 630 + 3), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Back", new Vector2(1000, 630), Color.White);

                Parent.guiBatch.Draw(Parent.buttonB, new Vector2(1120, 625), Color.White);
                Parent.guiBatch.Draw(Parent.buttonA, new Vector2(285, 625), Color.White);
            }

        }






        /// <summary>
        /// Queues at most one score for Parent to submit: a result of 0 or less is ignored, and
        /// while an earlier request is still pending the new one is dropped. The level name is
        /// lower-cased so it matches board keys.
        /// </summary>
        public void AddSpeedRun(string thecurrentlevel, long score)
        {



            if (score > 0)
            {
                if (Parent._Req_Add_Score == false && score != 0)
                {
                    Parent._Req_Add_Score = true;

                    Parent._Req_Score_To_Add = score;
                    Parent._Req_thecurrentlevel = thecurrentlevel.ToLower();

                }
            }
        }

        public void DrawPlayMenu()
        {

        }

        public void DrawMainMenu()
        {

        }

        /// <summary>
        /// Pulses the "press A" prompt. OpacicTimer starts at 0 while decreasing, so the first step
        /// wraps the byte to 252; it then falls 4 per frame to 0, flips, and climbs back to 252. A
        /// full cycle is about 126 frames.
        /// </summary>
        public void DrawSplashScreen()
        {

            Parent.guiBatch.Draw(TextureSplashScreen, Vector2.Zero, Color.White);

            if (IncressOpacity == false)
            {

                OpacicTimer -= 4;
                if (OpacicTimer == 0)
                {
                    IncressOpacity = !IncressOpacity;
                }
            }
            else
            {
                OpacicTimer += 4;
                if (OpacicTimer == 256 - 4)
                {
                    IncressOpacity = !IncressOpacity;
                }
            }
            // Copied to an int and clamped to 0 to 252 before scaling the prompt's white colour as
            // its alpha.
            int CurrentOp = OpacicTimer;

            if (CurrentOp > 252)
            {
                CurrentOp = 252;
            }
            if (CurrentOp < 4)
            {
                CurrentOp = 0;
            }


            Parent.guiBatch.Draw(Gui_Press_A_To_Start, new Vector2(300, 400), new Color(255, 255, 255) * (CurrentOp / 255.0f));
        }






        #endregion



        /// <summary>
        /// Holding A or Enter, not only a fresh press, starts play. It resets the session counters,
        /// turns the tutorial on at step 1, creates a new device handler and moves to the main
        /// menu. Copying the input snapshots stops the same press from counting as a new edge in
        /// the main menu.
        /// </summary>
        public void UpdateSplashScreen()
        {
            PlayerIndex thePlayer;

            if (Parent.kb.IsKeyDown(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed)
            {

                Parent.Soundsystem.EffectSystem.EngineStarting.Play();


                ButtonHander.Current_Option = 0;


                Parent.ProfileOne.SignPlayerIn();


                CurrentBike = 0;


                Parent.Player1._Crashes = 0;
                Parent.Player1._Engine_Blowups = 0;
                Parent.Player1._Time_Spent = 0;
                Parent.Player1._Number_Of_Attemps = 0;
                Parent.Player1._RankingPoints = 0;
                Parent.Player1._BonesBroken = 0;

                Parent._Showing_Tutorial = true;
                Parent._Showing_Tutorial_Number = 1;

                Parent.DeviceHander = new GetDeviceClass(Parent.Content, null, Parent);


                CurrentMenu = "mainmenu";
                Parent.loadreq = true;
                Parent.lastkb = Parent.kb;
                Parent.LastPad1 = Parent.Pad1;

            }

            // Scans pads One to Four and makes the last one holding A the profile's controller, so
            // when several hold A the highest index wins.
            for (thePlayer = PlayerIndex.One; thePlayer <= PlayerIndex.Four; thePlayer++)
            {

                if (GamePad.GetState(thePlayer).Buttons.A == ButtonState.Pressed)
                {
                    Parent.ProfileOne.Controler = thePlayer;
                }

            }
        }


        /// <summary>
        /// Finishes a run. It decides whether the result beats the stored best for the active mode,
        /// checks medals, and for a better result plays the medal effect and queues the score. It
        /// then stores the tokens, clears every mode flag and requests a save when a storage device
        /// is ready.
        /// </summary>
        public void OnCompleteLevel()
        {



            // Negative scores are raised to 0 before any comparison, so wheely results never go
            // below zero.
            if (Parent.Player1.Score < 0)
            {
                Parent.Player1.Score = 0;
            }

            havebetterscore = false;
            // Distance, wheely score, flips and coins win when higher; the spinner time wins when
            // longer; all other levels are time trials where a shorter time wins.
            if (Parent.GameMode_LongJump == true)
            {
                if (Parent.GameMode_Distance > MedalHandler.GetPbGame(CurrentLevel))
                {
                    havebetterscore = true;
                }

            }
            else if (Parent.GameMode_Wheely == true)
            {
                if (Parent.Player1.Score > MedalHandler.GetPbGame(CurrentLevel))
                {
                    havebetterscore = true;
                }

            }
            else if (Parent.GameMode_Flip == true)
            {
                if (Parent.Player1.Flip_Counter > MedalHandler.GetPbGame(CurrentLevel))
                {
                    havebetterscore = true;
                }

            }
            else if (Parent.GameMode_Coin_Dash == true)
            {
                if (Parent.GameMode_Coins_Collected > MedalHandler.GetPbGame(CurrentLevel))
                {
                    havebetterscore = true;
                }

            }
            else if (Parent.GameMode_Spinner == true)
            {
                if (Parent.Game_Time_Trial_Mode_Timer > MedalHandler.GetPbTime(CurrentLevel))
                {
                    havebetterscore = true;
                }

            }
            else
            {
                if (Parent.Game_Time_Trial_Mode_Timer < MedalHandler.GetPbTime(CurrentLevel))
                {
                    havebetterscore = true;
                }
            }

            // A personal best of 0 means no stored result, so any first completion counts as
            // better.
            if (MedalHandler.GetPbGame(CurrentLevel) == 0)
            {
                havebetterscore = true;
            }

            Parent.Soundsystem.setmode("menu");

            int MedalGot = 0;



            // The game modes only update their medal records; only the time-trial branch keeps the
            // returned medal index used below.
            if (Parent.GameMode_LongJump == true)
            {
                MedalHandler.CheckGameMedals(CurrentLevel, Parent.GameMode_Distance);
            }
            else if (Parent.GameMode_Wheely == true)
            {
                MedalHandler.CheckGameMedals(CurrentLevel, Parent.Player1.Score);
            }
            else if (Parent.GameMode_Flip == true)
            {
                MedalHandler.CheckGameMedals(CurrentLevel, Parent.Player1.Flip_Counter);
            }
            else if (Parent.GameMode_Spinner == true)
            {
                MedalHandler.CheckGameMedals(CurrentLevel, (float)Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds);
            }
            else if (Parent.GameMode_Coin_Dash == true)
            {
                MedalHandler.CheckGameMedals(CurrentLevel, Parent.GameMode_Coins_Collected);
            }
            else
                MedalGot = MedalHandler.CheckMedals(CurrentLevel, (float)Parent.Game_Time_Trial_Mode_Timer.TotalMilliseconds);


            if (havebetterscore)
            {
                // MedalGot picks the burst colour for medal 0, 1 or 2; -1 means no medal, and the
                // colour is left as it was.
                if (MedalGot == 0)
                {
                    MedalEffect[0].ReleaseColour.Value = new Vector3(1.0f, 0.720f, 0.058f);
                }
                if (MedalGot == 1)
                {
                    MedalEffect[0].ReleaseColour.Value = new Vector3(0.752f, 0.752f, 0.752f);

                }
                if (MedalGot == 2)
                {
                    MedalEffect[0].ReleaseColour.Value = new Vector3(0.650f, 0.490f, 0.239f);

                }

                // Only time-trial levels that earned a medal get the zoom, burst and sound. The
                // burst waits 100 ms, and the icon shrinks from 10 to 1 in about 270 ms at 1/30
                // per millisecond.
                if (!Parent.GameMode_Coin_Dash && !Parent.GameMode_LongJump && !Parent.GameMode_Flip && !Parent.GameMode_Spinner && !Parent.GameMode_Wheely)
                {
                    if (MedalGot != -1)
                    {
                        TrigerMedalParticals = true;
                        MedalParticalTrigerCounter = 100;


                        MedalZoom = 10;


                        Parent.Content.Load<SoundEffect>("audio\\effects\\punch").Play();
                    }

                }



                GetRank = false;
                GotRank = false;



                



                Parent.ProfileOne.ClearRumble();

                if (havebetterscore == true)
                {

                    // Time results are submitted as TimeSpan ticks, 10,000 per millisecond, while
                    // medal checks above use milliseconds. For example, 17.5 s is 17500 for medals
                    // but 175,000,000 for the board.
                    if (Parent.GameMode_LongJump == true)
                    {
                        AddSpeedRun(CurrentLevel, (long)(Parent.GameMode_Distance));
                    }
                    else if (Parent.GameMode_Wheely == true)
                    {
                        AddSpeedRun(CurrentLevel, (long)(Parent.Player1.Score));
                    }
                    else if (Parent.GameMode_Flip == true)
                    {
                        AddSpeedRun(CurrentLevel, (long)(Parent.Player1.Flip_Counter));
                    }
                    else if (Parent.GameMode_Spinner == true)
                    {
                        AddSpeedRun(CurrentLevel, Parent.Game_Time_Trial_Mode_Timer.Ticks);
                    }
                    else if (Parent.GameMode_Coin_Dash == true)
                    {
                        AddSpeedRun(CurrentLevel, Parent.GameMode_Coins_Collected);
                    }
                    else
                    {
                        AddSpeedRun(CurrentLevel, Parent.Game_Time_Trial_Mode_Timer.Ticks);
                    }


                }

            }

            // Tokens are stored for every completion, better score or not.
            TokenHandler.SetTokens(CurrentLevel, Parent.GameTokens);

            // Every mode flag is cleared so the next level starts as a plain time trial unless its
            // name selects a mode again.
            Parent.GameMode = false;
            Parent.GameMode_LongJump = false;
            Parent.GameMode_Flip = false;
            Parent.GameMode_Ball = false;
            Parent.GameMode_Wheely = false;
            Parent.GameMode_Coin_Dash = false;
            Parent.GameMode_Spinner = false;

            // A save is requested only when GotDevice equals 2, the device exists and is
            // connected, and the profile is signed in.
            if (Parent.DeviceHander.GotDevice == 2)
            {
                if (Parent.DeviceHander.MainDevice != null)
                {
                    if (Parent.DeviceHander.MainDevice.IsConnected)
                    {
                        if (Parent.ProfileOne.IsSigedIn)
                        {
                           SaveSoon = true;
                        }
                    }
                }
            }


        }


        /// <summary>
        /// Fills the global boards with 50 generated entries for each medal level plus five stat
        /// boards. The same 50 names appear on every board, so CalculateRank spreads points over
        /// them. Random.Next excludes its upper bound: Next(1, 1033) gives 1 to 1032.
        /// </summary>
        public void MakeScores()
        {
            Random ThenumberGen = new Random();


            Queue<string> theLevelNames = MedalHandler.GetNames();
            theLevelNames.Enqueue("crashes");
            theLevelNames.Enqueue("attempts");
            theLevelNames.Enqueue("time played");
            theLevelNames.Enqueue("bones broken");
            theLevelNames.Enqueue("bikes blownup");

            


            while (theLevelNames.Count > 0)
            {
                string levelName = theLevelNames.Dequeue();

                for (int i = 0; i < 50; i++)
                {

                    if (levelName == "coin dash")
                    {
                        Parent.GloableScores.Add_Score(Names[i], ThenumberGen.Next(1, 1033), levelName, false);
                    }
                    else if (levelName == "flip")
                    {
                        Parent.GloableScores.Add_Score(Names[i], ThenumberGen.Next(1, 8), levelName, false);
                    }
                    else if (levelName == "long jump")
                    {
                        Parent.GloableScores.Add_Score(Names[i], ThenumberGen.Next(1, 2520), levelName, false);
                    }
                    else if (levelName == "wheely")
                    {
                        Parent.GloableScores.Add_Score(Names[i], ThenumberGen.Next(1, 431), levelName, false);
                    }
                    else if (levelName == "rotator")
                    {
                        // Rotator entries are 2 to 19 seconds plus 0 to 999 ms, stored as ticks
                        // like real spinner results.
                        Parent.GloableScores.Add_Score(Names[i], new TimeSpan(0, 0, 0, ThenumberGen.Next(2, 20), ThenumberGen.Next(0, 1000)).Ticks, levelName, false);
                    }
                    else if (levelName == "crashes")
                    {
                        Parent.GloableScores.Add_Score(Names[i], ThenumberGen.Next(1, 20) * ThenumberGen.Next(1, 4), levelName, false);
                    }
                    else if (levelName == "attempts")
                    {
                        Parent.GloableScores.Add_Score(Names[i], ThenumberGen.Next(2, 43) * ThenumberGen.Next(1, 3), levelName, false);
                    }
                    else if (levelName == "bones broken")
                    {
                        Parent.GloableScores.Add_Score(Names[i], ThenumberGen.Next(22, 1143) * ThenumberGen.Next(1, 4), levelName, false);
                    }
                    else if (levelName == "bikes blownup")
                    {
                        Parent.GloableScores.Add_Score(Names[i], ThenumberGen.Next(2, 33) * ThenumberGen.Next(1, 3), levelName, false);
                    }
                    else if (levelName == "time played")
                    {
                        // Hours are Next(2) times Next(1, 3), giving 0, 1 or 2 hours, plus 0 to 59
                        // minutes and 0 to 999 seconds.
                        Parent.GloableScores.Add_Score(Names[i], new TimeSpan(0, ThenumberGen.Next(2) * ThenumberGen.Next(1, 3), ThenumberGen.Next(0, 60), ThenumberGen.Next(1000)).Ticks, levelName, false);
                    }
                    else
                    {
                        // Level times start at the level's first medal threshold in milliseconds
                        // plus up to 999 ms, with 2 to 69 seconds added. TimeSpan carries extra
                        // milliseconds into seconds, so darkness with 30 s and 17500 ms gives 47.5
                        // s.
                        Parent.GloableScores.Add_Score(Names[i], new TimeSpan(0, 0, 0, ThenumberGen.Next(2, 70), (int)MedalHandler.GetTimes(levelName)[0] + ThenumberGen.Next(1000)).Ticks, levelName, false);
                    }


                }
            }


        }

        /// <summary>
        /// Handles a chosen menu item by name. It first decides in loadlevel whether the choice is
        /// allowed, then plays the fly-out animation, and then does one of four things: open stage
        /// select, list a level set, start bike selection for a level, or zoom into a card. Finally
        /// it copies the input snapshots.
        /// </summary>
        public void OnButtonPressed(string buttonname)
        {
            loadlevel = true;




            #region checkmenuoptions

            if (buttonname == "credits")
            {
                DrawCredits = true;
            }

            if (buttonname == "exit")
            {
                Parent.Exit();
            }

            // In trial mode, a highlighted entry is blocked when CanPlayLevel rejects it for a
            // count of 12 tokens, whatever the player holds. This check reads the highlighted
            // text, not buttonname.
            if ((!TokensRequried.CanPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option], 12)) && Guide.IsTrialMode)
            {
                loadlevel = false;
            }

            if (buttonname == "games" && Guide.IsTrialMode)
            {
                loadlevel = false;
            }
            // The set gates accept both the stage-select name and the "... levels" link name shown
            // at the ends of a level list.
            if (!TokensRequried.CanPlayLevel("crazy levels", TokenHandler.GetNumberOfCollectedTokens()))
            {
                if (buttonname == "crazy" || buttonname == "crazy levels")
                {
                    loadlevel = false;
                }
            }
            if (!TokensRequried.CanPlayLevel("unhinged levels", TokenHandler.GetNumberOfCollectedTokens()))
            {
                
                if (buttonname == "unhinged" || buttonname == "unhinged levels")
                {
                    loadlevel = false;
                }
            }


            if (buttonname == "games" && TokenHandler.GetNumberOfCollectedTokens() < MaxButtons)
            {
                loadlevel = false;
            }

            if (buttonname == "crazy levels" || buttonname == "normal levels" || buttonname == "unhinged levels"
                || buttonname == "play"
                || buttonname == "normal"
                || buttonname == "crazy"
                || buttonname == "unhinged"
                || buttonname == "games")
            {
                // Old texts fly 1240 pixels right and spin eight turns, the mirror of the Back
                // animation, but only when the choice is allowed and the clear is accepted.
                if (loadlevel && ButtonHander.Clear_Buttons(1000))
                {
                    for (int i = 0; i < ButtonHander.TextAni.Count; i++)
                    {
                        ButtonHander.AniEngine.Add(new global::BelreRo.Modifyers.ModifyerMovement(ButtonHander.TextAni[i], ButtonHander.TextAni[i]._Pos + new Vector2(1240, 0), 0.0f, 1000.0f, global::BelreRo.ModifyerEffects.None));
                        ButtonHander.AniEngine.Add(new global::BelreRo.Modifyers.ModifyerRotation(ButtonHander.TextAni[i], ButtonHander.TextAni[i]._Text_Animation[0]._Rot + (MathHelper.TwoPi * 8.0f), 0.0f, 1000.0f, global::BelreRo.ModifyerEffects.None));
                    }
                }
            }

            // A purchase needs a gamer at the profile's controller who is signed in to Live and
            // allowed to buy content; each missing condition gets its own message.
            if (buttonname == "purchase" && Guide.IsTrialMode)
            {
                if (SignedInGamer.SignedInGamers.Count > 0 && SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                {
                    if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].IsSignedInToLive)
                    {
                        if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Privileges.AllowPurchaseContent)
                        {
                            Guide.ShowMarketplace(Parent.ProfileOne.Controler);
                        }
                        else
                        {
                            Parent.MessageBoxHander.NewMsg("Error", "You must have permission", "to purchase this game!");
                        }
                    }
                    else
                    {
                        Parent.MessageBoxHander.NewMsg("Error", "You must have a xbox live", "account to purchase this", " game!");
                    }
                }
                else
                {
                    Parent.MessageBoxHander.NewMsg("Error", "You must be signed in", "to purchase this game!");
                }
            }

            

            // Opens stage select with its four sets. TextAni is cleared first so the main-menu
            // texts do not stay on screen.
            if (buttonname == "play")
            {
                FadeMenuTitleOut = true;
                ButtonHander.TextAni.Clear();
                ButtonHander.Add_Menu_Item("Normal", true);
                ButtonHander.Add_Menu_Item("crazy", true);
                ButtonHander.Add_Menu_Item("unhinged", true);

                ButtonHander.Add_Menu_Item("Games", true);
                CurrentMenu = "stageselect";

            }

            else if (buttonname == "crazy levels" || buttonname == "normal levels" || buttonname == "unhinged levels"
                || buttonname == "normal" 
                || buttonname == "crazy" 
                || buttonname == "unhinged"
                || buttonname == "games")
            {
                if (loadlevel)
                {

                    FadeStageTitleOut = true;

                    // The link names are reduced to set names, which are also the folder names
                    // under Levels and the value stored in CurrentLevelSet.
                    if (buttonname == "crazy levels")
                        buttonname = "crazy";

                    if (buttonname == "normal levels")
                        buttonname = "normal";

                    if (buttonname == "unhinged levels")
                        buttonname = "unhinged";



                    CurrentLevelSet = buttonname;
                    ButtonHander.TextAni.Clear();

                    // Level buttons come from the .map files in Content/Levels/<set>, sorted by
                    // path so their order is stable. The folder must hold at least one file, since
                    // LevelFiles[0] is read.
                    string[] LevelFiles = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, Parent.Content.RootDirectory, "Levels", buttonname));

                    Array.Sort(LevelFiles);


                    string FirstLevel = LevelFiles[0];

                    // The prefix is built with "levels" while the listing used "Levels"; only its
                    // length is used, so a path such as ".../Levels/normal/darkness.map" minus the
                    // prefix and 4 extension characters still gives "darkness".
                    string Location = Path.Combine(AppContext.BaseDirectory, Parent.Content.RootDirectory, "levels", buttonname) + Path.DirectorySeparatorChar;
                    int SubLenth = Location.Length;

                    FirstLevel = FirstLevel.Substring(SubLenth, FirstLevel.Length - SubLenth - 4);

                    ButtonHander.Center = true;


                    // Crazy and unhinged lists start with a link back to the previous set and
                    // default to option 1, the first real level. Normal and crazy lists end with a
                    // link to the next set; games has no links.
                    if (buttonname.ToLower() == "crazy")
                    {
                        ButtonHander.Add_Menu_Item("normal levels", 500f);
                        ButtonHander.SetDefautOption(1);
                    }
                    else if (buttonname.ToLower() == "unhinged")
                    {
                        ButtonHander.Add_Menu_Item("crazy levels", 500f);
                        ButtonHander.SetDefautOption(1);
                    }
                        


                    for (int i = 0; i < LevelFiles.Length; i++)
                    {

                        ButtonHander.Add_Menu_Item(LevelFiles[i].Substring(SubLenth, LevelFiles[i].Length - SubLenth - 4).ToLower(), 500f);




                    }
                    if (buttonname.ToLower() == "normal")
                    {
                        ButtonHander.Add_Menu_Item("crazy levels", 500f);
                    }
                    else if (buttonname.ToLower() == "crazy")
                    {
                        ButtonHander.Add_Menu_Item("unhinged levels", 500f);
                    }



                    ButtonHander.Center = false;

                    // The list starts at Scale 2.0 with ZoomIn off, so it opens in the enlarged
                    // single-level view.
                    CurrentMenu = "levelselect";
                    TextureHandler.ZoomIn = false;
                    TextureHandler.Scale = 2.0f;
                }
                else
                {
                    if (buttonname == "crazy levels" || buttonname == "crazy")
                    {
                        Parent.MessageBoxHander.NewMsg("Tokens Required", "You do not have enough", "tokens to play these levels");
                    }
                    else if (buttonname == "normal levels" || buttonname == "normal")
                    {
                        Parent.MessageBoxHander.NewMsg("Tokens Required", "You do not have enough", "tokens to play these levels");

                    }
                    else if (buttonname == "unhinged levels" || buttonname == "unhinged" || buttonname == "games")
                    {
                        Parent.MessageBoxHander.NewMsg("Tokens Required", "You do not have enough", "tokens to play these levels");

                    }
                    else
                    {
                        Parent.MessageBoxHander.NewMsg("Tokens Required", "You do not have enough", "tokens to play this level");

                    }


                }

            }
            else if (TextureHandler.Scale >= 1.6f)
            {

                if (TokensRequried.CanPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option], TokenHandler.GetNumberOfCollectedTokens()) && loadlevel)
                {
                    SelectingBike = true;




                    Parent.LevelSavingLoading.Load(Path.Combine(AppContext.BaseDirectory, Parent.Content.RootDirectory, "Levels", CurrentLevelSet, buttonname + ".map"), false, false);

                    CurrentLevel = buttonname;


                    // Bike i is drawn at x 80 + 400·i − BikeOffset, so this offset puts the
                    // current bike at x 480 with its neighbours at 80 and 880. For CurrentBike 0
                    // the offset is −400.
                    BikeOffset = (CurrentBike -1)* 400;


                    try //wrapped in try incase there is no scores and it trys to get times t raise a excpetion
                    {
                        // Scores[0] is the board's first entry; positive infinity stands for no
                        // stored time.
                        if (Parent.GloableScores.LevelScores.ContainsKey(CurrentLevel))
                            BestTime = Parent.GloableScores.LevelScores[CurrentLevel].Scores[0].Score;
                        else
                            BestTime = double.PositiveInfinity;
                    }
                    catch
                    {
                        BestTime = double.PositiveInfinity;

                    }



                    // Mode flags come only from the level's name; every other level stays a time
                    // trial.
                    if (buttonname.ToLower() == "long jump")
                        Parent.GameMode_LongJump = true;
                    if (buttonname.ToLower() == "ball")
                        Parent.GameMode_Ball = true;
                    if (buttonname.ToLower() == "wheely")
                        Parent.GameMode_Wheely = true;
                    if (buttonname.ToLower() == "flip")
                        Parent.GameMode_Flip = true;
                    if (buttonname.ToLower() == "rotator")
                        Parent.GameMode_Spinner = true;

                }

            }
            else
            {
                // Zooms into the highlighted card; Offset is reset so the hall-of-fame list opened
                // later starts at the top.
                TextureHandler.ZoomIn = true;

                Offset = 0;

            }
            #endregion

            // Copying the snapshots makes this frame's press stale, so later edge checks in the
            // same frame do not react to it again.
            Parent.lastkb = Parent.kb;
            Parent.LastPad1 = Parent.Pad1;
        }

        /// <summary>
        /// Fades the title of the menu just arrived at back in once the button handler has finished
        /// clearing.
        /// </summary>
        public void OnMenuCleared()
        {

            if (CurrentMenu == "stageselect")
                FadeStageTitleOut = false;
            if (CurrentMenu == "mainmenu")
                FadeMenuTitleOut = false;
       
        }




        /// <summary>
        /// Handles bike selection input: left and right on keys, D-pad or stick move one bike at a
        /// time within the set's bounds, Back leaves, and A or Enter picks an unlocked bike and
        /// starts the level. Movement only changes the velocity; the scroll itself runs in the
        /// steps below.
        /// </summary>
        public void UpdateBikeSelect()
        {
            if (Parent.kb.IsKeyDown(Keys.Left) && Parent.lastkb.IsKeyUp(Keys.Left) || Parent.Pad1.DPad.Left == ButtonState.Pressed && Parent.LastPad1.DPad.Left == ButtonState.Released
            ||(Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickLeft) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickLeft)))
            {

                if (CurrentBike > 0)
                {


                    CurrentBike--;

                    BikeOffsetVel += 20;

                }

            }
            if (Parent.kb.IsKeyDown(Keys.Right) && Parent.lastkb.IsKeyUp(Keys.Right) || Parent.Pad1.DPad.Right == ButtonState.Pressed && Parent.LastPad1.DPad.Right == ButtonState.Released
                || (Parent.Pad1.IsButtonDown(Buttons.LeftThumbstickRight) && Parent.LastPad1.IsButtonUp(Buttons.LeftThumbstickRight)))
            {
                if (CurrentBike < Parent._BikeSet.Length -1)
                {

                    CurrentBike++;
                    BikeOffsetVel -= 20;
                    
                }

            }
            // Drains the velocity 2 per update while moving the strip 40 pixels, so it stops after
            // exactly 400 pixels for each press.
            if (BikeOffsetVel > 0)
            {
                BikeOffsetVel -= 2;
                BikeOffset -= 40;
            }
            else if (BikeOffsetVel < 0)
            {
                BikeOffsetVel += 2;
                BikeOffset += 40;
            }

            // Back here checks for held, not edge, so holding B leaves bike select immediately.
            // The mode flags the level card set are cleared, so the next level is not played in
            // that mode.
            if (Parent.kb.IsKeyDown(Keys.Back) || Parent.Pad1.IsButtonDown(Buttons.B))
            {
                SelectingBike = false;
                Parent.GameMode = false;
                Parent.GameMode_LongJump = false;
                Parent.GameMode_Ball = false;
                Parent.GameMode_Wheely = false;
                Parent.GameMode_Flip = false;
                Parent.GameMode_Spinner = false;
            }

            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                // A bike needing more tokens than collected only plays the error sound.
                if (Parent._BikeSet[CurrentBike]._Tokens_Req <= TokenHandler.GetNumberOfCollectedTokens())
                {





                    if (SignedInGamer.SignedInGamers.Count > 0)
                    {
                        if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                        {
                            // Presence is set to Multiplayer with the collected-token count as its
                            // value.
                            SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Presence.PresenceMode = GamerPresenceMode.Multiplayer;
                            SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Presence.PresenceValue = TokenHandler.GetNumberOfCollectedTokens();
                        }
                    }

                    SelectingBike = false;
                    UsedBikes[CurrentBike] = true;


                    Parent.Soundsystem.Bike1Cue = null;




                    // Picks the engine sound by texture id, with every id above 3 using the fifth
                    // cue. Play followed at once by Pause leaves the cue started but paused.
                    if (Parent._BikeSet[CurrentBike]._TextureId == 0)
                    {

                        Parent.Soundsystem.Bike1Cue = Parent.Soundsystem.soundBank.GetCue("bike01");
                    }
                    else if (Parent._BikeSet[CurrentBike]._TextureId == 1)
                    {
                        Parent.Soundsystem.Bike1Cue = Parent.Soundsystem.soundBank.GetCue("bike02");
                    }
                    else if (Parent._BikeSet[CurrentBike]._TextureId == 2)
                    {
                        Parent.Soundsystem.Bike1Cue = Parent.Soundsystem.soundBank.GetCue("bike03");
                    }
                    else if (Parent._BikeSet[CurrentBike]._TextureId == 3)
                    {
                        Parent.Soundsystem.Bike1Cue = Parent.Soundsystem.soundBank.GetCue("bike04");
                    }
                    else
                    {
                        Parent.Soundsystem.Bike1Cue = Parent.Soundsystem.soundBank.GetCue("bike05");
                    }

                    Parent.Soundsystem.Bike1Cue.Play();
                    Parent.Soundsystem.Bike1Cue.Pause();


                    Parent._Thread_LoadLevelStart = true;




                    // Texture sets 0 and 2 use the "game1" music mode; every other set uses
                    // "game2".
                    if (Parent.Level_Editor_Texture_Set == 0)
                    {
                        Parent.Soundsystem.setmode("game1");
                    }
                    else if (Parent.Level_Editor_Texture_Set == 1)
                    {
                        Parent.Soundsystem.setmode("game2");
                    }
                    else if (Parent.Level_Editor_Texture_Set == 2)
                    {
                        Parent.Soundsystem.setmode("game1");
                    }
                    else
                    {
                        Parent.Soundsystem.setmode("game2");
                    }
                    Parent.GameMode = true;

                    // The level's ghost runs are loaded and the temporary recording is cleared
                    // before play begins.
                    Parent.GhostLevelData.LoadGhostRun();
                    Parent.GhostLevelData.ClearTemp();

                }
                else
                {

                    Parent.Soundsystem.EffectSystem.Ui_Error.Play();
                }

             }
        }

        /// <summary>
        /// Draws the scrolling strip of bikes, padlocks on locked ones, "New" on unused unlocked
        /// ones, and five star ratings for the current bike. It shares BikeFlashTimer with
        /// DrawLevelStats; the two never run in the same frame because they depend on
        /// SelectingBike.
        /// </summary>
        public void DrawBikeSelect()
        {
            BikeFlashTimer += (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;

            // The timer loops over 0 to 511 ms and FlashAm forms a triangle wave: at 300 ms it is
            // 511 − 300 = 211, so "New" fades in and out about once a second.
            if (BikeFlashTimer > 255 * 2 + 1)
            {
                BikeFlashTimer -= 255 * 2 + 1;
            }
            byte FlashAm = (byte)((BikeFlashTimer));

            if (BikeFlashTimer > 255)
            {
                FlashAm = (byte)((255 * 2 + 1) - BikeFlashTimer);
            }


            int CollectedTokens = TokenHandler.GetNumberOfCollectedTokens();

            for (int i = 0; i < Parent._BikeSet.Length; i++)
			{

                // A locked bike is drawn as a black silhouette with a padlock over it.
                if (CollectedTokens < Parent._BikeSet[i]._Tokens_Req)
                {
                    Parent.guiBatch.Draw(BikesTextures[Parent._BikeSet[i]._TextureId], new Vector2(80 + i * 400 - BikeOffset, 200), Color.Black);
                    Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(110, 50) + new Vector2(80 + i * 400 - BikeOffset, 200), Color.White);
                }
                else
                {
                    Parent.guiBatch.Draw(BikesTextures[Parent._BikeSet[i]._TextureId], new Vector2(80 + i * 400 - BikeOffset, 200), Color.White);
                    if (UsedBikes[i] == false)
                    {

                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "New", new Vector2(180 + i * 403 - BikeOffset, 273), new Color(0, 0, 0) * (FlashAm / 255.0f));

                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "New", new Vector2(180 + i * 400 - BikeOffset, 270), new Color(255, 255, 0) * (FlashAm / 255.0f));



                        
                        


                        // The unlock animation plays once per bike, only when the bike is on
                        // screen and the strip has stopped.
                        if (drawbikeunlock[i] == false)
                        {
                            if (180 + i * 400 - BikeOffset > 0 && 180 + i * 400 - BikeOffset < 1280)
                            {
                                if (BikeOffsetVel == 0)
                                {
                                    drawbikeunlock[i] = true;

                                    PadLockAniamtions.Add(new PadLockAnitamionStru(Parent.Content.Load<Texture2D>("imgs\\gui\\RemovePadlockAnimation"), new Vector2(170 + i * 403 - BikeOffset, 243)));

                                    Parent.Content.Load<SoundEffect>("audio\\effects\\unlocksound").Play();
                                }
                            }
                        }
                        
                    }
                }
			}






            
            Color TextColour = Color.White;
            Color TextColourHigh = Color.Black;

            if (Parent._BikeSet[CurrentBike]._Tokens_Req > CollectedTokens)
            {
                TextColour = new Color(255, 255, 255) * 0.5f;
                TextColourHigh = new Color(0, 0, 0) * 0.5f;
            }

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Acceleration", new Vector2(353, 483), TextColourHigh);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Acceleration", new Vector2(350, 480), TextColour);
            // Each stat is scaled to eight stars against a fixed maximum. For example,
            // acceleration 900000 gives 900000 / 1200000 × 8 = 6 stars, and 6.5 stars draws six
            // full stars and one cut to half width.
            float StarToDraw = Parent._BikeSet[CurrentBike]._Acceleration / 1200000.0f * 8.0f;

            float StarPercent = StarToDraw - (int)StarToDraw;
            for (int i = 0; i < StarToDraw; i++)
            {
                Color StarColr = new Color(255, 0, 0);
                if (CollectedTokens < Parent._BikeSet[CurrentBike]._Tokens_Req)
                {
                    StarColr = new Color(255, 255, 255) * 0.5f;
                }

                // Only the final partial star uses a source rectangle trimmed to StarPercent of
                // the texture width.
                if (StarPercent != 0 && i == (int)StarToDraw)
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 475), new Rectangle(0, 0, (int)(TextureStar.Width * StarPercent), TextureStar.Height), StarColr);
                }
                else
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 475), StarColr);
                }
                
            }


            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Top Speed", new Vector2(353, 523), TextColourHigh);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Top Speed", new Vector2(350, 520), TextColour);
            // A top speed of 120 gives 120 / 160 × 8 = 6 stars.
            StarToDraw = Parent._BikeSet[CurrentBike]._Top_Speed / 160.0f * 8.0f;


            StarPercent = StarToDraw - (int)StarToDraw;
            for (int i = 0; i < StarToDraw; i++)
            {
                Color StarColr = new Color(255, 138, 0);
                if (CollectedTokens < Parent._BikeSet[CurrentBike]._Tokens_Req)
                {
                    StarColr = new Color(255, 255, 255) * 0.5f;
                }
                if (StarPercent != 0 && i == (int)StarToDraw)
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 515), new Rectangle(0, 0, (int)(TextureStar.Width * StarPercent), TextureStar.Height), StarColr);
                }
                else
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 515), StarColr);
                }

                
            }


            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Handling", new Vector2(353, 563), TextColourHigh);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Handling", new Vector2(350, 560), TextColour);
            // Handling is scaled against 24000.
            StarToDraw = Parent._BikeSet[CurrentBike]._Handling / 24000.0f * 8.0f;
            StarPercent = StarToDraw - (int)StarToDraw;
            for (int i = 0; i < StarToDraw; i++)
            {
                Color StarColr = new Color(255, 210, 0);
                if (CollectedTokens < Parent._BikeSet[CurrentBike]._Tokens_Req)
                {
                    StarColr = new Color(255, 255, 255) * 0.5f;
                }
                if (StarPercent != 0 && i == (int)StarToDraw)
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 555), new Rectangle(0, 0, (int)(TextureStar.Width * StarPercent), TextureStar.Height), StarColr);
                }
                else
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 555), StarColr);
                }

                
            }

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Grip", new Vector2(353, 603), TextColourHigh);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Grip", new Vector2(350, 600), TextColour);
            // Grip is scaled against 30, so grip 15 shows four stars.
            StarToDraw = Parent._BikeSet[CurrentBike]._Grip / 30.0f * 8.0f;

            StarPercent = StarToDraw - (int)StarToDraw;
            for (int i = 0; i < StarToDraw; i++)
            {
                Color StarColr = new Color(114, 255, 0);
                if (CollectedTokens < Parent._BikeSet[CurrentBike]._Tokens_Req)
                {
                    StarColr = new Color(255, 255, 255) * 0.5f;
                }
                if (StarPercent != 0 && i == (int)StarToDraw)
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 595), new Rectangle(0, 0, (int)(TextureStar.Width * StarPercent), TextureStar.Height), StarColr);
                }
                else
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 595), StarColr);
                }
            }


            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Boost", new Vector2(353, 643), TextColourHigh);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Boost", new Vector2(350, 640), TextColour);
            // Boost length is scaled against 2300.
            StarToDraw = Parent._BikeSet[CurrentBike]._Boost_Length / 2300.0f * 8.0f;

            StarPercent = StarToDraw - (int)StarToDraw;
            for (int i = 0; i < StarToDraw; i++)
            {
                Color StarColr = new Color(0, 180, 255);
                if (CollectedTokens < Parent._BikeSet[CurrentBike]._Tokens_Req)
                {
                    StarColr = new Color(255, 255, 255) * 0.5f;
                }
                if (StarPercent != 0 && i == (int)StarToDraw)
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 635), new Rectangle(0, 0, (int)(TextureStar.Width * StarPercent), TextureStar.Height), StarColr);
                }
                else
                {
                    Parent.guiBatch.Draw(TextureStar, new Vector2(540 + 40 * i, 635), StarColr);
                }
            }



            
            // The frame texture is drawn after the bikes and stars so it covers them.
            Parent.guiBatch.Draw(TextureBikeSelect, Vector2.Zero, Color.White);

            if (Parent._BikeSet[CurrentBike]._Tokens_Req > CollectedTokens)
            {

                // Shows how many more tokens the current bike needs, for example 20 required with
                // 12 held shows "8 tokens required".
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, (Parent._BikeSet[CurrentBike]._Tokens_Req - CollectedTokens).ToString() + " tokens required", new Vector2(462, 222), Color.Black);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, (Parent._BikeSet[CurrentBike]._Tokens_Req - CollectedTokens).ToString() + " tokens required", new Vector2(460, 220), Color.White);

            }




        }


        /// <summary>
        /// Despite the name, this also updates state. It turns ghosts on once the tutorial counter
        /// passes 10, keeps the option index in range, and runs the preview cycle: a 2 s hold, a
        /// 51-frame fade out, switching CurrentLevelToDraw between 0 and 1, then a 51-frame fade
        /// in.
        /// </summary>
        public void DrawStageSelect()
        {

            if (Parent._Showing_Tutorial_Number > 10)
            {
                Parent.GhostLevelData.ShowFirstGhost = true;
                Parent.GhostLevelData.ShowPbGhots = true;
            }
            else
            {
                Parent.GhostLevelData.ShowFirstGhost = false;
                Parent.GhostLevelData.ShowPbGhots = false;
            }
            



            if (ButtonHander.Current_Option > 4)
            {
                ButtonHander.Current_Option = 0;
            }
            cycletimer += (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds;

            // A new option restarts the cycle with a fade out, but only outside the negative fade
            // phase, so quick changes during that fade are ignored.
            if (ButtonHander.Current_Option != lastoption &&cycletimer >=0)
            {
                cycletimer = -2000;
                FadeDown = true;
                tmppic = lastoption;
            }
            else if (cycletimer > 2000 && FadeDown == true)
            {
                FadeOut -= 5;
                if (FadeOut == 0)
                {
                    FadeDown = false;
                }

            }
            else if (cycletimer > 2000 && FadeDown == false)
            {
                if (FadeOut == 0)
                {
                    CurrentLevelToDraw++;
                    if (CurrentLevelToDraw > 1)
                    {
                        CurrentLevelToDraw = 0;
                    }

                }

                FadeOut += 5;
                if (FadeOut == 255)
                {

                    cycletimer = 0.0f;
                    FadeDown = true;
                }
            }
            else if (cycletimer < 0)
            {
                // After an option change the fade-out runs down to 0, then cycletimer jumps to
                // 2000 so the fade-in branch starts on the next frame.
                FadeOut -= 5;
                if (FadeOut == 0)
                {
                    FadeDown = false;
                    cycletimer = 2000;

                }
            }


            lastoption = (byte)ButtonHander.Current_Option;
        }



        /// <summary>
        /// Level-select input that runs only when no global scores are waiting to be added. Y opens
        /// the marketplace after checking the gamer's sign-in, Live and purchase rights, and X
        /// opens the hall of fame in the enlarged view. With the hall open, its own handler runs
        /// instead.
        /// </summary>
        public  void UpdateLevelStats()
        {



            if (showhalloffame)
            {
                UpdateHallOfFame();
            }
            else if (Parent.GloableScores.Scores_To_Be_Added == 0)
            {

                if (Parent.kb.IsKeyDown(Keys.Y) && Parent.lastkb.IsKeyUp(Keys.Y) || Parent.Pad1.Buttons.Y == ButtonState.Pressed && Parent.LastPad1.Buttons.Y == ButtonState.Released)
                {
                    // Copies the snapshots before the purchase flow, so the same Y press is not
                    // read again elsewhere this frame.
                    Parent.lastkb = Parent.kb;
                    Parent.LastPad1 = Parent.Pad1;

                    if (SignedInGamer.SignedInGamers.Count > 0)
                    {
                        if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
                        {
                            if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].IsSignedInToLive)
                            {
                                if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Privileges.AllowPurchaseContent)
                                {
                                    Guide.ShowMarketplace(Parent.ProfileOne.Controler);
                                }
                                else
                                {
                                    Parent.MessageBoxHander.NewMsg("Error", "You must have permission", "to purchase this game!");
                                }
                            }
                            else
                            {
                                Parent.MessageBoxHander.NewMsg("Error", "You must have a xbox live", "account to purchase this", " game!");
                            }

                        }
                        else
                        {
                            Parent.MessageBoxHander.NewMsg("Error", "You must be signed in", "to purchase this game!");
                        }
                    }
                    else
                    {
                        Parent.MessageBoxHander.NewMsg("Error", "You must be signed in", "to purchase this game!");
                    }
                    

                    
                }

                if (Parent.kb.IsKeyDown(Keys.X) && Parent.lastkb.IsKeyUp(Keys.X) || Parent.Pad1.Buttons.X == ButtonState.Pressed && Parent.LastPad1.Buttons.X == ButtonState.Released)
                {
                    if (TextureHandler.Scale >= 1.6f)
                    {
                        if (ButtonHander.DelayTimer <= 0)
                        {
                            showhalloffame = true;
                        }
                    }
                }
            }

        }


        /// <summary>
        /// Hall-of-fame input: A closes it, Y opens the elite hall in the enlarged view once the
        /// button delay has run out, and held Up or Down scroll 8 pixels per frame. Scrolling only
        /// works for levels the player can play.
        /// </summary>
        private void UpdateHallOfFame()
        {


            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {

                Parent.LastPad1 = Parent.Pad1;
                Parent.lastkb = Parent.kb;
                showhalloffame = false;
            }

            if (Parent.kb.IsKeyDown(Keys.Y) && Parent.lastkb.IsKeyUp(Keys.Y) || Parent.Pad1.Buttons.Y == ButtonState.Pressed && Parent.LastPad1.Buttons.Y == ButtonState.Released)
            {
                if (TextureHandler.Scale >= 1.6f)
                {
                    if (ButtonHander.DelayTimer <= 0)
                    {
                        ShowEliteHallOfFame = true;
                    }
                }
            }

            if (TokensRequried.CanPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option], TokenHandler.GetNumberOfCollectedTokens()))
            {
                if (Parent.kb.IsKeyDown(Keys.Down) || Parent.Pad1.DPad.Down == ButtonState.Pressed || Parent.Pad1.ThumbSticks.Left.Y < -0.2)
                {
                    // The limit of −1740 is 43.5 rows of 40 pixels; at the limit the 50th row sits
                    // at y 182 + 49 × 40 − 1740 = 402.
                    if (Offset > -1740)
                    {
                        Offset -= 8.0f;
                    }
                }

                if (Parent.kb.IsKeyDown(Keys.Up) || Parent.Pad1.DPad.Up == ButtonState.Pressed || Parent.Pad1.ThumbSticks.Left.Y > 0.2)
                {
                    if (Offset < 0)
                    {
                        Offset += 8.0f;
                    }
                }
            }

        }

        /// <summary>
        /// Draws the highlighted level's board with headings, ranks, names and scores. Rows are
        /// tinted for the signed-in gamer, compared case-insensitively, and for friends. Only rows
        /// whose y falls between 160 and 550 are drawn.
        /// </summary>
        private void DrawHallOfFame()
        {


            
            // Steps 1/200 per millisecond, so a full sweep from −1 to 1 takes 400 ms.
            newflasher += (float)Parent.GloableTimeSpan.ElapsedGameTime.TotalMilliseconds / 200.0f;

            if (newflasher > 1)
                newflasher = -1;

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, ButtonHander.Button_Texts[ButtonHander.Current_Option], new Vector2(220, 82), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, ButtonHander.Button_Texts[ButtonHander.Current_Option], new Vector2(220, 80), Color.Yellow);


            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "elite hall of fame", new Vector2(452, 582), Color.Black,0.0f,Vector2.Zero,1.2f,SpriteEffects.None, 0);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Elite hall of fame", new Vector2(450, 580), Color.Yellow,0.0f,Vector2.Zero,1.2f,SpriteEffects.None,0);

            Parent.guiBatch.Draw(Parent.buttonY, new Vector2(750, 570), Color.White);


            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "hall of fame", new Vector2(792, 82), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "hall of fame", new Vector2(790, 80), Color.Yellow);




            

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "rank", new Vector2(272, 132), Color.Black,0.0f,Vector2.Zero,0.8f,SpriteEffects.None,0);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "rank", new Vector2(270, 130), Color.Yellow,0.0f,Vector2.Zero,0.8f,SpriteEffects.None,0);


            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "player", new Vector2(532, 132), Color.Black,0.0f,Vector2.Zero,0.8f,SpriteEffects.None,0);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "player", new Vector2(530, 130), Color.Yellow,0.0f,Vector2.Zero,0.8f,SpriteEffects.None,0);

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "score", new Vector2(912, 132), Color.Black,0.0f,Vector2.Zero,0.8f,SpriteEffects.None,0);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "score", new Vector2(910, 130), Color.Yellow,0.0f,Vector2.Zero,0.8f,SpriteEffects.None,0);


            float yoffset=0.0f;
            if (Parent.GloableScores.LevelScores.ContainsKey(ButtonHander.Button_Texts[ButtonHander.Current_Option]))
            {
                for (int i = 0; i < Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores.Count; i++)
                {

                    Color CurrentCol = Color.White;
                    if (SignedInGamer.SignedInGamers.Count > 0)
                    {
                        if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler] != null &&
                            Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].Name.ToLower() ==
                            SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag.ToLower())
                        {
                            CurrentCol = Color.OrangeRed;

                        }
                        else
                        {
                            DateTime GetOnline = DateTime.Now;

                            GetOnline.Subtract(new TimeSpan(1, 0, 0));

                            if (default(DateTime) > GetOnline)
                            {
                                CurrentCol = Color.LightSalmon;
                            }
                            else
                            {
                                if (Parent.ProfileOne.Gamer_Frends != null)
                                {
                                    foreach (FriendGamer friendGamer in Parent.ProfileOne.Gamer_Frends)
                                    {
                                        if (friendGamer.Gamertag.ToLower() == Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].Name.ToLower())
                                        {
                                            CurrentCol = Color.Yellow;
                                        }


                                    }
                                }
                            }

                        }
                    }


                    yoffset = 182 + i * 40 + Offset;

                    if (yoffset > 180 - 20 && yoffset < 530 + 20)
                    {
                        if (Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].New)
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "NEW", new Vector2(220 + 3, yoffset + 3), Color.Black * Math.Abs(newflasher));
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "NEW", new Vector2(220, yoffset), Color.White * Math.Abs(newflasher));
                        }


                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, (i + 1).ToString() + '#', new Vector2(290 + 3, yoffset + 3), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, (i + 1).ToString() + '#', new Vector2(290, yoffset), CurrentCol);

                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].Name, new Vector2(370 + 3, yoffset + 3), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].Name, new Vector2(370, yoffset), CurrentCol);
                        
                        // Game-mode boards hold plain counts; every other board holds TimeSpan
                        // ticks, which are formatted as times.
                        if (ButtonHander.Button_Texts[ButtonHander.Current_Option] == "long jump" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "wheely"
                            || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "flip" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "coin dash")
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].Score.ToString(), new Vector2(900 + 3, yoffset + 3), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].Score.ToString(), new Vector2(900, yoffset), CurrentCol);
                        }
                        else
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(new TimeSpan((long)Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].Score)), new Vector2(900 + 3, yoffset + 3), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(new TimeSpan((long)Parent.GloableScores.LevelScores[ButtonHander.Button_Texts[ButtonHander.Current_Option]].Scores[i].Score)), new Vector2(900, yoffset), CurrentCol);
                        }



                    }


                }
            }

        }


        #region Draw Speed things
        /// <summary>
        /// Draws the level-select screen: the delayed medal burst, the picture cards, flashing
        /// arrows, the stage banner and, in the enlarged view, lock notices or the level's stats.
        /// The batch is restarted with a rotation matrix around the screen centre, and Draw later
        /// restores default settings.
        /// </summary>
        public void DrawLevelStats(GameTime time)
        {

            // The burst fires on the first frame after the 100 ms countdown runs out, at (640,
            // 250).
            if (MedalParticalTrigerCounter > 0)
            {
                MedalParticalTrigerCounter -= (float)time.ElapsedGameTime.TotalMilliseconds;
            }
            else
            {

                if (TrigerMedalParticals == true)
                {
                    TrigerMedalParticals = false;
                    MedalEffect.Trigger(new Vector2(640, 250));
                }
            }

            if (ButtonHander.Number_Of_Options > 0)
            {


                TextureHandler.DrawPic(ref Parent.guiBatch, ButtonHander.Button_Texts, ButtonHander.Current_Option, ButtonHander.Number_Of_Options,(float)time.ElapsedGameTime.TotalMilliseconds);

                #region draw arrows

                // Same timer as bike select but used as −1 to 1, stepping 1/300 per millisecond,
                // so the arrows sweep in about 600 ms.
                BikeFlashTimer += (float)time.ElapsedGameTime.TotalMilliseconds / 300.0f;

                if (BikeFlashTimer > 1)
                {
                    BikeFlashTimer = -1;
                }

                // While browsing, arrows appear only toward sides that still have options.
                if (TextureHandler.Scale < 1)
                {

                    if (ButtonHander.Current_Option < ButtonHander.Number_Of_Options - 1)
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "\\", new Vector2(1050 + 3, 273), Color.Black * Math.Abs(BikeFlashTimer));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "\\", new Vector2(1050, 270), Color.White * Math.Abs(BikeFlashTimer));

                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "/", new Vector2(1050 + 3, 333), Color.Black * Math.Abs(BikeFlashTimer));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "/", new Vector2(1050, 330), Color.White * Math.Abs(BikeFlashTimer));
                    }
                    if (ButtonHander.Current_Option > 0)
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "/", new Vector2(200 + 3, 273), Color.Black * Math.Abs(BikeFlashTimer));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "/", new Vector2(200, 270), Color.White * Math.Abs(BikeFlashTimer));


                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "\\", new Vector2(200 + 3, 333), Color.Black * Math.Abs(BikeFlashTimer));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "\\", new Vector2(200, 330), Color.White * Math.Abs(BikeFlashTimer));
                    }


                }
                #endregion

                // The banner rises and grows with Scale: at Scale 1 it sits at y 370 − 30 − 20 =
                // 320 at 1.45 size, and at 2.0 at y 230 at 2.9 size.
                Parent.guiBatch.Draw(TextureStageSelect, new Vector2(640, 370 - TextureHandler.Scale * 30 - (20 * (TextureHandler.Scale * TextureHandler.Scale))), null, Color.White, 0, new Vector2(640, 360), TextureHandler.Scale * 1.45f, SpriteEffects.None, 0);

                Parent.guiBatch.End();

                // Translating the centre (640, 360) to the origin, rotating, then translating back
                // makes everything drawn afterwards turn about the screen centre by
                // TextureHandler.angle.
                Matrix Titlematrix = Matrix.CreateTranslation(new Vector3(-640, -360, 0));


                Titlematrix *= Matrix.CreateRotationZ(TextureHandler.angle);
                Titlematrix *= Matrix.CreateTranslation(new Vector3(640, 360, 0));

                Parent.guiBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Titlematrix);

                if (TextureHandler.Scale >= 1.6f)
                {
                    if (ButtonHander.Current_Option < ButtonHander.Number_Of_Options - 1)
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "\\", new Vector2(1090 + 3, 273), Color.Black * Math.Abs(BikeFlashTimer));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "\\", new Vector2(1090, 270), Color.White * Math.Abs(BikeFlashTimer));

                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "/", new Vector2(1090 + 3, 333), Color.Black * Math.Abs(BikeFlashTimer));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "/", new Vector2(1090, 330), Color.White * Math.Abs(BikeFlashTimer));
                    }
                    if (ButtonHander.Current_Option > 0)
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "/", new Vector2(150 + 3, 273), Color.Black * Math.Abs(BikeFlashTimer));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "/", new Vector2(150, 270), Color.White * Math.Abs(BikeFlashTimer));


                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "\\", new Vector2(150 + 3, 333), Color.Black * Math.Abs(BikeFlashTimer));
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "\\", new Vector2(150, 330), Color.White * Math.Abs(BikeFlashTimer));
                    }
                    // Trial locks take priority over token locks and force the hall of fame closed
                    // for entries beyond the trial's 12-token allowance.
                    if (!TokensRequried.CanPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option], 12) && Guide.IsTrialMode)
                    {
                        Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(600, 150), Color.White);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Purchase", new Vector2(453, 503), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Purchase", new Vector2(450, 500), Color.White);
                        Parent.guiBatch.Draw(Parent.buttonY, new Vector2(740, 505), Color.White);

                        showhalloffame = false;

                        if (ButtonHander.Button_Texts[ButtonHander.Current_Option] == "crazy levels" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "unhinged levels")
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Levels Locked!", new Vector2(460 + 3, 300 + 3), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "These levels are not avalible in the demo", new Vector2(200 + 3, 400 + 3), Color.Black);

                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Levels Locked!", new Vector2(460, 300), Color.White);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "These levels are not avalible in the demo", new Vector2(200, 400), Color.White);
                        }
                        else
                        {
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Level Locked!", new Vector2(470 + 3, 300 + 3), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "This level is not avalible in the demo", new Vector2(260 + 3, 400 + 3), Color.Black);

                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Level Locked!", new Vector2(470, 300), Color.White);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "This level is not avalible in the demo", new Vector2(260, 400), Color.White);
                        }

                    }
                    else if (!TokensRequried.CanPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option], TokenHandler.GetNumberOfCollectedTokens()))
                    {
                            if (!TokensRequried.CanPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option], TokenHandler.GetNumberOfCollectedTokens()))
                            {
                                Parent.guiBatch.Draw(Parent.PadLockIcon, new Vector2(640, 220), null, Color.White, 0.0f, new Vector2(48, 64), 1, SpriteEffects.None, 0.0f);
                            }

                            if (ButtonHander.Button_Texts[ButtonHander.Current_Option] == "crazy levels" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "normal levels" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "unhinged levels")
                            {
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Stage Locked!", new Vector2(470 + 3, 300 + 3), Color.Black);
                                // The shortfall is the requirement minus collected tokens, for
                                // example 36 − 20 = 16 for the crazy set.
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "You need to collect " + (TokensRequried.TokenRequriedToPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option]) - TokenHandler.GetNumberOfCollectedTokens()).ToString() + " tokens to ", new Vector2(350 + 3, 400 + 3), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "unlock these levels", new Vector2(500 + 3, 450 + 3), Color.Black);

                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Stage Locked!", new Vector2(470, 300), Color.White);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "You need to collect " + (TokensRequried.TokenRequriedToPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option]) - TokenHandler.GetNumberOfCollectedTokens()).ToString() + " tokens to ", new Vector2(350, 400), Color.White);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "unlock these levels", new Vector2(500, 450), Color.White);

                            }
                            else
                            {
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Level Locked!", new Vector2(470 + 3, 300 + 3), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "You need to collect " + (TokensRequried.TokenRequriedToPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option]) - TokenHandler.GetNumberOfCollectedTokens()).ToString() + " tokens to ", new Vector2(350 + 3, 400 + 3), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "unlock this level", new Vector2(500 + 3, 450 + 3), Color.Black);

                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "Level Locked!", new Vector2(470, 300), Color.White);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "You need to collect " + (TokensRequried.TokenRequriedToPlayLevel(ButtonHander.Button_Texts[ButtonHander.Current_Option]) - TokenHandler.GetNumberOfCollectedTokens()).ToString() + " tokens to ", new Vector2(350, 400), Color.White);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "unlock this level", new Vector2(500, 450), Color.White);
                            }

                    }
                    else if (ButtonHander.Button_Texts[ButtonHander.Current_Option] == "crazy levels")
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "A collection of challenging levels", new Vector2(200 + 3, 300 + 3), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "A collection of challenging levels", new Vector2(200, 300), Color.White);

                    }
                    else if (ButtonHander.Button_Texts[ButtonHander.Current_Option] == "normal levels")
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "play the normal stages", new Vector2(300 + 3, 300 + 3), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "play the normal stages", new Vector2(300, 300), Color.White);
                    }
                    else if (ButtonHander.Button_Texts[ButtonHander.Current_Option] == "unhinged levels")
                    {
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "play the unhinged stages", new Vector2(300 + 3, 300 + 3), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "play the unhinged stages", new Vector2(300, 300), Color.White);
                    }
                    else
                    {


                            // The hall of fame replaces the stats card; the top holder is drawn
                            // before returning because the early return skips the final call.
                            if (showhalloffame)
                            {
                                DrawHallOfFame();

                                TextureHandler.DrawTopHolder(ref Parent.guiBatch);

                                return;
                            }

                            int _CurrentLevelTokens = TokenHandler.GetNumberOfCollectedTokens(ButtonHander.Button_Texts[ButtonHander.Current_Option]);
                            int _Number_Of_Tokens = TokenHandler.GetNumberOfTokens(ButtonHander.Button_Texts[ButtonHander.Current_Option]);

                            int _LifeTimeCollected = TokenHandler.GetNumberOfCollectedTokens();
                            int _LifeTimeTokens = TokenHandler.GetNumberOfTokens();

                            // The level's token count shows only for levels that have tokens; the
                            // lifetime total always shows.
                            if (_Number_Of_Tokens > 0)
                            {
                                Parent.TexturePack.Game_Token.Draw(time, Parent.guiBatch, new Vector2(180, 480) + new Vector2(0, 20), Color.White);

                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, _CurrentLevelTokens.ToString() + " / " + _Number_Of_Tokens.ToString(), new Vector2(253, 493) + new Vector2(0, 30), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, _CurrentLevelTokens.ToString() + " / " + _Number_Of_Tokens.ToString(), new Vector2(250, 490) + new Vector2(0, 30), Color.White);
                            }

                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, _LifeTimeCollected.ToString() + " / " + _LifeTimeTokens.ToString(), new Vector2(953, 493) + new Vector2(0, 30), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, _LifeTimeCollected.ToString() + " / " + _LifeTimeTokens.ToString(), new Vector2(950, 490) + new Vector2(0, 30), Color.White);


                            Parent.TexturePack.Game_Token.Draw(time, Parent.guiBatch, new Vector2(880, 480) + new Vector2(0, 20), Color.White);



                            float[] MedalTimes = MedalHandler.GetTimes(ButtonHander.Button_Texts[ButtonHander.Current_Option]);
                            if (MedalTimes != null)
                            {
                                Parent.guiBatch.Draw(Parent.TexturePack.Medals[0], new Rectangle(200, 185, 40, 40), Color.White);
                                Parent.guiBatch.Draw(Parent.TexturePack.Medals[1], new Rectangle(550, 185, 40, 40), Color.White);
                                Parent.guiBatch.Draw(Parent.TexturePack.Medals[2], new Rectangle(800, 185, 40, 40), Color.White);

                                if (ButtonHander.Button_Texts[ButtonHander.Current_Option] == "long jump" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "wheely"
                                    || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "flip" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "coin dash")
                                {
                                    // Game-mode thresholds are shown as whole numbers, while time
                                    // thresholds are milliseconds formatted as times.
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Convert.ToInt32(MedalTimes[0]).ToString(), new Vector2(253, 193), Color.Black);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Convert.ToInt32(MedalTimes[1]).ToString(), new Vector2(603, 193), Color.Black);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Convert.ToInt32(MedalTimes[2]).ToString(), new Vector2(853, 193), Color.Black);

                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Convert.ToInt32(MedalTimes[0]).ToString(), new Vector2(250, 190), Color.White);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Convert.ToInt32(MedalTimes[1]).ToString(), new Vector2(600, 190), Color.White);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Convert.ToInt32(MedalTimes[2]).ToString(), new Vector2(850, 190), Color.White);
                                }
                                else
                                {
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 0, 0, (int)MedalTimes[0])), new Vector2(253, 193), Color.Black);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 0, 0, (int)MedalTimes[1])), new Vector2(603, 193), Color.Black);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 0, 0, (int)MedalTimes[2])), new Vector2(853, 193), Color.Black);

                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 0, 0, (int)MedalTimes[0])), new Vector2(250, 190), Color.White);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 0, 0, (int)MedalTimes[1])), new Vector2(600, 190), Color.White);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(new TimeSpan(0, 0, 0, 0, (int)MedalTimes[2])), new Vector2(850, 190), Color.White);
                                }
                                


                                // The particle renderer needs the batch closed, so it is ended and
                                // begun again with the same rotation matrix.
                                Parent.guiBatch.End();
                                
                                Parent.SpriteBatchRender.RenderEffect(MedalEffect);

                                Parent.guiBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, Titlematrix);
                                byte gotwhatmedal = MedalHandler.GotMedal(ButtonHander.Button_Texts[ButtonHander.Current_Option]);
                                if (MedalZoom > 1)
                                {
                                    MedalZoom -= (float)time.ElapsedGameTime.TotalMilliseconds / 30;
                                }
                                else
                                {
                                    MedalZoom = 1;
                                }
                                // A value of 4 means no medal and draws nothing; 0 to 2 index the
                                // medal textures.
                                if (gotwhatmedal != 4)
                                {
                                    Parent.guiBatch.Draw(Parent.TexturePack.Medals[gotwhatmedal],
                                        new Vector2(590, 234),
                                        null, Color.White,
                                        0.0f,
                                        new Vector2(64, 64) * MedalZoom / 4.0f, MedalZoom,
                                        SpriteEffects.None, 0.0f);
                                }

                                string PersonalBestToDraw = "";
                                string LastAttempt = "";

                                if (ButtonHander.Button_Texts[ButtonHander.Current_Option] == "long jump" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "wheely"
                                    || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "flip" || ButtonHander.Button_Texts[ButtonHander.Current_Option] == "coin dash")
                                {
                                    PersonalBestToDraw = MedalHandler.GetPbGame(ButtonHander.Button_Texts[ButtonHander.Current_Option]).ToString();
                                    LastAttempt = MedalHandler.GetLastAttemptGame(ButtonHander.Button_Texts[ButtonHander.Current_Option]).ToString();
                                }
                                else
                                {
                                    PersonalBestToDraw = MedalHandler.GetPb(ButtonHander.Button_Texts[ButtonHander.Current_Option]);
                                    LastAttempt = MedalHandler.GetLastAttempt(ButtonHander.Button_Texts[ButtonHander.Current_Option]);
                                }

                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Personal Best:", new Vector2(393, 343), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Personal Best:", new Vector2(390, 340), Color.White);

                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, PersonalBestToDraw, new Vector2(393, 383), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, PersonalBestToDraw, new Vector2(390, 383), Color.Yellow);

                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Last Attempt:", new Vector2(693, 343), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Last Attempt:", new Vector2(690, 340), Color.White);
                                
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, LastAttempt, new Vector2(693, 383), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, LastAttempt, new Vector2(690, 383), Color.Yellow);



                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Hall Of Fame", new Vector2(453, 583), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Hall Of Fame", new Vector2(450, 580 ), Color.White);
                                Parent.guiBatch.Draw(Parent.buttonX, new Vector2(730, 575), Color.White);
                            }

                    }

                }
                TextureHandler.DrawTopHolder(ref Parent.guiBatch);
            }

        }




        /// <summary>
        /// Elite-screen input: held Up or Down scroll 8 pixels per frame, left or right edges
        /// change the page between 0 and 5, and A closes the screen. Rankings are recomputed once
        /// each time the screen opens, and the view jumps to the player's row.
        /// </summary>
        public void UpdateEliteHallOfFame()
        {

            if (Parent.kb.IsKeyDown(Keys.Down) || Parent.Pad1.DPad.Down == ButtonState.Pressed || Parent.Pad1.ThumbSticks.Left.Y < -0.2)
            {
                if (CurrentEliteHallOfFameToDraw == 4)
                {
                    // The rank page's limit grows with its length: 100 entries give −29.4 × 110 =
                    // −3234. Other pages use the fixed −1740.
                    if (Offset > -29.4 * (RankScores.Count + MaxButtons))
                    {
                        Offset -= 8.0f;
                    }
                }
                else
                {
                    if (Offset > -1740)
                    {
                        Offset -= 8.0f;
                    }
                }

            }

            if (Parent.kb.IsKeyDown(Keys.Up) || Parent.Pad1.DPad.Up == ButtonState.Pressed || Parent.Pad1.ThumbSticks.Left.Y > 0.2)
            {
                if (Offset < 0)
                {
                    Offset += 8.0f;
                }
            }


            // A stick counts as a press only on the frame it crosses the 0.2 threshold, so holding
            // it moves one page.
            if ((Parent.kb.IsKeyDown(Keys.Left) && Parent.lastkb.IsKeyUp(Keys.Left) || ((Parent.Pad1.ThumbSticks.Left.X < -0.2 && Parent.LastPad1.ThumbSticks.Left.X >= -0.2) || (Parent.Pad1.DPad.Left == ButtonState.Pressed && Parent.LastPad1.DPad.Left == ButtonState.Released))))
            {

                if (CurrentEliteHallOfFameToDraw>0)
                {
                    CurrentEliteHallOfFameToDraw--;
                    LocateElitePos = true;
                }
            }
            if ((Parent.kb.IsKeyDown(Keys.Right) && Parent.lastkb.IsKeyUp(Keys.Right) || ((Parent.Pad1.ThumbSticks.Left.X > 0.2 && Parent.LastPad1.ThumbSticks.Left.X <= 0.2) || (Parent.Pad1.DPad.Right == ButtonState.Pressed && Parent.LastPad1.DPad.Right == ButtonState.Released))))
            {

                if (CurrentEliteHallOfFameToDraw < 5)
                {
                    CurrentEliteHallOfFameToDraw++;
                    LocateElitePos = true;
                }
            }

            if (!CalculatedRank)
            {
                CalculatedRank = true;
                CalculateRank();

                LocateElitePos = true;
            }

            if (Parent.kb.IsKeyDown(Keys.Enter) && Parent.lastkb.IsKeyUp(Keys.Enter) || Parent.Pad1.Buttons.A == ButtonState.Pressed && Parent.LastPad1.Buttons.A == ButtonState.Released)
            {
                // Resetting CalculatedRank makes the next opening recompute rankings with fresh
                // session stats.
                ShowEliteHallOfFame = false;
                Offset = 0;
                CalculatedRank = false;

            }

        }



        /// <summary>
        /// Adds ranking points to a name for a board position counted from 1: 1→500, 2→350, 3→230,
        /// 4→150, 5→120, 6 to 10 give 150 − 10 × pos (6→90, 10→50), and above 10 give 51 − pos
        /// (11→40, 50→1). Positions past 51 give negative points, and 0 or less gives nothing.
        /// </summary>
        void AddToEliteScore(ref string nam,int pos)
        {
            int scoretogive=0;
            if (pos > MaxButtons)
            {
                scoretogive = 51 - pos;

            
            }
            else if (pos > 5)
            {
                scoretogive = 150 - pos * MaxButtons;
            }
            else if (pos == 1)
            {
                scoretogive = 500;
            }
            else if (pos == 2)
            {
                scoretogive = 350;
            }
            else if (pos == 3)
            {
                scoretogive = 230;
            }
            else if (pos == 4)
            {
                scoretogive = 150;
            }
            else if (pos == 5)
            {
                scoretogive = 120;
            }

            bool alreadyin = false;


            if (RankScores.Count == 0)
            {
                RankScores.Add(new PlayStru(nam, scoretogive));
                return;
            }
            else
            {
                for (int i = 0; i < RankScores.Count; i++)
			    {
			        // Names are matched exactly, case included, so the same gamertag in different
			        // cases collects separate totals.
			        if (RankScores[i].Name == nam)
                    {
                        alreadyin = true;
                        RankScores[i].score += scoretogive;
                        break;
                    }
			    }
            }

            if (alreadyin == false)
            {
                RankScores.Add(new PlayStru(nam, scoretogive));
            }
        }










        /// <summary>
        /// Submits the player's session stats first so they count, when a gamer is signed in on
        /// the active controller, then sums points over every board.
        /// </summary>
        void CalculateRank()
        {

            // The session stats are submitted under the gamertag before totalling, so they are
            // ranked among the generated entries.
            if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler] != null)
            {
                Parent.GloableScores.Add_Score(SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag, Parent.Player1._Crashes, "crashes");
                Parent.GloableScores.Add_Score(SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag, Parent.Player1._Number_Of_Attemps, "attempts");
                Parent.GloableScores.Add_Score(SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag, new TimeSpan(0, 0, (int)Parent.Player1._Time_Spent).Ticks, "time played");
                Parent.GloableScores.Add_Score(SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag, Parent.Player1._BonesBroken, "bones broken");
                Parent.GloableScores.Add_Score(SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag, Parent.Player1._Engine_Blowups, "bikes blownup");
            }
            RankScores.Clear();

            // Every board in LevelScores counts, the stat boards included, and each entry's list
            // position gives its points.
            foreach (KeyValuePair<string, LevelScoreCollection> Board in Parent.GloableScores.LevelScores)
            {


                for (int i = 0; i < Parent.GloableScores.LevelScores[Board.Key].Scores.Count; i++)
                {


                    AddToEliteScore(ref Parent.GloableScores.LevelScores[Board.Key].Scores[i].Name, i + 1);


                }

            }
            #region user bubble sort

            // Descending bubble sort with a strict comparison, so equal scores keep their order.
            // Swapping field values lets one spare PlayStru serve as the buffer.
            PlayStru Buff = new PlayStru("", 0);
            for (int i = 0; i < RankScores.Count - 1;i++)
            {
                for (int j = 0; j < RankScores.Count - 1; j++)
                {
                    if (RankScores[j].score < RankScores[j+1].score)
                    {
                        Buff.score = RankScores[j].score;
                        Buff.Name = RankScores[j].Name;

                        RankScores[j].score = RankScores[j+1].score;
                        RankScores[j].Name = RankScores[j+1].Name;

                        RankScores[j + 1].score = Buff.score;
                        RankScores[j + 1].Name = Buff.Name;
                    }
                }

            }

            #endregion

        }

        /// <summary>
        /// Draws the elite page chosen by CurrentEliteHallOfFameToDraw: the rank page lists
        /// RankScores with an explanation, and other pages list their global board. It records the
        /// player's row while drawing, and when a jump was requested it scrolls so that row sits
        /// near the seventh visible line.
        /// </summary>
        public void DrawEliteHallOfFame(GameTime time)
        {

            int PlayerRow = 50;

            Parent.guiBatch.Draw(BlackLevel, new Vector2(124, 106), Color.White);

            float yoffset = 0.0f;


            Parent.guiBatch.Draw(TextureStageSelect, new Vector2(640, 370 - (20 * (TextureHandler.Scale * TextureHandler.Scale))), null, Color.White, 0, new Vector2(640, 360), TextureHandler.Scale * 1.45f, SpriteEffects.None, 0);


            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "hall of fame", new Vector2(640 - Parent.FontPack.DebugFontExtraLarge.MeasureString("hall of fame").X / 2 + 3, 120) + new Vector2(0, 3), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "hall of fame", new Vector2(640 - Parent.FontPack.DebugFontExtraLarge.MeasureString("hall of fame").X / 2, 120), Color.OrangeRed);

            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Total " + EliteScoreBoards[CurrentEliteHallOfFameToDraw], new Vector2(640 - Parent.FontPack.DebugFontLarge.MeasureString("Total " + EliteScoreBoards[CurrentEliteHallOfFameToDraw]).X / 2 + 3, 180) + new Vector2(0, 3), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Total " + EliteScoreBoards[CurrentEliteHallOfFameToDraw], new Vector2(640 - Parent.FontPack.DebugFontLarge.MeasureString("Total " + EliteScoreBoards[CurrentEliteHallOfFameToDraw]).X / 2, 180), Color.Yellow);


            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Continue", new Vector2(503, 603), Color.Black);
            Parent.guiBatch.DrawString(Parent.FontPack.DebugFontLarge, "Continue", new Vector2(500, 600), Color.White);

            // Runs from −255 to 255 and is used through Math.Abs, so the page arrows fade out and
            // back in over about half a second each way.
            FlashTimer += (int)time.ElapsedGameTime.TotalMilliseconds;

            if (FlashTimer > 255)
            {
                FlashTimer = -255;
            }


            if (CurrentEliteHallOfFameToDraw < 5)
            {
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, ">", new Vector2(860, 130), new Color(0, 0, 0) * (Math.Abs(FlashTimer) / 255.0f));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, ">", new Vector2(860, 127), new Color(255, 255, 255) * (Math.Abs(FlashTimer) / 255.0f));
            }
            if (CurrentEliteHallOfFameToDraw > 0)
            {
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "<", new Vector2(370, 130), new Color(0, 0, 0) * (Math.Abs(FlashTimer) / 255.0f));
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFontExtraLarge, "<", new Vector2(370, 127), new Color(255, 255, 255) * (Math.Abs(FlashTimer) / 255.0f));
            }

            Parent.guiBatch.Draw(Parent.buttonA, new Vector2(700, 600), Color.White);
            




            if (CurrentEliteHallOfFameToDraw == 4)
            {
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "Ranking points are", new Vector2(140, 360), Color.OrangeRed);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "calculated based", new Vector2(140, 390), Color.OrangeRed);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "on your current", new Vector2(140, 420), Color.OrangeRed);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "rank on each level.", new Vector2(140, 450), Color.OrangeRed);



                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "You do not get any", new Vector2(890, 360), Color.OrangeRed);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "ranking points ", new Vector2(890, 390), Color.OrangeRed);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "unless you are in", new Vector2(890, 420), Color.OrangeRed);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "the top 50 on a", new Vector2(890, 450), Color.OrangeRed);
                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, "level.", new Vector2(890, 480), Color.OrangeRed);



                for (int i = 0; i < RankScores.Count; i++)
                {
                    Color CurrentCol = Color.White;

                    if (SignedInGamer.SignedInGamers.Count > 0)
                    {
                        if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler] != null && i < RankScores.Count &&
                            RankScores[i].Name == SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag.ToString().ToLower())
                        {
                            CurrentCol = Color.Yellow;
                            PlayerRow = i + 1;
                        }
                        else
                        {
                            if (Parent.ProfileOne.Gamer_Frends != null)
                            {
                                foreach (FriendGamer friendGamer in Parent.ProfileOne.Gamer_Frends)
                                {
                                    if (friendGamer.Gamertag == RankScores[i].Name)
                                    {
                                        CurrentCol = Color.LightBlue;
                                    }


                                }
                            }
                        }
                    }


                    // Rows sit 40 pixels apart from y 292 and are drawn only between 226 and 580.
                    yoffset = 292 + i * 40 + Offset;

                    if (yoffset > 226 && yoffset < 580)
                    {

                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, (i + 1).ToString() + "#  " + RankScores[i].Name, new Vector2(400 + 3, yoffset + 3), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, (i + 1).ToString() + "#  " + RankScores[i].Name, new Vector2(400, yoffset), CurrentCol);

                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, RankScores[i].score.ToString(), new Vector2(800 + 3, yoffset + 3), Color.Black);
                        Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, RankScores[i].score.ToString(), new Vector2(800, yoffset), CurrentCol);
                    }


                }
            }
            else
            {


                if (Parent.GloableScores.LevelScores.ContainsKey(EliteScoreBoards[CurrentEliteHallOfFameToDraw]))
                {
                    for (int i = 0; i < Parent.GloableScores.LevelScores[EliteScoreBoards[CurrentEliteHallOfFameToDraw]].Scores.Count; i++)
                    {

                        Color CurrentCol = Color.White;
                        if (SignedInGamer.SignedInGamers.Count > 0)
                        {
                            if (SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler] != null &&
                                Parent.GloableScores.LevelScores[EliteScoreBoards[CurrentEliteHallOfFameToDraw]].Scores[i].Name ==
                                SignedInGamer.SignedInGamers[Parent.ProfileOne.Controler].Gamertag.ToLower())
                            {
                                CurrentCol = Color.Yellow;
                                PlayerRow = i + 1;
                            }
                            else
                            {

                                if (Parent.ProfileOne.Gamer_Frends != null)
                                {
                                    foreach (FriendGamer friendGamer in Parent.ProfileOne.Gamer_Frends)
                                    {
                                        if (friendGamer.Gamertag == Parent.GloableScores.LevelScores[EliteScoreBoards[CurrentEliteHallOfFameToDraw]].Scores[i].Name)
                                        {
                                            CurrentCol = Color.LightBlue;
                                        }


                                    }
                                }


                            }
                        }


                        yoffset = 292 + i * 40 + Offset;

                        if (yoffset > 226 && yoffset < 580)
                        {

                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, (i + 1).ToString() + "#  " + Parent.GloableScores.LevelScores[EliteScoreBoards[CurrentEliteHallOfFameToDraw]].Scores[i].Name, new Vector2(400 + 3, yoffset + 3), Color.Black);
                            Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, (i + 1).ToString() + "#  " + Parent.GloableScores.LevelScores[EliteScoreBoards[CurrentEliteHallOfFameToDraw]].Scores[i].Name, new Vector2(400, yoffset), CurrentCol);

                            if (EliteScoreBoards[CurrentEliteHallOfFameToDraw] == "crashes" || EliteScoreBoards[CurrentEliteHallOfFameToDraw] == "attempts"
                                || EliteScoreBoards[CurrentEliteHallOfFameToDraw] == "bones broken" || EliteScoreBoards[CurrentEliteHallOfFameToDraw] == "bikes blownup")
                            {
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Parent.GloableScores.LevelScores[EliteScoreBoards[CurrentEliteHallOfFameToDraw]].Scores[i].Score.ToString(), new Vector2(800 + 3, yoffset + 3), Color.Black);
                                Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, Parent.GloableScores.LevelScores[EliteScoreBoards[CurrentEliteHallOfFameToDraw]].Scores[i].Score.ToString(), new Vector2(800, yoffset), CurrentCol);
                            }
                            else
                            {
                                // Time boards are stored as ticks; "time played" uses the shared
                                // formatter, while other time boards use TimeSpan's own format.
                                TimeSpan theTimetoDraw = new TimeSpan(Math.Abs((long)Parent.GloableScores.LevelScores[EliteScoreBoards[CurrentEliteHallOfFameToDraw]].Scores[i].Score));
                                if (EliteScoreBoards[CurrentEliteHallOfFameToDraw] == "time played")
                                {

                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(theTimetoDraw), new Vector2(800 + 3, yoffset + 3), Color.Black);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, BelreRo.Timespan_To_String(theTimetoDraw), new Vector2(800, yoffset), CurrentCol);
                                }
                                else
                                {
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, theTimetoDraw.ToString(), new Vector2(800 + 3, yoffset + 3), Color.Black);
                                    Parent.guiBatch.DrawString(Parent.FontPack.DebugFont, theTimetoDraw.ToString(), new Vector2(800, yoffset), CurrentCol);
                                }





                            }
                        }


                    }
                }
            }
            // PlayerRow stays 50 when the player is not listed. For row 12 the offset is −200,
            // which puts the row at y 292 + 11 × 40 − 200 = 532; rows past 50 clamp to −1740.
            if (LocateElitePos == true)
            {
                if (PlayerRow > 7)
                {
                    Offset = ((PlayerRow - 7) * -40);
                }
                else
                {
                    Offset = 0;
                }
                if (PlayerRow > 50)
                {
                    Offset = -1740;
                }

                LocateElitePos = false;

            }
        }



        #endregion

        /// <summary>
        /// Mutable name and score pair so the rank sort can swap fields in place.
        /// </summary>
        private class PlayStru
        {
            public string Name;
            public int score;

            public PlayStru(string thename, int thescore)
            {
                Name = thename;
                score = thescore;
            }
        }
    }
}
