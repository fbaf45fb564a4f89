/*
 * Loads and saves the player's profile as XML in a storage container. Load and Save each start
 * opening the container, then spin until GotContainer stores it in sc and clears WaitForContainer,
 * so the callback has to run while this thread loops. Load deserialises a Datuma and pushes its
 * values into the parent game's player, sound, medal, bike, tutorial, token and ghost state. Save
 * serialises a new Datuma built from parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class ProfileData
    {
        public Datuma Profile;
		 private bool  WaitForContainer = false;
         private StorageContainer sc;
	
		public Game1 parent = null;
	
		public ProfileData(Game1 TheParent)
		{
			this.parent = TheParent;
		}
		
		
		public void GotContainer(IAsyncResult result)
		{
			this.sc = parent.DeviceHander.MainDevice.EndOpenContainer(result);
					
			this.WaitForContainer = false;
		}
		
		
		
		 public void Load(string file,StorageDevice device)
         {
			// Cleared first so that a container from an earlier call is not reused; with a null
			// file or device nothing else happens.
			sc = null;
             if (file != null && device != null)
             {
					if (device != null)
						{
						WaitForContainer = true;
						device.BeginOpenContainer("Osr Unhinged", new AsyncCallback(GotContainer), null);
                        }
					// Spins until GotContainer has run, so sc is set before use.
					while (this.WaitForContainer)
                    {
                    }
				Profile = new Datuma();
				
                 // A missing file leaves Profile as a fresh Datuma and changes no game state, and
                 // the container is still disposed.
                 if (this.sc.FileExists(file))
                 {

                     using (Stream stream = this.sc.OpenFile(file, FileMode.Open))
                     {
                         try
                         {
                             
							 XmlSerializer SerProfile = new XmlSerializer(typeof(Datuma));
                             Profile = (Datuma)SerProfile.Deserialize(stream);
							 
							 //Menus Use
							 
							 parent.Player1.ShowenPlanetoid = Profile.ShowenPlanetoid;
							 parent.Player1.ShowLongJump = Profile.ShowLongJump;
							 parent.Player1.ShowenFlip = Profile.ShowenFlip;
							 parent.Player1.ShowenBall = Profile.ShowenBall;
							 parent.Player1.ShowenRotator = Profile.ShowenRotator;
							 parent.Player1.ShowenCoinDash = Profile.ShowenCoinDash;
							
							 parent.Soundsystem.MusicVolume = Profile._Music_Volume;
							 parent.Soundsystem.EffectSystem.EffectVolume = Profile._Effect_Volume;
							 parent.RumbleLevel = Profile._Rumble_Level;
							 
							 //Medals set
							 if (Profile.PbTimes != null)
							 {
							 	// Medals and personal bests are copied only when PbTimes is
							 	// present; the parent's arrays must be at least as long as the
							 	// saved ones, with three medal slots per entry.
							 	for (int i = 0; i < Profile.CollectMedals.Length;i++)
								{
									parent.Menus.MedalHandler.CollectedMedals[i].Medals[0] = Profile.CollectMedals[i].Medals[0];
									parent.Menus.MedalHandler.CollectedMedals[i].Medals[1] = Profile.CollectMedals[i].Medals[1];
									parent.Menus.MedalHandler.CollectedMedals[i].Medals[2] = Profile.CollectMedals[i].Medals[2];
								}
							 
							 	//PB Times
							 	for (int i = 0; i < Profile.PbTimes.Length;i++)
							 	{
									parent.Menus.MedalHandler.Pb[i] = new PersonalBestTimeClass(Profile.PbTimes[i].Name,Profile.PbTimes[i].LvlTime);
							 	}
							 }
							 parent._Number_Of_Bikes_Own = Profile.Number_Of_Bikes_Own;
							 this.parent.Menus.CurrentBike = Profile.current_Bike_Selected;
							 // A saved count of 0 is raised to 1.
							 if (parent._Number_Of_Bikes_Own == 0)
							 {
							 	parent._Number_Of_Bikes_Own = 1;
							 }
							 if (Profile.HaveUsedBike != null)
							 {
							 // Copies parent._BikeSet.Length entries, so the saved HaveUsedBike
							 // array must be at least that long.
							 for (int i = 0; i < parent._BikeSet.Length; i++)
							 {
							 	parent.Menus.UsedBikes[i] = Profile.HaveUsedBike[i] ;
							 }
							 }
							 //Tutorials
							 parent._Showing_Tutorial_Number = Profile.Tutorial_Pos;
							 parent._Showing_Tutorial = false;
							 // A saved 0 becomes 1, and tutorials show while the number is below
							 // 9: a saved 0 or 8 shows one, while 9 or more does not.
							 if (parent._Showing_Tutorial_Number == 0)
							 {
							 	parent._Showing_Tutorial_Number = 1;
							 }
							 if (parent._Showing_Tutorial_Number < 9)
							 {
							 	parent._Showing_Tutorial = true;
							 }
							 
							 parent.Soundsystem.UpdateVolume();
							 // Divides by 10 to reach MasterVolume's 0 to 1 range, so a saved
							 // effect volume of 7 gives 0.7.
							 SoundEffect.MasterVolume = Profile._Effect_Volume/10f;
							 parent._Create_Fake_Scores = Profile.HaveAddComputerScores;
							 parent.Player1._Time_Spent = Profile.LengthOfPlay;
							 parent.Player1._Engine_Blowups = Profile.TotalBlowUps;
							 parent.Player1._Crashes = Profile.TotalCrahses;
							 parent.Player1._BonesBroken = Profile.TotalBonesBroken;
							 parent.Player1._Number_Of_Attemps = Profile.TotalAttemps;
							 parent.CurrentPlayerPreset = Profile.ControlerPreset ;
							 parent.Player1.ShowenEndGame = Profile.Shownendgame;
							 
							 //Tokens
							 for (int i = 0; i < Profile.TokensCollected.Length; i++)
							 {
							 	// Tokens are matched by index and copied only when the names agree
							 	// ignoring case, so a saved list in a different order skips the
							 	// mismatched entries.
							 	if (parent.Menus.TokenHandler.Tokens[i].Name.ToLower() == Profile.TokensCollected[i].Name.ToLower())
							 	{
							 	for (int j = 0; j < Profile.TokensCollected[i].Collected.Count;j++)
							 	{
						parent.Menus.TokenHandler.Tokens[i].Collected[j] = Profile.TokensCollected[i].Collected[j];
							 	}
							 	}
							 }
							 
							 if (Profile.PbGhost != null)
							 {
							 	// The personal ghost list is replaced, not merged, and each
							 	// ghost's segments are added in saved order.
							 	parent.GhostLevelData.PersonalData = new List<GhostData>();
							 for (int i = 0; i < Profile.PbGhost.Count; i++)
							 {
							 	parent.GhostLevelData.PersonalData.Add(new GhostData(Profile.PbGhost[i].LevelName,Profile.PbGhost[i].Bike));
							 	for (int j = 0; j < Profile.PbGhost[i].Segments.Count;j++)
							 	{
							 		parent.GhostLevelData.PersonalData[i].AddSegment(Profile.PbGhost[i].Segments[j]);
							 	}
							 }
							 }
							 
							 // A null version and v1.1 both set ResetScoreBoard and show an update
							 // message; any other version passes through unchanged.
							 if (Profile.SaveFileVersion == null)
							 {
							 	parent.MessageBoxHander.NewMsgConfirm("Update","save file has been updated.");
							 	parent.ResetScoreBoard = true;
							 }
							 
							 if (Profile.SaveFileVersion == "v1.1")
							 {
							 	parent.ResetScoreBoard = true;
							 	parent.MessageBoxHander.NewMsgConfirm("Update V 1.2","save file updated");
							 }

                         }
                         catch
                         {
                             // Disposed here because the rethrow skips the Dispose after the using
                             // block; finally still closes the stream.
                             this.sc.Dispose();
                             throw;
                         }
                         finally
                         {
                             stream.Close();
                         }
                     }
                 }

				this.sc.Dispose();
             }
         }

       public void Save(string file,bool loadfromstoragedevice,StorageDevice device)
         {
           if (device != null)
             {
             	
                     WaitForContainer = true;
					device.BeginOpenContainer("Osr Unhinged", new AsyncCallback(GotContainer), null);
					
                     while (this.WaitForContainer)
                     {
                     }
					 // The using block disposes the container when it ends; the file is written
					 // only with more than 153600 bytes free, otherwise a message is shown.
					 using (StorageContainer container = this.sc)
							{
						if (this.sc.StorageDevice.FreeSpace > 153600)
						{
						using (Stream stream = this.sc.OpenFile(file, FileMode.Create))
              			{
							// Profile is rebuilt from the current game state at save time, and
							// FileMode.Create replaces the old file with it.
							Profile = new Datuma(parent);
							XmlSerializer SerProfile = new XmlSerializer(typeof(Datuma));
							SerProfile.Serialize(stream, Profile);
					 	}
						}
						else
							{
							this.parent.MessageBoxHander.NewMsg("Error","Not enough free space to save progress.","Please free up some space in order","to save your progress");
						}
			     	}
					
					
					
					this.sc.Dispose();
 
             }
         }
		
		
}
}
