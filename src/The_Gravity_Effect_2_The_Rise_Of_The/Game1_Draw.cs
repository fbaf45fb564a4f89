/*
 * Renders one full game frame into off-screen targets and then to the screen. GameDraw draws the
 * sky, parallax layers, backdrops, pickups, gravity-field particles, tiled physics objects and
 * foreground items into Post_Proccessing_Render_Target. When Day_System is non-zero, it then
 * builds a light map from the bike headlight, flames, tokens and ghost, and combines it with the
 * scene through the night shader, optionally bending the scene through the planet shader first.
 * The method expects gameBatch and guiBatch to already be begun when it is called, because it
 * draws before any Begin. It leaves both batches begun again on exit.
 */
using System;
using System.CodeDom;
using System.IO.Compression;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ProjectMercury;
using ProjectMercury.Emitters;
using ProjectMercury.Modifiers;
using ProjectMercury.Renderers;

using System.Xml.Serialization;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        public void GameDraw(ref GameTime time)
        {

            //Renders scene
            GraphicsDevice.SetRenderTarget(Post_Proccessing_Render_Target);

            // The scene target is drawn into through the gameBatch that is still open from before
            // the call, starting with the farthest background layer at the origin.
            gameBatch.Draw(TexturePack.GameLayers[3], Vector2.Zero, Color.White);

            if (Day_System != 0)
            {
               
                // Darkness comes from the sun's height, and the following checks clamp it to
                // 0..255. For example, a sun at Y 600 gives 150, and a sun at Y -40 gives 0. The
                // value is kept in a field because the headlight logic and the night shader read
                // it later.
                _night_amout = (int)(Game_Sun_Pos.Y / 4f);
                
                if (_night_amout < 0)
                    _night_amout = 0;

                if (_night_amout > 255)
                    _night_amout = 255;

                if (Level_Editor_Texture_Set != 2)
                {
                    // The star sky fades in with darkness: at _night_amout 150, it is drawn at
                    // about 59% opacity over the day background.
                    gameBatch.Draw(TexturePack.Night_Sky, Vector2.Zero, new Color(255, 255, 255) * (_night_amout / 255f));

                    if (Level_Editor_Planet)
                    {
                        // In planet mode the sun and moon sit at fixed heights and only move
                        // horizontally. The sun shows only while darkness is below 128, and the
                        // moon only from 200 upward, so between those values neither is drawn.
                        if (_night_amout < 128)
                        {
                            gameBatch.Draw(Game_Sun_Texture, new Vector2(Game_Sun_Pos.X, 50), Color.White);
                        }

                        if ((Day_System != 2) && (_night_amout >= 200))
                        {
                            gameBatch.Draw(Game_Moon, new Vector2(Game_Moon_Pos.X, 70), Color.White);
                        }
                    }
                    else
                    {
                        // Outside planet mode both bodies use their full positions. Day_System 2
                        // suppresses the moon in both modes.
                        gameBatch.Draw(Game_Sun_Texture, Game_Sun_Pos, Color.White);

                        if (Day_System != 2)
                            gameBatch.Draw(Game_Moon, Game_Moon_Pos, Color.White);
                    }
                }
                
            }


            if (Level_Editor_Texture_Set != 2)
            {
                // Three repeating layers scroll at a fraction of the camera movement, farthest
                // first. With the camera at (1000, 0), the far layer shifts 100 pixels, the middle
                // 200 and the near 300.
                for (int i = 0; i < 4; i++)
                {
                    gameBatch.Draw(TexturePack.GameLayers[2], GameLayers3[i] - camera.pos * 0.1f, Color.White);
                }

                for (int i = 0; i < 8; i++)
                {
                    gameBatch.Draw(TexturePack.GameLayers[1], GameLayers2[i] - camera.pos * 0.2f, Color.White);
                }

                for (int i = 0; i < 10; i++)
                {
                    gameBatch.Draw(TexturePack.GameLayers[0], GameLayers1[i] - camera.pos * 0.3f, Color.White);
                }
            }
            else 
            {
                // Texture set 2 uses stronger scroll factors. Its middle layer follows only the
                // camera's X and stays pinned at Y 0.
                for (int i = 0; i < 4; i++)
                {
                    gameBatch.Draw(TexturePack.GameLayers[2], GameLayers3[i] - camera.pos * 0.4f, Color.White);
                }

                for (int i = 0; i < 8; i++)
                {
                    gameBatch.Draw(TexturePack.GameLayers[1], new Vector2(GameLayers2[i].X - camera.pos.X * 0.6f, 0), Color.White);
                }

                for (int i = 0; i < 10; i++)
                {
                    gameBatch.Draw(TexturePack.GameLayers[0], GameLayers1[i] - camera.pos * 0.8f, Color.White);
                }
            }

            // Byte counters for the tile loops further down. They cap the tile indices the loop
            // can reach at 255.
            byte I;
            byte J;

           
            Vector2 ParallexMod = Vector2.Zero; 

            // First backdrop pass, limited to the slots in use up to BackdropPointer. It draws
            // layers at or behind the main plane, and anything with a Layer above 1 is left for
            // the foreground pass. imgid 0 entries are skipped here and drawn as flag animations
            // later.
            for (int i = 0; i < BackdropPointer; i++)
            {
                if (GameBackDrops[i] != null)
                {
                  
                    if (GameBackDrops[i].imgid != 0)
                    {
                        ParallexMod = Vector2.Zero; 

                       
                            if (GameBackDrops[i].imgid != 40)
                            {
                                if (GameBackDrops[i].imgid == 9)
                                {
                                    // Lava uses the animated sprite with no parallax and is drawn
                                    // here regardless of Layer.
                                    TexturePack.LavaSprite.Draw(time, gameBatch, GameBackDrops[i].Pos - camera.pos, Color.White);
                                }
                                else 
                                {                                   
                                    if (GameBackDrops[i].Layer <= 1)
                                    {
                                        // Layer doubles as the parallax factor on both axes. With
                                        // Layer 0.5 and the camera at (200, 100), the backdrop
                                        // shifts by (100, 50). Each lock flag forces the opposite
                                        // component to 1, so that axis tracks the camera exactly.
                                        ParallexMod.X = GameBackDrops[i].Layer; 
                                        ParallexMod.Y = GameBackDrops[i].Layer;

                                        if (GameBackDrops[i].LockYAxis == true)
                                            ParallexMod.X = 1; 

                                        if (GameBackDrops[i].LockXAxis == true)
                                            ParallexMod.Y = 1; 

                                        gameBatch.Draw(TexturePack.BackDropTextures[GameBackDrops[i].imgid], GameBackDrops[i].Pos - camera.pos * ParallexMod, Color.White);
                                    }                                
                                }
                            }
                            else
                            {
                                if (GameBackDrops[i].Layer <= 1)
                                {
                                    ParallexMod.X = GameBackDrops[i].Layer;
                                    ParallexMod.Y = GameBackDrops[i].Layer;

                                    if (GameBackDrops[i].LockYAxis == true)
                                        ParallexMod.X = 1;

                                    if (GameBackDrops[i].LockXAxis == true)
                                        ParallexMod.Y = 1;
                                }                               
                            }                  
                    }
                }
            }

            // The camera position plus (640, 400) is the reference point for the distance cull on
            // physics objects below.
            Vector2 PlayerPos = camera.pos + new Vector2(640, 400);

            foreach (CoinClass c in CoinPos)
            {
                if (!c.Collected)
                {
                    // The (16, 16) origin centres the coin sprite on its stored position.
                    // Collected coins stay in the list but are no longer drawn.
                    gameBatch.Draw(TexturePack.Gui_Coin_Texture, c.Pos - camera.pos, null, Color.White, 0, new Vector2(16, 16), 1f, SpriteEffects.None, 0);
                }
            }

            for (int i = 0; i < tokenpointer; i++)
            {
                if (GameTokens[i] != null)
                {
                    // Tokens receive the camera position and frame time by reference so they can
                    // place and animate themselves.
                    GameTokens[i].Draw(ref gameBatch, ref time, ref camera.pos);
                }
            }
            for (int i = 0; i < SwitchPointer; i++)
                if (GameSwitchs[i] != null)
                    GameSwitchs[i].Draw(ref gameBatch);
            for (int i = 0; i < SolderPointer; i++)
                if (GameSolders[i] != null)
                    GameSolders[i].Draw(ref gameBatch);

            // Emitter slots are reassigned from zero every frame, so each visible field claims the
            // next free emitter in list order.
            gravityfieldemitterpointer = 0;
            circulorGravityFieldEmitterPointer = 0;

            for (int i = 0; i < gravityfieldpointer; i++)
            {
                if (GameGravityFields[i] != null)
                {
                    if (GameGravityFields[i].on)
                    {
                        if (GameGravityFields[i].Visible)
                        {
                            if (GameGravityFields[i].RectField)
                            {
                                // Converts the field rectangle to screen space so it can be tested
                                // against the viewport. Off-screen fields get no particles.
                                Rectangle dest = new Rectangle(GameGravityFields[i].rect.X - (int)camera.pos.X, GameGravityFields[i].rect.Y - (int)camera.pos.Y, GameGravityFields[i].rect.Width, GameGravityFields[i].rect.Height);

                                if (ViewPort.Intersects(dest))
                                {
                                    if (gravityfieldemitterpointer < MaxGravityFieldEmitters)
                                    {
                                        // The particle gravity is the field's gravity plus normal
                                        // gravity, scaled by 5. The release angle is that vector's
                                        // direction plus a quarter turn. For a combined gravity of
                                        // (0, 1), Gravity becomes (0, 5), atan2 gives π/2, and the
                                        // release rotation is π.
                                        GravMod[gravityfieldemitterpointer].Gravity = (GameGravityFields[i].gravity + NormalGravity) * 5;

                                        BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].Modifiers[0] = GravMod[gravityfieldemitterpointer];
                                        BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].ReleaseRotation = (float)Math.Atan2(GravMod[gravityfieldemitterpointer].Gravity.Y, GravMod[gravityfieldemitterpointer].Gravity.X) + MathHelper.PiOver2;

                                        BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].Width = dest.Width;
                                        BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].Height = dest.Height;

                                        // The emitter is sized to the field and triggered at the
                                        // field's world-space centre. The render call later
                                        // applies MovementMatrix to it.
                                        BuildEmiters.GravityFieldEmiters[gravityfieldemitterpointer].Trigger(new Vector2(GameGravityFields[i].rect.X + dest.Width / 2, GameGravityFields[i].rect.Y + dest.Height / 2));

                                        gravityfieldemitterpointer++;
                                    }
                                }
                            }
                            else
                            {
                                // Circular fields use rect.Width as the diameter. The culling
                                // square is centred on CirPos in screen space.
                                Rectangle dest = new Rectangle((int)(GameGravityFields[i].CirPos.X - camera.pos.X) - GameGravityFields[i].rect.Width / 2, (int)(GameGravityFields[i].CirPos.Y - camera.pos.Y) - GameGravityFields[i].rect.Width / 2, GameGravityFields[i].rect.Width, GameGravityFields[i].rect.Width);

                                if (ViewPort.Intersects(dest))
                                {
                                    BuildEmiters.CircleGravityFieldEmitters[circulorGravityFieldEmitterPointer].Radius = GameGravityFields[i].rect.Width / 2;
                                    // The emitter radius is half the width, and the trigger point
                                    // is taken from rect.X and rect.Y rather than CirPos.
                                    BuildEmiters.CircleGravityFieldEmitters[circulorGravityFieldEmitterPointer].Trigger(new Vector2(GameGravityFields[i].rect.X, GameGravityFields[i].rect.Y));

                                    circulorGravityFieldEmitterPointer++;

                                    // Reaching the emitter limit ends the whole field loop, so any
                                    // remaining rectangular fields also get no particles this
                                    // frame.
                                    if (circulorGravityFieldEmitterPointer >= MaxGravityFieldEmitters)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            GhostLevelData.Draw(ref gameBatch);
            Player1.Draw(ref gameBatch);

            //end pre-render    

            gameBatch.End();
            // Both batches are ended so the particle renderer can draw into the same render
            // target. The flame effect is rendered without MovementMatrix; the other effects use
            // it.
            guiBatch.End();

            SpriteBatchRender.RenderEffect(BuildEmiters.FlameEmitter);
            SpriteBatchRender.RenderEffect(BuildEmiters.RockEmitter, ref MovementMatrix);
            SpriteBatchRender.RenderEffect(BuildEmiters.DustEmitter, ref MovementMatrix);
            SpriteBatchRender.RenderEffect(BuildEmiters.DustCloudEmitter, ref MovementMatrix);
         
            // Only the gravity emitters triggered this frame are rendered, counted by the pointer
            // from the loop above.
            for (int i = 0; i < gravityfieldemitterpointer; i++)
            {
                SpriteBatchRender.RenderEmitter(BuildEmiters.GravityFieldEmiters[i], ref MovementMatrix);
            }

            SpriteBatchRender.RenderEffect(BuildEmiters.ExsplotionEmitter, ref MovementMatrix);

            // Snow is rendered only when an effect exists and texture set 3 is active.
            if (SnowEffect != null && Level_Editor_Texture_Set == 3 )
            {
                SpriteBatchRender.RenderEffect(SnowEffect, ref MovementMatrix);
            }
      
            // Physics objects are drawn after the particles, so they appear on top of them.
            gameBatch.Begin();

            for (int i = 0; i < ObjectPointer; i++)
            {
                if (GameObjects[i] != null)
                {
                    //Lets not draw offscreen objects
                    if (MathHelper.Distance(PlayerPos.X, GameObjects[i].body.Position.X) < 1300 && MathHelper.Distance(PlayerPos.Y, GameObjects[i].body.Position.Y) < 1300)
                    {
                        for (I = 0; I < GameObjects[i]._Tiles_X; I++)
                        {
                            for (J = 0; J < GameObjects[i]._Tiles_Y; J++)
                            {
                                // Each 64-pixel tile's offset within the object is rotated by the
                                // body's rotation. At rotation 0, tile I=2, J=1 lands at the body
                                // position minus the camera plus (128, 64).
                                Game_Draw_Temp = (GameObjects[i].body.Position - camera.pos + Vector2.Transform(new Vector2(64 * I, 64 * J), Matrix.CreateRotationZ(GameObjects[i].body.Rotation)));

                                // A tile whose column and row indices are both 0 is treated as
                                // empty. Tiles_Set picks the sheet, Tiles picks the source column
                                // and Tiles_Layer picks the source row.
                                if (GameObjects[i].Tiles[I, J] != 0 || GameObjects[i].Tiles_Layer[I, J] != 0)
                                {
                                    if (GameObjects[i].body.Rotation == 0)
                                    {
                                        // Unrotated bodies are snapped to whole pixels with
                                        // Convert.ToInt32, which rounds halves to even. Rotated
                                        // bodies keep fractional positions.
                                        gameBatch.Draw(TexturePack.Tiles_Platforms[GameObjects[i].Tiles_Set[I, J]], new Vector2(Convert.ToInt32(Game_Draw_Temp.X), Convert.ToInt32(Game_Draw_Temp.Y)), new Rectangle(GameObjects[i].Tiles[I, J] * 64, GameObjects[i].Tiles_Layer[I, J] * 64, 64, 64), Color.White, GameObjects[i].body.Rotation, GameObjects[i].center, 1, SpriteEffects.None, 0);
                                    }
                                    else
                                    {
                                        gameBatch.Draw(TexturePack.Tiles_Platforms[GameObjects[i].Tiles_Set[I, J]], Game_Draw_Temp, new Rectangle(GameObjects[i].Tiles[I, J] * 64, GameObjects[i].Tiles_Layer[I, J] * 64, 64, 64), Color.White, GameObjects[i].body.Rotation, GameObjects[i].center, 1, SpriteEffects.None, 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // guiBatch is reopened here and closed together with gameBatch after the foreground
            // pass.
            guiBatch.Begin();
        
            //Player level editor draw                  
            if (this.Level_Editor_Texture_Set == 2)
            {
                // In texture set 2 the player is drawn a second time, above the tiled objects.
                Player1.Draw(ref gameBatch); 
            }

            if (this.GameMode == true)
            {
                // Turf is skipped while the level-creation flag is set. The TurfPos collection is
                // iterated directly, so it must not be changed during this loop.
                if (!_Thread_CreateLevelStart)
                {
                    foreach (TurfStruc tempTurf in TurfPos)
                    {
                        TurfStruc t = tempTurf;

                        // Turf positions are rounded to whole pixels. The source tile is column
                        // t.id of the TurfToDraw strip, and each piece is rotated about its own
                        // centre.
                        gameBatch.Draw(TexturePack.TurfTexture[TurfToDraw], new Vector2((float)Math.Round(t.Pos.X - camera.pos.X), (float)Math.Round(t.Pos.Y - camera.pos.Y)), new Rectangle(64 * t.id, 0, 64, 64), Color.White, t.rot, t.center, 1, SpriteEffects.None, 0);
                    }
                } 
            }

            // Second backdrop pass, drawn in front of the objects. ParallexMod is reused from the
            // first pass, but it is set again before every use here.
            for (int i = 0; i < BackdropPointer; i++)
            {
                if (GameBackDrops[i] != null)
                {
                    if (GameBackDrops[i].imgid == 0)
                    {
                        // Flag animations are drawn for every imgid 0 entry, at whatever Layer it
                        // has.
                        TexturePack.Game_Flag_Animations.Draw(time, gameBatch, GameBackDrops[i].Pos - camera.pos, Color.White);
                    }
                    else if (GameBackDrops[i].imgid == 9 && GameBackDrops[i].Layer > 1)
                    {
                        TexturePack.LavaSprite.Draw(time, gameBatch, GameBackDrops[i].Pos - camera.pos, Color.White);
                    }

                    if (GameBackDrops[i].Layer > 1 && GameBackDrops[i].imgid != 9)
                    {    
                        ParallexMod.X = GameBackDrops[i].Layer;
                        ParallexMod.Y = GameBackDrops[i].Layer;

                        if (GameBackDrops[i].LockYAxis == true)
                            ParallexMod.X = 1;

                        if (GameBackDrops[i].LockXAxis == true)
                            ParallexMod.Y = 1;

                        // Foreground parallax scales the whole screen offset rather than only the
                        // camera term. A Layer 1.5 item whose position minus the camera is (100,
                        // 40) is drawn at (150, 60), so it moves faster than the world.
                        gameBatch.Draw(TexturePack.BackDropTextures[GameBackDrops[i].imgid], (GameBackDrops[i].Pos - camera.pos) * ParallexMod, Color.White);
                    }
                }
            }

            // Effects registered in ParticalEffectClass.Effects are rendered last, above the
            // foreground backdrops.
            for (int i = 0; i < ParticalEffectClass.Effects.Count; i++)
            {
                SpriteBatchRender.RenderEffect(ParticalEffectClass.Effects[i].Effect, ref MovementMatrix);
            }

            guiBatch.End();

            gameBatch.End();

            // The finished scene target becomes the texture that both the lighting path and the
            // plain path draw to the screen.
            Post_Proccessing_Texture = Post_Proccessing_Render_Target;

            //end enviroment render
            if (Day_System != 0)
            {
                //Create light map from dynamic lights now ! 
                GraphicsDevice.SetRenderTarget(Light_Map_Render_Target);
                // The light map starts black, so only the light sources drawn below brighten it.
                GraphicsDevice.Clear(Color.Black);

                gameBatch.Begin();

                //SPECIAL Bike HEADLIGHT EFFECT
                int LightOn = (int)((5 * Math.Abs(Player1.Wheel1_body.AngularVelocity)) / Player1._Top_Speed * 255);

                if (LightOn > 255)
                    LightOn = 255;

                if (LightOn < 125)
                    LightOn = 125; 

                // When darkness passes 190, the light starts a warm-up. It flickers at a random
                // 10..254 until LightTimer reaches 800 ms, then stays at the speed-based level.
                if (_night_amout > 190)
                {
                    if (!Player1.TurningLightOn)
                    {
                        Player1.TurningLightOn = true;
                        Player1.LightTimer = 0; 
                    }
                    else
                    {
                        if (Player1.LightTimer < 800)
                        {
                            Player1.LightTimer += (float)time.ElapsedGameTime.TotalMilliseconds;
                            LightOn = new Random().Next(10, 255);
                        }
                    }
                }

                // The light switches off only when darkness falls below 140. The band from 140 to
                // 190 keeps the current state so the light does not toggle back and forth near one
                // threshold.
                if (_night_amout < 140)
                {
                    Player1.TurningLightOn = false; 
                }

                if (!Player1.TurningLightOn)
                {
                    LightOn = 0; 
                }


                // The headlight is drawn only while Flasher is below 125.
                if( Player1.Flasher < 125)
               
                
                {

                  // The cone sits 530 pixels ahead of and 120 above the frame, rotated with it,
                  // with the texture origin at (500, 300). It is drawn twice at the same place, so
                  // it is layered onto itself in the light map.
                  gameBatch.Draw(Light_Bike_Texture, Player1.Frame_body.Position - camera.pos + Vector2.Transform(new Vector2(530, -120), Matrix.CreateRotationZ(Player1.Frame_body.Rotation)), null, Color.White * (LightOn / 255f), Player1.Frame_body.Rotation, new Vector2(500, 300), 1, SpriteEffects.None, 0);
                  gameBatch.Draw(Light_Bike_Texture, Player1.Frame_body.Position - camera.pos + Vector2.Transform(new Vector2(530, -120), Matrix.CreateRotationZ(Player1.Frame_body.Rotation)), null, Color.White * (LightOn / 255f), Player1.Frame_body.Rotation, new Vector2(500, 300), 1, SpriteEffects.None, 0);

                }

                if (Player1.FlamesAniamtion.animate)
                {
                    // The flame animation also lights the scene. It is placed behind the frame
                    // using the rotated (70, 14) offset and tilted 0.2 radians further.
                    Player1.FlamesAniamtion.Draw(GloableTimeSpan, gameBatch, Player1.Frame_body.Position - camera.pos - Vector2.Transform(new Vector2(70, 14), Matrix.CreateRotationZ(Player1.Frame_body.Rotation)), Color.White, Vector2.One, Player1.Frame_body.Rotation + 0.2f, SpriteEffects.None);
                }

                // Only uncollected tokens act as light sources.
                for (int i = 0; i < tokenpointer; i++)
                {
                    if (GameTokens[i] != null)
                    {
                        if (!GameTokens[i].Collected)
                        {
                            GameTokens[i].Draw(ref gameBatch, ref time, ref camera.pos);
                        }
                    }
                }

                // The ghost is also drawn into the light map.
                GhostLevelData.Draw(ref gameBatch);

                gameBatch.End(); //light map end

                // The light-map target is kept as a texture so the night shader can sample it from
                // slot 1.
                Light_Map_Texture = Light_Map_Render_Target;


                // Planet mode adds one pass. The scene is bent through Planet_Shader into its own
                // target using the editor's planet angle, and that result, not the flat scene,
                // goes through the night shader.
                if (this.Level_Editor_Planet)
                {
                    GraphicsDevice.SetRenderTarget(Planet_Proccessing_Render_Target);
                    Planet_Shader.Parameters["round"].SetValue(this.Level_Editor_PlanetAngle);


                    // The same sampler is set on slot 0 and passed to Begin for the planet pass.
                    GraphicsDevice.SamplerStates[0] = Sampler;
                    guiBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, Sampler, null, null, Planet_Shader);

                    guiBatch.Draw(Post_Proccessing_Texture, Vector2.Zero, Color.White);

                    guiBatch.End();

                    Planet_Post_Render = Planet_Proccessing_Render_Target;
                    // Switching to the null target sends the final night-shaded pass to the back
                    // buffer.
                    GraphicsDevice.SetRenderTarget(null);

                    GraphicsDevice.Clear(Color.Black);

                    GraphicsDevice.Textures[1] = Light_Map_Texture; // Set for night fragment shader

                    // For example, _night_amout 0 gives about 1.57, and 255 gives about 0.57.
                    Game_NightShader.Parameters["AmbiantLightLevel"].SetValue((float)(400 - _night_amout) / 255); //Value is how close to pitch black 
                    Game_NightShader.CurrentTechnique.Passes[0].Apply(); //Applys ShaderSettings 

                    guiBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game_NightShader); //Start vertex shader 
                    
                    guiBatch.Draw(Planet_Post_Render, Vector2.Zero, Color.White);
                    guiBatch.End();

                }
                else 
                {

                    // Without the planet pass, the flat scene texture is lit directly against the
                    // light map.
                    GraphicsDevice.SetRenderTarget(null);

                    GraphicsDevice.Clear(Color.Black);

                    GraphicsDevice.Textures[1] = Light_Map_Texture; // Set for night fragment shader

                    Game_NightShader.Parameters["AmbiantLightLevel"].SetValue((float)(400 - _night_amout) / 255); //Value is how close to pitch black 
                    Game_NightShader.CurrentTechnique.Passes[0].Apply(); //Applys ShaderSettings 

                    guiBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, Game_NightShader); //Start vertex shader 

                    guiBatch.Draw(Post_Proccessing_Texture, Vector2.Zero, Color.White);

                    guiBatch.End();
                }

                // Both batches are reopened before returning, leaving them in the state this
                // method expects when it is called.
                this.guiBatch.Begin();
                this.gameBatch.Begin();           
            }
            else
            {             
                // With the day system off there is no light map, so the scene texture is copied to
                // the back buffer unchanged.
                GraphicsDevice.SetRenderTarget(null);

                guiBatch.Begin();

                guiBatch.Draw(Post_Proccessing_Texture, Vector2.Zero, Color.White);             

                guiBatch.End();

                this.guiBatch.Begin();
                this.gameBatch.Begin();       
            }

            // The flame flag is cleared after drawing, so the flames show only in frames where
            // something sets animate to true again before the draw.
            Player1.FlamesAniamtion.animate = false;
        }
    }
}
