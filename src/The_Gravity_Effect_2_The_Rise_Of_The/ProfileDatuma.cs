/*
 * Captures the player's profile from the running Game1 in one record. The constructor reads from
 * Player1, Menus, Soundsystem and GhostLevelData, and collection-valued state is stored as arrays
 * or a new list. Everything is gathered in a single constructor call, and the version stamp is set
 * last.
 */
using System.Collections.Generic;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// The profile save record that ProfileData writes and reads with XmlSerializer. Not the level
    /// record Level_Saving_And_Loading.Datuma.
    /// </summary>
    public struct Datuma
    {
        /// <summary>
        /// These are public fields because XmlSerializer writes only public members. Each field
        /// name becomes the element name in the save file, so renaming a field, even a misspelled
        /// one, stops older saves from reading that value back.
        /// </summary>
        public bool ShowenPlanetoid;
        public bool ShowLongJump;
        public bool ShowenFlip;
        public bool ShowenBall;
        public bool ShowenRotator;
        public bool ShowenCoinDash;
        public bool Shownendgame;

        public int _Music_Volume;
        public int _Effect_Volume;
        public int _Rumble_Level;

        public PersonalBestTimeClass[] PbTimes;
        public CollectMedalsStruc[] CollectMedals;

        public byte Number_Of_Bikes_Own;
        public byte current_Bike_Selected;
        public bool[] HaveUsedBike;

        public byte Tutorial_Pos;
        public bool HaveAddComputerScores;

        public float LengthOfPlay;
        public int TotalBlowUps;
        public int TotalCrahses;
        public int TotalBonesBroken;
        public int TotalAttemps;

        public byte ControlerPreset;
        public TokenStruc[] TokensCollected;
        public List<GhostDataStru> PbGhost;

        /// <summary>
        /// "v1.2"; a missing version or "v1.1" makes ProfileData reset the scoreboard on load.
        /// </summary>
        public string SaveFileVersion;

        /// <summary>
        /// Takes everything ProfileData's Load puts back into the game.
        /// </summary>
        public Datuma(Game1 parent)
        {
            ShowenPlanetoid = parent.Player1.ShowenPlanetoid;
            ShowLongJump = parent.Player1.ShowLongJump;
            ShowenFlip = parent.Player1.ShowenFlip;
            ShowenBall = parent.Player1.ShowenBall;
            ShowenRotator = parent.Player1.ShowenRotator;
            ShowenCoinDash = parent.Player1.ShowenCoinDash;
            Shownendgame = parent.Player1.ShowenEndGame;

            _Music_Volume = parent.Soundsystem.MusicVolume;
            _Effect_Volume = parent.Soundsystem.EffectSystem.EffectVolume;
            _Rumble_Level = parent.RumbleLevel;

            // ToArray stores the medal, personal-best and token lists as arrays at this moment.
            PbTimes = parent.Menus.MedalHandler.Pb.ToArray();
            CollectMedals = parent.Menus.MedalHandler.CollectedMedals.ToArray();

            Number_Of_Bikes_Own = parent._Number_Of_Bikes_Own;
            current_Bike_Selected = parent.Menus.CurrentBike;
            HaveUsedBike = parent.Menus.UsedBikes;

            Tutorial_Pos = parent._Showing_Tutorial_Number;
            HaveAddComputerScores = parent._Create_Fake_Scores;

            LengthOfPlay = parent.Player1._Time_Spent;
            TotalBlowUps = parent.Player1._Engine_Blowups;
            TotalCrahses = parent.Player1._Crashes;
            TotalBonesBroken = parent.Player1._BonesBroken;
            TotalAttemps = parent.Player1._Number_Of_Attemps;

            ControlerPreset = parent.CurrentPlayerPreset;
            TokensCollected = parent.Menus.TokenHandler.Tokens.ToArray();

            // The list is created even when there are no personal ghosts. Zero runs gives an empty
            // PbGhost rather than null.
            PbGhost = new List<GhostDataStru>();
            for (int i = 0; i < parent.GhostLevelData.PersonalData.Count; i++)
            {
                // Each personal run gets a new GhostDataStru built from its level name and bike,
                // and its segments are then appended. The saved list therefore holds new entries,
                // not the live ones.
                GhostDataStru ghost = new GhostDataStru(parent.GhostLevelData.PersonalData[i].LevelName, parent.GhostLevelData.PersonalData[i].Bike);
                ghost.Segments.AddRange(parent.GhostLevelData.PersonalData[i].Segments);
                PbGhost.Add(ghost);
            }

            SaveFileVersion = "v1.2";
        }
    }
}
