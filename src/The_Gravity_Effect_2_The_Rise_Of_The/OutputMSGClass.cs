/*
 * WriteMsg stamps each line with the game time, Update drops lines older than ShowFor, and Draw
 * stacks the rest one font line apart, oldest at the top; Clear empties the list at once.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// On-screen message list: each line is listed downward from the start position and removed
    /// by Update a few seconds after it was written.
    /// </summary>
    public class OutputMSGClass
    {
        private struct MsgStruc
        {
            public string Text;
            public Color Colour;
            public TimeSpan Written;

            public MsgStruc(string text, Color colour, TimeSpan written)
            {
                Text = text;
                Colour = colour;
                Written = written;
            }
        }

        private List<MsgStruc> Msgs = new List<MsgStruc>();
        private SpriteFont Font;
        private Vector2 Pos;
        private TimeSpan ShowFor = TimeSpan.FromSeconds(4);

        public OutputMSGClass(SpriteFont font, Vector2 pos)
        {
            Font = font;
            Pos = pos;
        }

        public void WriteMsg(string text, ref GameTime time, Color colour)
        {
            Msgs.Add(new MsgStruc(text, colour, time.TotalGameTime));
        }

        public void Update(ref GameTime time)
        {
            // Walks backwards so RemoveAt does not shift the entries still to be checked.
            for (int i = Msgs.Count - 1; i >= 0; i--)
            {
                // Strictly greater: a line written at 10 s is still shown at exactly 14 s and
                // dropped on a later update.
                if (time.TotalGameTime - Msgs[i].Written > ShowFor)
                {
                    Msgs.RemoveAt(i);
                }
            }
        }

        public void Draw(ref SpriteBatch sb, ref GameTime time)
        {
            for (int i = 0; i < Msgs.Count; i++)
            {
                // The offset comes from the list index, so lower lines move up as older ones
                // expire.
                sb.DrawString(Font, Msgs[i].Text, Pos + new Vector2(0, Font.LineSpacing * i), Msgs[i].Colour);
            }
        }

        public void Clear()
        {
            Msgs.Clear();
        }
    }
}
