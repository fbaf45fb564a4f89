/*
 * Defines a 100 by 100 trigger area whose Check acts on the parent game according to its Type byte
 * and then marks the region Activated. Depending on Type, Check sets the submit-screen state,
 * restores the level to its stored start states, toggles a gravity field, starts a physics object
 * moving, or records a checkpoint. It writes the parent's arrays directly, so the parent's pointer
 * counts and its parallel saved-state arrays must stay in step.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    public class RegionClass
    {
        public delegate void ScriptType();

        public bool   Selected;
        public bool   Activated;
        /// <summary>
        /// Copied into the target gravity field's TimeOfFlip when a Type 3 region fires.
        /// </summary>
        public float  LenghtOfActivation;
        public byte   Type;
        public Rectangle Rect;
        private Game1    Parent;
        /// <summary>
        /// Indexes the parent's gravity field array for Type 3 and its object array for Type 2. It
        /// is checked against the matching pointer before use.
        /// </summary>
        public byte      idnumber;
        public  ScriptType Script; 


       public RegionClass(byte thetype, Vector2 pos, Game1 theparent)
        {
            Parent = theparent;

            Type = thetype;

            // Centres the rectangle on pos. For example, pos (200, 300) gives X 150, Y 250, 100
            // wide and 100 high.
            Rect = new Rectangle((int)pos.X-50, (int)pos.Y-50, 100, 100);
        }

       public void Check(ref GameTime  time)
       {

           
           if (Type == 5)
           {

               // Fires only while the player is alive, on the bike and not static, the time-trial
               // timer is nonzero, and the current lap has reached the lap counter.
               if (Parent.Player1.Alive && !Parent.Player1._Off_Bike && !Parent.Player1.Frame_body.IsStatic
               && Parent.Game_Time_Trial_Mode_Timer != TimeSpan.Zero
               && Parent.Game_Current_Lap >= Parent.Game_Lap_Counter)
               {
                   Parent.Update_Sumbit_Screen = true;
                   Parent.InGameMenu = false;
                   Parent.Player1._Off_Bike = false;
                   Parent.OutputHandler.Clear();
                   // Copying the current input into the last-input fields makes the next
                   // comparison of current and last input see no change.
                   Parent.lastkb = Parent.kb;
                   Parent.LastPad1 = Parent.Pad1;
                   BelreRo.ClearFade();

                   Parent.Player1.Frame_body.ClearForce();
                   Parent.Player1.Frame_body.ClearImpulse();
                   Parent.Player1.Frame_body.LinearVelocity = Vector2.Zero;
                   Parent.Player1._Is_Boosting_Timer = 0.0f;
               }
           }
           if (Type == 4)
           {
               Parent.Player1.Alive = false;
               Activated = false;
               Parent.Player1._Off_Bike = false;
               Parent.GameMode_Distance = 0.0f;
               Parent.Player1.Frame_body.Rotation = 0.0f;

               // Restores each non-null object up to ObjectPointer from the parallel arrays at the
               // same index.
               for (int i = 0; i < Parent.ObjectPointer; i++)
                   if (Parent.GameObjects[i] != null)
                   {

                       Parent.GameObjects[i].body.ResetDynamics();
                       Parent.GameObjects[i].body.Position = Parent.GameObjectPos[i];
                       Parent.GameObjects[i].body.Rotation = 0.0f;
                       Parent.GameObjects[i].body.LinearVelocity = Vector2.Zero;
                       Parent.GameObjects[i].body.AngularVelocity = 0.0f;
                       Parent.GameObjects[i].body.Enabled = Parent.GameObjectGameActivated[i];
                   }


               for (int i = 0; i < Parent.SwitchPointer; i++)
               {
                   if (Parent.GameSwitchs[i] != null)
                   {
                       Parent.GameSwitchs[i].Activated = Parent.GameSwitchsActiveated[i];
                       // LastState is made equal to the restored Activated value before Reset
                       // runs.
                       Parent.GameSwitchs[i].LastState = Parent.GameSwitchs[i].Activated;
                       Parent.GameSwitchs[i].Reset();
                   }
               }

               for (int i = 0; i < Parent.gravityfieldpointer; i++)
               {
                   if (Parent.GameGravityFields[i] != null)
                   {
                       Parent.GameGravityFields[i].on = Parent.GameGravityFieldsOn[i];
                   }
               }


               // Clears Activated on every region, this one included. The assignment at the end of
               // Check then sets this region's flag back to true.
               for (int i = 0; i < Parent.RegionPointer; i++)
                   if (Parent.GameRegions[i] != null)
                   {
                       Parent.GameRegions[i].Activated = false;
                   }
               Parent.Player1._Off_Bike = false;
               Parent.Player1.Alive = false;
               Parent.InGameMenu = false;
           }

           // Gated by Activated, so the field flips once until a reset clears the flag. Because of
           // the else chain, an already activated Type 3 region falls through and does nothing.
           if (Type == 3 && !Activated)
           {
               //gravityfield
               if (idnumber < Parent.gravityfieldpointer && Parent.GameGravityFields[idnumber] != null)
               {
                   Parent.GameGravityFields[idnumber].on = !Parent.GameGravityFields[idnumber].on;
                   Parent.GameGravityFields[idnumber].TimeOfFlip = LenghtOfActivation;
               }
               
           }
           else
               if (Type == 2)
               {
                   //physicsobject
                   if (idnumber < Parent.ObjectPointer && Parent.GameObjects[idnumber] != null)
                   {
                       // This branch is not gated by Activated, so it runs on every call to Check.
                       Parent.GameObjects[idnumber].body.Enabled = true;
                       Parent.GameObjects[idnumber]._Moving_Wait_Timer = 0.0f;
                       Parent.GameObjects[idnumber]._Is_Moving_To_End = true;
                   }
               }
               else
                   if (Type == 0 && Parent.Player1.Alive && !Parent.Player1._Off_Bike)
                   {
                       // Saves each token's Collected state, then sets the restart point at the
                       // rectangle's left edge, 50 above its bottom. For Rect (150, 250, 100, 100)
                       // that point is (150, 300).
                       for (int i = 0; i < Parent.tokenpointer; i++)
                           if (Parent.GameTokens[i] != null)
                               Parent.CheckPointTokenColected[i] = Parent.GameTokens[i].Collected;

                       Parent.CheckPointStartLoc = new Vector2(Rect.X, Rect.Y + Rect.Height - 50);
                   }
           // Runs for every type, including Type 4, whose own reset cleared the flag.
           Activated = true; 
       }

    }

}
