using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// A level platform or object: a polygon body and geom, and a grid of 64 px tiles that Game1
    /// draws around the body. Points are given in the grid's space; center is the grid point the
    /// body sits on (the polygon's centroid), so grid point q is at body.Position + R(q - center).
    /// </summary>
    public class GameObjectsClass
    {
        public bool Selected;
        public Body body;
        public Geom Col;
        public Vector2 center;

        // Tile grids, indexed [x, y]; Tiles is the sheet column, Tiles_Layer the row and
        // Tiles_Set the sheet (TexturePack.Tiles_Platforms).
        public byte[,] Tiles = new byte[10, 8];
        public byte[,] Tiles_Layer = new byte[10, 8];
        public byte[,] Tiles_Set = new byte[10, 8];
        public byte _Tiles_X;
        public byte _Tiles_Y;
        public int imgid;
        public string type;

        public bool Hurt;
        public bool IsOneWay;
        public bool IsBouncy;
        public bool IsSlow;

        public bool IsRotating;
        public float RotatingSpeed;

        // A moving platform goes between the two points at speed, waiting WaitTimer ms at each.
        public Vector2 _Moving_Pos_One;
        public Vector2 _Moving_Pos_Two;
        public float speed;
        public float WaitTimer;
        public bool _Is_Moving_To_End = true;
        public float _Moving_Wait_Timer;

        private Game1 parent;

        public bool _Is_Moving_Platform
        {
            get { return speed > 0 && _Moving_Pos_One != _Moving_Pos_Two; }
        }

        public GameObjectsClass(Game1 theparent, Vector2[] points, Vector2 pos, float mass, bool isstatic, int theimgid, bool hurt, bool oneway, bool bouncy, bool slow)
        {
            parent = theparent;
            imgid = theimgid;
            Hurt = hurt;
            IsOneWay = oneway;
            IsBouncy = bouncy;
            IsSlow = slow;

            // The grid size follows imgid, as for the platform presets.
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

            Vertices verts = new Vertices();
            verts.AddRange(points);
            body = BodyFactory.Instance.CreatePolygonBody(verts, mass);
            body.Position = pos;
            body.IsStatic = isstatic;
            parent.physicsSimulator.Add(body);
            CreateGeom(verts);
        }

        /// <summary>
        /// The geom is centred on the polygon's centroid, which is the body's origin, so that
        /// centroid is the grid point center.
        /// </summary>
        private void CreateGeom(Vertices verts)
        {
            center = verts.GetCentroid();
            Col = GeomFactory.Instance.CreatePolygonGeom(body, verts, 0);
            // The wheels throw the rider off geometry tagged "hurt".
            if (Hurt)
                Col.Tag = "hurt";
            if (IsBouncy)
                Col.RestitutionCoefficient = 1f;
            Col.OnCollision += new CollisionEventHandler(OnCol);
            parent.physicsSimulator.Add(Col);
        }

        /// <summary>
        /// A one-way object lets through anything whose centre is below its own; a slow one drags
        /// on whatever touches it.
        /// </summary>
        private bool OnCol(Geom geom1, Geom geom2, ContactList list)
        {
            if (IsSlow)
                geom2.Body.LinearVelocity *= 0.98f;
            if (IsOneWay && geom2.Body.Position.Y > body.Position.Y)
                return false;
            return true;
        }

        /// <summary>
        /// New outline from the level editor, traced from the tiles drawn with center at (640, 360).
        /// The body moves so the tiles stay where they were.
        /// </summary>
        public void ChangeVerts(Vertices verts)
        {
            Vector2 oldcenter = center;
            Vertices points = new Vertices();
            foreach (Vector2 v in verts)
            {
                points.Add(v - new Vector2(640, 360) + oldcenter);
            }
            parent.physicsSimulator.Remove(Col);
            CreateGeom(points);
            body.Position += Vector2.Transform(center - oldcenter, Matrix.CreateRotationZ(body.Rotation));
        }

        /// <summary>
        /// Runs for enabled, non-static moving or rotating objects. They hold themselves up and
        /// are driven by their velocities; speed is per physics time unit (elapsed ms / 100).
        /// </summary>
        public void Update(ref GameTime time)
        {
            float ms = (float)time.ElapsedGameTime.TotalMilliseconds;
            body.IgnoreGravity = true;
            if (IsRotating)
                body.AngularVelocity = RotatingSpeed;
            else
                body.AngularVelocity = 0;

            if (!_Is_Moving_Platform)
            {
                body.LinearVelocity = Vector2.Zero;
                return;
            }
            if (_Moving_Wait_Timer > 0)
            {
                _Moving_Wait_Timer -= ms;
                body.LinearVelocity = Vector2.Zero;
                return;
            }
            Vector2 dir = (_Is_Moving_To_End ? _Moving_Pos_Two : _Moving_Pos_One) - body.Position;
            // Arrives when the next step would reach the end point, then waits and turns back.
            if (dir.Length() <= speed * ms / 100f)
            {
                body.Position = _Is_Moving_To_End ? _Moving_Pos_Two : _Moving_Pos_One;
                body.LinearVelocity = Vector2.Zero;
                _Is_Moving_To_End = !_Is_Moving_To_End;
                _Moving_Wait_Timer = WaitTimer;
            }
            else
            {
                dir.Normalize();
                body.LinearVelocity = dir * speed;
            }
        }
    }
}
