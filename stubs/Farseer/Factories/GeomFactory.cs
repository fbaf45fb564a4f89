// Stands in for FarseerGames.FarseerPhysics.Factories.GeomFactory of Farseer Physics 2: makes
// the collision polygons of bodies. The overloads that take a simulator also add the geom to it.
using System;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class GeomFactory
    {
        static readonly GeomFactory instance = new GeomFactory();

        public static GeomFactory Instance { get { return instance; } }

        // A regular polygon of numberOfEdges sides around the body position, met as a true circle
        // when it collides.
        public Geom CreateCircleGeom(Body body, float radius, int numberOfEdges)
        {
            Vertices vertices = new Vertices();
            for (int i = 0; i < numberOfEdges; i++)
            {
                double a = i * MathHelper.TwoPi / numberOfEdges;
                vertices.Add(new Vector2((float)Math.Cos(a) * radius, (float)Math.Sin(a) * radius));
            }
            Geom geom = new Geom(body, vertices);
            geom.radius = radius;
            return geom;
        }

        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges)
        {
            Geom geom = CreateCircleGeom(body, radius, numberOfEdges);
            physicsSimulator.Add(geom);
            return geom;
        }

        // A width x height rectangle centred on the body; collisionGridSize is not used.
        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height, float collisionGridSize)
        {
            Vertices vertices = new Vertices();
            vertices.Add(new Vector2(-width / 2, -height / 2));
            vertices.Add(new Vector2(width / 2, -height / 2));
            vertices.Add(new Vector2(width / 2, height / 2));
            vertices.Add(new Vector2(-width / 2, height / 2));
            Geom geom = new Geom(body, vertices);
            physicsSimulator.Add(geom);
            return geom;
        }

        // A copy of the polygon, moved so that its centroid is at the body position; the
        // caller's list is left as it is. collisionGridSize is not used.
        public Geom CreatePolygonGeom(Body body, Vertices vertices, float collisionGridSize)
        {
            Vector2 centroid = vertices.GetCentroid();
            Vertices local = new Vertices();
            foreach (Vector2 v in vertices)
                local.Add(v - centroid);
            return new Geom(body, local);
        }
    }
}
