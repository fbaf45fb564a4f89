/*
 * Simulates one infected enemy soldier that faces the player, fires horizontal lasers from a pool
 * of ten slots, and can be cleansed by damage before it recovers. Update first moves and retires
 * the live lasers, then either runs the infected behaviour (aim, fire, regenerate infection) or
 * counts time until reinfection. Fire is called only from Update, while Give_Damage is called from
 * elsewhere. Reset only sets a flag, so the lasers are cleared on the next Update. Draw renders
 * the sprite, the infection bar and the lasers relative to the camera.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// One laser slot; slots are reused, so alive marks whether pos and vel currently mean
    /// anything.
    /// </summary>
    public struct Lazerstrut
    {
        public Vector2 pos;
        public bool alive;
        public Vector2 vel;

        public Lazerstrut(Vector2 thepos,Vector2 thevel)
        {
            pos = thepos;
            alive = false;
            vel = thevel;
        }
    }
   

    public class EnimyPlayerClass
    {
        public bool Selected;
        public Vector2 center;
        private Vector2 size;
        private Game1 parent;
        public Texture2D Sprite;
        private Texture2D LazerSprite;
        private Texture2D InfectionMetterOutline;
        private Texture2D InfectionMetter;
        public Vector2 Pos;
        private Texture2D[] LevitateTexture = new Texture2D[2];
        private Lazerstrut[] Lazers = new Lazerstrut[10];
        private float firetime;
        private Vector2 FireDir = new Vector2(-10, 0);
        public bool IsInfected = true;
        public float MaxInfectionlevel = 100.0f;
        public float InfectionLevel = 100.0f;
        private float uncontionstime;
        private bool reset;
        public bool IsLevitating = false;
        private int levitatingtimer = 0;


        SpriteEffects Facing;
        public EnimyPlayerClass(Game1 theparent, Vector2 pos)
        {
            parent = theparent;
            Sprite = parent.Content.Load<Texture2D>(@"imgs\enemys\soldiers");
            LevitateTexture[0] = parent.Content.Load<Texture2D>(@"imgs\enemys\Soldiers_levitate");
            LevitateTexture[1] = parent.Content.Load<Texture2D>(@"imgs\enemys\Soldiers_levitateright");
            LazerSprite = parent.Content.Load<Texture2D>(@"imgs\enemys\lazer");
            CreateRectangleObj(pos, Sprite);

            InfectionMetterOutline = parent.Content.Load<Texture2D>(@"imgs\gui\infectionbarout");
            InfectionMetter = parent.Content.Load<Texture2D>(@"imgs\gui\infectionbar");

            // Scales the starting direction by difficulty; Update overwrites FireDir on every
            // infected, non-levitating call, so this value only matters before the first such
            // call.
            FireDir *= parent.Difficulty;


        }
        private void CreateRectangleObj(Vector2 thePos, Texture2D sprite)
        {

            size = new Vector2(sprite.Width, sprite.Height);
            center = size/2;
            Pos = thePos;

        }

        public Rectangle rect
        {
            get
            {
                return (new Rectangle((int)Pos.X, (int)Pos.Y, Sprite.Width, Sprite.Height));
            }
        }

        /// <summary>
        /// Fires at most once per call, into the first free slot of the ten. firetime counts Update
        /// calls, so while every slot is busy it keeps growing, and the next slot to free up is
        /// used at once.
        /// </summary>
        private void Fire()
        {
            if (firetime > 120)
            {
              
                for (int i = 0; i < 10; i++)
                {

                    if (!Lazers[i].alive)
                    {
                        // Facing None means the player is to the left (set in Update), so the
                        // laser starts 40 units left of Pos; otherwise it starts 40 units right.
                        if (Facing == SpriteEffects.None)
                        {
                            Lazers[i].pos = Pos - new Vector2(40,0);
                        }
                        else
                        {
                            Lazers[i].pos = Pos + new Vector2(40,0);
                        }
                        Lazers[i].vel = FireDir;
                        Lazers[i].alive = true;
                        firetime = 0;
                        float distance = (Lazers[i].pos.X - parent.Player1.Frame_body.Position.X);
                        distance /= 2000;
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            reset = true;
        }

        /// <summary>
        /// Lasers are handled before the infection check, so shots already in flight keep moving
        /// and can still hit after the soldier is cleansed.
        /// </summary>
        public void Update(ref GameTime time)
        {
            // Recomputed on every call, e.g. difficulty 2 gives 140.
            MaxInfectionlevel = 100 + (20 * parent.Difficulty);
            for (int i = 0; i < 10; i++)
            {
                if (Lazers[i].alive)
                {
                    // Each live laser is cleared here once; the flag is only cleared after the
                    // loop, so every slot sees it.
                    if (reset)
                    {
                        Lazers[i].alive = false;
                        continue;
                    }

                    if (MathHelper.Distance(parent.Player1.Frame_body.Position.X, Lazers[i].pos.X) > 2000)
                    {
                        Lazers[i].alive = false;
                    }


                    for (int j = 0; j < parent.ObjectPointer; j++)
                    {
                        if ((parent.GameObjects[j] != null))
                        {
                            if (parent.GameObjects[j].Col.Collide(Lazers[i].pos))
                            {
                                Lazers[i].alive = false;
                            }
                        }
                    }
                    if (Lazers[i].alive && parent.Player1.Frame_Collision_Detector.Collide(Lazers[i].pos))
                    {
                        Lazers[i].alive = false;
                        parent.Player1.Give_Damage(30.0f,false);
                    }
                    else
                    {
                        // Speed scales with frame time and difficulty: at difficulty 1, vel -10
                        // and a 16 ms frame, the laser moves -10*16/29, about -5.5 units.
                        Lazers[i].pos += Lazers[i].vel * ((float)time.ElapsedGameTime.TotalMilliseconds / (32 - (parent.Difficulty * 3)));
                    }

                }
            }
            if (reset == true)
            {
                reset = false;
            }

            if (IsInfected&&!IsLevitating)
            {

                if (parent.Player1.Frame_body.Position.X < Pos.X)
                {
                    FireDir = new Vector2(-10 * parent.Difficulty, 0);
                    Facing = SpriteEffects.None;
                }
                else
                {
                    FireDir = new Vector2(10 * parent.Difficulty, 0);
                    Facing = SpriteEffects.FlipHorizontally;

                }
                // Fires only when the player is within 1000 units horizontally and 150 vertically.
                if (MathHelper.Distance(parent.Player1.Frame_body.Position.X, Pos.X) < 1000 && MathHelper.Distance(parent.Player1.Frame_body.Position.Y, Pos.Y) < 150)
                {
                    Fire();
                }
                if (!parent.GameMode)
                {
                    IsLevitating = false;
                }

                // Counted per Update and not per millisecond, so Fire's 120 threshold depends on
                // the frame rate.
                firetime++;
                levitatingtimer++;
               
               
                uncontionstime = 0;


                // Regenerates 0.1 per Update up to the current maximum, and clamps to it if the
                // maximum dropped.
                if (InfectionLevel < MaxInfectionlevel)
                    InfectionLevel += 0.1f;
                else
                    InfectionLevel = MaxInfectionlevel;
            }
            else
            {
                // Runs for a cleansed soldier and also for a levitating one; uncontionstime
                // restarts at 0 on every infected, non-levitating Update.
                uncontionstime += (float)time.ElapsedGameTime.TotalMilliseconds;
                // For example, difficulty 2 gives a 60000 ms wait before the soldier is infected
                // again at full level.
                if (uncontionstime > 80000-(parent.Difficulty*10000))
                {
                    IsInfected = true;
                    InfectionLevel = MaxInfectionlevel;
                }
               
            }

        }

        /// <summary>
        /// Only a level below zero cleanses the soldier; a level of exactly 0 stays infected.
        /// </summary>
        public void Give_Damage(float amount)
        {
            InfectionLevel -= amount;
            if (InfectionLevel < 0)
            {
                InfectionLevel = 0;
                IsInfected = false;
            }
        }

       
        public void Draw(ref SpriteBatch sb)
        {
            sb.Draw(Sprite, Pos - parent.camera.pos, null, Color.White, 0, Vector2.Zero, 1, Facing, 0);
            sb.Draw(InfectionMetterOutline, Pos - parent.camera.pos - new Vector2(0, 20), Color.White);
            // Bar width is proportional to the level, e.g. 70 of 140 fills half the texture width;
            // the bar sits 20 units above the sprite, inside its outline.
            sb.Draw(InfectionMetter, new Rectangle((int)(Pos.X - parent.camera.pos.X), (int)(Pos.Y - parent.camera.pos.Y) - 20, (int)(InfectionMetter.Width * InfectionLevel / MaxInfectionlevel), InfectionMetter.Height), Color.White);
            for (int i = 0; i < 10; i++)
                if (Lazers[i].alive)
                    sb.Draw(LazerSprite, Lazers[i].pos - parent.camera.pos, null, Color.White, 0, new Vector2(LazerSprite.Width, LazerSprite.Height) / 2, 1, SpriteEffects.None, 0);
        }
    }
}
