using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace The_Gravity_Effect_2_The_Rise_Of_The
{
    /// <summary>
    /// A modal message box. While one shows Game1 reads no input, so Update polls the pad and the
    /// keyboard itself: A (Enter or A key) sets Confirm, and on a confirm box B (Backspace) sets
    /// Cancel. The callers reset Confirm and Cancel. Messages can be posted from any thread; those
    /// posted while a box shows are queued and shown one after another.
    /// </summary>
    public class MessageBoxClass
    {
        private struct MsgStruc
        {
            public string Title;
            public string[] Lines;
            public bool IsConfirm;

            public MsgStruc(string title, bool confirm, params string[] lines)
            {
                Title = title;
                Lines = lines;
                IsConfirm = confirm;
            }
        }

        public bool Is_Showing_Msg = false;
        public bool Confirm = false;
        public bool Cancel = false;
        /// <summary>
        /// Title of the box showing, or of the last one closed.
        /// </summary>
        public string Title = "";
        /// <summary>
        /// Pad state when the box closed; callers copy it into Pad1 and LastPad1.
        /// </summary>
        public GamePadState pad;

        private Queue<MsgStruc> Msgs = new Queue<MsgStruc>();
        private string[] Lines = new string[0];
        private bool IsConfirm = false;
        // The first Update after a box opens only records the buttons, so a button already held
        // cannot answer it.
        private bool JustOpened = false;
        private bool LastA, LastB;
        // A button answers when it is released after being pressed while the box showed, so the
        // game does not see the press again once the box is gone.
        private bool PressedA, PressedB;
        private Texture2D BackTexture;
        private Texture2D ButtonA;
        private Texture2D ButtonB;

        public MessageBoxClass(ContentManager Content)
        {
            BackTexture = Content.Load<Texture2D>(@"imgs\gui\black");
            ButtonA = Content.Load<Texture2D>(@"imgs\buttons\buttona");
            ButtonB = Content.Load<Texture2D>(@"imgs\buttons\buttonb");
        }

        public void NewMsg(string title, string line1)
        {
            Add(new MsgStruc(title, false, line1));
        }

        public void NewMsg(string title, string line1, string line2)
        {
            Add(new MsgStruc(title, false, line1, line2));
        }

        public void NewMsg(string title, string line1, string line2, string line3)
        {
            Add(new MsgStruc(title, false, line1, line2, line3));
        }

        public void NewMsgConfirm(string title, string line1)
        {
            Add(new MsgStruc(title, true, line1));
        }

        public void NewMsgConfirm(string title, string line1, string line2, string line3)
        {
            Add(new MsgStruc(title, true, line1, line2, line3));
        }

        private void Add(MsgStruc msg)
        {
            lock (Msgs)
            {
                Msgs.Enqueue(msg);
                if (!Is_Showing_Msg)
                {
                    ShowNext();
                }
            }
        }

        /// <summary>
        /// Opens the next queued message; Confirm and Cancel are cleared for it.
        /// </summary>
        private void ShowNext()
        {
            MsgStruc msg = Msgs.Dequeue();
            Title = msg.Title;
            Lines = msg.Lines;
            IsConfirm = msg.IsConfirm;
            Confirm = false;
            Cancel = false;
            PressedA = false;
            PressedB = false;
            JustOpened = true;
            Is_Showing_Msg = true;
        }

        public void Update(PlayerIndex player)
        {
            lock (Msgs)
            {
                if (!Is_Showing_Msg)
                {
                    return;
                }
                GamePadState gp = GamePad.GetState(player);
                KeyboardState kb = Keyboard.GetState();
                bool a = gp.Buttons.A == ButtonState.Pressed || kb.IsKeyDown(Keys.Enter) || kb.IsKeyDown(Keys.A);
                bool b = gp.Buttons.B == ButtonState.Pressed || kb.IsKeyDown(Keys.Back);

                if (JustOpened)
                {
                    JustOpened = false;
                }
                else
                {
                    if (a && !LastA)
                    {
                        PressedA = true;
                    }
                    if (b && !LastB && IsConfirm)
                    {
                        PressedB = true;
                    }
                    if (PressedA && !a)
                    {
                        Confirm = true;
                        pad = gp;
                        Is_Showing_Msg = false;
                    }
                    else if (PressedB && !b)
                    {
                        Cancel = true;
                        pad = gp;
                        Is_Showing_Msg = false;
                    }
                }
                LastA = a;
                LastB = b;
            }
        }

        /// <summary>
        /// Draws inside a begun batch. A message still queued is opened here, a frame after the
        /// last one closed, so the callers get that frame to read Confirm, Cancel and Title.
        /// </summary>
        public void Draw(ref SpriteBatch sb, SpriteFont TitleFont, SpriteFont TextFont)
        {
            lock (Msgs)
            {
                if (!Is_Showing_Msg && Msgs.Count > 0)
                {
                    ShowNext();
                }
                if (!Is_Showing_Msg)
                {
                    return;
                }

                float width = Math.Max(TitleFont.MeasureString(Title).X, 300);
                for (int i = 0; i < Lines.Length; i++)
                {
                    width = Math.Max(width, TextFont.MeasureString(Lines[i]).X);
                }
                int line = TextFont.LineSpacing;
                float height = TitleFont.LineSpacing + line * (Lines.Length + 2);
                Rectangle box = new Rectangle((int)(640 - width / 2) - 30, (int)(360 - height / 2) - 20, (int)width + 60, (int)height + 40);

                sb.Draw(BackTexture, box, Color.Black * 0.8f);

                Vector2 pos = new Vector2(box.X + 30, box.Y + 20);
                sb.DrawString(TitleFont, Title, pos, new Color(255, 195, 0));
                pos.Y += TitleFont.LineSpacing;
                for (int i = 0; i < Lines.Length; i++)
                {
                    sb.DrawString(TextFont, Lines[i], pos, Color.White);
                    pos.Y += line;
                }
                pos.Y += line;

                sb.Draw(ButtonA, new Rectangle((int)pos.X, (int)pos.Y, line, line), Color.White);
                if (IsConfirm)
                {
                    sb.DrawString(TextFont, "Yes", pos + new Vector2(line + 10, 0), Color.White);
                    sb.Draw(ButtonB, new Rectangle((int)pos.X + 150, (int)pos.Y, line, line), Color.White);
                    sb.DrawString(TextFont, "No", pos + new Vector2(line + 160, 0), Color.White);
                }
                else
                {
                    sb.DrawString(TextFont, "OK", pos + new Vector2(line + 10, 0), Color.White);
                }
            }
        }
    }
}
