/*
 * A plain data holder with public fields for a wait time, end rotation, end position and speed.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
namespace The_Gravity_Effect_2_The_Rise_Of_The
{
	public class MovingPlatformList
	{
		
		public float _WaitTime = 0;
		
		public float _End_Rot = 0f;
		public Vector2 _End_Pos;
		public float _Speed = 0f;
		
		public MovingPlatformList()
		{}
		
	}
}
