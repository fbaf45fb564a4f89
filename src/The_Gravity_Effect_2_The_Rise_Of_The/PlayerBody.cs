using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Factories;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// The rider's ragdoll: head, torso and two-part arms and legs, each a body with one geom,
    /// pinned together at neck, shoulders, elbows, hips and knees. PlayerClass joins the torso
    /// to the bike frame and adds the angle joints that hold the riding pose; it removes those
    /// on a crash, and these joints keep the thrown rider in one piece.
    /// </summary>
    public class PlayerBody
    {
        PhysicsSimulator Sim;
        Game1 Parent;
        Texture2D Dot; //the parts are drawn as tinted boxes of this texture
        bool Built = false;
        List<RevoluteJoint> Joints = new List<RevoluteJoint>();

        // part sizes: the head is a circle, the rest are boxes
        const float HeadRadius = 9f;
        static readonly Vector2 TorsoSize = new Vector2(14, 36);
        static readonly Vector2 ArmSize = new Vector2(7, 20);
        static readonly Vector2 LegSize = new Vector2(9, 24);

        public Body _Head;
        public Body _Torso_Body;
        public Body _Left_Arm_Top;
        public Body _Left_Arm_Bottom;
        public Body _Right_Arm_Top;
        public Body _Right_Arm_Bottom;
        public Body _Left_Leg_Top;
        public Body _Left_Leg_Bottom;
        public Body _Right_Leg_Top;
        public Body _Right_Leg_Bottom;

        public Geom _Head_Col;
        Geom _Torso_Col;
        Geom _Left_Arm_Top_Col;
        Geom _Left_Arm_Bottom_Col;
        Geom _Right_Arm_Top_Col;
        Geom _Right_Arm_Bottom_Col;
        public Geom _Left_Leg_Top_Col;
        public Geom _Left_Leg_Bottom_Col;
        public Geom _Right_Leg_Top_Col;
        public Geom _Right_Leg_Bottom_Col;

        public PlayerBody(ref PhysicsSimulator sim, Game1 parent)
        {
            Sim = sim;
            Parent = parent;
            Dot = Parent.Content.Load<Texture2D>(@"imgs\gui\dot");
        }

        /// <summary>
        /// Builds the rider standing upright; the angle joints PlayerClass adds then bend it into
        /// the riding pose. pos is the top-left of the rider's box, 40 behind and 130 above the
        /// bike's spawn point, so the torso lands over the frame where the seated rider is drawn.
        /// </summary>
        public void Build(Vector2 pos)
        {
            Vector2 torso = pos + new Vector2(105, 80);
            Vector2 neck = torso - new Vector2(0, TorsoSize.Y / 2);
            Vector2 shoulder = neck + new Vector2(0, 3);
            Vector2 elbow = shoulder + new Vector2(0, ArmSize.Y);
            Vector2 hip = torso + new Vector2(0, TorsoSize.Y / 2);
            Vector2 knee = hip + new Vector2(0, LegSize.Y);

            _Torso_Body = CreateBox(torso, TorsoSize, out _Torso_Col);
            _Head = BodyFactory.Instance.CreateCircleBody(Sim, HeadRadius, 3);
            _Head.Position = neck - new Vector2(0, HeadRadius);
            _Head_Col = GeomFactory.Instance.CreateCircleGeom(Sim, _Head, HeadRadius, 16);
            SetUp(_Head_Col);

            _Left_Arm_Top = CreateBox(shoulder + new Vector2(0, ArmSize.Y / 2), ArmSize, out _Left_Arm_Top_Col);
            _Left_Arm_Bottom = CreateBox(elbow + new Vector2(0, ArmSize.Y / 2), ArmSize, out _Left_Arm_Bottom_Col);
            _Right_Arm_Top = CreateBox(shoulder + new Vector2(0, ArmSize.Y / 2), ArmSize, out _Right_Arm_Top_Col);
            _Right_Arm_Bottom = CreateBox(elbow + new Vector2(0, ArmSize.Y / 2), ArmSize, out _Right_Arm_Bottom_Col);
            _Left_Leg_Top = CreateBox(hip + new Vector2(0, LegSize.Y / 2), LegSize, out _Left_Leg_Top_Col);
            _Left_Leg_Bottom = CreateBox(knee + new Vector2(0, LegSize.Y / 2), LegSize, out _Left_Leg_Bottom_Col);
            _Right_Leg_Top = CreateBox(hip + new Vector2(0, LegSize.Y / 2), LegSize, out _Right_Leg_Top_Col);
            _Right_Leg_Bottom = CreateBox(knee + new Vector2(0, LegSize.Y / 2), LegSize, out _Right_Leg_Bottom_Col);

            Join(_Torso_Body, _Head, neck);
            Join(_Torso_Body, _Left_Arm_Top, shoulder);
            Join(_Left_Arm_Top, _Left_Arm_Bottom, elbow);
            Join(_Torso_Body, _Right_Arm_Top, shoulder);
            Join(_Right_Arm_Top, _Right_Arm_Bottom, elbow);
            Join(_Torso_Body, _Left_Leg_Top, hip);
            Join(_Left_Leg_Top, _Left_Leg_Bottom, knee);
            Join(_Torso_Body, _Right_Leg_Top, hip);
            Join(_Right_Leg_Top, _Right_Leg_Bottom, knee);
            Built = true;
        }

        Body CreateBox(Vector2 center, Vector2 size, out Geom col)
        {
            Body body = BodyFactory.Instance.CreateRectangleBody(Sim, size.X, size.Y, 3);
            body.Position = center;
            col = GeomFactory.Instance.CreateRectangleGeom(Sim, body, size.X, size.Y, 0);
            SetUp(col);
            return body;
        }

        /// <summary>
        /// The rider is in the bike's category and, like the bike, ignores categories 10 and 1, so
        /// it never hits the bike or itself. The "player" tag lets rolling stones hurt it.
        /// </summary>
        void SetUp(Geom col)
        {
            col.CollisionCategories = CollisionCategory.Cat10;
            col.CollidesWith = CollisionCategory.All & ~CollisionCategory.Cat10 & ~CollisionCategory.Cat1;
            col.Tag = "player";
        }

        void Join(Body inner, Body outer, Vector2 anchor)
        {
            Joints.Add(JointFactory.Instance.CreateRevoluteJoint(Sim, inner, outer, anchor));
        }

        /// <summary>
        /// Takes the rider out of the simulation. It does nothing if the rider is not built.
        /// </summary>
        public void Remove()
        {
            if (!Built)
                return;
            Built = false;
            foreach (RevoluteJoint j in Joints)
                Sim.Remove(j);
            Joints.Clear();
            Geom[] cols = { _Head_Col, _Torso_Col, _Left_Arm_Top_Col, _Left_Arm_Bottom_Col, _Right_Arm_Top_Col, _Right_Arm_Bottom_Col, _Left_Leg_Top_Col, _Left_Leg_Bottom_Col, _Right_Leg_Top_Col, _Right_Leg_Bottom_Col };
            foreach (Geom g in cols)
                Sim.Remove(g);
            Body[] bodies = { _Head, _Torso_Body, _Left_Arm_Top, _Left_Arm_Bottom, _Right_Arm_Top, _Right_Arm_Bottom, _Left_Leg_Top, _Left_Leg_Bottom, _Right_Leg_Top, _Right_Leg_Bottom };
            foreach (Body b in bodies)
                Sim.Remove(b);
        }

        /// <summary>
        /// Draws the thrown rider, far limbs first, inside a begun batch.
        /// </summary>
        public void Draw(ref SpriteBatch sb, ref Vector2 cameraPos)
        {
            Color far = new Color(90, 90, 110);
            Color near = new Color(130, 130, 160);
            DrawPart(sb, _Left_Arm_Top, ArmSize, cameraPos, far);
            DrawPart(sb, _Left_Arm_Bottom, ArmSize, cameraPos, far);
            DrawPart(sb, _Left_Leg_Top, LegSize, cameraPos, far);
            DrawPart(sb, _Left_Leg_Bottom, LegSize, cameraPos, far);
            DrawPart(sb, _Torso_Body, TorsoSize, cameraPos, new Color(200, 40, 40));
            DrawPart(sb, _Head, new Vector2(HeadRadius * 2), cameraPos, new Color(240, 200, 160));
            DrawPart(sb, _Right_Leg_Top, LegSize, cameraPos, near);
            DrawPart(sb, _Right_Leg_Bottom, LegSize, cameraPos, near);
            DrawPart(sb, _Right_Arm_Top, ArmSize, cameraPos, near);
            DrawPart(sb, _Right_Arm_Bottom, ArmSize, cameraPos, near);
        }

        void DrawPart(SpriteBatch sb, Body body, Vector2 size, Vector2 cameraPos, Color c)
        {
            sb.Draw(Dot, body.Position - cameraPos, null, c, body.Rotation, new Vector2(Dot.Width / 2f, Dot.Height / 2f), size / new Vector2(Dot.Width, Dot.Height), SpriteEffects.None, 0);
        }
    }
}
