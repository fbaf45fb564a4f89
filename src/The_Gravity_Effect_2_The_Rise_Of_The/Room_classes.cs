using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Net;


namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// Class for each coin collectible object in the game
    /// </summary>
    public class CoinClass
    {

        public Vector2 Pos; // Position of a coin
        public bool Collected; // Does the coin dissapear this frame

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="setpos"> Set Position for the coin</param>
        /// <returns> Completed CoinClass</returns>
        public CoinClass(Vector2 setpos)
        {

            Collected = false;
            Pos = setpos;

        }

    }

    /// <summary>
    /// Teliporter class. allows the level designer to add telelporters that send the player between two locations
    /// </summary>
    public class TeliporterClass
    {

        public int LinkToTeliporter = -1; // Teliporter to link two teleporters together. By default this is -1 and creates an invalid  teleporter
        public bool Selected;   // Had this teliporter been slected this Frameo
        public Rectangle Rect;  // RectangleOfTeliporter

        Game1 parent;

        /// <summary>
        /// Constructor for the teleporter class
        /// </summary>
        /// <param name="inrectangle">Sets the teleporter rectangle</param>
        /// <param name="theparent">Parent Game1 to retreive info</param>
        /// <returns>Leverl Teliporter</returns>
        public TeliporterClass(Rectangle inrectangle, Game1 theparent)
        {

            parent = theparent;
            Rect = inrectangle;

        }

        /// <summary>
        /// Set the link to another teliproter
        /// </summary>
        /// <param name="id">ID to set the teleporter to</param>
        public void SetLinkTo(int id)
        {
            LinkToTeliporter = id;
        }

        /// <summary>
        /// Teleport code
        /// </summary>
        /// <param name="pos">Positon of the player. This will then be changed as a player warps to another teliporter</param>
        public void Teleport(ref Vector2 pos)
        {
            // A link of -3 loads the current level file with "a" appended instead of moving the
            // player; the position passed in is left untouched.
            if (LinkToTeliporter == -3)
            {
                parent.LevelSavingLoading.Load(parent._currentfilepath + "a", false, false);
                return;
            }
            else if (LinkToTeliporter == -2)
            {
                parent.GameMode = false;
                parent.LoadLevelStart(true);
                return;
            }
            else if (LinkToTeliporter >= 0 && LinkToTeliporter < parent.TeleporterPointer && parent.GameTeleporters[LinkToTeliporter] != null)
            {
                // The offset is the difference between the two rectangles' top-left corners, so
                // the player keeps the same position relative to the teleporter. For example,
                // going from X 100 to X 400 adds 300 to X.
                Vector2 offset = Vector2.Zero;
                offset.X = parent.GameTeleporters[LinkToTeliporter].Rect.X - Rect.X;
                offset.Y = parent.GameTeleporters[LinkToTeliporter].Rect.Y - Rect.Y;
                pos += offset;
            }
        }

        /// <summary>
        /// Teleport code
        /// </summary>
        public void Teleport()
        {

            // Links -5 and -4 behave the same: they restart the level start and skip to the next
            // music track. Update runs straight after SkipTrack so the new track starts right
            // away.
            if (LinkToTeliporter == -5)
            {
                parent.GameMode = false;
                parent.LoadLevelStart(true);
                parent.Soundsystem.SkipTrack();
                parent.Soundsystem.Update();
                return;
            }
            if (LinkToTeliporter == -4)
            {
                parent.GameMode = false;
                parent.LoadLevelStart(true);
                parent.Soundsystem.SkipTrack();
                parent.Soundsystem.Update();
                return;
            }
            else if (LinkToTeliporter == -3)
            {
                parent.LevelSavingLoading.Load(parent._currentfilepath + "a", false, false);
                return;
            }
            else if (LinkToTeliporter == -2)
            {
                return;
            }
            else if (LinkToTeliporter >= 0 && LinkToTeliporter < parent.TeleporterPointer && parent.GameTeleporters[LinkToTeliporter] != null)
            {
                // Every body of the bike and rider is moved by the same offset so the joints
                // between them keep their lengths. Leaving one body out would stretch its joint
                // across the map.
                Vector2 offset = Vector2.Zero;
                offset.X = parent.GameTeleporters[LinkToTeliporter].Rect.X - Rect.X;
                offset.Y = parent.GameTeleporters[LinkToTeliporter].Rect.Y - Rect.Y;

                parent.Player1.Frame_body.Position += offset;
                parent.Player1.Wheel1_body.Position+= offset;
                parent.Player1.Wheel2_body.Position += offset;

                parent.Player1.Rider._Head.Position+=offset;
                parent.Player1.RearShock_body.Position += offset;
                parent.Player1.FrontShock_body.Position += offset;

                parent.Player1.Rider._Left_Arm_Bottom.Position += offset;
                parent.Player1.Rider._Left_Arm_Top.Position += offset;
                parent.Player1.Rider._Left_Leg_Bottom.Position += offset;
                parent.Player1.Rider._Left_Leg_Top.Position += offset;

                parent.Player1.Rider._Right_Arm_Bottom.Position += offset;
                parent.Player1.Rider._Right_Arm_Top.Position += offset;
                parent.Player1.Rider._Right_Leg_Bottom.Position += offset;
                parent.Player1.Rider._Right_Leg_Top.Position += offset;

                parent.Player1.Rider._Torso_Body.Position += offset;
                // Each successful jump between linked teleporters counts as one lap.
                parent.Game_Current_Lap += 1;

            }
        }

    }

}
