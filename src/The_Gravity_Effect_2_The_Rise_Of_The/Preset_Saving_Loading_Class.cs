/*
 * Saves and loads the level editor's platform presets as XML in a storage container.
 * Presets_Struct copies parent.Platform_Presents, up to Platform_Presents_Pointer entries, into an
 * array of EnginPlatformPresetStru values and marks empty slots with imgid -1. Save serialises
 * that array once the container has opened. Load only starts opening the container;
 * GotStorageContainer does the reading when the open completes, rebuilding each non-empty slot
 * back into parent.Platform_Presents and restoring the pointer.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using System.IO;
using System.Xml.Serialization;
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
	public struct EnginPlatformPresetStru
	{
			public int imgid;
			public  bool IsOneWay;
			 public bool Hurt;
			 public byte[] Tiles;
			 public byte[] Tiles_Layer;
			 public byte _Tiles_X;
			 public byte _Tiles_Y;
			 public Vector2[] Points;
			 public int Number_Of_Points;
			 public EnginPlatformPresetStru(Vector2[] points,int numberofpoints,byte idnumer,byte[,] tiles,byte[,] tileslayer)
			{
				_Tiles_X = 0;
		 		_Tiles_Y = 0;
		 		IsOneWay = true;
		 		Hurt = true;
				// Tiles holds 90 bytes and Tiles_Layer 80; the largest grid, 10 by 8, fills 80
				// entries, so each listed id fits both arrays.
				Tiles = new byte[90];
				Tiles_Layer = new byte[80];
		 		imgid = idnumer;
		 		Points = points ;
		 		Number_Of_Points = numberofpoints ;
				// Tile grid size comes from imgid: 0 gives 4x3, 1 gives 6x5, 2 gives 8x6, 3 gives
				// 10x8, and any other id leaves 0x0, so no tiles are copied.
				if (imgid == 0)
				{
				_Tiles_X = 4;
				_Tiles_Y = 3;
				}
				else if (imgid == 1)
				{
				_Tiles_X = 6;
				_Tiles_Y = 5;
				}
				else if (imgid == 2)
				{
				_Tiles_X = 8;
				_Tiles_Y = 6;
				}
				else if (imgid == 3)
				{
				_Tiles_X = 10;
				_Tiles_Y = 8;
				}
				int pointer = 0;
				// Flattens column by column, index = i * _Tiles_Y + j; for 8x6, tile (2,1) goes to
				// index 13. tiles and tileslayer must be at least _Tiles_X by _Tiles_Y.
				for (int i = 0; i < this._Tiles_X; i++)
				{
					for (int j = 0; j < this._Tiles_Y; j++)
					{
					Tiles[pointer] = tiles[i,j];
					Tiles_Layer[pointer] = tileslayer[i,j];
					
					pointer+=1;	
					}
				}
			}
	}
	
	public struct Presets_Struct
	{
		public EnginPlatformPresetStru[] pc;
		public int numberofpc;
		
		public Presets_Struct(EnginPlatformPresetClass[] presets,int numberofpresets)
		{
		 pc = new EnginPlatformPresetStru[numberofpresets] ;
		 // presets must hold at least numberofpresets entries; the Points and tile arrays are
		 // shared with the class objects, not copied.
		 for (int i = 0; i < numberofpresets;i++)
		 {
		 		if( presets[i] != null)
				{
		 		pc[i]._Tiles_X = presets[i]._Tiles_X;
		 		pc[i]._Tiles_Y = presets[i]._Tiles_Y;
		 		pc[i].Hurt = presets[i].Hurt;
		 		pc[i].imgid = presets[i].imgid ;
		 		pc[i].IsOneWay = presets[i].IsOneWay;
		 		pc[i].Number_Of_Points = presets[i].Number_Of_Points;
		 		pc[i].Points = presets[i].Points;
		 		pc[i].Tiles = presets[i].Tiles;
		 		pc[i].Tiles_Layer = presets[i].Tiles_Layer;
				}
				else
				{
					// A null slot keeps default fields except imgid, which the loader reads as
					// empty when it is -1.
					pc[i].imgid = -1;
				}
		 }
		 numberofpc = numberofpresets;
		}
	}
	

	
	public class Presets_Saving_Loading_Class
	{
		
		public Presets_Struct data;
		public Game1 parent = null;
		private bool waitforstoragecontainer = false;
		 private StorageContainer sc;
		public Presets_Saving_Loading_Class(Game1 TheParent)
		{
			this.parent = TheParent;
		}
		
		public void GotStorageContainer(IAsyncResult result)
		{
			
			// Runs when the container opened by Load is ready; the container is disposed at the
			// end whether or not the file exists or parsing succeeds.
			this.sc = this.parent.DeviceHander.MainDevice.EndOpenContainer(result);
 string filename = "presents.dat";
                 if (this.sc.FileExists(filename))
                 {
                     using (Stream stream = this.sc.OpenFile(filename, FileMode.Open))
                     {
                         try
                         {
							  XmlSerializer ser = new XmlSerializer(typeof(Presets_Struct));
							 data = new Presets_Struct();
							 data = (Presets_Struct)ser.Deserialize(stream);
							 for (int i = 0; i < data.numberofpc; i++)
							 {
							 	if (data.pc[i].imgid !=-1)
								{
									// Slots marked -1 are skipped, which leaves whatever
									// parent.Platform_Presents already holds at that index.
									this.parent.Platform_Presents[i] = new EnginPlatformPresetClass(data.pc[i].Points,data.pc[i].Number_Of_Points,(byte)data.pc[i].imgid,this.data.pc[i].Tiles,data.pc[i].Tiles_Layer);
									this.parent.Platform_Presents[i]._Tiles_X = data.pc[i]._Tiles_X ;
		 							this.parent.Platform_Presents[i]._Tiles_Y = data.pc[i]._Tiles_Y;
		 							this.parent.Platform_Presents[i].Hurt = data.pc[i].Hurt;
		 							this.parent.Platform_Presents[i].imgid = data.pc[i].imgid;
		 							this.parent.Platform_Presents[i].IsOneWay = data.pc[i].IsOneWay;
								}
							 }
							 
							 // Reached only if deserialising and copying both finish; an exception
							 // is swallowed by the empty catch, leaves the pointer unchanged and
							 // keeps the slots copied so far.
							 this.parent.Platform_Presents_Pointer = this.data.numberofpc;
                         }
                         catch
                         {}
                         finally
                         {
                             stream.Close();
                         }
                     }
                 }

                       this.sc.Dispose();
		}
		
		public void GotSaveContainer(IAsyncResult result)
		{
			this.sc = this.parent.DeviceHander.MainDevice.EndOpenContainer(result);
			this.waitforstoragecontainer = false;
		}
		
		 public void Load(string file,StorageDevice device)
         {
             if (file != null)
             {
                 if (device != null)
                 {

                    device.BeginOpenContainer("presets", new AsyncCallback(GotStorageContainer), null);
                 }
             }
         }

       public void Save(string file,StorageDevice device)
         {
       	// GotSaveContainer clears the flag, so this loop blocks until the container is open and sc
       	// is set.
       	this.waitforstoragecontainer = true;
       	device.BeginOpenContainer("presets", new AsyncCallback(GotSaveContainer), null);
       	while (this.waitforstoragecontainer)
       	{
       	}
			
		
			
			// Writes only when more than 204800 bytes are free, otherwise shows a message;
			// FileMode.Create replaces any existing file, and the container is disposed on both
			// paths.
			if (sc.StorageDevice.FreeSpace > 204800)
			{
				using (Stream stream = sc.OpenFile(file, FileMode.Create))
							{
						data = new Presets_Struct(parent.Platform_Presents,parent.Platform_Presents_Pointer);
						XmlSerializer serial = new XmlSerializer(typeof(Presets_Struct));
						serial.Serialize(stream, data);
					 }
			}
			else
				{
					parent.MessageBoxHander.NewMsg("Error","There is not enough free space","to save the file");
				}
		
					this.sc.Dispose();
 
             }
		
	}

	
}
