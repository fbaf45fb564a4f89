// Stands in for FarseerGames.FarseerPhysics.Factories.BodyFactory of Farseer Physics 2: makes
// bodies with the moment of inertia of their shape. The overloads that take a simulator also add
// the body to it.
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class BodyFactory
    {
        static readonly BodyFactory instance = new BodyFactory();

        public static BodyFactory Instance { get { return instance; } }

        public Body CreateCircleBody(float radius, float mass)
        {
            Body body = new Body();
            body.Mass = mass;
            body.MomentOfInertia = mass * radius * radius / 2;
            return body;
        }

        public Body CreateCircleBody(PhysicsSimulator physicsSimulator, float radius, float mass)
        {
            Body body = CreateCircleBody(radius, mass);
            physicsSimulator.Add(body);
            return body;
        }

        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            Body body = new Body();
            body.Mass = mass;
            body.MomentOfInertia = mass * (width * width + height * height) / 12;
            physicsSimulator.Add(body);
            return body;
        }

        // The body is placed at the polygon's centroid, about which its inertia is taken.
        public Body CreatePolygonBody(Vertices vertices, float mass)
        {
            Body body = new Body();
            body.Mass = mass;
            body.MomentOfInertia = vertices.GetMomentOfInertia(mass);
            body.Position = vertices.GetCentroid();
            return body;
        }
    }
}
