// Stands in for the contact types of Farseer Physics 2 (FarseerGames.FarseerPhysics.Collisions):
// the Contact struct and ContactList handed to Geom.OnCollision, the CollisionEventHandler
// delegate, and the CollisionCategory bit flags used for filtering.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    // geometry1 is the geom whose OnCollision is called, geometry2 the other one. Returning false
    // cancels the physical response to this contact for the present step.
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    [Flags]
    public enum CollisionCategory
    {
        None = 0,
        Cat1 = 1,
        Cat10 = 512,
        All = int.MaxValue
    }

    public struct Contact
    {
        public Vector2 Position;   // world point: a vertex of one geom that lies inside the other
        public Vector2 Normal;     // unit normal, from the first geom of the pair toward the second
        public float Separation;   // negative: minus the depth in pixels that the point has sunk in
    }

    public class ContactList : List<Contact>
    {
    }
}
