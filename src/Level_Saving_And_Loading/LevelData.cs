/*
 * Moves a level between its XML form (a Datuma) and Game1's live arrays. Saving opens the "Levels"
 * storage container, serializes a Datuma built from Game1 into a file, and disposes the container.
 * Loading deserializes a Datuma, either from that container or from a path in the game's files,
 * and passes it to Build. Build first takes the old pieces' bodies and geoms out of the physics
 * simulator and clears every slot array. It then copies the level's settings and refills each
 * array slot by slot, setting each pointer to the file's count. PercentCompleate climbs in steps
 * through Build and reaches 100 when a load ends.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using The_Gravity_Effect_2_The_Rise_Of_The;

namespace Level_Saving_And_Loading
{
    /// <summary>
    /// Reads and writes level files (.map), which are the XML of a Datuma. Reading rebuilds the
    /// whole level in Game1 from it; writing saves Datuma(Game1) into the "Levels" container.
    /// </summary>
    public class LevelData
    {
        /// <summary>
        /// How far the current load has got, 0 to 100, for the loading screen.
        /// </summary>
        public float PercentCompleate = 0;

        /// <summary>
        /// The game whose arrays, pointers, camera and physics simulator a load writes into, and
        /// whose current state a save serializes.
        /// </summary>
        private Game1 parent;
        private string DefaultMapPath;
        /// <summary>
        /// Set when an open begins and cleared by GotContainer; OpenContainer does not return while
        /// it is true.
        /// </summary>
        private bool WaitForContainer = false;
        /// <summary>
        /// The open "Levels" container, set by GotContainer and disposed by each save or load once
        /// its file is closed.
        /// </summary>
        private StorageContainer sc;

        /// <summary>
        /// Made in Game1's constructor, before physics and content exist, so it only keeps its
        /// arguments.
        /// </summary>
        public LevelData(Game1 theparent, string defaultmappath)
        {
            parent = theparent;
            DefaultMapPath = defaultmappath;
        }

        /// <summary>
        /// Callback for BeginOpenContainer; the device is passed as the state.
        /// </summary>
        private void GotContainer(IAsyncResult result)
        {
            // The device comes back as AsyncState, so the open is ended on the same device that
            // began it.
            sc = ((StorageDevice)result.AsyncState).EndOpenContainer(result);
            // Cleared only after sc is assigned, so OpenContainer returns with the container
            // ready.
            WaitForContainer = false;
        }

        private void OpenContainer(StorageDevice device)
        {
            WaitForContainer = true;
            // The device is passed as the state object because GotContainer reads it back to call
            // EndOpenContainer.
            device.BeginOpenContainer("Levels", new AsyncCallback(GotContainer), device);
            // Spins until GotContainer has set sc.
            while (WaitForContainer)
            {
            }
        }

        /// <summary>
        /// Saves the level into the "Levels" container of the chosen storage device.
        /// </summary>
        public void Save(string file)
        {
            // Saves to whichever device the device chooser holds in MainDevice at the time of the
            // call.
            SaveLevel(file, parent.DeviceHander.MainDevice);
        }

        public void SaveLevel(string file, StorageDevice device)
        {
            OpenContainer(device);
            // FileMode.Create replaces an existing file of the same name, so saving under an
            // existing name overwrites that level.
            using (Stream stream = sc.OpenFile(file, FileMode.Create))
            {
                XmlSerializer ser = new XmlSerializer(typeof(Datuma));
                // The Datuma is built from parent at this moment, so the file holds the level as
                // it stands when Save is called.
                ser.Serialize(stream, new Datuma(parent));
            }
            // Every call opens its own container, so it is disposed here rather than kept for the
            // next save or load.
            sc.Dispose();
        }

        /// <summary>
        /// Loads a level from the "Levels" container. The caller resets the player and takes the
        /// level start snapshot.
        /// </summary>
        public void LoadLevel(string file, StorageDevice device)
        {
            // Reset first, so the loading screen does not show the previous load's 100 while this
            // one runs.
            PercentCompleate = 0;
            OpenContainer(device);
            Datuma level;
            using (Stream stream = sc.OpenFile(file, FileMode.Open))
            {
                XmlSerializer ser = new XmlSerializer(typeof(Datuma));
                level = (Datuma)ser.Deserialize(stream);
            }
            // The container is closed before Build, which needs only the deserialized Datuma.
            sc.Dispose();
            Build(level);
            // Build stops at 90, so this marks the load as finished.
            PercentCompleate = 100;
        }

        /// <summary>
        /// Loads a level from the game's files by path (the menu's level select and teleporter
        /// link -3), then puts the player at its start and takes the level start snapshot that
        /// restarts go back to. Every caller passes false for both flags; they are not read.
        /// </summary>
        public void Load(string path, bool flag1, bool flag2)
        {
            PercentCompleate = 0;
            Datuma level;
            // Reads straight from the game's own files, so no storage device or container is
            // involved.
            using (Stream stream = File.OpenRead(path))
            {
                XmlSerializer ser = new XmlSerializer(typeof(Datuma));
                level = (Datuma)ser.Deserialize(stream);
            }
            Build(level);
            // Recorded after Build, so the stored path names the level now in place.
            parent._currentfilepath = path;

            // Tokens the profile has already collected on this level show as collected, so a
            // finish does not write them back as not collected. The level is named by its file.
            bool[] collected = parent.Menus.TokenHandler.GetTokensForLevel(Path.GetFileNameWithoutExtension(path));
            // tokenpointer now holds the file's token count. With 3 tokens and a profile array
            // {true, false}, token 0 is marked collected and token 1 is not. Token 2 keeps its
            // starting flag, because i < collected.Length fails.
            for (int i = 0; i < parent.tokenpointer; i++)
            {
                if (parent.GameTokens[i] != null && collected != null && i < collected.Length)
                    parent.GameTokens[i].Collected = collected[i];
            }

            // This has to follow Build, which sets Player1StartLoc from the file.
            parent.Player1.Reset(parent.Player1StartLoc);
            // Taken last, so the snapshot holds the restored token flags and the reset player.
            parent.CreateLevelStartData(false);
            PercentCompleate = 100;
        }

        /// <summary>
        /// Removes the old level's pieces from the physics and builds the new level from level.
        /// Slots keep their index, because pieces name each other by index; an empty slot is
        /// marked in the file by the value the saver writes for it and is left null here.
        /// </summary>
        private void Build(Datuma level)
        {
            Game1 p = parent;

            #region remove the old level
            // These loops use the old level's pointers, which are only overwritten later in Build.
            // Joints go out of the simulator before the bodies they pin.
            for (int i = 0; i < p.JointPointer; i++)
                if (p.GameJoints[i] != null)
                    p.physicsSimulator.Remove(p.GameJoints[i].Joint);
            for (int i = 0; i < p.ObjectPointer; i++)
                if (p.GameObjects[i] != null)
                {
                    p.physicsSimulator.Remove(p.GameObjects[i].Col);
                    p.physicsSimulator.Remove(p.GameObjects[i].body);
                }
            for (int i = 0; i < p.tokenpointer; i++)
                if (p.GameTokens[i] != null)
                {
                    p.physicsSimulator.Remove(p.GameTokens[i].col);
                    p.physicsSimulator.Remove(p.GameTokens[i].body);
                }
            for (int i = 0; i < p.SwitchPointer; i++)
                if (p.GameSwitchs[i] != null)
                {
                    p.physicsSimulator.Remove(p.GameSwitchs[i].Col);
                    p.physicsSimulator.Remove(p.GameSwitchs[i].body);
                }
            for (int i = 0; i < p.rollingstonepointer; i++)
                if (p.GameRollingStones[i] != null)
                {
                    p.physicsSimulator.Remove(p.GameRollingStones[i].Col);
                    p.physicsSimulator.Remove(p.GameRollingStones[i].body);
                }
            // Each array is cleared over its whole length, not just up to its pointer, so a
            // smaller level leaves no old pieces behind its counts. Gravity fields, teleporters,
            // backdrops, soldiers, lights, regions and particle triggers are only cleared here,
            // since none of their parts were removed from the simulator above.
            Array.Clear(p.GameJoints, 0, p.GameJoints.Length);
            Array.Clear(p.GameObjects, 0, p.GameObjects.Length);
            Array.Clear(p.GameTokens, 0, p.GameTokens.Length);
            Array.Clear(p.GameSwitchs, 0, p.GameSwitchs.Length);
            Array.Clear(p.GameRollingStones, 0, p.GameRollingStones.Length);
            Array.Clear(p.GameGravityFields, 0, p.GameGravityFields.Length);
            Array.Clear(p.GameTeleporters, 0, p.GameTeleporters.Length);
            Array.Clear(p.GameBackDrops, 0, p.GameBackDrops.Length);
            Array.Clear(p.GameSolders, 0, p.GameSolders.Length);
            Array.Clear(p.GameLights, 0, p.GameLights.Length);
            Array.Clear(p.GameRegions, 0, p.GameRegions.Length);
            Array.Clear(p.GameParticalTrigger, 0, p.GameParticalTrigger.Length);
            p.CoinPos.Clear();
            PercentCompleate = 10;
            #endregion

            #region scalars
            p.Player1StartLoc = level.StartLocPlayerOne;
            p.Level_Editor_Texture_Set = level.Level_Editor_Set;
            p.Level_Editor_Planet = level.Level_Editor_Planet;
            p.Level_Editor_PlanetAngle = level.Level_Editor_Planet_Angle;
            // Camera_Min gives the left and top limits and Camera_Max the right and bottom ones.
            p.camera.CamaraBoundryLeft = level.Camera_Min.X;
            p.camera.CamaraBoundryUp = level.Camera_Min.Y;
            p.camera.CamaraBoundryRight = level.Camera_Max.X;
            p.camera.CamaraBoundryDown = level.Camera_Max.Y;
            p.Day_System = level.Day_System;
            #endregion

            #region objects
            // The pointer is set to the file's count with empty slots included, so any loop up to
            // ObjectPointer meets nulls and has to test for them.
            p.ObjectPointer = level.NumberOfObjects;
            for (int i = 0; i < level.NumberOfObjects; i++)
            {
                // A slot saved at this position is skipped and left null, so the pieces after it
                // keep their indices.
                if (level.objectpos[i] == new Vector2(-999999, -999999))
                    continue;
                // obj_Points_Pointer is the number of stored points in use, and only that many are
                // copied. A pointdata of 8 points with a pointer of 5 gives a 5-point outline.
                Vector2[] points = new Vector2[level.obj_Points_Pointer[i]];
                Array.Copy(level.obj_Points[i].pointdata, points, points.Length);
                GameObjectsClass obj = new GameObjectsClass(p, points, level.objectpos[i], level.mass[i], level.Static[i], level.imgid[i],
                    level.obj_Hurt[i], level.obj_OneWay[i], level.obj_bounce[i], level.obj_slow[i]);
                // The grids are flattened as [x,y] -> x*8+y (see pointd).
                for (int x = 0; x < 10; x++)
                {
                    for (int y = 0; y < 8; y++)
                    {
                        // Tile (2, 3) is read from element 2*8+3 = 19 of each flattened grid.
                        obj.Tiles[x, y] = level.obj_Points[i].ImgTiles[x * 8 + y];
                        obj.Tiles_Layer[x, y] = level.obj_Points[i].ImgLayer[x * 8 + y];
                        obj.Tiles_Set[x, y] = level.obj_Points[i].ImgType[x * 8 + y];
                    }
                }
                // These are set after construction, so the saved rotation, velocity, enabled state
                // and friction take the place of whatever the constructor gave.
                obj.body.Rotation = level.rotation[i];
                obj.body.LinearVelocity = level.vel[i];
                obj.body.Enabled = level.obj_Enabled[i];
                obj.Col.FrictionCoefficient = level.friction[i];
                obj.type = level.type[i];
                obj.IsRotating = level.obj_IsRotating[i];
                obj.RotatingSpeed = level.obj_RotatingSpeed[i];
                obj._Moving_Pos_One = level.obj_startpoint[i];
                obj._Moving_Pos_Two = level.obj_endpoint[i];
                obj.speed = level.obj_plat_speed[i];
                obj.WaitTimer = level.obj_plat_wait[i];
                p.GameObjects[i] = obj;
            }
            PercentCompleate = 40;

            // Joints pin objects together, so they come after the objects.
            p.JointPointer = level.JointPointer;
            for (int i = 0; i < level.JointPointer; i++)
            {
                jointdata joint = level.Joints[i];
                // A joint with both ends at -1 is an empty slot and stays null.
                if (joint.body1 == -1 && joint.body2 == -1)
                    continue;
                // body1 and body2 are indices into GameObjects, so the objects have to be filled
                // before this runs.
                p.GameJoints[i] = new JointClass(p, joint.body1, joint.body2, joint.Pos);
            }
            PercentCompleate = 50;
            #endregion

            #region gravity fields, switches, teleporters, regions
            p.gravityfieldpointer = level.NumberOfGravityFields;
            for (int i = 0; i < level.NumberOfGravityFields; i++)
            {
                // A strength of -1 marks an empty field slot.
                if (level.strenth[i] == -1)
                    continue;
                GravityFieldClass field = new GravityFieldClass();
                field.rect = level.gravpos[i];
                // A circle field's centre is the rect's X,Y.
                field.CirPos = new Vector2(level.gravpos[i].X, level.gravpos[i].Y);
                field.gravity = level.gravity[i];
                field.RectField = level.recttype[i];
                field.on = level.on[i];
                field.Strength = level.strenth[i];
                field.RotateCam = level.rotatecam[i];
                field.Visible = level.grav_Visible[i];
                p.GameGravityFields[i] = field;
            }

            p.SwitchPointer = level.NumberOfSwtichs;
            for (int i = 0; i < level.NumberOfSwtichs; i++)
            {
                // A link of -2 marks an empty switch slot. Other values name a gravity field slot
                // by index, and those slots were filled just above.
                if (level.gravlinkto[i] == -2)
                    continue;
                SwitchesClass sw = new SwitchesClass(p, level.switchpos[i], level.switchrotation[i]);
                sw.gravityfieldid = level.gravlinkto[i];
                sw.StayOn = level.switchstayon[i];
                sw.Pan = level.pan[i];
                sw.timer = level.switchtimer[i];
                sw.Activated = level.Activated[i];
                sw.LastState = level.LastState[i];
                p.GameSwitchs[i] = sw;
            }

            p.TeleporterPointer = level.NumberOfTeleporters;
            for (int i = 0; i < level.NumberOfTeleporters; i++)
            {
                // -3 is also a real link (load the next part), so an empty slot is -3 with no
                // rectangle.
                if (level.linkto[i] == -3 && level.teleporterspos[i] == Rectangle.Empty)
                    continue;
                p.GameTeleporters[i] = new TeliporterClass(level.teleporterspos[i], p);
                p.GameTeleporters[i].LinkToTeliporter = level.linkto[i];
            }

            p.RegionPointer = level.NumberOfRegions;
            for (int i = 0; i < level.NumberOfRegions; i++)
            {
                if (level.regionpos[i] == Rectangle.Empty)
                    continue;
                // The region is made at the centre of its rectangle, and then the full rectangle
                // is set. A rectangle at (100, 200) sized 50 by 40 gives (125, 220).
                p.GameRegions[i] = new RegionClass(level.thetype[i], new Vector2(level.regionpos[i].Center.X, level.regionpos[i].Center.Y), p);
                p.GameRegions[i].Rect = level.regionpos[i];
                p.GameRegions[i].idnumber = level.idnumber[i];
                p.GameRegions[i].LenghtOfActivation = level.region_timer[i];
            }
            PercentCompleate = 60;
            #endregion

            #region backdrops, lights, particle triggers, coins
            p.BackdropPointer = level.NumberOfBackdrops;
            for (int i = 0; i < level.NumberOfBackdrops; i++)
            {
                // A layer of -1 marks an empty backdrop slot.
                if (level.layer[i] == -1)
                    continue;
                backdropclass back = new backdropclass();
                back.Layer = level.layer[i];
                back.Pos = level.backdroppos[i];
                back.imgid = level.backdropimgid[i];
                back.LockXAxis = level.LockTheXAxis[i];
                back.LockYAxis = level.LockTheYAxis[i];
                p.GameBackDrops[i] = back;
            }

            p.LightPointer = level.NumberOfLights;
            for (int i = 0; i < level.NumberOfLights; i++)
            {
                // A brightness of -1 marks an empty light slot.
                if (level.lightBrightness[i] == -1)
                    continue;
                p.GameLights[i] = new LightClass(p, level.light_Pos[i], level.lightBrightness[i]);
                p.GameLights[i].IsPointLight = level.light_IsPointLight[i];
            }

            p.ParticalTriggerPointer = level.NumberOfParticals;
            for (int i = 0; i < level.NumberOfParticals; i++)
            {
                // A type of 255 marks an empty particle trigger slot.
                if (level.Partical_Type[i] == 255)
                    continue;
                p.GameParticalTrigger[i] = new ParticalEffectClass(new Vector2(level.Partical_Pos[i].X, level.Partical_Pos[i].Y), p.Content);
                p.GameParticalTrigger[i].Area = level.Partical_Pos[i];
                p.GameParticalTrigger[i].Partical_Id = level.Partical_Type[i];
                p.GameParticalTrigger[i].On_Collision = level.Partical_On_Col[i];
            }

            // Coins are a list rather than a slot array, so they are appended in order, and a null
            // list means the level has no coins.
            if (level.TheCoinPos != null)
                foreach (Vector2 c in level.TheCoinPos)
                    p.CoinPos.Add(new CoinClass(c));
            PercentCompleate = 70;
            #endregion

            #region tokens, rolling stones, soldiers
            p.tokenpointer = level.NumberOfTokens;
            for (int i = 0; i < level.NumberOfTokens; i++)
            {
                // A token whose X is negative infinity is an empty slot.
                if (float.IsNegativeInfinity(level.Token_Pos[i].X))
                    continue;
                p.GameTokens[i] = new TokenClass(level.Token_Pos[i], p);
                p.GameTokens[i].Id = level.Token_Id[i];
            }
            PercentCompleate = 80;

            p.rollingstonepointer = level.NumberOfRollingStones;
            for (int i = 0; i < level.NumberOfRollingStones; i++)
            {
                // A slot at this position is skipped and stays null.
                if (level.RollingStonesPos[i] == new Vector2(-9993, -9993))
                    continue;
                p.GameRollingStones[i] = new RollingStoneClass(p, level.RollingStonesPos[i]);
                p.GameRollingStones[i].body.Rotation = level.RollingStonesRotation[i];
                p.GameRollingStones[i].body.LinearVelocity = level.RollingStonesVel[i];
            }

            p.SolderPointer = level.NumberOfSolders;
            for (int i = 0; i < level.NumberOfSolders; i++)
            {
                // The same position marks an empty soldier slot.
                if (level.solderpos[i] == new Vector2(-9993, -9993))
                    continue;
                p.GameSolders[i] = new EnimyPlayerClass(p, level.solderpos[i]);
            }
            PercentCompleate = 90;
            #endregion
        }
    }
}
