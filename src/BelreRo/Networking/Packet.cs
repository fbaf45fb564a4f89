/*
 * Serializes score and ghost data through the XNA network packet writer and reader. Packet is a
 * base whose Write and Read do nothing; Packet_Score writes an int type code first and then a
 * payload chosen by _Type. Read must consume fields in exactly the order Write emits them. Score,
 * admin-score and end packets share one layout (level, binary date, delete flag, name, key,
 * value), while the object packet carries a ghost's level name, bike and segment list. Both
 * methods catch every exception and stop where it occurred, without rethrowing.
 */
using System;
using Microsoft.Xna.Framework.Net;
using The_Gravity_Effect_2_The_Rise_Of_The;

namespace BelreRo.Networking
{
    /// <summary>
    /// a base packet to be inherited
    /// </summary>
    public class Packet
    {
        public Date_Type _Type = new Date_Type();

        public virtual void Write(ref PacketWriter Pw)
        {

        }
        public virtual void Read(ref PacketReader Pr)
        {

        }
    }

    /// <summary>
    /// A packet containing score information
    /// </summary>
    public class Packet_Score : Packet
    {
        public HighScore Score;
        public string Level;
        public GhostData Ghost;

        /// <summary>
        /// Score is created here so that Read can fill its fields directly. Ghost stays null until
        /// an object packet is read or a caller sets it.
        /// </summary>
        public Packet_Score()
        {
            Score = new HighScore();
        }
        /// <summary>
        /// write the packet
        /// </summary>
        public override void Write(ref PacketWriter Pw)
        {
            int typeCode = new int();
            #region try
            try
            {
                // The enum is mapped to a fixed integer that Read maps back. A _Type outside these
                // four cases leaves the code at 0 and is written with the score layout.
                switch (_Type)
                {
                    case Date_Type.Score:
                        typeCode = 0;
                        break;
                    case Date_Type.Admin_Score:
                        typeCode = 1;
                        break;
                    case Date_Type.Object:
                        typeCode = 2;
                        break;
                    case Date_Type.EndOfDate:
                        typeCode = 3;
                        break;
                } 

                // The end packet writes placeholder fields only. Read returns right after the type
                // code, so these fields are never parsed.
                if (_Type == Date_Type.EndOfDate)
                {
                    Pw.Write(typeCode);
                    Pw.Write("");
                    Pw.Write(0);
                    Pw.Write(false);
                    Pw.Write("");
                    Pw.Write("");
                    Pw.Write((double)0);
                }
                #region object
                else if (_Type == Date_Type.Object)
                {
                    Pw.Write(typeCode) ;
                    Pw.Write(Ghost.LevelName);
                    Pw.Write(Ghost.Bike);

                    // The count goes first so that Read knows how many timestep/position/rotation
                    // triples follow. Each float is widened to double on the wire.
                    Pw.Write(Ghost.Segments.Count);
                    for (int i = 0; i < Ghost.Segments.Count; i++)
                    {
                        Pw.Write((double)Ghost.Segments[i].timestep);
                        Pw.Write(Ghost.Segments[i].Pos);
                        Pw.Write((double)Ghost.Segments[i].Rotation);

                    }
                }
                #endregion
                else
                {
                    Pw.Write(typeCode);
                    Pw.Write(Level);
                    // ToBinary keeps the DateTime's Kind together with its ticks, and Read
                    // restores both with FromBinary.
                    Pw.Write(Score.Date.ToBinary());
                    Pw.Write(Score.DeleteScore);
                    Pw.Write(Score.Name);
                    Pw.Write(Score.PrimaryKey);
                    Pw.Write(Score.Score);
                }
                
            }
            catch { }
            #endregion
            // The base Write is empty, so this call adds nothing to the stream.
            base.Write(ref Pw);
        }
        /// <summary>
        /// read the packet
        /// </summary>
        public override void Read(ref PacketReader Pr)
        {
            try
            {
                // An unknown code leaves _Type unchanged and falls through to the score branch
                // below.
                int typeCode = Pr.ReadInt32();
                switch (typeCode)
                {
                    case 0:
                        _Type = Date_Type.Score;
                        break;
                    case 1:
                        _Type = Date_Type.Admin_Score;
                        break;
                    case 2:
                        _Type = Date_Type.Object;
                        break;
                    case 3:
                        _Type = Date_Type.EndOfDate;
                        break;
                }
                //there will be nothing else in there so exit
                if (typeCode == 3)
                {
                    return;
                }
                #region object
                if (typeCode == 2)
                {
                    // C# evaluates arguments left to right, so the name is read before the bike,
                    // matching the order Write used.
                    Ghost = new GhostData(Pr.ReadString(), Pr.ReadByte());
                    int segmentCount = Pr.ReadInt32();
                    for (int f = 0; f < segmentCount; f++)
                    {
                        // The three reads run left to right as timestep, position, rotation, and
                        // the doubles are narrowed back to float.
                        Ghost.AddSegment((float)Pr.ReadDouble(), Pr.ReadVector2(), (float)Pr.ReadDouble());
                    }
                }
                #endregion
                else
                {
                    Level = Pr.ReadString();
                    Score.Date = DateTime.FromBinary(Pr.ReadInt64());
                    Score.DeleteScore = Pr.ReadBoolean();
                    Score.Name = Pr.ReadString();
                    Score.PrimaryKey = Pr.ReadString();
                    Score.Score = Pr.ReadDouble();
                    // Share is not sent, so every received score is marked as shared.
                    Score.Share = true;
                }

            }
            catch { }
            base.Read(ref Pr);
        }
    }
}
